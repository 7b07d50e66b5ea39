/*
 * Plays out a bowled delivery in slowed time while watching for the batter's shot gesture. The
 * constructor caches the real and perceived deliveries and the ball transform, clears the wide
 * flag, gesture and shot feedback, and shows the path guides. Each Update advances a scaled clock,
 * moves the ball along the delivery path and flags a wide at most once. While the path is still
 * running, CheckForGesture may accept a gesture, request a shot and hand over to BallHitState.
 * Once the clock passes the path's end, a wicket-bound path leads to PostDeliveryState; otherwise
 * a shot is requested and play moves to BallHitState.
 */
using UnityEngine;

public class RealTimeDeliveryState : GameState
{
	private float _startTime;
	private float _time;
	private int _positionIndex;
	private Delivery _delivery;
	private float _pathStartWidth = 1f;
	private float _pathEndWidth = 4f;
	private Delivery _perceivedDelivery;
	private Vector3 _lastPosition;
	
	private bool _wideIndicated;
	/// <summary>
	/// Converts real frame time into delivery time. At 0.4, a path ending at 1.0 takes 2.5 seconds
	/// of real time to play out.
	/// </summary>
	public const float BULLET_TIME_MULTIPLIER = 0.4f;
	private bool _bowledIndicated;
	private bool _missedIndicated;
	private bool _playedAnimation;
	
	private Transform _ballTransform;
	public RealTimeDeliveryState()
	{
		GameStateController gameController = GameStateController.Instance;
		_delivery = gameController.Delivery;
		_perceivedDelivery = gameController.PerceivedDelivery;
		_positionIndex = 0;
		_ballTransform = Objects.Ball.transform;
		
		gameController.IsWide = false;
		
		BatterController batter = BatterController.Instance;
		// The gesture returned here is discarded, and the stored gesture is cleared so none from
		// before this delivery carries over.
		batter.GetGesture();
		gameController.Gesture = null;
		gameController.ShowGestureTrail = true;
		gameController.ShotFeedback = null;
		
		// Set the visibity of the NonDeformable ball path.
		Objects.BallPathShadow.renderer.enabled = true;
		
		// Set the visibity of the Deformable ball path.
		BallPathController.Instance.Show = true;
		
		_startTime = Time.time;
	}

	public override void Update()
	{
		Objects.BallPath.renderer.enabled = true;
		GameStateController gameController = GameStateController.Instance;
		
		_time += Time.deltaTime * BULLET_TIME_MULTIPLIER;
		
		_lastPosition = _ballTransform.position;
		// _positionIndex is passed in and written back through out, so it carries from frame to
		// frame; _time must only grow for it to stay meaningful.
		_ballTransform.position = _delivery.Path.GetLerpedPosition( _time, _positionIndex, out _positionIndex );
		
		
		if( !gameController.IsWide && BallIsWide( _ballTransform.position ) )
		{
			gameController.IsWide = true;
		}
		
		// Past EndTime the state always changes, so CheckForGesture is not run on that last frame.
		if( _time > _delivery.Path.EndTime ) // Delivery has run its course
		{
			HideGhostPaths();
			gameController.ShowGestureTrail = false;
	        if( _delivery.Path.HitsWickets ) // Ball's wicket bound
	        {
	            gameController.SetBowledBallResult();
	            gameController.State = new PostDeliveryState();
	        }
	        else
	        {
	            gameController.RequestShot();
	            gameController.State = new BallHitState();
	        }
		}
		else
		{
			CheckForGesture();
		}
	}
	
	private void CheckForGesture()
	{
		GameStateController gameController = GameStateController.Instance;
		GameObject batter = Objects.Batter;
		BatterController batterController = BatterController.Instance;
		Gesture gesture = batterController.GetGesture();
		GestureData gestureData = batterController.GestureData;

		
		if( gesture != null ) // The batter is hitting or passing a wicket gesture
		{
			Vector3 ballPos = _ballTransform.position;
			// A gesture is taken only while the ball's z is still short of the batter's wicket and
			// none has been accepted yet. Once one is set, later gestures in this delivery are
			// ignored.
			if( ballPos.z < Objects.BatterWicket.transform.position.z && gameController.Gesture == null ) // The ball hasn't yet passed the batter's wicket ...
			{
				// ... and so the gesture is valid.
				gameController.Gesture = gesture;
			}
		}
		
		if( gameController.Gesture != null ) // The batter is doing a valid gesture
		{
			Vector3 startPos = Objects.BatterStartMarker.transform.position;
			// The accepted gesture is given the current path index and ball position on every
			// frame, so they match the frame on which the shot fires.
			gameController.Gesture.DeliveryIndex = _delivery.Path.GetIndex( _time );
			Vector3 ballPos = Objects.Ball.transform.position;
			gameController.Gesture.BallPos = ballPos;
			Vector3 batterSweetSpotDiff = ballPos - gameController.Gesture.GetSweetSpot();
			
			// This is the z gap from the ball to the batter's z plus the sweet spot's z, and the
			// shot fires on the first frame it exceeds EarlyTiming. For example, ball z 10, batter
			// z 4 and sweet-spot z 1 give 5, which fires for an EarlyTiming of 4.
			float playerBallZ = ballPos.z - ( batter.transform.position.z + gameController.Gesture.GetSweetSpot().z );
			
			if( playerBallZ > gameController.Gesture.ShotProfile.EarlyTiming )
			{
				//Autopositioning.                                   Keep the startpos z value
				if( gameController.AutoPositioning )
				{
					// Auto-positioning sets the batter's x to the x of the ball-minus-sweet-spot
					// difference, keeping the start marker's y and z.
					batter.transform.position = new Vector3( batterSweetSpotDiff.x, startPos.y, startPos.z );
				}
				// Playing a shot clears any wide flagged earlier in this delivery.
				gameController.IsWide = false;
				gameController.RequestShot();
				batterController.StartAnimation( gameController.Gesture.ShotProfile.AnimationName  );
				
				// On a miss the gesture is cleared and the state stays. The delivery runs on to
				// its path end, and a new gesture can still be taken if the ball has not yet
				// passed the wicket.
				if( gameController.ClientShot.IsMiss ) // It's a Miss!
				{
					gameController.Gesture = null;
					return; // We don't want to play the bat-ball hit sound on a miss
				}
				
				// Play a sound here
				AudioSource.PlayClipAtPoint( AudioClips.Instance.BatBallHit, _ballTransform.position, GameManager.Instance.EffectsVolume );
				
				
				// Display shot hit message
				Console.Instance.AddMessage( gameController.Gesture.Name );
				_playedAnimation = true;
				HideGhostPaths();
				gameController.ShowGestureTrail = false;
				gameController.State = new BallHitState();
				return;
			}
		}
	} // End CheckForGesture
	
	/// <summary>
	/// Fills the tube renderer on ballPath with 50 evenly spaced samples of the perceived path from
	/// startTime to endTime. Each end's width is scaled by how far that time lies through the whole
	/// path. For example, a path ending at 2.0 with PathEndWidth 5, built from 0.5 to 1.0, gets
	/// widths 1+4×0.25 = 2 and 1+4×0.5 = 3.
	/// </summary>
	public void BuildPath( GameObject ballPath, float startTime, float endTime )
	{
		TubeRenderer renderer = ballPath.GetComponent( "TubeRenderer" ) as TubeRenderer;
		float totalTime = _perceivedDelivery.Path.EndTime;
		float lowIndex = startTime / totalTime;
		float highIndex = endTime / totalTime;
		float endWidthDelta  = _perceivedDelivery.PathEndWidth - _pathStartWidth;
		
		int vertexCount = 50;
		renderer.SetVertexCount( vertexCount );


		renderer.SetWidth( _pathStartWidth + endWidthDelta * lowIndex, _pathStartWidth + endWidthDelta * highIndex );
		renderer.enabled = true;
		
		float interval = ( endTime - startTime ) / ( vertexCount - 1 );
		int positionIndex = 0;
		for( int i = 0; i < vertexCount; i++ )
		{
			renderer.SetPosition( i, _perceivedDelivery.Path.GetLerpedPosition( startTime + i * interval, positionIndex, out positionIndex ) );
		}
	}
	
	private void HideGhostPaths()
	{
		Objects.EmptyBallPath.renderer.enabled = false;
		Objects.BallPathShadow.renderer.enabled = false;
	}
	
	private bool BallIsWide( Vector3 ball )
	{
		// Find if ball moving wide - only do this once
		if(!_wideIndicated)
		{
			// A ball is wide when it is more than 1.8 metres off centre in x while its z is under
			// 9 metres, or when its height passes the y test. _wideIndicated makes this return
			// true at most once for the state.
			bool isWide = Mathf.Abs(ball.x) > Physics.UnitsPerMeter * 1.8f && ball.z < Physics.UnitsPerMeter * 9f ||
	        			 ball.y > Physics.UnitsPerMeter * 2 && ball.y > Physics.UnitsPerMeter * 4;

			if (isWide)
				_wideIndicated = true;
	     	
			return isWide;
		}
		else
			return false;
	}	
} // End class RealTimeDeliveryState
