/*
 * Draws the main menu on each OnGUI pass and hands every choice to GameManager. The top-left
 * button depends on the current profile. With no profile, or an anonymous one, it offers Create
 * Profile, enabled only with network access. Otherwise it shows the profile name cached in
 * OnEnable. Hall of Fame is likewise disabled while network access is off.
 */
using UnityEngine;

public class MainMenuGUI: MonoBehaviour
{
	private const string BUILD_STRING = "v1.0";
	
	public GUISkin Skin;
	
	private string _currentProfileName;
	
	private GameManager _gameManager;
		
	void Awake()
	{
		// Asks Unity to unload assets that nothing references any more whenever this menu object
		// wakes.
		Application.GarbageCollectUnusedAssets();
	}
	
	// Use this for initialization
	void Start ()
	{
		_gameManager = GameObject.Find("GameManager").GetComponent("GameManager") as GameManager;
	}
	
	void OnEnable()
	{
		// Cached here rather than in OnGUI, so the name shown is that of the profile current when
		// the menu was last enabled; with no profile it reads "Guest".
		if (ProfileManager.Instance.Current != null)
			_currentProfileName = ProfileManager.Instance.Current.Name;
		else
			_currentProfileName = "Guest";
	}

	void OnGUI()
	{
		GUI.skin = Skin;
		
		// the image was getting scrambled when the mac was in retina mode, so I managed the drawing of it.
		var logoControl = ComponentFinder.Find("Logo", "GUITexture") as GUITexture;
		var rect = new Rect(63, 40, 194, 229);
		GUI.Label(rect, logoControl.texture);
		
		var titleBar = new Rect(0, 0, 320, 35);
		GUI.Label(titleBar, string.Empty, GUI.skin.GetStyle("titlebar"));
		
		if (ProfileManager.Instance.Current == null || ProfileManager.Instance.Current.IsAnon)
		{
			GUI.enabled = _gameManager.AllowNetworkAccess;
			var playerLabel = new Rect(10, 2, 140, 30);
			if (SFGUI.Button(playerLabel, "Create Profile", GUI.skin.GetStyle("buttonclear16")))
			{
				_gameManager.GotoCreateProfileMenu();
			}
			GUI.enabled = true;
		}
		else
		{
			var playerLabel = new Rect(10, 2, 140, 30);
			// The result is ignored, so pressing the name does nothing.
			SFGUI.Button(playerLabel, _currentProfileName, GUI.skin.GetStyle("buttonclear16"));
		}
		
		var helpButton = new Rect(230, 5, 80, 25);
		if (SFGUI.Button (helpButton, "Help", GUI.skin.GetStyle("greybutton16")))
		{
			_gameManager.GotoInstructions();
		}
		
		var discRect = new Rect(30, 260, 260, 220);
		GUI.Box(discRect, string.Empty);
		
		var quickStartRect = new Rect(80, 290, 160, 30);
		if (SFGUI.Button(quickStartRect, "Quick Start"))
		{
			_gameManager.QuickStartGame();
		}
		
		var playMatchRect = new Rect(80, 340, 160, 30);
		if (SFGUI.Button(playMatchRect, "Play Match"))
		{
			_gameManager.GotoPlayMatchMenu();
		}
		
		if (!_gameManager.AllowNetworkAccess)
			GUI.enabled = false;
		
		var leaderboardRect = new Rect(80, 390, 160, 30);
		if (SFGUI.Button(leaderboardRect, "Hall of Fame"))
		{
			_gameManager.GotoLeaderboard();
		}
		
		// Re-enables the GUI so the Options button below stays usable while network access is off.
		GUI.enabled = true;
		
		var bottomBar = new Rect(0, 450, 320, 30);
		GUI.Label(bottomBar, string.Empty, GUI.skin.GetStyle("bottommenubar"));
		var optionsRect = new Rect(230, 452, 80, 25);
		if (SFGUI.Button (optionsRect, "Options", GUI.skin.GetStyle("greybutton12")))
		{
			_gameManager.GotoGameOptionsMenu();
		}
	}
}
