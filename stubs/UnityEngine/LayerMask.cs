// Stand-in for Unity (UnityEngine): LayerMask, with the layer names read from Layers.txt (lines `N Name`)
// beside the program, as Unity reads them from its tag manager settings.
using System;
using System.IO;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        static string[] names;
        public int value;

        static string[] layers()
        {
            if (names != null) return names;
            names = new string[32];
            string path = Path.Combine(AppContext.BaseDirectory, "Layers.txt");
            // Without the file every layer is unnamed, so NameToLayer gives -1 even for Unity's
            // built-in layers such as Default.
            if (!File.Exists(path)) { Debug.LogWarning("Layers.txt not found beside the program"); return names; }
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Trim().Split(' ', 2);
                if (parts.Length == 2 && int.TryParse(parts[0], out int n) && n >= 0 && n < 32) names[n] = parts[1].Trim();
            }
            return names;
        }

        public static int NameToLayer(string name) => Array.IndexOf(layers(), name);
        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? layers()[layer] ?? "" : "";
        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }
}
