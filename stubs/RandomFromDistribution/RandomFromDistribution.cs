// Stand-in for the "Random From Distributions" asset: normal-distribution sampling within a confidence level, on UnityEngine.Random.
using System;

public static class RandomFromDistribution
{
    /// <summary>The share of the normal distribution that falls inside [min, max].</summary>
    public enum ConfidenceLevel_e
    {
        _60 = 0,
        _80,
        _90,
        _95,
        _98,
        _99,
        _998,
        _999
    }

    /// <summary>Half the range in standard deviations, one per confidence level (two-sided z-scores).</summary>
    private static readonly float[] zScores = { 0.8416f, 1.2816f, 1.6449f, 1.9600f, 2.3263f, 2.5758f, 3.0902f, 3.2905f };

    /// <summary>A normal sample with its mean at the middle of [min, max] and the range covering the
    /// confidence level, drawn again until it falls inside the range.</summary>
    public static float RandomRangeNormalDistribution(float min, float max, ConfidenceLevel_e confidence_level)
    {
        float mean = (min + max) * 0.5f;
        float sigma = (max - min) * 0.5f / zScores[(int)confidence_level];
        if (sigma == 0f)
        {
            return mean;
        }
        float low = Math.Min(min, max);
        float high = Math.Max(min, max);
        while (true)
        {
            float value = mean + sigma * StandardNormal();
            if (value >= low && value <= high)
            {
                return value;
            }
        }
    }

    /// <summary>Box-Muller on two uniform numbers from UnityEngine.Random, so Random.InitState seeds it.</summary>
    private static float StandardNormal()
    {
        float u1 = UnityEngine.Random.value;
        while (u1 <= 0f)
        {
            u1 = UnityEngine.Random.value;
        }
        float u2 = UnityEngine.Random.value;
        return (float)(Math.Sqrt(-2.0 * Math.Log(u1)) * Math.Cos(2.0 * Math.PI * u2));
    }
}
