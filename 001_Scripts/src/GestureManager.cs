/*
 * Turns a mouse-button drag into a recognised batting gesture. GestureManager.Update is polled
 * each frame: while Fire1 is held it records screen-normalised mouse positions and a running path
 * length and returns a GestureData snapshot. On release it calls GetMatchList, which scores the
 * stroke against each shot profile's GestureProfile and parks the first near-perfect match for
 * GetGesture to hand out once. Gesture pairs a matched shot id with the stroke's timing and start
 * point, and GestureMatch pairs a candidate with its quality.
 */
using UnityEngine;
using System;
using System.Collections;

public class Gesture
{
	private int _id;
	private float _duration;
	private float _midTime;
	private float _endTime;
	private int _deliveryIndex;
	private Vector3 _startingPosition;
	
	private ShotProfile _shotProfile;
	private Vector3 _ballPos;
	
	public Gesture(int id, float duration, float midTime, float endTime, Vector3 startingPosition)
	{
		_id = id;
		_duration = duration;
		_midTime = midTime;
		_endTime = endTime;
		// The profile is looked up once here by id and reused by Name and all the shot-data
		// accessors.
		_shotProfile = GameStateController.Instance.ShotManager.FindShot(_id);
		_startingPosition = startingPosition;
	}
	
	public Vector3 BallPos
	{
		get { return _ballPos; }
		set { _ballPos = value; }
	}
	
	public int ID
	{
		get { return _id; }
	}
	
	public string Name
	{
		get { return _shotProfile.Name; }
	}
	
	public float Duration
	{
		get { return _duration; }
	}
	
	public float MidTime
	{
		get { return _midTime; }
	}
	
	public float EndTime
	{
		get { return _endTime; }
	}
	
	public int DeliveryIndex
	{
		get { return _deliveryIndex; }
		set { _deliveryIndex = value; }
	}
	
	public Vector3 StartingPosition
	{
		get { return _startingPosition; }
	}
	
	public ShotProfile ShotProfile
	{
		get { return _shotProfile; }
	}
	
	#region Overrides
	
	public override string ToString()
	{
		return "Action={id=" + _id + ", time=" + _duration + ", midTime=" + _midTime + ", endTime=" + _endTime + "}";
	}
	
	#endregion
	
	#region Shot data
	
	public Vector3 GetSweetSpot()
	{
		return _shotProfile.SweetSpot;
	}
	
	public SuccessCurve GetBaseSuccessCurve()
	{
		// A new curve is made on each call, so changes a caller makes to it do not carry into
		// later calls.
		return new SuccessCurve(0f, 50f, 1f);
	}
	
	public Vector2 GetMaxDeviation()
	{
		return _shotProfile.MaxDeviation;
	}
	
	public Vector3 GetBaseVelocity(float timing)
	{
		return _shotProfile.GetShot(timing);
	}
	
	public bool AllowTiming(float timing)
	{
		// Both bounds are inclusive, so a timing exactly at EarlyTiming or LateTiming is allowed.
		return timing >= _shotProfile.EarlyTiming && timing <= _shotProfile.LateTiming;
	}
	
	#endregion
}

public class GestureData
{
	private ArrayList _points;
	private float _duration;
	private float _pathLength;
	private float _distance;
	
	public GestureData(ArrayList points, float duration, float pathLength, float distance)
	{
		_points = points;
		_duration = duration;
		_pathLength = pathLength;
		_distance = distance;
	}
	
	public ArrayList Points
	{
		get { return _points; }
	}
	
	public float Duration
	{
		get { return _duration; }
	}
	
	public float PathLength
	{
		get { return _pathLength; }
	}
	
	public float Distance
	{
		get { return _distance; }
	}
	
	public override string ToString()
	{
		return "{duration=" + _duration + ", pathlen=" + _pathLength + ", dist=" + _distance + "}";
	}
}

public class GestureMatch
{
	private float _quality;
	private Gesture _gesture;
	
	public GestureMatch(Gesture gesture, float quality)
	{
		_quality = quality;
		_gesture = gesture;
	}
	
	public float Quality
	{
		get { return _quality; }
	}
	
	public Gesture Gesture
	{
		get { return _gesture; }
	}
}

public class GestureManager
{
	private ArrayList _gesturePoints;
	private ArrayList _shotProfiles;
	
	// to manage the gesture taking
	bool _inGesture;
	float _duration;
	float _startTime;
	float _endTime;
	float _pathLength;
	
	Gesture _gestureWaiting;
	
	public GestureManager(ArrayList shotProfiles)
	{
		_gesturePoints = new ArrayList();
		// Capacity caps recording at about five seconds of fixed-timestep samples. With
		// fixedDeltaTime 0.02 that is 250 points; after that, further points are dropped but the
		// stroke continues.
		_gesturePoints.Capacity = (int)(5.0f / Time.fixedDeltaTime);
		
		_shotProfiles = shotProfiles;
		
		_gestureWaiting = null;
		
		_inGesture = false;
		_duration = 0.0f;
		_pathLength = 0.0f;
	}
	
	public GestureData Update()
	{
		if (_inGesture)
		{
			_duration = Time.time - _startTime;
		}
		
		if (Input.GetButton("Fire1"))
		{
			// Pressing starts a new stroke: the time is stamped and the previous points and length
			// are discarded.
			if (!_inGesture)
			{
				_inGesture = true;
				_startTime = Time.time;
				_gesturePoints.Clear();
				_pathLength = 0.0f;
			}
			
			if (_gesturePoints.Count < _gesturePoints.Capacity)
			{
				Vector3 position = Input.mousePosition;
				// Dividing by the screen size maps positions into 0..1 on both axes, which is the
				// scale the rule tolerances work in.
				position.x = position.x / Screen.width;
				position.y = position.y / Screen.height;
				
				_gesturePoints.Add(position);
				
				if (_gesturePoints.Count >= 2)
				{
					// Each new segment is added to the path length, so a curved stroke exceeds the
					// straight-line distance that DirectnessRule compares it with.
					_pathLength += DistanceBetweenPoints(_gesturePoints.Count - 2, _gesturePoints.Count - 1);
				}
				
				_inGesture = true;
			}
			
			return new GestureData(_gesturePoints, _duration, _pathLength, CalculateDistance());
		}
		else
		{
			if (_inGesture)
			{
				_inGesture = false;
				
				// The end time is derived from the last measured duration rather than read from
				// the clock.
				_endTime = _startTime + _duration;
				
				// The returned list is discarded here; the call sets _gestureWaiting when a
				// profile fully matches.
				GetMatchList();
			}
		}
		
		return null;
	}
	
	float DistanceBetweenPoints(int pointA, int pointB)
	{
		Vector3 from = (Vector3)_gesturePoints[pointA];
		Vector3 to = (Vector3)_gesturePoints[pointB];
		
		float dx = to.x - from.x;
		float dy = to.y - from.y;
		
		return Mathf.Sqrt(dx*dx + dy*dy);
	}
	
	float CalculateDistance()
	{
		return DistanceBetweenPoints(0, _gesturePoints.Count-1);
	}
	
	public Gesture GetGesture()
	{
		// Hands out the waiting gesture at most once; later calls return null until another stroke
		// matches.
		Gesture result = _gestureWaiting;
		_gestureWaiting = null;
		return result;
	}
	
	public Gesture GetBestMatch()
	{
		ArrayList list = GetMatchList();
		
		if (list.Count == 0)
		{
			return null;
		}
		
		GestureMatch best = (GestureMatch)list[0];
		foreach (GestureMatch match in list)
		{
			// The strict comparison keeps the earliest profile when qualities tie.
			if (match.Quality > best.Quality)
			{
				best = match;
			}
		}
		
		return best.Gesture;
	}
	
	public ArrayList GetMatchList()
	{
		if (_gesturePoints.Count == 0)
		{
			return new ArrayList();
		}
		
		ArrayList matches = new ArrayList();
		
		GestureData data = new GestureData(_gesturePoints, _duration, _pathLength, CalculateDistance());
		
		// midTime is the midpoint of the stroke, e.g. a start of 2.0 s and an end of 2.4 s give
		// 2.2 s.
		float midTime = 0.5f * (_startTime + _endTime);
		
		foreach (ShotProfile shotProfile in _shotProfiles)
		{
			GestureProfile profile = shotProfile.GestureProfile;
			float quality = profile.CompareGestureData(data);

			Gesture gesture = new Gesture(profile.ID, _duration, midTime, _endTime, (Vector3)_gesturePoints[0]);
			matches.Add(new GestureMatch(gesture, quality));
			
			// i require the quality to be higher than this for a match
			if (quality > 0.99f)
			{
				// Quality is the fraction of rules met, so above 0.99 in effect means every rule
				// passed. Scanning stops at the first such profile, so list order decides between
				// profiles that both fully match, and later profiles are left out of the returned
				// list.
				_gestureWaiting = gesture;
				return matches;
			}
		}
		
		return matches;
	}
}
