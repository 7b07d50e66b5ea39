/*
 * Animates the ball along its hit path and lets the fielders act, then hands over to
 * PostDeliveryState. The constructor plays a crowd cheer and records the start time. Each Update
 * uses the time since then to place the ball until a fielder holds it. Once the simulator's
 * EndTime has passed, each Update advances the FieldingSimulator until it reports IsComplete.
 * After that it waits ENDING_TIME before collecting the result and switching state.
 */
using UnityEngine;

public class BallHitState : GameState {
	private const float ENDING_TIME = 1.0f;
	
	FieldingSimulator _fieldingSimulator;
	BallPath _ballPath;
	
	private float _shotHitStartTime;
	private int _lastIndex;
	
	Transform _ballTransform;
	
	private bool _fieldingComplete = false;
	private float _fieldingCompleteAt = 0.0f;
	
	public BallHitState()
	{
		_ballTransform = Objects.Ball.transform;
		
		_lastIndex = 0;
		
		_fieldingSimulator = GameStateController.Instance.FieldingSimulator;
		
		_ballPath = _fieldingSimulator.BallPath;
		float volume;
		BallPathSample sample = _ballPath.GetSample(_ballPath.Count - 1);
		// Volume grows with the distance of the path's last sample from the origin: a final point
		// 500 units out gives 0.5, which is then scaled by the effects volume.
		volume = sample.Position.magnitude * 0.001f;
		
		AudioClips.Instance.Audio.PlayOneShot(AudioClips.Instance.CrowdCheer, volume * GameManager.Instance.EffectsVolume);
		
		_shotHitStartTime = Time.time;
		
		Objects.BounceMarker.renderer.enabled = false;
	}
	
	public override void Update ()
	{
		float delta = Time.time - _shotHitStartTime;
		
		CameraController.Instance.MoveToShotPosition();
		BallPathController.Instance.Show = !FielderManager.Instance.FieldersHaveBall;
		// While no fielder holds the ball it follows the path, and _lastIndex is fed back in and
		// updated so each lookup starts from the previous frame's sample.
		if(!FielderManager.Instance.FieldersHaveBall)
			_ballTransform.position = _ballPath.GetLerpedPosition(delta, _lastIndex, out _lastIndex);

		//let fielders do their thang
		FielderManager.Instance.TimedUpdateAll(delta);
		//process ball result when ready
		if(!_fieldingComplete)
		{
			// Until the simulator's EndTime has passed, only the ball and fielders move; after it,
			// each frame either finishes or advances the simulation with the fielders' current
			// positions.
			if(delta > _fieldingSimulator.EndTime)
			{
				//if the processor reports that the fielding thrown ball has finished moving, no need to process more
				if(_fieldingSimulator.IsComplete)
				{
					//remove ball
					_fieldingComplete = true;
					_fieldingCompleteAt = delta;
					Objects.Ball.renderer.enabled = false;
				}
				else
				{
					Vector3[] positions = FielderManager.Instance.GetPositions();
					_fieldingSimulator.ProcessNextPart(positions);
				}
			}
		}
		else
		{
			// Example: fielding completes at delta 4.2, so the state moves on once delta passes
			// 5.2.
			if(delta > _fieldingCompleteAt + ENDING_TIME)
			{
				GotoNextState();
				return;
			}
		}
	}
	
	private void GotoNextState()
	{
		GameStateController gsc = GameStateController.Instance;
		
		// RetrieveBallResult reads ClientShot, so it has to run before ClientShot is cleared;
		// assigning State also calls Stop on this state.
		gsc.RetrieveBallResult();
		
		gsc.ClientShot = null;
		gsc.Shot = null;
		gsc.State = new PostDeliveryState();
	}
}
