/*
 * Moves a batter back and forth between the two ends while running is on, counting each end
 * reached. Two instances share static slots: the one on Objects.Batter is runner 0, and the other
 * is runner 1, and the ID selects the runner's lane x. BeginRunning resets the count and starts
 * the run, and EndRunning stops it.
 */
using UnityEngine;

public class RunnerController : MonoBehaviour
{
	public enum RunningTarget
	{
		BatterSide,
		BowlerSide
	};
	
	public enum State
	{
		Running,
		Waiting,
		CreateTurn,
		FinalRun,
		TurnStop
	}
		
	private static RunnerController _runner0;
	private static RunnerController _runner1;
	
	/// <summary>
	/// Indexed by runner ID for the lane x, and by RunningTarget for the end z: BatterSide is 90
	/// and BowlerSide is −90.
	/// </summary>
	private readonly float[] _runningX = { 10.0f, -10.0f };
	private readonly float[] _runningZ = { 90.0f, -90.0f };
	private float _runningSpeed = 60.0f;
	
	private GameObject _model = null;
	private Animation _animation = null;
	private RunningTarget _runTarget;
	private Transform _transform = null;
	private int _runnerID;
	private int _runsMade;
	
	private bool _isRunning;
			
	public static RunnerController Runner0
	{
		get { return _runner0; }
	}
	public static RunnerController Runner1
	{
		get{ return _runner1; }
	}
	
	public RunningTarget RunTarget
	{
		get { return _runTarget; }
		set { _runTarget = value; }
	}
	
	public float RunningSpeed
	{
		get { return _runningSpeed; }
	}
	
	public int RunsMade
	{
		get { return _runsMade; }
	}
	
	void Awake()
	{
		_transform = transform;
		_model = _transform.FindChild("Batter model").gameObject;
		_animation = _model.animation;
	}
	
	// Use this for initialization
	void Start ()
	{
		// Needs Objects.Initialize to have run. Every instance sets runner 0's ID, and an instance
		// not on Objects.Batter becomes runner 1.
		_runner0 = Objects.Batter.GetComponent("RunnerController") as RunnerController;
		_runner0._runnerID = 0;
		if(_runner0 != this)
		{
			_runner1 = this;
			_runnerID = 1;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(_isRunning == true)
		{
			if(_animation.isPlaying == false)
			{
				_animation.Play("run");
			}
			
			Vector3 target = new Vector3(_runningX[_runnerID], _transform.position.y, _runningZ[(int)_runTarget]);
			
			_transform.LookAt(target);

            _transform.position += Time.deltaTime * _runningSpeed * (_transform.rotation * Vector3.forward);
			
			// Counts as arrived when within one frame's travel, compared as squared distances. The
			// runner is not snapped to the end point; it turns and heads for the other end from
			// where it is.
			if((_transform.position - target).sqrMagnitude < Time.deltaTime * _runningSpeed * Time.deltaTime * _runningSpeed)
			{
				_runTarget = (_runTarget == RunningTarget.BowlerSide ? RunningTarget.BatterSide : RunningTarget.BowlerSide);
				_runsMade++;
			}
		}
	}
	
	public void BeginRunning()
	{
		_animation.Play("run");
		_runsMade = 0;
		_isRunning = true;
		
	}
	
	public void EndRunning()
	{
		_isRunning = false;
		_animation.Stop();
	}
}
