/*
 * Simulates a ball's flight one step at a time, and also finds a launch velocity that reaches a
 * target point. Calculate moves the position by the velocity and then adds Physics.Gravity, once
 * per step, so a velocity here is a distance per step, and each step is stamped
 * Time.fixedDeltaTime later. Bounces, a one-off spin kick, damping and the wicket boxes shape the
 * samples stored in the BallPath it returns. CalculateStartingVelocity reverses that same step
 * rule in closed form. The wicket tests read scene objects from Objects, so Objects.Initialize
 * must run first, and the EndOn and IgnoreWickets setters only matter if called before Calculate.
 */
using UnityEngine;

public class BallPathCalculator
{
	public const float BALL_RADIUS = 0.5f;
	
	private bool _endOnStop = true;
	
	private bool _endOnTime = true;
	private float _endTime = 20.0f;
	
	private bool _endOnWickets = true;
	private bool _endOnZ = false;
	private float _endZ = Physics.UnitsPerMeter * 12.0f;
	
	/// <summary>
	/// When true, Calculate skips both wicket tests, so HitsWickets stays false and the wicket end
	/// condition can never fire.
	/// </summary>
	private bool _ignoreWickets = false;
	
	public BallPathCalculator()
	{
	}
	
	public void EndOnTime(float time)
	{
		_endOnTime = true;
		_endTime = time;
	}
	
	public void EndOnZ(float endZ)
	{
		_endOnZ = true;
		_endZ = endZ;
	}
	
	public void EndOnWickets(bool endOnWickets)
	{
		_endOnWickets = endOnWickets;
	}
	
	public void IgnoreWickets(bool ignoreWickets)
	{
		_ignoreWickets = ignoreWickets;
	}
	
	/// <summary>
	/// The first sample is the start state at time 0. _endOnStop and _endOnTime start true and no
	/// setter clears them, so with a positive fixedDeltaTime the loop ends by _endTime at the
	/// latest.
	/// </summary>
	public BallPath Calculate(Vector3 position, Vector3 velocity, Vector3 spin)
	{
		Vector3 ballPosition = position;
		Vector3 ballVelocity = velocity;
		Vector3 gravity = Physics.Gravity;
		
		float timestamp = 0.0f;
		int i = 0;
		BallPath path = new BallPath();
		path.AddSample(ballPosition, ballVelocity, timestamp, spin);
		
		// Once set, this is never cleared, so every sample after the first ground contact is
		// flagged HitGround.
		bool hitGround = false;
		
		while(true)
		{
			Vector3 lastPosition = ballPosition;
			// The position moves before gravity is added, so after n steps the height has changed
			// by n·v0.y plus n(n−1)/2·gravity.y; CalculateStartingVelocityForTime solves this rule
			// backwards.
			ballPosition += ballVelocity;
			
			ballVelocity += gravity;
			
			// Detect ground hit
			if(ballPosition.y < BALL_RADIUS)
			{
				hitGround = true;
				ballPosition.y = BALL_RADIUS;
				// The bounce reverses 42% of the vertical speed, then keeps 92% of the whole
				// velocity. Spin is added only at the first ground contact and is then zeroed, so
				// later bounces get nothing from it.
				ballVelocity.y = ballVelocity.y * -0.42f;
				
				ballVelocity *= 0.92f;
				
				ballVelocity += spin;
				
				spin = Vector3.zero;
				
				// Drops bounces too weak to outlast one step of gravity, so the ball rolls at
				// BALL_RADIUS instead of hopping in tiny jumps.
				if(Mathf.Abs(ballVelocity.y) < Mathf.Abs(gravity.y) + 0.1f)
					ballVelocity.y = 0.0f;
			}
			
			Vector3 hitPoint = Vector3.zero;
			
			// The batter wicket is tested first, and the bowler wicket only if no wicket has been
			// hit yet. A hit snaps the ball to the entry point, stops it, and records the time at
			// the start of this step.
			if(_ignoreWickets == false)
			{
				// Detect wicket hit
				if(path.HitsWickets == false &&
					BallIsHittingBatterWicket(lastPosition, ballPosition, out hitPoint) == true)
				{
					ballPosition = hitPoint;
					path.HitsWickets = true;
					path.HitsBatterWickets = true;
					path.WicketHitTime = timestamp;
					ballVelocity = Vector3.zero;
				}
				
				if(path.HitsWickets == false &&
					BallIsHittingBowlerWicket(lastPosition, ballPosition, out hitPoint) == true)
				{
					ballPosition = hitPoint;
					path.HitsWickets = true;
					path.HitsBowlerWickets = true;
					path.WicketHitTime = timestamp;
					ballVelocity = Vector3.zero;
				}
			}
			timestamp += Time.fixedDeltaTime;
			path.AddSample(ballPosition, ballVelocity, timestamp,
						   spin, hitGround);
			
			// Air damping is applied after the sample is stored, so each recorded velocity is the
			// value before damping.
			ballVelocity *= 0.9988f;
			
			// Check loop end conditions
			if(_endOnStop == true &&
				ballVelocity.magnitude < 0.01f &&
				ballPosition.y < 0.6f)
			{
				// Ends on a ball at rest: speed under 0.01 per step and close to ground level.
				break;
			}
			
			if(_endOnTime == true &&
				timestamp >= _endTime)
			{
				break;
			}
			
			if(_endOnZ == true &&
				ballPosition.z > _endZ)
			{
				break;
			}
			
			if(_endOnWickets == true && 
				path.HitsWickets == true)
			{
				break;
			}
			
			i++;
		}
		
		return path;
	}
	
	/// <summary>
	/// Tries whole step counts from 1 to 999 and keeps the flight time that needs the lowest launch
	/// speed. If even that speed is over maxPower, it returns a throw at maxPower along to−from,
	/// with the vertical part replaced by distance·tan 30°. Otherwise it bisects between 1 step and
	/// that time to find the shortest flight whose speed stays within maxPower.
	/// </summary>
	public Vector3 CalculateStartingVelocity(Vector3 from, Vector3 to, float maxPower)
	{
		float minCompTime = 0.1f;
		float minCompError = 100000000.0f;
		Vector3 minCompVelocity = new Vector3(0.0f, 0.0f, 0.0f);
		for(float t = 1.0f; t < 1000.0f; t += 1.0f)
		{
			minCompVelocity = CalculateStartingVelocityForTime(from, to, t);
			float sqrMagnitude = minCompVelocity.sqrMagnitude;
			if(sqrMagnitude < minCompError)
			{
				minCompError = sqrMagnitude;
				minCompTime = t;
			}
		}
		
		float minResult = minCompError;
		float maxPowerSqr = maxPower * maxPower;
		if(minResult > maxPowerSqr)
		{
			Vector3 result = to - from;
			result[1] = result.magnitude * Mathf.Tan(30 * Mathf.Deg2Rad);
			result.Normalize();
			result *= maxPower;
			return result;
		}
		
		// Up to minCompTime, the speed falls as the time grows, so a speed that is too high means
		// more steps are needed and low moves up. The returned velocity comes from the last mid
		// tried, after 40 halvings.
		float low = 1.0f;
		float high = minCompTime;
		for(int j = 0; j < 40; j++)
		{
			float mid = (low + high) * 0.5f;
			minCompVelocity = CalculateStartingVelocityForTime(from, to, mid);
			float sqrMagnitude = minCompVelocity.sqrMagnitude;
			if(sqrMagnitude > maxPowerSqr)
			{
				low = mid;
			}
			else
			{
				high = mid;
			}
		}
		return minCompVelocity;
	}
	
	private Vector3 CalculateStartingVelocityForTime(
		                 Vector3 from, Vector3 to, float t)
	{
		// Comes from p_t = from + t·v + t(t−1)/2·g under Calculate's step rule. Example: to−from =
		// (0,0,10), g = (0,−1,0) and t = 2 give v = (0,0.5,5). Step 1 reaches (0,0.5,5) with v =
		// (0,−0.5,5), and step 2 lands on (0,0,10). Damping and bounces are left out.
		return 1.0f / t * (to - from - t * (t - 1.0f) / 2.0f * Physics.Gravity);
	}
	
	private bool BallIsHittingBatterWicket(Vector3 pos1, Vector3 pos2,
	                                       out Vector3 hitPoint)
	{
		hitPoint = Vector3.zero;
		
		GameObject ball = Objects.Ball;
		GameObject batterWicket = Objects.BatterWicket;
			
		Vector3 innerWicketCenter = batterWicket.transform.position;
			
		// The box size is built from fixed metre figures scaled to scene units. It is then grown
		// by the ball's localScale, so the path of the ball's centre can be tested as a line.
		Vector3 InnerWicketSize = new Vector3(Physics.UnitsPerMeter * (0.42f / 2 + 6 * 0.075f + 0.155f / 2 + 0.075f / 2),
				                              Physics.UnitsPerMeter * (0.711f + 0.155f),
				                              Physics.UnitsPerMeter * 0.085f);
		    
		Vector3 ballSize = ball.transform.localScale;
			
		Vector3 innerWicketMin = innerWicketCenter - InnerWicketSize * 0.5f - ballSize * 0.5f;
		Vector3 innerWicketMax = innerWicketMin + InnerWicketSize + ballSize;
			
		Vector3 currentHitPoint = Vector3.zero;
			
		// Tests the whole segment from the previous position to the current one, not only the end
		// point.
		bool hits = Intersection.RayVsAABB(pos1, pos2, innerWicketMin, innerWicketMax, ref currentHitPoint);
			
		if(hits == true)
		{
			hitPoint = currentHitPoint;
			return true;
		}
		
		return false;
	}

	private bool BallIsHittingBowlerWicket(Vector3 pos1, Vector3 pos2,
	                                       out Vector3 hitPoint)
	{
		hitPoint = Vector3.zero;
		
		GameObject ball = Objects.Ball;
		GameObject bowlerWicket = Objects.BowlerWicket;
			
		Vector3 innerWicketCenter = bowlerWicket.transform.position;
			
		// Uses the same box and test as the batter wicket, centred on the bowler wicket instead.
		Vector3 InnerWicketSize = new Vector3(Physics.UnitsPerMeter * (0.42f / 2 + 6 * 0.075f + 0.155f / 2 + 0.075f / 2),
				                              Physics.UnitsPerMeter * (0.711f + 0.155f),
				                              Physics.UnitsPerMeter * 0.085f);
			
		Vector3 ballSize = ball.transform.localScale;
			
		Vector3 innerWicketMin = innerWicketCenter - InnerWicketSize * 0.5f - ballSize * 0.5f;
		Vector3 innerWicketMax = innerWicketMin + InnerWicketSize + ballSize;
			
		Vector3 currentHitPoint = Vector3.zero;
			
		bool hits = Intersection.RayVsAABB(pos1, pos2, innerWicketMin, innerWicketMax, ref currentHitPoint);
			
		if(hits == true)
		{
			hitPoint = currentHitPoint;
			return true;
		}
		
		return false;
	}
}
