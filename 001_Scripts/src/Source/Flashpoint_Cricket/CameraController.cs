/*
 * Moves the main camera between fixed viewpoints. Callers set a destination position and rotation,
 * and each Update moves the camera part of the remaining way. The shot, start and fielder views
 * are therefore reached smoothly, while CutTo jumps at once. MoveToFielderView reads yaw, pitch
 * and zoom only when called, so set them first.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
	const float _maxFieldViewZoom = 600;
	
	static CameraController _instance;
	
	float _fielderViewYaw;
	float _fielderViewPitch;
	
	float _zoom;

	// Destination transform while panning.
	Vector3 _destinationPosition;
	Quaternion _destinationRotation;
	
	static Vector3 _startingPosition = new Vector3(190, 280, 950);
	static Quaternion _startingRotation = Quaternion.LookRotation(new Vector3(0.1f, -0.1f, -0.9f));
	static Vector3 _shotPosition = new Vector3(190, 150, 30);
	static Quaternion _shotRotation = Quaternion.LookRotation(new Vector3(0.44f, -0.2f, -0.87f));
	static Vector3 _fielderViewPosition = new Vector3(190, 3, 25);
	
	// cached components
	Transform _transform;
	
	int _profileId;
		
	public static CameraController Instance
	{
		get
		{
			return _instance;
		}
	}
	
	public float FielderViewYaw
	{
		get
		{
			return _fielderViewYaw;
		}
		set
		{
			_fielderViewYaw = value;
		}
	}
	
	public float FielderViewPitch
	{
		get
		{
			return _fielderViewPitch;
		}
		set
		{
			_fielderViewPitch = value;
		}
	}
	
	public float Zoom
	{
		get
		{
			return _zoom;
		}
		set
		{
			_zoom = value;
		}
	}
	
	void Awake()
	{
		_instance = this;
	}
	
	void Start ()
	{
		_transform = transform;
		
		// reset variables useful for reloading the level
		var position = _startingPosition;
		_destinationPosition = position;
		_transform.position = position;
		var rotation = _startingRotation;
		_destinationRotation = rotation;
		_transform.rotation = rotation;
	}
	
	void Update ()
	{
		// At 60 frames per second this is about 0.042, so each frame covers roughly 4% of the
		// remaining distance and angle, slowing near the destination.
		var lerpFactor = 2.5f * Time.deltaTime;
		_transform.position = _transform.position + (_destinationPosition - _transform.position) * lerpFactor;
		_transform.rotation = Quaternion.Slerp(_transform.rotation, _destinationRotation, lerpFactor);
	}
	
	public void MoveToShotPosition()
	{
		SmoothCutTo(_shotPosition, _shotRotation);
	}

	public void MoveToStartPosition()
	{
		SmoothCutTo(_startingPosition, _startingRotation);
	}

	public void MoveToFielderView()
	{
		_destinationPosition = _fielderViewPosition;
		// Starts facing from the fielder spot toward the origin, then turns by yaw about the up
		// axis and by pitch about the left axis.
		_destinationRotation = Quaternion.LookRotation(-_destinationPosition) * Quaternion.AngleAxis(_fielderViewYaw, Vector3.up) * Quaternion.AngleAxis(_fielderViewPitch, Vector3.left);
		// Pushes the camera along its view by zoom times 600 units: zoom 0 keeps the fielder spot,
		// and zoom 0.5 moves 300 units forward.
		_destinationPosition = _destinationPosition + (_zoom * _maxFieldViewZoom) * (_destinationRotation * Vector3.forward);
	}
	
	public void CutTo(Vector3 position, Quaternion rotation)
	{
		_destinationPosition = position;
		// Setting the transform as well as the destination leaves Update nothing to interpolate.
		_transform.position = position;
		_destinationRotation = rotation;
		_transform.rotation = rotation;
	}
	
	public void SmoothCutTo(Vector3 position, Quaternion rotation)
	{
		_destinationPosition = position;
		_destinationRotation = rotation;
	}
}
