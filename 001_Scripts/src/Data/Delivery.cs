/*
 * Builds one bowled ball: it solves a launch velocity toward the bounce target, pushes it sideways
 * by a random amount that depends on accuracy, and simulates the resulting BallPath during
 * construction.
 */
using UnityEngine;

public class Delivery
{
	private DeliveryProfile _deliveryProfile;
	private Vector3 _bounceTarget;
	private BallPath _path;
	private float _pathEndWidth = 1.0f;
	
	public Delivery(DeliveryProfile deliveryProfile, Vector3 from, Vector3 to, float power, float spin, float accuracyModifier, bool isReal)
	{
		_deliveryProfile = deliveryProfile;
		
		BallPathCalculator calculator = new BallPathCalculator();
		
		Vector3 initialVelocity = calculator.CalculateStartingVelocity(from, to, power);
		
		if(accuracyModifier > 1.0f)
			accuracyModifier = 1.0f;
		
		if(accuracyModifier < -1.0f)
			accuracyModifier = -1.0f;
		
		// Maps the clamped modifier from 1 down to −1 onto accuracy 0 up to 1, with 0 giving 0.5.
		// A higher value means more sideways scatter, up to ±0.3, and a wider PathEndWidth, from 1
		// to 11.
		float accuracy = (accuracyModifier - 1.0f) * (-0.5f);
		
		float random = 0.3f * Random.Range(-accuracy, accuracy);
		
		_bounceTarget = to;
		_pathEndWidth = 10.0f * accuracy + 1.0f;
		
		// Deliveries that are not real ignore wickets; both kinds stop once z passes 110.
		if(isReal == false)
		{
			calculator.IgnoreWickets(true);
			calculator.EndOnZ(110.0f);
		}
		else
		{
			calculator.EndOnZ(110.0f);
		}
		
		// The offset is added after the velocity is solved, so the ball no longer lands exactly on
		// the target.
		initialVelocity[0] += random;
		
		_path = calculator.Calculate(from, initialVelocity, new Vector3(spin, 0.0f, 0.0f));
	}
	
	public BallPath Path
	{
		get { return _path; }
	}
	
	public DeliveryProfile DeliveryProfile
	{
		get { return _deliveryProfile; }
	}
	
	public Vector3 BounceTarget
	{
		get { return _bounceTarget; }
	}
	
	public float PathEndWidth
	{
		get { return _pathEndWidth; }
	}
	
	public string Name
	{
		get { return _deliveryProfile.Name; }
	}
	
	public float GetPlayerSkill(PlayerStats stats)
	{
		return _deliveryProfile.GetPlayerSkill(stats);
	}
}
