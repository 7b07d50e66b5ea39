using System;
using System.Collections;
using UnityEngine;

public class ShotManager
{
	// maximum difference from how off centred 'on ball shoulder' to 'on the toes' is
	const float MAX_DEVIATION_RANDOMNESS = 10.0f;
	
	const float MAX_STAT_RANDOMNESS = 10.0f;
	
	//base success threshold for shot missing
	const float MISS_THRESHOLD = 0.1f;
	
	//base success threshold for being edged
	const float EDGE_THRESHOLD = 0.3f;
	
	private System.Random _randomGen;
	private ArrayList _shotProfiles;
        
	/// <summary>
	/// One profile per data node, in file order. That order is also the order GestureManager
	/// matches in.
	/// </summary>
	public ShotManager(string filename, System.Random randomGen)
	{
		DataFileHelper helper = new DataFileHelper(filename);
		
		_shotProfiles = new ArrayList();
		
		DataNode node = helper.GetNextNode();
		while (node != null)
		{
			_shotProfiles.Add(new ShotProfile(node));
			node = helper.GetNextNode();
		}
		
		_randomGen = randomGen;
	}
	
	public ArrayList ShotProfiles
	{
		get { return _shotProfiles; }
	}
	
	public ShotProfile FindShot(int id)
	{
		foreach (ShotProfile p in _shotProfiles)
		{
			if (p.ID == id)
			{
				return p;
			}
		}
		// The first profile with the id wins. Null means no profile has it.
		return null;
	}
	
	///
	/// if gesture == null it will return a terrible shot
	///
	public IShot CalculateShot(Gesture gesture, Delivery delivery,
		Vector3 batterPosition, PlayerStats batterStats, PlayerStats bowlerStats,
		float powerModifier, out ShotFeedback feedback, out float batterRoll)
	{
		batterRoll = 0.0f;

		// With no gesture the ball keeps the delivery's final velocity as a miss, and feedback is
		// null, so callers must check it.
		if (gesture == null)
		{
			feedback = null;
			BallPathSample lastSample = delivery.Path.GetSample(delivery.Path.Count-1);
			return new Shot(lastSample.Velocity, true);
		}
		
		feedback = new ShotFeedback();
		feedback.Name = gesture.Name;

		Vector3 batPos = gesture.BallPos;

		Vector3 sweetSpot = gesture.GetSweetSpot() + batterPosition;
		
		//Find deviation
		Vector3 difference = batPos - sweetSpot;
		Vector2 maxDeviation = gesture.GetMaxDeviation();
		
		//Find delivery path point
		float deliveryIndex = difference.z;
		
		BallPathSample sample = delivery.Path.GetSample(gesture.DeliveryIndex);
		Vector3 ballPathVelocity = sample.Velocity;
		
		// This scales x and y so that plus or minus 1 marks the edge of the allowed deviation. Max
		// deviation components must be non-zero.
		difference[0] /= maxDeviation.x;
		difference[1] /= maxDeviation.y;
		
		// Clearing z keeps timing out of the randomness. It is written back into the feedback
		// afterwards.
		difference[2] = 0.0f;
		feedback.Deviation = difference;
		
		feedback.Deviation[2] = deliveryIndex;

		if (!gesture.AllowTiming(deliveryIndex))
		{
			return new Shot(ballPathVelocity, true);
		}

		//Find randomness from deviation
		float randomness = difference.magnitude;
		
		feedback.Randomness = randomness;
		
		//Get the timing shot, find velocity/angle based on randomness
		Vector3 baseVelocity = gesture.GetBaseVelocity(deliveryIndex);

		//:: BASE SUCCESS ::

		// if randomness is 0.0 hit perfect shot, if it is 1.0 then success + miss (determined by success chance)
		SuccessCurve baseSuccessCurve = gesture.GetBaseSuccessCurve();

		// A randomness of 0 gives scale 1, 0.5 gives 0.55, 1 gives 0.1, and beyond about 1.11 the
		// scale turns negative.
		float baseSuccessScale = 1.0f - 0.9f*randomness;

		baseSuccessCurve.ScaleHeight(baseSuccessScale);

		float baseSuccess = baseSuccessCurve.GetValue(randomness);
		baseSuccess *= powerModifier;

		//:: RANDOMNESS ::

		// generate the deviation angle (limited by roll)
		float deviationAngle	= randomness*MAX_DEVIATION_RANDOMNESS;
		
		// generate a random angle for the shot (there is no deviation to worry about)
		float randomAngle   = CalculateShotRandomness(gesture, delivery, batterStats, bowlerStats, out batterRoll);
		randomAngle			*= MAX_STAT_RANDOMNESS;

		// combine the two to get the max randomness
		float maxRandomness = deviationAngle + randomAngle;
		
		// The rotation happens before scaling, and it keeps the vector's length.
		baseVelocity = AddRandomness(baseVelocity, maxRandomness);

		baseVelocity *= baseSuccess;

		// Any base success below EDGE_THRESHOLD returns the delivery velocity flagged as a miss.
		if (baseSuccess < MISS_THRESHOLD)
		{
			return new Shot(ballPathVelocity, true);
		}
		else if (baseSuccess < EDGE_THRESHOLD)
		{
			return new Shot(ballPathVelocity, true);
		}

		//:: BOUNCE ::
		//Find bounce factor of ball from the impact of the bat and the rebound
		float edgeFactorY = 0.2f;
		
		// don't want to stop the ball dead when hit so calculate ball velocity with extra surface motion
		Vector3 spinVector  = ballPathVelocity - baseVelocity;
		// This equals -1.2 times the projection of (incoming - bat) onto the bat velocity, so the
		// ball rebounds along the bat direction instead of stopping.
		Vector3 bounceVector = -Vector3.Dot(baseVelocity, spinVector) * (1.0f + edgeFactorY) * ( baseVelocity / baseVelocity.sqrMagnitude);
		
		return new Shot(ballPathVelocity + baseVelocity + bounceVector, false);
	}

	/// <summary>
	/// Returns a value clamped to 0 to 1. batterRoll is the batter's DriveShots plus Precision plus
	/// three draws of 0 to 0.2, for example 0.6 to 1.2 with the default stats.
	/// </summary>
	public float CalculateShotRandomness(Gesture gesture, Delivery delivery,
		PlayerStats batterStats, PlayerStats bowlerStats, out float batterRoll)
	{
		float randomness	= 0.0f;
		float bowlerRoll	= 0.0f;
		float flightRoll	= 0.0f;

		bowlerRoll = delivery.GetPlayerSkill(bowlerStats);

		flightRoll = batterStats.DriveShots + batterStats.Precision;

		// this is the cirtical component
		batterRoll = flightRoll + 0.2f*(float)_randomGen.NextDouble()
			+ 0.2f*(float)_randomGen.NextDouble() + 0.2f*(float)_randomGen.NextDouble();

		float bowlRoll		=  bowlerRoll + 0.2f*(float)_randomGen.NextDouble()
			+ 0.2f*(float)_randomGen.NextDouble() + 0.2f*(float)_randomGen.NextDouble();
		
		// For example, a bowl roll of 1.0 against a batter roll of 0.8 gives 0.2. A stronger
		// batter roll clamps to 0.
		randomness += bowlRoll - batterRoll;
		
		// randomAngle of 0 means that the batter hits it perfectly
		if (randomness < 0.0f)
		{
			randomness = 0.0f;
		}
		
		// max randomAngle of 1.0f
		if (randomness > 1.0f)
		{
			randomness = 1.0f;
		}
		
		return randomness;
	}
	
	/// <summary>
	/// Rotates vec by a random angle, from 0 up to randomAng degrees, about a random axis
	/// perpendicular to it. If vec is zero or parallel to the x axis, both basis vectors come out
	/// zero.
	/// </summary>
	private Vector3 AddRandomness(Vector3 vec, float randomAng)
	{
		Vector3 xAxis	= new Vector3(1,0,0);

		// first we find the cross product of what we have and something else
		Vector3 cross1	= Vector3.Cross(vec,xAxis);
	
		// cross product again to get another component for the randomness
		Vector3 cross2	= Vector3.Cross(vec, cross1);
	
		// cross 1 now becomes part of a basis
		cross1.Normalize();

		// again cross 1 becomes the basis
		cross2.Normalize();

		// generate two independent randomness within [-1,1]
		float randomVariablePhi		= 2*(float)_randomGen.NextDouble() - 1.0f;
		float randomVariableTheta	= 2*(float)_randomGen.NextDouble() - 1.0f;
	
		// combine the two randomness for an overall direction of randomness
		Vector3 randomDirection = randomVariablePhi*cross1;
		randomDirection += randomVariableTheta*cross2;
    
		// The two values are drawn uniformly over a square, so the axis directions are not uniform
		// around the circle.
		randomDirection.Normalize();
	
		// for an independent direction of randomness generate an angle to affect the randomness
		float angle = randomAng * (float)_randomGen.NextDouble();

		// this is the useful part, get a quaternion we can use to rotate them with
		Quaternion q = Quaternion.AngleAxis(angle,randomDirection);

		return q * vec;
	}
}
