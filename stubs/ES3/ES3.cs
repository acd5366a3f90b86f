// Stand-in for Easy Save 3 (ES3): keys and values kept as JSON in a file of that name under Application.persistentDataPath.
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

public static class ES3
{
    static string pathOf(string filePath) => Path.Combine(Application.persistentDataPath, filePath);

    static JsonObject read(string filePath)
    {
        string path = pathOf(filePath);
        return File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)) as JsonObject ?? new JsonObject() : new JsonObject();
    }

    public static void Save<T>(string key, T value, string filePath)
    {
        JsonObject data = read(filePath);
        data[key] = JsonSerializer.SerializeToNode(value);
        string path = pathOf(filePath);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, data.ToJsonString());
    }

    // A missing file or key gives defaultValue.
    public static T Load<T>(string key, string filePath, T defaultValue)
    {
        return read(filePath).TryGetPropertyValue(key, out JsonNode node) && node != null ? node.Deserialize<T>() : defaultValue;
    }
}
