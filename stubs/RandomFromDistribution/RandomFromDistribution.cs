// Stand-in for RandomFromDistribution: random draws from a normal distribution.
using System;

public static class RandomFromDistribution
{
    public enum ConfidenceLevel_e { _99 }

    // A normal draw centred between min and max, spread so that 99% of draws fall inside them;
    // draws outside are drawn again, so the result stays within [min, max].
    public static float RandomRangeNormalDistribution(float min, float max, ConfidenceLevel_e confidence_level)
    {
        const float z = 2.576f;   // 99% of a normal lies within 2.576 standard deviations of its mean
        if (min > max)
            (min, max) = (max, min);
        float mean = (min + max) / 2, sd = (max - min) / 2 / z;
        while (true)
        {
            // Box-Muller from two uniform draws.
            float u1 = 1 - UnityEngine.Random.value, u2 = UnityEngine.Random.value;
            float x = mean + sd * MathF.Sqrt(-2 * MathF.Log(u1)) * MathF.Cos(2 * MathF.PI * u2);
            if (x >= min && x <= max)
                return x;
        }
    }
}
