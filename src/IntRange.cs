/*
 * Serializable integer min/max pair, like FloatRange, with min as the current value for cap and
 * zero.
 */
using System;
using UnityEngine;

[Serializable]
public class IntRange
{
    public IntRange(int a, int b)
    {
        min = a;
        max = b;
    }
    public int min;
    public int max;

    public static IntRange operator *(IntRange range, float multiplier)
    {
        // Products are truncated toward zero: 3 * 1.5 gives 4.
        return new IntRange((int)(range.min * multiplier), (int)(range.max * multiplier));
    }
    public void cap()
    {
        min = max;
    }
    public void zero()
    {
        min = 0;
    }
    public int random()
    {
        return Ju.Random(min, max);
    }
}
