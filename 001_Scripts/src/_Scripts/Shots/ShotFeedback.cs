/*
 * Data-only record of a shot's name, a deviation vector and a randomness amount.
 */
using UnityEngine;

public class ShotFeedback
{
	public Vector3	Deviation;
	public string	Name;
	public float	Randomness;
}
