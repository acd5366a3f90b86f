/*
 * Serializable min/max pair that also acts as a meter of a current value out of a maximum: min
 * holds the current value, cap fills it to max, zero empties it and adjust moves it.
 */
using System;
using UnityEngine;

[Serializable]
public class FloatRange
{
    public FloatRange(float a, float b)
    {
        min = a;
        max = b;
    }
    public float min;
    public float max;

    public static FloatRange operator *(FloatRange range, float multiplier)
    {
        return new FloatRange(range.min * multiplier, range.max * multiplier);
    }
    public static FloatRange operator /(FloatRange range, float divisor)
    {
        return new FloatRange(range.min / divisor, range.max / divisor);
    }
    public void cap()
    {
        min = max;
    }
    public void zero()
    {
        min = 0;
    }
    public float ratio()
    {
        // A zero max gives NaN or infinity.
        return min / max;
    }
    public void adjust(float amt)
    {
        // Keeps min within 0..max, e.g. min 1.8, max 2 and an adjust of 0.5 give 2.
        min = Mathf.Clamp(min + amt, 0, max);
    }
    public float random()
    {
        return Ju.Random(min, max);
    }
}
