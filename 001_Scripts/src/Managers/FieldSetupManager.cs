/*
 * Loads field setups from a data file, splits them by bowling type, and picks one at random for a
 * given type.
 */
using System.Collections;

public class FieldSetupManager
{
	private ArrayList _fieldSetups;
	
	private ArrayList _paceSetups;
	private ArrayList _spinSetups;
	
	public FieldSetupManager(string filename)
	{
		_fieldSetups = new ArrayList();
		_paceSetups = new ArrayList();
		_spinSetups = new ArrayList();

		DataFileHelper file = new DataFileHelper(filename);
		
		DataNode node = file.GetNextNode();
		while(node != null)
		{
			FieldSetup fieldSetup = new FieldSetup(node);
			_fieldSetups.Add(fieldSetup);
			
			node = file.GetNextNode();
		}
		BuildFieldSetupsTypeArrays();
	}
	
	public ArrayList FieldSetups
	{
		get { return _fieldSetups; }
	}
	
	private void BuildFieldSetupsTypeArrays()
	{
		foreach(FieldSetup fieldSetup in _fieldSetups)
		{
			if(fieldSetup.BowlType == BaseBowlType.Pace)
			{
				_paceSetups.Add(fieldSetup);
			}
			else
			{
				// Anything that is not Pace goes into the spin list.
				_spinSetups.Add(fieldSetup);
			}
		}
	}
	
	public FieldSetup ChooseRandomSetup(BaseBowlType bowlType,
	                                    System.Random randomGen)
	{
		// Logs the pace and spin list sizes on every call. Next(count) returns 0 to count−1, so
		// each setup is equally likely; an empty list throws on lookup.
		Console.Instance.AddMessage(_paceSetups.Count.ToString() + "/" + _spinSetups.Count.ToString());
		if(bowlType == BaseBowlType.Pace)
		{
			return (FieldSetup)_paceSetups[randomGen.Next(_paceSetups.Count)];
		}
		else
		{
			return (FieldSetup)_spinSetups[randomGen.Next(_spinSetups.Count)];
		}
	}
}
