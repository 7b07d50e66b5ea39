using UnityEngine;
using System.Collections;
using System.Globalization;

/// <summary>
/// One node of a data file: its "key = value" lines (see DataFileHelper).
/// A key may be repeated (list items such as "rule = angle, 45, 30"); the
/// single value getters read its first value. A key the node lacks reads as
/// null, 0, a zero vector or an empty list.
/// </summary>
public class DataNode
{
	private Hashtable _values;		// key -> ArrayList of the raw value strings, in file order
	
	public DataNode()
	{
		_values = new Hashtable();
	}
	
	public void AddValue(string key, string value)
	{
		ArrayList values = _values[key] as ArrayList;
		
		if (values == null)
		{
			values = new ArrayList();
			_values[key] = values;
		}
		
		values.Add(value);
	}
	
	public string GetString(string key)
	{
		ArrayList values = _values[key] as ArrayList;
		
		if (values == null)
		{
			return null;
		}
		
		return (string)values[0];
	}
	
	public int GetInt(string key)
	{
		string value = GetString(key);
		
		if (value == null)
		{
			return 0;
		}
		
		return int.Parse(value, CultureInfo.InvariantCulture);
	}
	
	public float GetFloat(string key)
	{
		string value = GetString(key);
		
		if (value == null)
		{
			return 0.0f;
		}
		
		return ParseFloat(value);
	}
	
	public Vector2 GetVector2(string key)
	{
		string value = GetString(key);
		
		if (value == null)
		{
			return Vector2.zero;
		}
		
		string[] parts = Split(value);
		return new Vector2(ParseFloat(parts[0]), ParseFloat(parts[1]));
	}
	
	public Vector3 GetVector3(string key)
	{
		string value = GetString(key);
		
		if (value == null)
		{
			return Vector3.zero;
		}
		
		string[] parts = Split(value);
		return new Vector3(ParseFloat(parts[0]), ParseFloat(parts[1]), ParseFloat(parts[2]));
	}
	
	/// <summary>
	/// Every value of a repeated key, in file order, each split at its commas:
	/// an ArrayList of string[] ("rule = angle, 45, 30" gives {"angle", "45", "30"}).
	/// </summary>
	public ArrayList GetComplexTypes(string key)
	{
		ArrayList result = new ArrayList();
		ArrayList values = _values[key] as ArrayList;
		
		if (values == null)
		{
			return result;
		}
		
		foreach (string value in values)
		{
			result.Add(Split(value));
		}
		
		return result;
	}
	
	private static string[] Split(string value)
	{
		string[] parts = value.Split(',');
		
		for (int i = 0; i < parts.Length; i++)
		{
			parts[i] = parts[i].Trim();
		}
		
		return parts;
	}
	
	private static float ParseFloat(string value)
	{
		return float.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
	}
}
