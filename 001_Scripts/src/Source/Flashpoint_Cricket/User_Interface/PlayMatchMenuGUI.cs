/*
 * Draws the match setup screen with three single-choice groups (uniform colour, overs and
 * difficulty) plus Back and Start. Each group reads its value from GameManager, runs it through a
 * row of toggles and writes the result back on every OnGUI pass. Start therefore launches with
 * whatever is currently selected.
 */
using UnityEngine;

public class PlayMatchMenuGUI: MonoBehaviour
{
	public GUISkin Skin;
	
	private GameManager _gameManager;
	
	// Use this for initialization
	void Start ()
	{
		// GameManager is found by object name once; the screen expects an object called
		// "GameManager" carrying that component.
		_gameManager = GameObject.Find("GameManager").GetComponent("GameManager") as GameManager;
	}
	
	void OnGUI ()
	{
		if (GUI.skin != null)
			GUI.skin = Skin;
		
		var titleBar = new Rect(0, 0, 320, 35);
		GUI.Label(titleBar, string.Empty, GUI.skin.GetStyle("titlebar"));
		var titleRect = new Rect(210, 2, 100, 30);
		GUI.Label(titleRect, "Play Match", GUI.skin.GetStyle("centredlabel12"));
		
		var discRect = new Rect(25, 35, 270, 415);
		GUI.Box(discRect, string.Empty);
		
		var colourLabelRect = new Rect(20, 45, 280, 20);
		GUI.Label(colourLabelRect, "Pick Your Colour", GUI.skin.customStyles[6]);

		var oversLabelRect = new Rect(20, 150, 280, 20);
		GUI.Label(oversLabelRect, "Overs", GUI.skin.customStyles[6]);
		
		var difficultyLabelRect = new Rect(20, 270, 280, 20);
		GUI.Label(difficultyLabelRect, "Difficulty", GUI.skin.customStyles[6]);
		
		// handle changing colours
		var currentColor =_gameManager.UniformColor;
		var greenRect = new Rect(40, 85, 50, 35);
		// A toggle returning true sets its colour, and a false result keeps the current one. Each
		// later toggle compares against the updated value, so the last toggle returning true wins.
		// With Blue stored and Red clicked, the value is Blue after the second toggle, Red after
		// the third, and the fourth keeps Red.
		currentColor = SFGUI.Toggle(greenRect, currentColor == UniformColor.Green, string.Empty, GUI.skin.GetStyle("greentoggle")) ? UniformColor.Green : currentColor;
		var blueRect = new Rect(100, 85, 50, 35);
		currentColor = SFGUI.Toggle(blueRect, currentColor == UniformColor.Blue, string.Empty, GUI.skin.GetStyle("bluetoggle")) ? UniformColor.Blue : currentColor;
		var redRect = new Rect(160, 85, 50, 35);
		currentColor = SFGUI.Toggle(redRect, currentColor == UniformColor.Red, string.Empty, GUI.skin.GetStyle("redtoggle")) ? UniformColor.Red : currentColor;
		var yellowRect = new Rect(220, 85, 50, 35);
		currentColor = SFGUI.Toggle(yellowRect, currentColor == UniformColor.Yellow, string.Empty, GUI.skin.GetStyle("yellowtoggle")) ? UniformColor.Yellow : currentColor;
		// Written back every pass even when unchanged, so GameManager always holds the colour
		// shown here.
		_gameManager.UniformColor = currentColor;
		
		var currentOvers = _gameManager.NumberOfOvers;
		var oversRect1 = new Rect(30, 190, 80, 30);
		// Same pattern as the colours; an overs value other than 1, 3, 6, 10 or 20 shows no toggle
		// on until one is clicked.
		currentOvers = SFGUI.Toggle(oversRect1, currentOvers == 1, "1 Over") ? 1 : currentOvers;
		var oversRect2 = new Rect(120, 190, 80, 30);
		currentOvers = SFGUI.Toggle(oversRect2, currentOvers == 3, "3 Overs") ? 3 : currentOvers;
		var oversRect3 = new Rect(210, 190, 80, 30);
		currentOvers = SFGUI.Toggle(oversRect3, currentOvers == 6, "6 Overs") ? 6 : currentOvers;
		var oversRect4 = new Rect(30, 225, 80, 30);
		currentOvers = SFGUI.Toggle(oversRect4, currentOvers == 10, "10 Overs") ? 10 : currentOvers;
		var oversRect5 = new Rect(120, 225, 80, 30);
		currentOvers = SFGUI.Toggle(oversRect5, currentOvers == 20, "20 Overs") ? 20 : currentOvers;
		_gameManager.NumberOfOvers = currentOvers;

		var currentDifficulty = _gameManager.Difficulty;
		var difficultyRect1 = new Rect(30, 310, 80, 30);
		// Difficulty follows the same rule, with Hard placed last.
		currentDifficulty = SFGUI.Toggle(difficultyRect1, currentDifficulty == Difficulty.Easy, "Easy") ? Difficulty.Easy : currentDifficulty;
		var difficultyRect2 = new Rect(120, 310, 80, 30);
		currentDifficulty = SFGUI.Toggle(difficultyRect2, currentDifficulty == Difficulty.Medium, "Medium") ? Difficulty.Medium : currentDifficulty;
		var difficultyRect3 = new Rect(210, 310, 80, 30);
		currentDifficulty = SFGUI.Toggle(difficultyRect3, currentDifficulty == Difficulty.Hard, "Hard") ? Difficulty.Hard : currentDifficulty;
		_gameManager.Difficulty = currentDifficulty;

		var bottomBar = new Rect(0, 450, 320, 30);
		GUI.Label(bottomBar, string.Empty, GUI.skin.GetStyle("bottommenubar"));
		var backRect = new Rect(10, 452, 80, 25);
		if (SFGUI.Button (backRect, "Back", GUI.skin.GetStyle("greybutton12")))
		{
			_gameManager.GotoMainMenu();
		}
		var startRect = new Rect(230, 452, 80, 25);
		if (SFGUI.Button (startRect, "Start", GUI.skin.GetStyle("greybutton12")))
		{
			// Starts the match with the colour, overs and difficulty already written back earlier
			// in this pass.
			_gameManager.StartGame();
		}
	}
}
