/*
 * Drives one fielder from a queue of timed actions and keeps references to its models, animation
 * and right hand. TimedUpdate begins the head action once, performs it, and then stops and drops
 * it when the next action's StartTime is reached. An action that has the ball marks FielderManager
 * as holding it and pins the ball to the hand.
 */
using System.Collections;
using UnityEngine;

public class FielderController : MonoBehaviour {
	
	/// <summary>
	/// Queue of IFielderAction objects; index 0 is the running action, and null or empty means
	/// TimedUpdate does nothing.
	/// </summary>
	private ArrayList _actions;
	private FielderStats _fielderStats;
	private bool _hasBall;
	/// <summary>
	/// Remembers the last action begun, so Begin runs once per action even though PerformOn runs on
	/// every call.
	/// </summary>
	private IFielderAction _lastAction;
	private GameObject _gameObject;
	private Transform _transform;
	private GameObject _goodModel;
	private GameObject _lowPolyModel;
	private Animation _goodAnimation;
	private Transform _handTransform;
	private Transform _ballTransform;
	
	public ArrayList Actions
	{
		get { return _actions; }
		set { _actions = value; }
	}
	
	public FielderStats FielderStats 
	{ 
		get { return _fielderStats; } 
		set { _fielderStats = value; } 
	}
	
	public GameObject GameObject { get { return _gameObject; } }
	public Transform Transform { get { return _transform; } }
	public GameObject GoodModel { get { return _goodModel; } }
	public GameObject LowPolyModel { get { return _lowPolyModel; } }	
	public Animation GoodAnimation { get { return _goodAnimation; } }	
	public Transform HandTransform { get { return _handTransform; } }	
	
	private void Awake() 
	{
		_fielderStats = new FielderStats();
		_gameObject = gameObject;
		_transform = transform;
		_goodModel = transform.FindChild ("Fielder model").gameObject;
		_lowPolyModel = transform.FindChild ("Low Poly Idle").gameObject;
		_goodAnimation = _goodModel.animation;
		// The hand bone can sit deep under the model, so a recursive search is used; the result is
		// null if no such child exists.
		_handTransform = FindChildRecursive(_transform, "Bip01 R Hand");
	}
	
	private void Start()
	{
		_ballTransform = Objects.Ball.transform;
	}
	
	public void TimedUpdate(float time)
	{
		if(_actions != null && _actions.Count > 0)
		{
			IFielderAction currentAction = (IFielderAction)_actions[0];
			if(currentAction != _lastAction)
			{
				currentAction.Begin(this);
				_lastAction = currentAction;
			}
			currentAction.PerformOn(this);
			if(_actions.Count > 1)
			{
				IFielderAction nextAction = (IFielderAction)_actions[1];
				// Example: if the next action starts at 2.0, any call with time 2.0 or later stops
				// the head and begins the next one. At most one switch happens per call.
				if(nextAction.StartTime <= time)
				{
					currentAction.Stop(this);
					_actions.RemoveAt(0);
					if(nextAction != _lastAction)
					{
						nextAction.Begin(this);
						_lastAction = nextAction;
					}
				}
			}
			// This tests the action that was current at the start of the call, even if it has just
			// been removed from the queue.
			if(currentAction.HasBall)
			{
				FielderManager.Instance.FieldersHaveBall = true;
				_ballTransform.position = _handTransform.position;
			}
		}
	}
	
	/// <summary>
	/// Depth-first search that checks each child before its descendants and returns the first
	/// transform named goal, or null if none matches.
	/// </summary>
	private Transform FindChildRecursive (Transform root, string goal)
	{
		for(int i = 0; i < root.GetChildCount(); ++i)
		{
			Transform child = root.GetChild(i);
			if(child.name == goal)
			{
				return child;
			}
			Transform found = FindChildRecursive(child, goal);
			if(found != null)
			{
				return found;
			}
		}
		return null;
	}
}
