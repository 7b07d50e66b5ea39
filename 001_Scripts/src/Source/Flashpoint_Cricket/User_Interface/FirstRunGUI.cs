/*
 * Draws the first-run menu on each OnGUI pass: logo, Create Profile, Skip, a network access
 * toggle, Help and a note on what network access enables. Every choice goes straight to
 * GameManager.
 */
using UnityEngine;

public class FirstRunGUI: MonoBehaviour
{
	public GUISkin Skin;
	
	private GameManager _gameManager;
	
	private Rect _createRect = new Rect(70, 300, 180, 30);
	
	private Rect _skipRect = new Rect(70, 345, 180, 25);
	
	private Rect _toggleRect = new Rect(70, 400, 180, 30);
	
	private Rect _helpRect = new Rect(250, 455, 60, 25);
	
	// Use this for initialization
	void Start ()
	{
		_gameManager = GameObject.Find("GameManager").GetComponent("GameManager") as GameManager;
	}
	
	void OnGUI()
	{
		if (Skin != null)
			GUI.skin = Skin;
		
		var logoControl = ComponentFinder.Find("Logo", "GUITexture") as GUITexture;
		var rect = new Rect(63, 40, 194, 229);
		GUI.Label(rect, logoControl.texture);
		
		// Create Profile is greyed out without network access; GUI.enabled is set back to true
		// right after, so later controls stay usable.
		if (!_gameManager.AllowNetworkAccess)
			GUI.enabled = false;
		
		if (SFGUI.Button(_createRect, "Create Profile"))
		{
			_gameManager.GotoCreateProfileMenu();
		}
		
		GUI.enabled = true;
		
		if (SFGUI.Button(_skipRect, "Skip"))
		{
			// Skip creates an anonymous profile only when network access is allowed, and goes to
			// the main menu either way.
			if (_gameManager.AllowNetworkAccess)
				ProfileManager.Instance.CreateAnonProfile();
			_gameManager.GotoMainMenu();
		}
		
		var offOnRect = new Rect(60, 370, 200, 30);
		GUI.Label(offOnRect, "Network Access is " + (_gameManager.AllowNetworkAccess ? "ON" : "OFF"));
		string allow = (_gameManager.AllowNetworkAccess? "Disable" : "Allow") + " Network Access";
		// The toggle result is written back every pass; its caption names the action, so it reads
		// "Disable Network Access" while access is on.
		_gameManager.AllowNetworkAccess = SFGUI.Toggle(_toggleRect, _gameManager.AllowNetworkAccess, allow);
		
		if (SFGUI.Button(_helpRect, "Help"))
		{
			_gameManager.GotoInstructions();
		}
		
		var msg1 = new Rect(10, 430, 300, 15);
		GUI.Label(msg1, "Network access is required to access the Hall of Fame", Skin.GetStyle("centredlabel12"));
		var msg2 = new Rect(10, 442, 300, 15);
		GUI.Label(msg2, "and record your personal stats", Skin.GetStyle("centredlabel12"));
	}
}
