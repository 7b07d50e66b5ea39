/*
 * Precomputes one delivery as a timed action list per fielder plus the ball's full path, without
 * touching the scene. ProcessSimulation resets state and runs the first part from the batted path;
 * each part finds the first fielder who can reach the ball, copies ball samples up to then into
 * the total path and rolls a catch outcome. A miss, deflection or throw stores the next path in
 * _nextBallPath and sets _endTime, leaving IsComplete false so the caller must call
 * ProcessNextPart with new positions; a catch on the full, a run-and-stump, a boundary or hitting
 * the wickets ends it. Index 0 is the keeper, 10 the bowler.
 */
using System;
using System.Collections;
using UnityEngine;

public class FieldingSimulator
{
	private class PotentialCatch
	{
		public int FielderIndex;
		public Vector3 CatchPosition;
		public float CatchTime;

		public PotentialCatch(int index, Vector3 pos, float time)
		{
			FielderIndex = index;
			CatchPosition = pos;
			CatchTime = time;
		}
	}

	/// <summary>
	/// Ball height in world units at or below which a fielder can take it; FielderManager also uses
	/// it when placing the keeper.
	/// </summary>
	public const float MAX_CATCH_HEIGHT = 30f;
	public const float FIELD_WIDTH = 1217.66f;
	public const float FIELD_HEIGHT = 1441.051f;
	private const float INITIAL_CATCH_DISTANCE = 0f;
	private const float ALLOWABLE_BETTER_CATCH_DELAY = 0.6f;
	private const float IDEAL_CATCH_HEIGHT = 10f;
	private const float FINISHING_TIME = 1.5f;
	private const float MAX_CATCH_ZONE_MODIFIER = 2.5f;
	private const float CATCH_ZONE_MODIFIER_GRADIENT = -0.05f;
	private const float IN_FIELD_FLIGHT_TIME = 1.5f;
	private const float GROUND_SPEED_MODIFIER = -0.05f;
	private const float MAX_RUN_AND_STUMP_DISTANCE = 60f;
	private const float MAX_STUMPING_DISTANCE = 15f;
	/// <summary>
	/// The keeper's end; the bowler's end is the mirror point at z -110, written inline where used.
	/// </summary>
	private static Vector3 WICKET_POSITION = new Vector3(0f, 0f, 110f);
	/// <summary>
	/// Height of a fielder's hands above his feet, used for the throw origin and for how far the
	/// ball passes from the hands.
	/// </summary>
	private static Vector3 FIELDER_CATCH_DISPLACEMENT = new Vector3(0f, 16f, 0f);
	/// <summary>
	/// One list of timed IFielderAction entries per fielder, appended across all parts.
	/// </summary>
	private ArrayList[] _fielderActions;
	private BallPath _totalBallPath;
	private ArrayList _fielders;
	private System.Random _randomGen;
	private BallResult _result;
	private Vector3[] _position;
	private bool[] _alreadyCaught = new bool[FielderManager.nFielders];
	private bool _isComplete;
	private BallPathCalculator _bpc;
	private BallPath _nextBallPath;
	private float _batterRoll;
	private float _fielderSpeedModifier;
	private float _catchingSkillModifier;
	/// <summary>
	/// Time at which the current part starts; the next ProcessNextPart call continues from here.
	/// </summary>
	private float _endTime = 99999f;
	private bool _throwingToWkOrBowler;
	private int _lastBallPosition = 1;

	public ArrayList[] FielderActions
	{
		get
		{
			return _fielderActions;
		}
	}

	public BallPath BallPath
	{
		get
		{
			return _totalBallPath;
		}
	}

	public float EndTime
	{
		get
		{
			return _endTime;
		}
	}

	public BallResult BallResult
	{
		get
		{
			return _result;
		}
	}

	public bool IsComplete
	{
		get
		{
			return _isComplete;
		}
	}

	public FieldingSimulator()
	{
		_bpc = new BallPathCalculator();
	}

	/// <summary>
	/// Seeds each fielder's timeline with an idle at time 0 and runs the first part with isOnFull
	/// true, so only the batted path can give a six or a catch on the full.
	/// </summary>
	public void ProcessSimulation(BallPath ballPath, ArrayList fielders, System.Random randomGen, float batterRoll, float fielderSpeedModifier, float catchingSkillModifier)
	{
		_result = new BallResult();
		_isComplete = false;
		_lastBallPosition = 0;
		_randomGen = randomGen;
		_fielders = fielders;
		_fielderActions = new ArrayList[_fielders.Count];
		_position = new Vector3[_fielders.Count];
		_totalBallPath = new BallPath();
		_nextBallPath = ballPath;
		_batterRoll = batterRoll;
		_fielderSpeedModifier = fielderSpeedModifier;
		_catchingSkillModifier = catchingSkillModifier;
		_endTime = 0f;
		for (int i = 0; i < _fielders.Count; i++)
		{
			_fielderActions[i] = new ArrayList();
			// The fielders list holds FielderStats, in the same index order as the manager's
			// controllers.
			_position[i] = ((FielderStats)_fielders[i]).StartPosition;
		}
		StopAllFielders(0f);
		ProcessNextPart(_position, 0f, true);
	}

	/// <summary>
	/// Queued 0.01 s after _endTime, which during a part is that part's start time.
	/// </summary>
	private void RunBowlerToWickets()
	{
		ArrayList bowlerActions = this._fielderActions[10];
		Vector3 to = new Vector3(0f, 0f, -110f);
		bowlerActions.Add(new FielderRun(to, this._endTime + 0.01f, this._fielderSpeedModifier, false));
	}

	private void RunWicketKeeperToWickets()
	{
		ArrayList wicketKeeperActions = this._fielderActions[0];
		Vector3 to = WICKET_POSITION;
		wicketKeeperActions.Add(new FielderRun(to, this._endTime + 0.01f, this._fielderSpeedModifier, false));
	}

	public void ProcessNextPart(Vector3[] positions)
	{
		ProcessNextPart(positions, this._endTime, false);
	}

	/// <summary>
	/// Sample timestamps are relative to the part, so every copied sample is shifted by startTime
	/// into simulation time.
	/// </summary>
	private void ProcessNextPart(Vector3[] positions, float startTime, bool isOnFull)
	{
		float time = startTime;
		BallPath ballPath = this._nextBallPath;
		int pathIndex = 0;
		for (int i = 0; i < positions.Length; i++)
		{
			this._position[i] = positions[i];
		}
		if (ballPath.HitsWickets)
		{
			AddFullPath(ballPath, startTime, out time);
			EndSimulation(time);
			return;
		}
		ArrayList potentialCatches = this.CalculatePotentialCatches(ballPath);
		this._throwingToWkOrBowler = false;
		// CalculatePotentialCatches stops at the first time step with a candidate and this body
		// ends in return, so one catch attempt is resolved per part.
		foreach (FieldingSimulator.PotentialCatch potentialCatch in potentialCatches)
		{
			int fielderIndex = potentialCatch.FielderIndex;
			FielderStats fielderStats = (FielderStats)this._fielders[fielderIndex];
			this._fielderActions[fielderIndex].Add(new FielderRun(potentialCatch.CatchPosition, startTime + fielderStats.ReactionTime, this._fielderSpeedModifier, false));
			if (!this.IsBowler(fielderIndex))
			{
				RunBowlerToWickets();
			}
			if (!this.IsWicketKeeper(fielderIndex))
			{
				RunWicketKeeperToWickets();
			}
			float catchTime = potentialCatch.CatchTime + startTime;
			int k = pathIndex;
			// Copies samples before the catch into the total path, clearing isOnFull at the first
			// ground contact; a sample past the boundary ends the ball as a six if it has not
			// touched the ground, a four otherwise.
			while (k < ballPath.Count)
			{
				BallPathSample sample = ballPath.GetSample(k);
				if (sample.Timestamp < potentialCatch.CatchTime)
				{
					if (isOnFull && sample.HitGround)
					{
						isOnFull = false;
					}
					if (PastBoundary(sample.Position))
					{
						this._result.IsSix = isOnFull;
						this._result.IsFour = !isOnFull;
						RunBowlerToWickets();
						RunWicketKeeperToWickets();
						EndSimulation(startTime + sample.Timestamp);
						return;
					}
					sample.Timestamp += startTime;
					this._totalBallPath.AddSample(sample);
					pathIndex++;
					k++;
				}
				else
				{
					break;
				}
			}
			// If the catch comes after the path's last sample, the ball waits at its last position
			// with zero velocity until the catch time.
			if (k >= ballPath.Count)
			{
				BallPathSample lastSample = ballPath.GetSample(ballPath.Count - 1);
				this._totalBallPath.AddSample(lastSample.Position, Vector3.zero, catchTime, Vector3.zero, lastSample.HitGround);
			}
			BallPathSample catchSample = this._totalBallPath.GetSample(this._totalBallPath.Count - 1);
			Vector3 position = catchSample.Position;
			Vector3 velocity = catchSample.Velocity;
			Vector3 spin = catchSample.Spin;
			Vector3 groundVelocity = this.GetXZComponent(velocity);
			// Horizontal speed in meters per second: velocity is per physics step, so it is
			// converted to meters and divided by fixedDeltaTime.
			float groundSpeed = groundVelocity.magnitude * Physics.MetersPerUnit / Time.fixedDeltaTime;
			float catchRollOff = 0f;
			if (fielderIndex != 0)
			{
				catchRollOff = this.CalculateCatchRollOff(potentialCatch.CatchTime, groundSpeed, position, potentialCatch.CatchPosition, fielderStats.Stats);
			}
			else
			{
				// The keeper skips the skill model and rolls in -0.2 to 4.8, so about 98% of his
				// rolls land in the catch band.
				catchRollOff = -0.2f + (float)(this._randomGen.NextDouble() * 5.0);
			}
			// Above -0.1 is a catch, taken on the full only if the ball has not bounced and the
			// roll is positive; -0.2 to -0.1 deflects; -0.2 or lower misses.
			if (catchRollOff > -0.1f)
			{
				if (isOnFull && catchRollOff > 0f)
				{
					this.ProcessCaughtOnFull(fielderIndex, ref position, catchTime);
				}
				else
				{
					this.ProcessCaughtOnBounce(potentialCatch, fielderIndex, ref position, fielderStats, catchTime, catchRollOff);
				}
			}
			else if (catchRollOff > -0.2f)
			{
				this.ProcessDeflection(fielderIndex, catchTime, ref position, ref velocity);
			}
			else
			{
				this.ProcessMissCatch(fielderIndex, catchTime, ref position, ref velocity, ref spin);
			}
			return;
		}
	}

	/// <summary>
	/// Ends the delivery at the catch time with the catcher holding the ball and idling once the
	/// catch animation finishes.
	/// </summary>
	private void ProcessCaughtOnFull(int index, ref Vector3 ballPos, float catchTime)
	{
		this._fielderActions[index].Add(new FielderCatch(ballPos.y, catchTime, true));
		this._result.IsCaughtOnFull = true;
		this._fielderActions[index].Add(new FielderIdle(catchTime + FielderCatch.CATCH_ANIMATION_TIME, true));
		EndSimulation(catchTime);
	}

	private void ProcessCaughtOnBounce(FieldingSimulator.PotentialCatch potentialCatch, int index, ref Vector3 ballPos, FielderStats fielderStats, float catchTime, float catchRollOff)
	{
		this._fielderActions[index].Add(new FielderCatch(ballPos.y, catchTime, true));
		float catchDelay = FielderCatch.CATCH_ANIMATION_TIME;
		// Weaker rolls take longer to gather: below 0 adds 0.5 s (1.3 s total), below 0.1 adds 0.2
		// s, otherwise only the 0.8 s animation.
		if (catchRollOff < 0f)
		{
			catchDelay += 0.5f;
		}
		else if (catchRollOff < 0.1f)
		{
			catchDelay += 0.2f;
		}
		this._totalBallPath.AddSample(potentialCatch.CatchPosition, Vector3.zero, catchTime + catchDelay, Vector3.zero);
		Vector3 catchPosition = potentialCatch.CatchPosition;
		Vector3 throwPosition = catchPosition + FIELDER_CATCH_DISPLACEMENT;
		Vector3 target = Vector3.zero;
		// Positive z throws to the keeper's end, otherwise the bowler's. A low target on the
		// stumps is used when the catcher is that end's player or that player cannot reach his
		// wicket within the part's catch time; otherwise the ball goes to hand height at the
		// wicket.
		if (throwPosition.z > 0f)
		{
			if (this.IsWicketKeeper(index) || !this.WicketKeeperCanMakeIt(catchTime - this._endTime))
			{
				target = new Vector3(0f, 3.5f, 100f);
			}
			else
			{
				target = new Vector3(0f, IDEAL_CATCH_HEIGHT, 110f);
				this._throwingToWkOrBowler = true;
			}
		}
		else if (this.IsBowler(index) || !this.BowlerCanMakeIt(catchTime - this._endTime))
		{
			target = new Vector3(0f, 3.5f, -100f);
		}
		else
		{
			target = new Vector3(0f, IDEAL_CATCH_HEIGHT, -110f);
			this._throwingToWkOrBowler = true;
		}
		Vector3 offset = throwPosition - target;
		float distance = offset.magnitude;
		// Measured from the hands, so height counts. Example: 40 units away means a 25-unit run at
		// speed 60, about 0.42 s, before stumping, since the last 15 units need no run.
		if (distance <= MAX_RUN_AND_STUMP_DISTANCE)
		{
			float stumpTime = catchDelay + catchTime;
			if (distance > MAX_STUMPING_DISTANCE)
			{
				Vector3 runStart = potentialCatch.CatchPosition;
				Vector3 runOffset = this.GetXZComponent(target) - this.GetXZComponent(potentialCatch.CatchPosition);
				runOffset.Normalize();
				runOffset *= distance - MAX_STUMPING_DISTANCE;
				float runDistance = runOffset.magnitude;
				float runTime = runDistance / (fielderStats.RunningSpeed * this._fielderSpeedModifier);
				this._fielderActions[index].Add(new FielderRun(runStart + runOffset, stumpTime, this._fielderSpeedModifier, true));
				stumpTime += runTime;
				this._totalBallPath.AddSample(runStart + runOffset, Vector3.zero, stumpTime, Vector3.zero);
			}
			float time = stumpTime + FielderStump.STUMP_ANIMATION_LENGTH;
			this._fielderActions[index].Add(new FielderStump(target, stumpTime));
			this._fielderActions[index].Add(new FielderIdle(time, true));
			this.EndSimulation(time);
		}
		else
		{
			float minThrowSpeed = 0.5f * fielderStats.ThrowSpeed;
			float maxThrowSpeed = fielderStats.ThrowSpeed;
			float throwDistance = (target - throwPosition).magnitude;
			// Speed grows linearly from half to full ThrowSpeed over 600 units and is capped; 300
			// units gives 0.75 of ThrowSpeed.
			float throwSpeed = minThrowSpeed + (maxThrowSpeed - minThrowSpeed) * (throwDistance / 600f);
			if (throwSpeed > maxThrowSpeed)
			{
				throwSpeed = maxThrowSpeed;
			}
			Vector3 initialVelocity = this._bpc.CalculateStartingVelocity(throwPosition, target, throwSpeed);
			this._nextBallPath = this._bpc.Calculate(throwPosition, initialVelocity, Vector3.zero);
			// Release is 0.8 s plus the gather delay after the catch, the wind-up starts 0.5 s
			// earlier, idling follows 0.3 s after release, and the next part starts at release.
			float throwTime = catchTime + 0.8f + catchDelay;
			this._fielderActions[index].Add(new FielderThrowWindUp(target, throwTime - FielderThrowWindUp.THROW_ANIMATION_WIND_UP));
			this._fielderActions[index].Add(new FielderThrowWindDown(target, throwTime));
			this._fielderActions[index].Add(new FielderIdle(throwTime + FielderThrowWindDown.THROW_ANIMATION_WIND_DOWN, false));
			this._endTime = throwTime;
		}
	}

	/// <summary>
	/// True when a straight run to the wicket takes less than the given time; 30 units at speed 60
	/// needs 0.5 s.
	/// </summary>
	private bool WicketKeeperCanMakeIt(float time)
	{
		Vector3 position = this._position[0];
		Vector3 wicket = WICKET_POSITION;
		float distance = (position - wicket).magnitude;
		float speed = (this._fielders[0] as FielderStats).RunningSpeed * this._fielderSpeedModifier;
		return distance / speed < time;
	}

	private bool BowlerCanMakeIt(float time)
	{
		Vector3 position = this._position[10];
		Vector3 wicket = new Vector3(0f, 0f, -110f);
		float distance = (position - wicket).magnitude;
		float speed = (this._fielders[10] as FielderStats).RunningSpeed * this._fielderSpeedModifier;
		return distance / speed < time;
	}

	/// <summary>
	/// The ball carries on from where it was with unchanged velocity and spin, and the next part
	/// starts at the catch time.
	/// </summary>
	private void ProcessMissCatch(int index, float catchTime, ref Vector3 ballPos, ref Vector3 velocity, ref Vector3 spin)
	{
		this._fielderActions[index].Add(new FielderCatch(ballPos.y, catchTime, false));
		this._nextBallPath = this._bpc.Calculate(ballPos, velocity, spin);
		this._endTime = catchTime;
		this._fielderActions[index].Add(new FielderIdle(catchTime + FielderCatch.CATCH_ANIMATION_TIME, false));
	}

	/// <summary>
	/// Each velocity component shifts by a random amount in -1 to 1 and spin is dropped; every
	/// fielder is sent idle once the catch animation ends.
	/// </summary>
	private void ProcessDeflection(int index, float catchTime, ref Vector3 ballPos, ref Vector3 velocity)
	{
		this._fielderActions[index].Add(new FielderCatch(ballPos.y, catchTime, false));
		Vector3 deflection = new Vector3((float)this._randomGen.NextDouble() - 0.5f, (float)this._randomGen.NextDouble() - 0.5f, (float)this._randomGen.NextDouble() - 0.5f);
		deflection *= 2f;
		this._nextBallPath = this._bpc.Calculate(ballPos, velocity + deflection, Vector3.zero);
		this._endTime = catchTime;
		StopAllFielders(catchTime + FielderCatch.CATCH_ANIMATION_TIME);
	}

	private bool IsWicketKeeper(int index)
	{
		return index == 0;
	}

	private bool IsBowler(int index)
	{
		return index == 10;
	}

	private void EndSimulation(float time)
	{
		Console.Instance.AddMessage("Ending fSim proc @ " + time);
		this._endTime = time;
		this._result.TimeToWicket = time;
		this._isComplete = true;
	}

	private void AddFullPath(BallPath ballPath, float startTime, out float time)
	{
		time = startTime;
		for (int i = 0; i < ballPath.Count; i++)
		{
			BallPathSample sample = ballPath.GetSample(i);
			sample.Timestamp += startTime;
			time = sample.Timestamp;
			this._totalBallPath.AddSample(sample);
		}
	}

	/// <summary>
	/// Steps along the path, and past its end holds the last position while adding physics steps,
	/// until a fielder can reach a point at or below catch height; the closest such fielder is the
	/// single entry returned.
	/// </summary>
	private ArrayList CalculatePotentialCatches(BallPath ballPath)
	{
		ArrayList potentialCatches = new ArrayList();
		bool found = false;
		float time = 0f;
		BallPathSample firstSample = ballPath.GetSample(0);
		Vector3 ballPosition = firstSample.Position;
		for (int i = 0; i < this._fielders.Count; i++)
		{
			this._alreadyCaught[i] = false;
		}
		int j = 0;
		while (!found)
		{
			if (j < ballPath.Count)
			{
				BallPathSample sample = ballPath.GetSample(j);
				ballPosition = sample.Position;
				time = ballPath.GetSample(j).Timestamp;
			}
			else
			{
				time += Time.fixedDeltaTime;
			}
			if (ballPosition.y <= MAX_CATCH_HEIGHT)
			{
				ArrayList candidates = new ArrayList();
				for (int k = 0; k < this._fielders.Count; k++)
				{
					FielderStats fielderStats = (FielderStats)this._fielders[k];
					// A fielder runs only after his reaction time; reach then grows on the ground,
					// e.g. at 1.0 s with 0.2 s reaction and speed 60 it is 48 units.
					if (!(time < fielderStats.ReactionTime) && !this._alreadyCaught[k])
					{
						float runTime = time - fielderStats.ReactionTime;
						float reach = INITIAL_CATCH_DISTANCE + runTime * fielderStats.RunningSpeed * this._fielderSpeedModifier;
						bool atWickets = false;
						if (this.IsBowler(k))
						{
							Vector3 position = this._position[k];
							Vector3 wicket = new Vector3(0f, 0f, -110f);
							Vector3 offset = position - wicket;
							if (offset.magnitude < 5f)
							{
								atWickets = true;
							}
						}
						if (this.IsWicketKeeper(k))
						{
							Vector3 position = this._position[k];
							Vector3 wicket = WICKET_POSITION;
							Vector3 offset = position - wicket;
							if (offset.magnitude < 5f)
							{
								atWickets = true;
							}
						}
						// A bowler or keeper within 5 units of his stumps gets a fixed 5-unit
						// reach instead of a running one.
						if (atWickets)
						{
							reach = 5f;
						}
						Vector3 toFielder = this._position[k] - ballPosition;
						Vector3 groundOffset = this.GetXZComponent(toFielder);
						if (groundOffset.sqrMagnitude < reach * reach)
						{
							Vector3 catchPosition = ballPosition;
							catchPosition[1] = fielderStats.StartPosition[1];
							candidates.Add(new FieldingSimulator.PotentialCatch(k, catchPosition, time));
							found = true;
						}
					}
				}
				if (candidates.Count != 0)
				{
					float bestDistance = 9999f;
					FieldingSimulator.PotentialCatch best = null;
					foreach (FieldingSimulator.PotentialCatch candidate in candidates)
					{
						float distanceSq = (this._position[candidate.FielderIndex] - candidate.CatchPosition).sqrMagnitude;
						if (distanceSq < bestDistance * bestDistance)
						{
							bestDistance = Mathf.Sqrt(distanceSq);
							best = candidate;
						}
					}
					potentialCatches.Add(best);
					this._alreadyCaught[best.FielderIndex] = true;
				}
			}
			j++;
		}
		return potentialCatches;
	}

	/// <summary>
	/// Skill (reflexes under 1.5 s of flight, awareness later, plus catching) times a factor that
	/// drops 0.05 per unit the ball is from the hands and 0.05 per m/s of ground speed, plus 0 to
	/// 0.6 noise, minus the batter's roll. Example: 10 units off at 4 m/s gives 2.5 - 0.5 - 0.2 =
	/// 1.8.
	/// </summary>
	private float CalculateCatchRollOff(float time, float groundSpeed, Vector3 ballPos, Vector3 fielderPos, PlayerStats stats)
	{
		float speedPenalty = groundSpeed * GROUND_SPEED_MODIFIER;
		Vector3 displacement = this.CalculateCatchDisplacement(ballPos, fielderPos);
		float catchZone = MAX_CATCH_ZONE_MODIFIER + CATCH_ZONE_MODIFIER_GRADIENT * displacement.magnitude;
		float rollOff = 0f;
		if (time < IN_FIELD_FLIGHT_TIME)
		{
			rollOff += stats.Reflexes + stats.Catching;
		}
		else
		{
			rollOff += stats.Awareness + stats.Catching;
		}
		rollOff *= catchZone + speedPenalty;
		rollOff += 0.2f * (float)this._randomGen.NextDouble() + 0.2f * (float)this._randomGen.NextDouble() + 0.2f * (float)this._randomGen.NextDouble();
		return rollOff - this._batterRoll;
	}

	private Vector3 CalculateCatchDisplacement(Vector3 ballPos, Vector3 fielderPos)
	{
		return ballPos - (fielderPos + FieldingSimulator.FIELDER_CATCH_DISPLACEMENT);
	}

	private Vector3 GetXZComponent(Vector3 vector)
	{
		return new Vector3(vector.x, 0f, vector.z);
	}

	/// <summary>
	/// Appends an idle without the ball to every fielder's timeline at the given time.
	/// </summary>
	private void StopAllFielders(float time)
	{
		for (int i = 0; i < this._fielders.Count; i++)
		{
			this._fielderActions[i].Add(new FielderIdle(time, false));
		}
	}

	/// <summary>
	/// Elliptical boundary: x and z are divided by the half field width and height, and anything
	/// beyond unit distance is outside.
	/// </summary>
	public static bool PastBoundary(Vector3 ballPos)
	{
		float width = 0.5f * FIELD_WIDTH;
		float height = 0.5f * FIELD_HEIGHT;
		ballPos = new Vector3(ballPos.x / width, 0f, ballPos.z / height);
		return ballPos.sqrMagnitude > 1f;
	}
}
