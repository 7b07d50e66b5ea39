/*
 * Draws the options screen: two volume sliders, a quick-start overs choice, a network toggle,
 * Credits and Back. Every OnGUI pass reads each setting from GameManager and writes it back, so
 * changes apply at once with no confirm step. The sliders keep their own float values, seeded in
 * Start, while GameManager stores the rounded whole step.
 */
using UnityEngine;

public class GameOptionsMenuGUI: MonoBehaviour
{
	const string TITLE_TEXT = "Options";

	public GUISkin Skin;

	private string _currentProfileName;
	
	private Rect _effectsRect = new Rect(35, 105, 250, 20);
	
	private Rect _musicRect = new Rect(35, 170, 250, 20);
	
	private float _effectsVolumeControl;   // only to allow for smooth fractions in the slider control.
	private float _musicVolumeControl;
	
	private float _minNextClick;
	
	private GameManager _gameManager;
	
	// Use this for initialization
	void Start ()
	{
		_gameManager = GameManager.Instance;
		
		_minNextClick = Time.time;
		
		// Seeding from the stored steps opens the sliders at the saved volume instead of at 0.
		_effectsVolumeControl = _gameManager.EffectsVolumeSelection;
		_musicVolumeControl = _gameManager.MusicVolumeSelection;
	}
	
	void OnGUI ()
	{
		GUI.skin = Skin;
		
		var titleBar = new Rect(0, 0, 320, 35);
		GUI.Label(titleBar, string.Empty, GUI.skin.GetStyle("titlebar"));
		var titleRect = new Rect(220, 2, 100, 30);
		GUI.Label (titleRect, TITLE_TEXT, GUI.skin.GetStyle("centredlabel12"));
		
		var discRect = new Rect(25, 35, 270, 415);
		GUI.Box(discRect, string.Empty);
		
		var audioLabelRect = new Rect(20, 45, 280, 20);
		GUI.Label(audioLabelRect, "Audio Options", GUI.skin.customStyles[6]);
		var quickStartLabelRect = new Rect(20, 200, 280, 20);
		GUI.Label(quickStartLabelRect, "Quickstart Options", GUI.skin.customStyles[6]);
		var networkLabelRect = new Rect(20, 315, 280, 20);
		GUI.Label(networkLabelRect, "Network Access For Full Features", GUI.skin.customStyles[6]);
		var creditsLabelRect = new Rect(20, 385, 280, 20);
		GUI.Label(creditsLabelRect, "Credits", GUI.skin.customStyles[6]);


		// Read before the sliders run, so the volume graphic drawn in this pass shows the step
		// from the previous pass.
		var effectsVolume = _gameManager.EffectsVolumeSelection;
		var musicVolume = _gameManager.MusicVolumeSelection;
		
		var effectsLabelRect = new Rect(35, 70, 150, 20);
		GUI.Label(effectsLabelRect, "Effects");
		var effectsStateRect = new Rect(35, 95, 250, 30);
		// The style name is built from the step, so step 5 looks up "volume5"; any step from 0 to
		// 8 can be requested.
		GUI.Label(effectsStateRect, string.Empty, GUI.skin.GetStyle("volume" + effectsVolume.ToString()));
		var musicLabelRect = new Rect(35, 135, 150, 20);
		GUI.Label(musicLabelRect, "Music");
		var musicStateRect = new Rect(35, 160, 250, 30);
		GUI.Label(musicStateRect, string.Empty, GUI.skin.GetStyle("volume" + musicVolume.ToString()));
		
		_effectsVolumeControl = GUIGesture.HorizontalSlider(_effectsRect, _effectsVolumeControl, 0, 8, 0.01f);
		// Rounding keeps the stored setting whole: a slider value of 3.6 stores 4, and 3.4 stores
		// 3.
		_gameManager.EffectsVolumeSelection = Mathf.RoundToInt(_effectsVolumeControl);
		_musicVolumeControl = GUIGesture.HorizontalSlider(_musicRect, _musicVolumeControl, 0, 8, 0.01f);
		_gameManager.MusicVolumeSelection = Mathf.RoundToInt(_musicVolumeControl);
		
		var quickStartOvers = _gameManager.QuickStartOvers;
		var quickStartRect1 = new Rect(30, 240, 80, 30);
		// Each toggle shows whether its option is current. A true result replaces the value and a
		// false one keeps it, so the last toggle returning true wins. With 3 stored, clicking "10
		// Overs" changes the value at the fourth toggle, and the fifth keeps it. A stored value
		// outside these five shows no toggle on.
		quickStartOvers = SFGUI.Toggle(quickStartRect1, quickStartOvers == 1, "1 Over") ? 1 : quickStartOvers;
		var quickStartRect2 = new Rect(120, 240, 80, 30);
		quickStartOvers = SFGUI.Toggle(quickStartRect2, quickStartOvers == 3, "3 Overs") ? 3 : quickStartOvers;
		var quickStartRect3 = new Rect(210, 240, 80, 30);
		quickStartOvers = SFGUI.Toggle(quickStartRect3, quickStartOvers == 6, "6 Overs") ? 6 : quickStartOvers;
		var quickStartRect4 = new Rect(30, 275, 80, 30);
		quickStartOvers = SFGUI.Toggle(quickStartRect4, quickStartOvers == 10, "10 Overs") ? 10 : quickStartOvers;
		var quickStartRect5 = new Rect(120, 275, 80, 30);
		quickStartOvers = SFGUI.Toggle(quickStartRect5, quickStartOvers == 20, "20 Overs") ? 20 : quickStartOvers;
		_gameManager.QuickStartOvers = quickStartOvers;

		// now the networking stuff
		var networkRect = new Rect(110, 345, 100, 30);
		var allowNetwork = _gameManager.AllowNetworkAccess;
		// The caption shows the current state rather than the action.
		allowNetwork = SFGUI.Toggle(networkRect, allowNetwork, allowNetwork ? "Enabled" : "Disabled");
		_gameManager.AllowNetworkAccess = allowNetwork;

		var creditsRect = new Rect(110, 415, 100, 30);
		if (SFGUI.Button(creditsRect, "Credits"))
		{
			_gameManager.GotoCredits();
		}

		var bottomBar = new Rect(0, 450, 320, 30);
		GUI.Label(bottomBar, string.Empty, GUI.skin.GetStyle("bottommenubar"));
		var backRect = new Rect(10, 452, 80, 25);
		if (SFGUI.Button (backRect, "Back", GUI.skin.GetStyle("greybutton12")))
		{
			_gameManager.GotoMainMenu();
		}
	}

	private void SelectQuickStartOvers(int overs)
	{
		_gameManager.QuickStartOvers = overs;
	}
}
