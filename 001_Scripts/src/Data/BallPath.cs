/*
 * Stores a simulated ball flight as a list of time-stamped samples, plus flags for which wicket,
 * if any, the ball hit and when. BallPathCalculator adds samples in increasing time order, and the
 * lookups rely on that order. The overloads that take a lower bound let a caller pass back the
 * index they returned, so scanning resumes there as time moves forward.
 */
using System.Collections;
using UnityEngine;

public class BallPath
{
	private ArrayList _samples;
	private bool _hitsWickets;
	private bool _hitsBatterWickets;
	private bool _hitsBowlerWickets;
	private float _wicketHitTime;
	
	public BallPath()
	{
		_samples = new ArrayList();
		_hitsWickets = false;
		_wicketHitTime = 0.0f;
	}
	
	public bool HitsWickets
	{
		get { return _hitsWickets; }
		set { _hitsWickets = value; }
	}
	
	public bool HitsBatterWickets
	{
		get { return _hitsBatterWickets; }
		set { _hitsBatterWickets = value; }
	}
	
	public bool HitsBowlerWickets
	{
		get { return _hitsBowlerWickets; }
		set { _hitsBowlerWickets = value; }
	}
	
	public float WicketHitTime
	{
		get { return _wicketHitTime; }
		set { _wicketHitTime = value; }
	}
	
	/// <summary>
	/// Timestamp of the last sample; throws on an empty path.
	/// </summary>
	public float EndTime
	{
		get { return ((BallPathSample)_samples[_samples.Count - 1]).Timestamp; }
	}
	
	public int Count
	{
		get{ return _samples.Count; }
	}
	
	public void AddSample(BallPathSample sample)
	{
		_samples.Add(sample);
	}
	
	public void AddSample(Vector3 position, Vector3 velocity, float time, Vector3 spin)
	{
		AddSample(position, velocity, time, spin, false);
	}
	
	public void AddSample(Vector3 position,
	                      Vector3 velocity,
	                      float time,
	                      Vector3 spin,
	                      bool hitGround)
	{
		BallPathSample sample = new BallPathSample();
		sample.Position = position;
		sample.Velocity = velocity;
		sample.Timestamp = time;
		sample.Spin = spin;
		sample.HitGround = hitGround;
		AddSample(sample);
	}
	
	public Vector3 GetLerpedPosition(float time)
	{
		int dummy = 0;
		return GetLerpedPosition(time, 0, out dummy);
	}
	public Vector3 GetLerpedPosition(float time, int lowerBound)
	{
		int dummy = 0;
		return GetLerpedPosition(time, lowerBound, out dummy);
	}
	/// <summary>
	/// Starting at lowerBound, finds the first sample later than time and interpolates from the
	/// sample before it. Example: samples at 0.00 and 0.02 with positions 0 and 1, and time 0.005,
	/// give alpha 0.25 and position 0.25. A time at or before the first sample returns that sample.
	/// A time past the last sample returns the last one and sets newLowerBound to its index.
	/// lowerBound should point at a sample no later than time.
	/// </summary>
	public Vector3 GetLerpedPosition(float time, int lowerBound, out int newLowerBound)
	{
		newLowerBound = lowerBound;
		
		if(time <= GetSample(0).Timestamp)
		{
			return GetSample(0).Position;
		}
		
		BallPathSample a = GetSample(lowerBound);
		for(int i = lowerBound + 1; i < _samples.Count; i++)
		{
			BallPathSample b = GetSample(i);
			if(b.Timestamp > time)
			{
				newLowerBound = i - 1;
				// Avoids dividing by zero when two samples share a timestamp.
				if(b.Timestamp == a.Timestamp)
				{
					return b.Position;
				}
				
				float alpha = (time - a.Timestamp) / (b.Timestamp - a.Timestamp);
				return a.Position + (alpha * (b.Position - a.Position));
			}
			a = b;
		}
		newLowerBound = _samples.Count - 1;
		return GetSample(_samples.Count - 1).Position;
	}
	
	public BallPathSample GetSample(int index)
	{
		return (BallPathSample)_samples[index];
	}
	
	public int GetIndex(float time)
	{
		return GetIndex(time, 0);
	}
	
	/// <summary>
	/// Returns the index of the last sample whose timestamp is not after time, scanning from
	/// lowerBound. A time at or below zero gives 0, and a time beyond the end gives the last index.
	/// </summary>
	public int GetIndex(float time, int lowerBound)
	{
		if(time <= 0.0f)
		{
			return 0;
		}
		
		for(int i = lowerBound; i < _samples.Count; i++)
		{
			if(GetSample(i).Timestamp > time)
			{
				return i - 1;
			}
		}
		return _samples.Count - 1;
	}
}
