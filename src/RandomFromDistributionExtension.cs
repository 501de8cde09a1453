using UnityEngine;

public static class RandomFromDistributionExtension 
{
	
	/// <summary>
	/// Random range using Norm distribution -- Not the best sample for game
	/// </summary>
	/// <returns>The inverted normal distribution value.</returns>
	/// <param name="min">Min.</param>
	/// <param name="max">Max.</param>
	/// <param name="confidence_level">Confidence level.</param>
    public static float RandomRangeInverseNormalDistribution(float min, float max, RandomFromDistribution.ConfidenceLevel_e confidence_level)
    {

		// normalized_value 0 = min, .5 = mean, 1 = max

        float normalized_value = RandomFromDistribution.RandomRangeNormalDistribution(0,1, confidence_level);

		// Mirrors each half of the distribution so values near the mean move toward the edges. 0.4
		// becomes 0.1, 0.6 becomes 0.9, and 0.5 maps to 1.0.
		float adjusted_value = normalized_value;

		adjusted_value -= 0.5f;

		if (adjusted_value < 0)
		{
			adjusted_value = -0.5f - adjusted_value;  // negative mirror
		}
		else
		{
			adjusted_value = 0.5f - adjusted_value; // positive mirror
		}

		adjusted_value += 0.5f; // shift back into range

		// Linear equation - final adjusted value
		// between on scale of where value lies along x axis
		// x axis is between min and max
		// y axis is between 0 and 1

		return Mathf.Lerp(min, max, adjusted_value);

    }


   
}
