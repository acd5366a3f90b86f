using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared helpers: randomness, angles in degrees (0 points right, counter-clockwise), stat
/// scaling and layer masks.
/// </summary>
public static class Ju
{
    public static float Random(float a, float b)
    {
        return UnityEngine.Random.Range(a, b);
    }
    public static float Random(float max)
    {
        return UnityEngine.Random.Range(0, max);
    }
    // Both ends can come up: Random(0, 3) gives 0, 1, 2 or 3.
    public static int Random(int a, int b)
    {
        return UnityEngine.Random.Range(a, b + 1);
    }
    public static int Random(IntRange range)
    {
        return Random(range.min, range.max);
    }

    public static bool Chance(float p)
    {
        return UnityEngine.Random.value < p;
    }
    public static bool CoinFlip()
    {
        return Chance(0.5f);
    }

    public static T RandomListElement<T>(List<T> list)
    {
        return list[UnityEngine.Random.Range(0, list.Count)];
    }
    // A random value of a dictionary, such as a pool's prefabs.
    public static TValue RandomDictionaryElement<TKey, TValue>(this IDictionary<TKey, TValue> dict)
    {
        return new List<TValue>(dict.Values)[UnityEngine.Random.Range(0, dict.Count)];
    }

    public static Vector2 RandomPointInsideBox(BoxCollider2D box)
    {
        Bounds b = box.bounds;
        return new Vector2(Random(b.min.x, b.max.x), Random(b.min.y, b.max.y));
    }
    // As RandomPointInsideBox, with x also kept inside the range (the box wins where they miss).
    public static Vector2 RandomXBoundedPoint(BoxCollider2D box, FloatRange x)
    {
        Bounds b = box.bounds;
        float min = Mathf.Clamp(x.min, b.min.x, b.max.x);
        float max = Mathf.Clamp(x.max, b.min.x, b.max.x);
        return new Vector2(Random(min, max), Random(b.min.y, b.max.y));
    }
    public static Vector2 AdjustedRandomUnitVector(FloatRange length)
    {
        return AngleToVector(Random(360f)) * length.random();
    }

    public static float VectorToAngle(Vector2 v)
    {
        return Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
    }
    public static Vector2 AngleToVector(float degrees)
    {
        float r = degrees * Mathf.Deg2Rad;
        return new Vector2(Mathf.Cos(r), Mathf.Sin(r));
    }
    public static float AngleBetween(Vector2 from, Vector2 to)
    {
        return VectorToAngle(to - from);
    }
    // The smallest difference between two angles, 0 to 180.
    public static float AngleDifference(float a, float b)
    {
        return Mathf.Abs(Mathf.DeltaAngle(a, b));
    }
    public static Vector2 PolarOffset(Vector2 origin, float distance, float degrees)
    {
        return origin + AngleToVector(degrees) * distance;
    }

    // Difficulty 1 leaves a stat as it is; above 1 the change is divided by factor ...
    public static float DampenStat(float value, float factor)
    {
        return 1 + (value - 1) / factor;
    }
    // ... or multiplied by weight.
    public static float StrengthenStat(float value, float weight)
    {
        return 1 + (value - 1) * weight;
    }

    public static int ChunkLayers()
    {
        return (1 << LayerMask.NameToLayer("Chunk")) | (1 << LayerMask.NameToLayer("BlockChunk")) | (1 << LayerMask.NameToLayer("BlockEnemyBlockChunk"));
    }
    public static int AllGroundLayers()
    {
        return ChunkLayers() | (1 << LayerMask.NameToLayer("Wall"));
    }

    static readonly int[] romanValues = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
    static readonly string[] romanNumerals = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };
    // 4 gives "IV"; 0 gives "".
    public static string ToRoman(int n)
    {
        string s = "";
        for (int i = 0; i < romanValues.Length; i++)
        {
            while (n >= romanValues[i])
            {
                s += romanNumerals[i];
                n -= romanValues[i];
            }
        }
        return s;
    }
}
