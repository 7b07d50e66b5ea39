/*
 * Holds a named list of fielder ground positions, each paired with an identity rotation at the
 * same index, plus the bowling type the setup suits. The setup is built either as a default ring
 * or from a data node.
 */
using System.Collections;
using UnityEngine;

public class FieldSetup {
	
	private ArrayList _positions;
	private ArrayList _rotations;
	private string _name = "Un-named setup";
	private BaseBowlType _bowlType;
	
	public FieldSetup()
	{
		_positions = new ArrayList();
		_rotations = new ArrayList();
		//initialise to default circle
		for(int i = 0; i < 10; ++i)
		{	
			
			// Steps of 0.6282 rad (about 36°) place ten points on a circle of radius 300 centred
			// at z = 80; for example, i = 0 gives (300, 0, 80).
			_positions.Add(new Vector3(300.0f * Mathf.Cos(i * 0.6282f), 0.0f, (80.0f + 300.0f * Mathf.Sin(i * 0.6282f))));
			_rotations.Add(Quaternion.identity);
		}
	}
	
	public FieldSetup(DataNode node)
	{
		_positions = new ArrayList();
		_rotations = new ArrayList();
		
		_name = node.GetString("name");
		string bowlType = node.GetString("bowl_type");
		// Any bowl_type other than exactly "pace" is treated as spin.
		if(bowlType == "pace")
		{
			_bowlType = BaseBowlType.Pace;
		}
		else
		{
			_bowlType = BaseBowlType.Spin;
		}
		
		ArrayList nodePositions = node.GetComplexTypes("position");
		foreach(string[] coords in nodePositions)
		{
			// Each position entry holds x and z in metres as strings, which are scaled into world
			// units while y stays 0.
			_positions.Add(new Vector3(Physics.UnitsPerMeter * float.Parse(coords[0]), 0.0f, Physics.UnitsPerMeter * float.Parse(coords[1])));
			_rotations.Add(Quaternion.identity);
		}
	}
	
	public string Name
	{
		get {return _name;}
	}
	
	public ArrayList Positions
	{
		get {return _positions;}
	}
	
	public ArrayList Rotations
	{
		get {return _rotations;}
	}
	
	public BaseBowlType BowlType
	{
		get { return _bowlType; }
	}
};
