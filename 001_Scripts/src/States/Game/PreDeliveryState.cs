/*
 * Holds play before a delivery while a notification is up, and lets the player switch to a fielder
 * view with pan, tilt and pinch-zoom camera control. Update hides the notification while in
 * fielder view. Once the notification is finished and the normal view is back, Update requests the
 * next delivery and moves to PreDeliveryPauseState. OnGUI draws the toggle button and moves the
 * camera to match.
 */
using UnityEngine;

public class PreDeliveryState : GameState
{
	private bool _changingStats;
	private static int bowl;
	
	private bool _fielderView;
	private float _maxFielderViewYaw = 90f;
	private float _maxFielderViewPitch = 30f;
	private Rect _panAndZoomRect = new Rect( 0, 60, 320, 390 );
	
	public bool InFielderView { get { return _fielderView; } }
	
	/// <summary>
	/// Quits the application when condition is false.
	/// </summary>
	void Assert( bool condition, string message )
	{
		if( !condition )
		{
			Application.Quit();
		}
	}
	
	public override void Update()
	{
		CameraController cameraController = ComponentFinder.Find( "Main Camera", "CameraController" ) as CameraController;
		NotificationUI notificationUI = ComponentFinder.Find( "NotificationUI", "NotificationUI" ) as NotificationUI;
		notificationUI.MakeTransparent = _fielderView;
		
		// Advancing requires leaving fielder view, so a notification that is already finished
		// waits until the player returns.
		if( notificationUI.Finished && !_fielderView )
		{
			GotoNextState();
			return;
		}
		
		if( _fielderView )
		{
			// Slider values are negated going in and coming out, so the drag direction is
			// reversed. Yaw is limited to ±90, pitch to ±30 and zoom to 0–1.
			cameraController.FielderViewYaw = -GUIGesture.HorizontalSlider( _panAndZoomRect, -cameraController.FielderViewYaw, -_maxFielderViewYaw, _maxFielderViewYaw, 0.2f );
			cameraController.FielderViewPitch = -GUIGesture.VerticalSlider( _panAndZoomRect, -cameraController.FielderViewPitch, -_maxFielderViewPitch,_maxFielderViewPitch, 0.15f );
			cameraController.Zoom = GUIGesture.TwoFingerScaling( _panAndZoomRect, cameraController.Zoom, 0f, 1f, 0.006f );
			cameraController.MoveToFielderView();
		}
	}
	
	public override void OnGUI()
	{
		Rect viewFieldBtnRect = new Rect( 180,20,120,40 );
		if( SFGUI.Button( viewFieldBtnRect, _fielderView ? "Return" : "Field View", GUI.skin.GetStyle( "viewfieldbutton" ) ) )
		{
			if( _fielderView )
			{
				_fielderView = false;
			}
			else
			{
				_fielderView = true;
			}
			
			CameraController cameraController = ComponentFinder.Find( "Main Camera", "CameraController" ) as CameraController;
			if( !_fielderView )
			{
				cameraController.MoveToStartPosition();
			}
			else
			{
				cameraController.MoveToFielderView();
			}
		}
	}
	
	private void GotoNextState()
	{
		GameStateController gameController = GameStateController.Instance;
		// The trail is hidden and the delivery requested before switching state, because
		// PreDeliveryPauseState polls that request's status.
		gameController.ShowGestureTrail = false;
		gameController.RequestDelivery();
		gameController.State = new PreDeliveryPauseState();
	}
}
