/*
 * Start position and player stats for one fielder, with fixed movement figures: 0.2 s reaction, 60
 * units per second running, and a 30 m/s throw converted to units per physics step.
 */
using UnityEngine;

public class FielderStats
{
	private Vector3 _startPosition;
	private PlayerStats _stats = new PlayerStats();

	public FielderStats()
	{
		_stats = new PlayerStats();
	}

	public Vector3 StartPosition
	{
		get
		{
			return _startPosition;
		}
		set
		{
			_startPosition = value;
		}
	}

	public PlayerStats Stats
	{
		get
		{
			return _stats;
		}
		set
		{
			_stats = value;
		}
	}

	public float ReactionTime
	{
		get
		{
			return 0.2f;
		}
	}

	public float RunningSpeed
	{
		get
		{
			return 60f;
		}
	}

	public float ThrowSpeed
	{
		get
		{
			return 30f * Physics.UnitsPerMeter * Time.fixedDeltaTime;
		}
	}
}
