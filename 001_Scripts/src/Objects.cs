/*
 * Static registry of named scene GameObjects, so other code can reach them without its own
 * lookups. Initialize fills every field by calling GameObject.Find with a name. Until it runs,
 * each property returns null, and any object that is missing or inactive at that moment stays
 * null, because Find returns only active objects. BallPathCalculator's wicket tests and
 * RunnerController.Start read these properties, so Initialize must run before them.
 */
using UnityEngine;

public class Objects
{
	 private static UnityEngine.GameObject _ambientCrowd;
	 /// <summary>
	 /// The ball's localScale is used as its size in BallPathCalculator's wicket boxes.
	 /// </summary>
	 private static UnityEngine.GameObject _ball;
	 private static UnityEngine.GameObject _ballPath;
	 private static UnityEngine.GameObject _ballPathShadow;
	 /// <summary>
	 /// The RunnerController on this object becomes runner 0.
	 /// </summary>
	 private static UnityEngine.GameObject _batter;
	 private static UnityEngine.GameObject _batterStartMarker;
	 /// <summary>
	 /// Its position is the centre of the batter wicket's hit box.
	 /// </summary>
	 private static UnityEngine.GameObject _batterWicket;
	 private static UnityEngine.GameObject _bounceMarker;
	 private static UnityEngine.GameObject _bowler;
	 private static UnityEngine.GameObject _bowlerCamera;
	 private static UnityEngine.GameObject _bowlerWicket;
	 private static UnityEngine.GameObject _emptyBallPath;
	 private static UnityEngine.GameObject _environment;
	 private static UnityEngine.GameObject _fielderManager;
	 private static UnityEngine.GameObject _freeCamera;
	 /// <summary>
	 /// Looked up under the scene name "Feedback", not under the property name.
	 /// </summary>
	 private static UnityEngine.GameObject _feedbackManager;
	 private static UnityEngine.GameObject _gameManager;
	 private static UnityEngine.GameObject _gameState;
	 private static UnityEngine.GameObject _gestureTrail;
	 private static UnityEngine.GameObject _hitBallEmitter;
	 /// <summary>
	 /// Looked up under "Main Camera", with a space.
	 /// </summary>
	 private static UnityEngine.GameObject _mainCamera;
	 private static UnityEngine.GameObject _shoulderCamera;
	 private static UnityEngine.GameObject _webManager;
	
	 public static UnityEngine.GameObject AmbientCrowd
    {
		get { return _ambientCrowd; }
	}
	
	 public static UnityEngine.GameObject Ball
    {
		get { return _ball; }
	}
	
	 public static UnityEngine.GameObject BallPath
    {
		get { return _ballPath; }
	}
	
	 public static UnityEngine.GameObject BallPathShadow
    {
		get { return _ballPathShadow; }
	}
	
	 public static UnityEngine.GameObject Batter
    {
		get { return _batter; }
	}
	
	 public static UnityEngine.GameObject BatterStartMarker
    {
		get { return _batterStartMarker; }
	}
	
	 public static UnityEngine.GameObject BatterWicket
    {
		get { return _batterWicket; }
	}
	
	 public static UnityEngine.GameObject BounceMarker
    {
		get { return _bounceMarker; }
	}
	
	 public static UnityEngine.GameObject Bowler
    {
		get { return _bowler; }
	}
	
	 public static UnityEngine.GameObject BowlerCamera
    {
		get { return _bowlerCamera; }
	}
	
	 public static UnityEngine.GameObject BowlerWicket
    {
		get { return _bowlerWicket; }
	}
	
	 public static UnityEngine.GameObject EmptyBallPath
    {
		get { return _emptyBallPath; }
	}
	
	 public static UnityEngine.GameObject Environment
    {
		get { return _environment; }
	}
	
	 public static UnityEngine.GameObject FeedbackManager
    {
		get { return _feedbackManager; }
	}
	
	 public static UnityEngine.GameObject FielderManager
    {
		get { return _fielderManager; }
	}
	
	 public static UnityEngine.GameObject FreeCamera
    {
		get { return _freeCamera; }
	}
	
	 public static UnityEngine.GameObject GameManager
    {
		get { return _gameManager; }
	}
	
	 public static UnityEngine.GameObject GameState
    {
		get { return _gameState; }
	}
	
	 public static UnityEngine.GameObject GestureTrail
    {
		get { return _gestureTrail; }
	}
	
	 public static UnityEngine.GameObject HitBallEmitter
    {
		get { return _hitBallEmitter; }
	}
	
	 public static UnityEngine.GameObject MainCamera
    {
		get { return _mainCamera; }
	}
	
	 public static UnityEngine.GameObject ShoulderCamera
    {
		get { return _shoulderCamera; }
	}
	
	 public static UnityEngine.GameObject WebManager
    {
		get { return _webManager; }
	}
	
	 /// <summary>
	 /// Each call replaces every reference with a fresh Find result, so calling it again refreshes
	 /// them all. Find searches the whole scene by name, which makes it costly to call every frame.
	 /// </summary>
	 public static void Initialize()
	{
		_ambientCrowd = GameObject.Find("AmbientCrowd");
		_ball = GameObject.Find("Ball");
		_ballPath = GameObject.Find("BallPath");
		_ballPathShadow = GameObject.Find("BallPathShadow");
		_batter = GameObject.Find("Batter");
		_batterStartMarker = GameObject.Find("BatterStartMarker");
		_batterWicket = GameObject.Find("BatterWicket");
		_bounceMarker = GameObject.Find("BounceMarker");
		_bowler = GameObject.Find("Bowler");
		_bowlerCamera = GameObject.Find("BowlerCamera");
		_bowlerWicket = GameObject.Find("BowlerWicket");
		_emptyBallPath = GameObject.Find("EmptyBallPath");
		_environment = GameObject.Find("Environment");
		_fielderManager = GameObject.Find("FielderManager");
		_freeCamera = GameObject.Find("FreeCamera");
		_feedbackManager = GameObject.Find("Feedback");
		_gameManager = GameObject.Find("GameManager");
		_gameState = GameObject.Find("GameState");
		_gestureTrail = GameObject.Find("GestureTrail");
		_hitBallEmitter = GameObject.Find("HitBallEmitter");
		_mainCamera = GameObject.Find("Main Camera");
		_shoulderCamera = GameObject.Find("ShoulderCamera");
		_webManager = GameObject.Find("WebManager");
	}
}
