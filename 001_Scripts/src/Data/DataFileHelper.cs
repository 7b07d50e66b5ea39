using UnityEngine;

/// <summary>
/// Reads a data file from Resources (shots, deliveries, fieldSetups) node by node.
/// 
/// The format: one "key = value" a line; a blank line, or a header line such as
/// "[shot]", ends a node; lines starting with '#' are comments. A key may be
/// repeated for list items, and a value may hold several parts split at commas:
/// 
///     [shot]
///     id = 1
///     sweet_spot = 0.0, 0.5, -1.0
///     rule = angle, 90, 20
///     rule = directness, 0.8, 1.0
/// </summary>
public class DataFileHelper
{
	private string _name;
	private string[] _lines;
	private int _lineIndex;
	
	public DataFileHelper(string name)
	{
		_name = name;
		_lineIndex = 0;
		
		TextAsset asset = Resources.Load(name) as TextAsset;
		
		if (asset == null)
		{
			Debug.Log("DataFileHelper: no data file " + name);
			_lines = new string[0];
			return;
		}
		
		_lines = asset.text.Split('\n');
	}
	
	/// <summary>
	/// The next node of the file, or null at the end.
	/// </summary>
	public DataNode GetNextNode()
	{
		DataNode node = null;
		
		while (_lineIndex < _lines.Length)
		{
			string line = _lines[_lineIndex].Trim();
			_lineIndex++;
			
			if (line.Length == 0 || line[0] == '[')
			{
				// end of a node (or blank lines / a header before the next one)
				if (node != null)
				{
					return node;
				}
				continue;
			}
			
			if (line[0] == '#')
			{
				continue;
			}
			
			int equals = line.IndexOf('=');
			
			if (equals <= 0)
			{
				Debug.Log("DataFileHelper: " + _name + " line " + _lineIndex + " is not 'key = value': " + line);
				continue;
			}
			
			if (node == null)
			{
				node = new DataNode();
			}
			
			node.AddValue(line.Substring(0, equals).Trim(), line.Substring(equals + 1).Trim());
		}
		
		return node;
	}
}
