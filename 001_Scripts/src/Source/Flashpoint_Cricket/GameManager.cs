using UnityEngine;

// Lives through every scene load: keeps the player's settings and moves between the menus and the match.
public class GameManager : MonoBehaviour
{
	private const string MENUS_OBJECT = "Menus";
	private static readonly string[] _menus = { "FirstRunGUI", "MainMenuGUI", "CreateProfileGUI", "GameOptionsMenuGUI", "PlayMatchMenuGUI", "CreditsGUI" };
	
	private static GameManager _instance;
	
	private bool _isQuickStart;
	
	// The button-press sound SFGUI plays (not the music's AudioSource): set in the Startup scene.
	public AudioSource ButtonPressAudioSource;
	
	public static GameManager Instance
	{
		get
		{
			return _instance;
		}
	}
	
	public bool AllowNetworkAccess
	{
		get { return PlayerPrefs.GetInt("AllowNetworkAccess", 1) == 1; }
		set { PlayerPrefs.SetInt("AllowNetworkAccess", value ? 1 : 0); }
	}
	
	public Difficulty Difficulty
	{
		get { return (Difficulty)PlayerPrefs.GetInt("Difficulty", (int)Difficulty.Medium); }
		set { PlayerPrefs.SetInt("Difficulty", (int)value); }
	}
	
	// A quick start match is played with the quick start overs, the rest from the last Play Match settings.
	public int NumberOfOvers
	{
		get { return _isQuickStart ? QuickStartOvers : PlayerPrefs.GetInt("NumberOfOvers", 3); }
		set { PlayerPrefs.SetInt("NumberOfOvers", value); }
	}
	
	public int QuickStartOvers
	{
		get { return PlayerPrefs.GetInt("QuickStartOvers", 1); }
		set { PlayerPrefs.SetInt("QuickStartOvers", value); }
	}
	
	public UniformColor UniformColor
	{
		get { return (UniformColor)PlayerPrefs.GetInt("UniformColor", (int)UniformColor.Green); }
		set { PlayerPrefs.SetInt("UniformColor", (int)value); }
	}
	
	// The fielding side wears a colour other than the batter's.
	public UniformColor FielderUniformColor
	{
		get { return UniformColor == UniformColor.Green ? UniformColor.Blue : UniformColor.Green; }
	}
	
	public int EffectsVolumeSelection
	{
		get { return PlayerPrefs.GetInt("EffectsVolume", 8); }
		set { PlayerPrefs.SetInt("EffectsVolume", value); }
	}
	
	public int MusicVolumeSelection
	{
		get { return PlayerPrefs.GetInt("MusicVolume", 8); }
		set
		{
			PlayerPrefs.SetInt("MusicVolume", value);
			audio.volume = value / 8f;
		}
	}
	
	public float EffectsVolume
	{
		get { return EffectsVolumeSelection / 8f; }
	}
	
	void Awake()
	{
		_instance = this;
		DontDestroyOnLoad(gameObject);
		SFGUI.ButtonPressAudioSource = ButtonPressAudioSource;
	}
	
	void Start()
	{
		audio.volume = MusicVolumeSelection / 8f;
		audio.Play();
		Application.LoadLevel("MainMenu");
	}
	
	public void GotoFirstRunMenu()
	{
		ShowMenu("FirstRunGUI");
	}
	
	public void GotoMainMenu()
	{
		ShowMenu("MainMenuGUI");
	}
	
	public void GotoCreateProfileMenu()
	{
		ShowMenu("CreateProfileGUI");
	}
	
	public void GotoGameOptionsMenu()
	{
		ShowMenu("GameOptionsMenuGUI");
	}
	
	public void GotoPlayMatchMenu()
	{
		_isQuickStart = false;
		ShowMenu("PlayMatchMenuGUI");
	}
	
	public void GotoCredits()
	{
		ShowMenu("CreditsGUI");
	}
	
	public void GotoInstructions()
	{
		Application.LoadLevel("Instructions");
	}
	
	public void GotoLeaderboard()
	{
		Application.LoadLevel("Leaderboard");
	}
	
	public void StartGame()
	{
		_isQuickStart = false;
		GotoMatch("InstructionsBeforeMatch");
	}
	
	public void QuickStartGame()
	{
		_isQuickStart = true;
		GotoMatch("PregameInstructions");
	}
	
	// The first match is preceded by the instructions; they set HasSeenInstructions once read.
	private void GotoMatch(string instructionsLevel)
	{
		if (PlayerPrefs.GetInt("HasSeenInstructions", 0) == 0)
		{
			Application.LoadLevel(instructionsLevel);
		}
		else
		{
			LoadLevel.Load("OnField");
		}
	}
	
	private void ShowMenu(string menuName)
	{
		foreach (string name in _menus)
		{
			MonoBehaviour menu = ComponentFinder.Find(MENUS_OBJECT, name) as MonoBehaviour;
			menu.enabled = name == menuName;
		}
	}
}
