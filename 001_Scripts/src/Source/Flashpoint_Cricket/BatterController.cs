using UnityEngine;
using System.Collections;

public class BatterController: MonoBehaviour
{
	static BatterController _instance;
	
	public Material[] materials;
	
	GestureManager _gestureManager;
	
	Gesture _gesture;
	
	GestureData _gestureData;
	
	// Cached components
	Animation _animation;
	GameObject _model;

	private bool _running;
	
	public static BatterController Instance
	{
		get
		{
			return _instance;
		}
	}
	
	public GestureData GestureData
	{
		get
		{
			return _gestureData;
		}
	}
	
	void Awake()
	{
	    _instance = this;
		_model = gameObject.transform.FindChild("Batter model").gameObject;
		_animation = _model.animation;
	}
	
	void Start()
	{
		// With no GameManager, as when the scene runs on its own, the model keeps its default
		// material.
		if (GameManager.Instance == null)
			return;

		var renderer = _model.GetComponentInChildren(typeof(Renderer)) as Renderer;
		// The UniformColor value is the index, so materials needs one entry per colour, in enum
		// order.
		renderer.material = materials[(int)GameManager.Instance.UniformColor];
	}

	public void Update()
	{
		// Idle only restarts when nothing is playing and no run is under way.
		if (!_animation.isPlaying && !_running)
		{
			_animation.Play("idle");
		}
	}

    public void FixedUpdate()
    {
        // Built lazily once the shot profiles exist; until then no batter input is read.
        if (_gestureManager == null)
        {
			var gameState = GameStateController.Instance;
			if (gameState.ShotManager != null && gameState.ShotManager.ShotProfiles != null)
			{
				_gestureManager = new GestureManager(gameState.ShotManager.ShotProfiles);
			}
        }
        else
        {
			var oldGestureData = _gestureData;
			_gestureData = _gestureManager.Update();
			// Refreshing while data goes from set to null clears the trail once, rather than
			// rebuilding it every step while idle.
			if (oldGestureData != null || _gestureData != null)
			{
				UpdateGestureTrail();
			}
			var g = _gestureManager.GetGesture();
			// A matched gesture is kept until GetGesture takes it; null results never overwrite
			// it.
			if (g != null)
			{
				_gesture = g;
			}
        }
    }

    /// <summary>
    /// Returns a single Gesture - only returns one even if more than a single gesture is matched.
    /// Calling this method resets the batter input queue - if a gesture is matched call
    /// this method to avoid small accidental bat movements matching the same shot.
    /// </summary>
    public Gesture GetGesture()
    {
        var result = _gesture;
		
		// Return null to prevent more than one gesture per gesture. eg accidental movement after a match.
		_gesture = null;

		// reset the accumulated hits.
		if (result != null)
			_gestureData = null;
		
        return result;
    }

	void UpdateGestureTrail()
	{
		if (_gestureData != null)
		{
			GestureTrail.Instance.Points = _gestureData.Points;
		}
		else
		{
			GestureTrail.Instance.Points = new ArrayList();
		}
	}

	public void StartAnimation(string animation)
	{
		_animation.Stop();
		_animation.Play(animation);
	}

	public void BeginRun()
	{
		_running = true;
	}

	public void EndRun()
	{
		_running = false;
	}
}
