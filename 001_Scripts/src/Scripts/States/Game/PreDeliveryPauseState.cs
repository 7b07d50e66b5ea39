/*
 * Polls once per physics step until the delivery request reports RECEIVED, then switches to
 * RunInState and turns the gesture trail on.
 */
using UnityEngine;

public class PreDeliveryPauseState : GameState
{
	private float _startTime;
	
	public PreDeliveryPauseState()
	{
		_startTime = Time.time;
	}

	public override void FixedUpdate()
	{
		GameStateController gameController = GameStateController.Instance;
		if( gameController.DeliveryRequestTracker.Status == RequestStatus.RECEIVED )
		{
			gameController.State = new RunInState();
			gameController.ShowGestureTrail = true;
		}
	}
}
