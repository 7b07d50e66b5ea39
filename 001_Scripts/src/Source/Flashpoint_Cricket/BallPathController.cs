/*
 * Draws a short tube trail behind the ball. Every 0.08 seconds of frame time, the ball position
 * goes into a six-slot ring buffer. Each LateUpdate feeds the slots, oldest first, to the
 * TubeRenderer, with the live ball position as a seventh vertex. The trail is refilled with the
 * ball position after a jump of more than 50 units and when drawing switches back on. It is
 * visible only while the ball renderer is enabled and Show is set.
 */
using UnityEngine;

public class BallPathController : MonoBehaviour
{
	const int TRAIL_LENGTH = 6;
	const float TIME_PER_TRAIL_PART = 0.08f;
	const float END_TRAIL_WIDTH = 1.0f;
	const float MAXIMUM_TRAIL_DELTA = 50;
	/// <summary>
	/// Squared so the jump test can compare sqrMagnitude without a square root: 50 units becomes
	/// 2500.
	/// </summary>
	readonly float SQR_MAXIMUM_TRAIL_DELTA = MAXIMUM_TRAIL_DELTA * MAXIMUM_TRAIL_DELTA;
	
	static BallPathController _instance;
	
	/// <summary>
	/// _index is the slot written next, which is also the oldest sample; _lastIndex is the slot
	/// written most recently.
	/// </summary>
	int _index, _lastIndex;

	// cached components
	Transform _ballTransform;
	Renderer _ballRenderer;
	TubeRenderer _tubeRenderer;
	MeshRenderer _meshRenderer;
	
	// settings
	Vector3[] _trailPositions;
	
	float timeAccumulator = 0.0f;
	
	bool _show;
	
	public static BallPathController Instance
	{
		get
		{
			return _instance;
		}
	}
	
	public bool Show
	{
		get
		{
			return _show;
		}
		set
		{
			_show = value;
		}
	}

	void Awake ()
	{
		_lastIndex = TRAIL_LENGTH - 1;
		_index = 0;
		_instance = this;
		_tubeRenderer = (TubeRenderer)GetComponent("TubeRenderer");
	}
	
	// Use this for initialization
	void Start ()
	{
		_meshRenderer = (MeshRenderer) GetComponent("MeshRenderer");
		_ballTransform = Objects.Ball.transform;
		_ballRenderer = Objects.Ball.renderer;
		// One vertex per stored sample plus one for the current ball position; the width grows
		// from 0 at the oldest end to 1 at the ball.
		_tubeRenderer.SetVertexCount(TRAIL_LENGTH + 1);
		_tubeRenderer.SetWidth(0.0f, END_TRAIL_WIDTH);
		_tubeRenderer.Segments = 3;
		_trailPositions = new Vector3[TRAIL_LENGTH];
		for (var i = 0; i < TRAIL_LENGTH; i++)
		{
			_trailPositions[i] = Vector3.zero;
		}
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
		// reset if large jump occurred.
		if ((_ballTransform.position - _trailPositions[_lastIndex]).sqrMagnitude > SQR_MAXIMUM_TRAIL_DELTA)
		{
			for (var i = 0; i < TRAIL_LENGTH; i++)
			{
				_trailPositions[i] = _ballTransform.position;
			}
		}
		
		// add new trail positions when necessary. The entire trail may be added each frame.
		timeAccumulator += Time.deltaTime;
		// The test is strictly greater, so a 0.2 s frame adds two samples and carries 0.04 s over
		// to the next frame.
		while (timeAccumulator > TIME_PER_TRAIL_PART)
		{
			timeAccumulator -= TIME_PER_TRAIL_PART;
			AddTrailPart();
		}
		
		// draw the trail
		for (int i = 0, pos = _index; i < TRAIL_LENGTH; i++)
		{
			// Starting at _index walks oldest to newest: with _index 2, slots 2,3,4,5,0,1 fill
			// vertices 0 to 5.
			_tubeRenderer.SetPosition(i, _trailPositions[pos]);
			pos = (pos + 1) % TRAIL_LENGTH;
		}
		
		_tubeRenderer.SetPosition(TRAIL_LENGTH, _ballTransform.position);
		
		if (!_meshRenderer.enabled)
		{
			if (_ballRenderer.enabled && _show)
			{
				_meshRenderer.enabled = true;
				
				// make sure the old positions are ignored.
				for (var i = 0; i < TRAIL_LENGTH; i++)
				{
					_trailPositions[i] = _ballTransform.position;
				}
			}
		}
		else
		{
			if (!_ballRenderer.enabled || !_show)
			{
				_meshRenderer.enabled = false;
			}
		}
	}
	
	void AddTrailPart()
	{
		// Overwrites the oldest slot and moves _index past it, so _index again points at the
		// oldest sample.
		_trailPositions[_index] = _ballTransform.position;
		_lastIndex = _index;
		_index = (_index + 1) % TRAIL_LENGTH;
	}
}
