/*
 * Scale constants: ten world units per meter, plus a gravity step.
 */
using UnityEngine;

public class Physics {
	public static readonly float UnitsPerMeter = 10f;
	public static readonly float MetersPerUnit = 1f / UnitsPerMeter;
	/// <summary>
	/// Scaled by the fixed timestep squared, read once at static initialisation.
	/// </summary>
	public static readonly Vector3 Gravity = -9.8f * UnitsPerMeter * Time.fixedDeltaTime * Time.fixedDeltaTime * Vector3.up;
}
