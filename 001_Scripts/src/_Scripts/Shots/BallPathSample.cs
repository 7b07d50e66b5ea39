/*
 * One sample of a ball's path, recording position, velocity, spin and time, plus whether it has
 * hit the ground.
 */
using UnityEngine;

public struct BallPathSample
{
	public Vector3	Position;
	public Vector3	Velocity;
	public float    Timestamp;
	public Vector3	Spin;
	public bool		HitGround;
}
