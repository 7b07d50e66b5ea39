/*
 * Scores a recorded stroke against the rules of one shot's gesture. Each rule type is built from a
 * tokenised node by Rule.CreateRuleFromNode: token 0 names the rule, and tokens 1 and 2 carry its
 * parameters. ToleranceRule subclasses only compute a number from the GestureData, and the base
 * class passes the rule when that number lies within [min, max]. CompareGestureData returns the
 * fraction of the profile's rules that pass.
 */
using UnityEngine;
using System;
using System.Collections;

public class GestureProfile
{
	ArrayList _rules;
	
	int _id;
	string _name;
	
	public GestureProfile(int id, string name)
	{
		_id = id;
		_name = name;
		
		_rules = new ArrayList();
	}
	
	public int ID
	{
		get { return _id; }
	}
	
	public string Name
	{
		get { return _name; }
	}
	
	public void AddRule(Rule rule)
	{
		_rules.Add(rule);
	}
	
	public int RulesCount
	{
		get { return _rules.Count; }
	}
	
	public float CompareGestureData(GestureData gestureData)
	{
		int numberOfRules = _rules.Count;
		int rulesMatched = 0;
		
		// if no rules assume a match (gives up certainty in Shot Check)
		if (numberOfRules == 0)
		{
			// With no rules, every stroke scores 1.0, which is enough to count as a full match.
			return 1.0f;
		}
		
		foreach (Rule rule in _rules)
		{
			if (rule.IsSatisfied(gestureData))
			{
				rulesMatched++;
			}
		}
		
		// This is the fraction of rules passed, e.g. 3 of 4 rules gives 0.75.
		return (float)rulesMatched / numberOfRules;
	}
	
	public static GesturePosition PositionFromString(string s)
	{
		// Matching is exact and case-sensitive, and any other text yields NO_POSITION.
		switch (s)
		{
			case "top":
				return GesturePosition.TOP;
			
			case "bottom":
				return GesturePosition.BOTTOM;
				
			case "left":
				return GesturePosition.LEFT;
			
			case "right":
				return GesturePosition.RIGHT;
			
			case "middle vertical":
				return GesturePosition.MIDDLE_VERTICAL;
		}
		
		return GesturePosition.NO_POSITION;
	}
}

public class AngleRule : ToleranceRule
{
	private float _value;
	
	/// <summary>
	/// Both the target and the error are given in degrees and stored in radians.
	/// </summary>
	public AngleRule(float value, float error) : base(0.0f, error * Mathf.Deg2Rad)
	{
		_value = value * Mathf.Deg2Rad;
	}
	
	public AngleRule(string[] node)
	{
		_value = float.Parse(node[1]) * Mathf.Deg2Rad;
		// no need for min tolerance since it should always be >= 0
		_maxTolerance = float.Parse(node[2]) * Mathf.Deg2Rad;
	}
	
	protected override float GetValue(GestureData gestureData)
	{
		Vector3 start = (Vector3)gestureData.Points[0];
		Vector3 end = (Vector3)gestureData.Points[gestureData.Points.Count - 1];
		
		float dx = end.x - start.x;
		float dy = end.y - start.y;
		
		float angle = Mathf.Atan2(dy, dx);	// this is in radians
		
		// acos(cos(d)) folds the difference into 0..π whatever the wrap-around. A stroke at 170°
		// against a target of -170° differs by 340°, which folds to 20° (about 0.35 rad).
		float difference = Mathf.Acos(Mathf.Cos(angle - _value));
		
		return difference;
	}
}

public class DirectnessRule : ToleranceRule
{
	public DirectnessRule(float tolerance) : base(0.0f, tolerance)
	{
	}
	
	public DirectnessRule(string[] node)
	{
		_minTolerance = float.Parse(node[1]);
		_maxTolerance = float.Parse(node[2]);
	}
	
	protected override float GetValue(GestureData gestureData)
	{
		// A stroke with no movement counts as perfectly direct.
		if (gestureData.PathLength == 0.0f)
		{
			return 1.0f;
		}
		
		// Straight distance over travelled path gives 1 for a straight stroke and less as the
		// stroke curves, e.g. 0.3 over 0.6 gives 0.5.
		return gestureData.Distance / gestureData.PathLength;
	}
}

public class EndingPositionRule : ToleranceRule
{
	private GesturePosition _position;
	
	public EndingPositionRule(GesturePosition position, float tolerance) : base(0.0f, tolerance)
	{
		_position = position;
	}
	
	public EndingPositionRule(string[] node)
	{
		_position = GestureProfile.PositionFromString(node[1]);
		// no need for min tolerance since it should always be >= 0
		_maxTolerance = float.Parse(node[2]);
	}
	
	protected override float GetValue(GestureData gestureData)
	{
		Vector3 end = (Vector3)gestureData.Points[gestureData.Points.Count-1];
		
		switch (_position)
		{
			case GesturePosition.TOP:
				// Each case gives the distance from the named edge in normalised screen units, so
				// 0 means on the edge; an end at y = 0.9 scores 0.1 for TOP.
				return 1.0f - end.y;
			
			case GesturePosition.BOTTOM:
				return end.y;
			
			case GesturePosition.LEFT:
				return end.x;
			
			case GesturePosition.RIGHT:
				return 1.0f - end.x;
				
			case GesturePosition.MIDDLE_VERTICAL:
				// This scores 0 at mid-height and rises to 1 at the top or bottom edge.
				return 2.0f*Mathf.Abs(end.y - (0.5f));
		}
		
		// NO_POSITION yields 0, which passes whenever the max tolerance is at least 0.
		return 0.0f;
	}
}

public class MovementRule : ToleranceRule
{
	public MovementRule(float tolerance) : base(0.0f, tolerance)
	{
	}
	
	public MovementRule(string[] node)
	{
		_minTolerance = float.Parse(node[1]);
		_maxTolerance = float.Parse(node[2]);
	}
	
	protected override float GetValue(GestureData gestureData)
	{
		// This is the total travelled length in screen-normalised units, so a stroke across the
		// full width scores about 1.
		return gestureData.PathLength;
	}
}

public abstract class Rule
{
	public abstract bool IsSatisfied(GestureData gestureData);
	
	protected Rule() {}
	
	public static Rule CreateRuleFromNode(string[] node)
	{
		// Names are trimmed and lower-cased, and an unrecognised name returns null.
		string name = node[0].Trim().ToLower();
		
		switch (name)
		{
			case "start":
				return new StartingPositionRule(node);
			
			case "end":
				return new EndingPositionRule(node);
			
			case "movement":
				return new MovementRule(node);
			
			case "angle":
				return new AngleRule(node);
			
			case "directness":
				return new DirectnessRule(node);
		}
		return null;
	}
}

public class StartingPositionRule : ToleranceRule
{
	private GesturePosition _position;
	
	public StartingPositionRule(GesturePosition position, float tolerance) : base(0.0f, tolerance)
	{
		_position = position;
	}
	
	public StartingPositionRule(string[] node)
	{
		_position = GestureProfile.PositionFromString(node[1]);
		// no need for min tolerance since it should always be >= 0
		_maxTolerance = float.Parse(node[2]);
	}
	
	protected override float GetValue(GestureData gestureData)
	{
		// These are the same edge measures as EndingPositionRule, applied to the first point
		// instead of the last.
		Vector3 start = (Vector3)gestureData.Points[0];
		
		switch (_position)
		{
			case GesturePosition.TOP:
				return 1.0f - start.y;
			
			case GesturePosition.BOTTOM:
				return start.y;
			
			case GesturePosition.LEFT:
				return start.x;
			
			case GesturePosition.RIGHT:
				return 1.0f - start.x;
				
			case GesturePosition.MIDDLE_VERTICAL:
				return 2.0f*Mathf.Abs(start.y - (0.5f));
		}
		
		return 0.0f;
	}
}

public abstract class ToleranceRule : Rule
{
	protected float _minTolerance;
	protected float _maxTolerance;
	
	/// <summary>
	/// Get the value to apply the tolerance to
	/// </summary>
	protected abstract float GetValue(GestureData gestureData);
	
	public ToleranceRule()
	{
		// Subclasses built from nodes that set only the maximum rely on this default minimum of 0.
		_minTolerance = 0.0f;
		_maxTolerance = 0.0f;
	}
	
	public ToleranceRule(float minTolerance, float maxTolerance)
	{
		_minTolerance = minTolerance;
		_maxTolerance = maxTolerance;
	}
	
	public override bool IsSatisfied(GestureData gestureData)
	{
		float value = GetValue(gestureData);
		// Both bounds are inclusive.
		return (value >= _minTolerance && value <= _maxTolerance);
	}
}
