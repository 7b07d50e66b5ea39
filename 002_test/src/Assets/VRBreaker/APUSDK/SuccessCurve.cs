/*
 * Wraps a NormalDist as a bell curve whose height, width and centre can be adjusted; width and
 * centre changes replace the distribution.
 */
using UnityEngine;

public class SuccessCurve
{
	private NormalDist normalCurve;

	private float _heightMultiplier = 1f;

	public SuccessCurve(float center, float firstDeviation, float heightMultiplier)
	{
		// Sigma is half the given deviation, so a deviation of 2 gives a sigma of 1.
		float sigma = firstDeviation * 0.5f;
		normalCurve = new NormalDist(center, sigma);
		_heightMultiplier = heightMultiplier;
	}

	public float Generate()
	{
		return normalCurve.Generate();
	}

	public float GetValue(float x)
	{
		float value = normalCurve.GetValue(x);
		value *= _heightMultiplier;
		// Multiplying by Sigma·√(2π) cancels a normal density's normalising factor, so the peak
		// matches the height multiplier.
		value *= normalCurve.Sigma * Mathf.Sqrt(2f * Mathf.PI);
		return value;
	}

	public void ScaleHeight(float factor)
	{
		_heightMultiplier *= factor;
	}

	public void ScaleWidth(float factor)
	{
		normalCurve = new NormalDist(normalCurve.Mew, normalCurve.Sigma * factor);
	}

	public void Shift(float amount)
	{
		normalCurve = new NormalDist(normalCurve.Mew + amount, normalCurve.Sigma);
	}
}
