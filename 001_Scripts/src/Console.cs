using UnityEngine;

// The game's own message console: messages go to the debug log.
public class Console
{
	private static readonly Console _instance = new Console();
	
	public static Console Instance
	{
		get { return _instance; }
	}
	
	public void AddMessage(string message)
	{
		Debug.Log(message);
	}
}
