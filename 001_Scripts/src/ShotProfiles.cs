using UnityEngine;
using System.Collections;

/// <summary>
/// A shot consists of three parts, early, perfect and late timings
/// </summary>
public class ShotProfile
{
	string _name = string.Empty;	// UK English name of the shot
	string _animationName = "hook";	// name of the animation to use during this shot

	public ShotProfile(DataNode node)
	{
		_id = node.GetInt("id");
		_name = node.GetString("name");
		_animationName = node.GetString("animation");
		
		_sweetSpot = node.GetVector3("sweet_spot") * Physics.UnitsPerMeter;
		_maxDeviation = node.GetVector2("max_deviation") * Physics.UnitsPerMeter;
		
		// Timings must satisfy early <= perfect < late. Equal perfect and late timings make
		// GetShot divide zero by zero at exactly that timing.
		ParseTiming(node, "early", out _earlyTiming, out _earlyDir, out _earlyPower);
		ParseTiming(node, "perfect", out _perfectTiming, out _perfectDir, out _perfectPower);
		ParseTiming(node, "late", out _lateTiming, out _lateDir, out _latePower);
		
		// process the gesture rules
		_gestureProfile = new GestureProfile(_id, _name);
		
		ArrayList parsedRulesList = node.GetComplexTypes("rule");
			
		foreach (string[] ruleToken in parsedRulesList)
		{
			Rule rule = Rule.CreateRuleFromNode(ruleToken);
			_gestureProfile.AddRule(rule);
		}
	}
	
	public string Name
	{
		get { return _name ; }
	}
	
	public int ID
	{
		get { return _id; }
	}
	
	public GestureProfile GestureProfile
	{
		get { return _gestureProfile; }
	}
	
	public Vector3 SweetSpot
	{
		get { return _sweetSpot; }
	}
	
	public Vector2 MaxDeviation
	{
		get { return _maxDeviation; }
	}
	
	public float Difficulty
	{
		get { return _difficulty; }
	}

	public string AnimationName
	{
		get { return _animationName; }
	}

	public float EarlyTiming
	{
		get { return _earlyTiming; }
	}

	public float LateTiming
	{
		get { return _lateTiming; }
	}

	private void ParseTiming(DataNode node, string prefix, out float timing, out Quaternion dir, out float power)
	{
		// The same scaling is applied to the contact z offset that this is compared with.
		timing = node.GetFloat(prefix + "_timing") * Physics.UnitsPerMeter;
		
		Vector3 dirV = node.GetVector3(prefix + "_direction");
		dirV.Normalize();
		
		dir = Quaternion.FromToRotation(Vector3.forward, dirV);
		
		// Power becomes a per-fixed-step velocity. For example, 20 with a step of 0.02 gives 0.4
		// times UnitsPerMeter.
		power = node.GetFloat(prefix + "_power") * Physics.UnitsPerMeter * Time.fixedDeltaTime;
	}
	
	/// <summary>
	/// Outside the window the early or late shot is held. Inside it, direction and power blend
	/// linearly, so halfway between early and perfect gives the average power.
	/// </summary>
	public Vector3 GetShot(float timing)
	{
		if (timing < _earlyTiming)
		{
			return _earlyDir * Vector3.forward * _earlyPower;
		}
		else if (timing < _perfectTiming)
		{
			// This branch needs early <= timing < perfect, so equal early and perfect timings
			// never reach this division.
			float s = (timing - _earlyTiming) / (_perfectTiming - _earlyTiming);
			
			Quaternion dir = Quaternion.Slerp(_earlyDir, _perfectDir, s);
			
			float power = _earlyPower + s*(_perfectPower - _earlyPower);
			
			return (power * (dir * Vector3.forward));
		}
		else if (timing <= _lateTiming)
		{
			float s = (timing - _perfectTiming) / (_lateTiming - _perfectTiming);
			
			Quaternion dir = Quaternion.Slerp(_perfectDir, _lateDir, s);
			
			float power = _perfectPower + s*(_latePower - _perfectPower);
			
			return (power * (dir * Vector3.forward));
		}
		else
		{
			return _lateDir * Vector3.forward * _latePower;
		}
	}
	
	#region Private Data
	
	int _id;						// id of the shot
	
	GestureProfile _gestureProfile;	// this is the kind of gesture required for the shot
	
	Vector3 _sweetSpot;			// this is the ideal position, in local ball coords (+ve x to vertical batter's left)
	Vector2 _maxDeviation;		// this is how far the ball can be deviated from the sweet spot without penalty
	
	float _difficulty;			// overall difficulty, probably not needed once the bat is added
	
	Quaternion _earlyDir;		// direction to fire every at if timing is early
	Quaternion _perfectDir;		// as above, for perfect timing
	Quaternion _lateDir;		// as above, for late timing
	
	float _earlyPower;			// power to fire delivery at is timing is early
	float _perfectPower;		// as above, for perfect timing
	float _latePower;			// as above, for late timing

	float _earlyTiming;			// relative location in the delivery when you start allowing a shot of this profile
	float _perfectTiming;		// relatime location in the delivery where you get the best effect from this shot
	float _lateTiming;			// relative location in the delivery when you stop allowing a shot of this profile
	
	#endregion
}
