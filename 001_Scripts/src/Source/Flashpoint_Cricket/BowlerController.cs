/*
 * Runs the bowler's run-up. StartRunup hides the bounce marker and ball path, shows the full model
 * playing "bowl" and hides the low-poly idle object. Each Update then moves the bowler forward
 * along z while holding the ball at the fielder hand. When z reaches STOP_RUNUP_Z, the run-up ends
 * and the game state becomes RealTimeDeliveryState.
 */
using UnityEngine;

public class BowlerController: MonoBehaviour
{
	private static BowlerController _instance;
	
	bool _inRunup;
	readonly float BOWLER_DEFAULT_Z = -28 * Physics.UnitsPerMeter;
	readonly float STOP_RUNUP_Z = -10 * Physics.UnitsPerMeter;
	
	
	// Cached components
	private Transform _transform;
	private Transform _ballTransform;
	private FielderController _fielderController;
		
	public static BowlerController Instance
	{
		get
		{
			return _instance;
		}
	}
	
	public void Awake()
	{
		useGUILayout = false;	// Slightly better performance
		_instance = this;
	}
	
	public void Start()
	{
		_inRunup = false;

		_transform = gameObject.transform;
		_ballTransform = Objects.Ball.transform;
		_fielderController = (FielderController)gameObject.GetComponent("FielderController");
	}
	
	public void Update()
	{
		if (_inRunup)
		{
			UpdateRunup();
		}
	}
	
	public void Reset()
	{
		_transform.position = new Vector3(10.0f, 0.0f, BOWLER_DEFAULT_Z);
		_transform.rotation = Quaternion.identity;
	}
	
	public void StartRunup()
	{
		_inRunup = true;
		var bounceMarker = Objects.BounceMarker;
		var renderer = bounceMarker.renderer;
		renderer.enabled = false;
		var ballPathRenderer = Objects.BallPath.renderer;
		ballPathRenderer.enabled = false;

		var model = transform.FindChild("Fielder model").gameObject;
		model.SetActiveRecursively(true);
		model.animation.Play ("bowl");

		var lowPolyIdle = transform.FindChild("Low Poly Idle").gameObject;
		lowPolyIdle.active = false;
	}

	public void UpdateRunup()
	{
		var z = _transform.position.z;
		var gameState = GameStateController.Instance;
		if (z < STOP_RUNUP_Z)
		{
			// Moves 85 units per second across the 18-meter gap between the default start and the
			// stop line, re-pinning the ball to the hand every frame.
			z += 85 * Time.deltaTime;
			_transform.position = new Vector3(_transform.position.x, _transform.position.y, z);
			_ballTransform.position = _fielderController.HandTransform.position;
		}
		else
		{
			// Clearing the flag first stops Update calling this again, so the state is replaced
			// only once.
			_inRunup = false;
			gameState.State = new RealTimeDeliveryState();
		}
	}
}
