/*
 * Shows the lines of the "credits" text resource twelve at a time in a scrollable box, where lines
 * starting with '*' are styled as section titles. Scrolling goes through a float position that
 * both the arrow buttons and GUIGesture.VerticalSlider adjust, rounded each frame to the first
 * visible line.
 */
using UnityEngine;

public class CreditsGUI : MonoBehaviour {
    private const int LINES_PER_PAGE = 12;
    public GUISkin Skin;

    Rect _windowRect;

    GameManager _gameManager;

    int _baseLine;
    float _baseLineControl;
    string[] _credits;
	
	// Use this for initialization
	void Start () {
		_gameManager = GameObject.Find("GameManager").GetComponent("GameManager") as GameManager;
		_windowRect = new Rect(20, 65, 280, 350);
		TextAsset credits = Resources.Load("credits") as TextAsset;
		// Splitting on both '\r' and '\n' with empty entries removed handles either line ending
		// and drops blank lines, so every entry has at least one character for the '*' test.
		_credits = credits.text.Split(new char[] {'\r', '\n'}, System.StringSplitOptions.RemoveEmptyEntries);
	}

    void OnGUI() {
        if (Skin != null) {
            GUI.skin = Skin;
        }

        Rect titleBarRect = new Rect(0f, 0f, 320f, 35f);
        GUI.Label(titleBarRect, string.Empty, GUI.skin.GetStyle("titlebar"));
        Rect titleRect = new Rect(220f, 2f, 100f, 30f);
        GUI.Label(titleRect, "Credits", GUI.skin.GetStyle("centredlabel12"));
        Rect bottomMenuRect = new Rect(0f, 450f, 320f, 30f);
        GUI.Label(bottomMenuRect, string.Empty, GUI.skin.GetStyle("bottommenubar"));

        GUI.Box(_windowRect, string.Empty);

        int controlHeight = 70;
        for (int i = 0; i < LINES_PER_PAGE; i++) {
            // Shows lines _baseLine through _baseLine + 11; the slider below is given a maximum of
            // Length - 12.
            string credit = _credits[_baseLine + i];
            if (credit[0] == '*') {
                Rect creditTitleRect = new Rect(25, controlHeight, 270, 25);
                // The leading '*' is stripped before display.
                GUI.Label(creditTitleRect, credit.Substring(1), GUI.skin.GetStyle("credittitle"));
            } else {
                Rect lineRect = new Rect(25, controlHeight, 270, 25);
                GUI.Label(lineRect, credit, GUI.skin.GetStyle("creditline"));
            }
            controlHeight = controlHeight + 28;
        }

        // MOUSE UP OR DOWN THROUGH CONTROLS
        Rect upRect = new Rect(145, 40, 30, 20);
        if (GUI.RepeatButton(upRect, string.Empty, GUI.skin.GetStyle("uparrow")) && _baseLine > 0) {
            // The arrows change the float position rather than _baseLine, so the slider call below
            // picks up the change and the rounding turns it into a line index.
            _baseLineControl--;
        }

        Rect downRect = new Rect(145, 420, 30, 20);
        if (GUI.RepeatButton(downRect, string.Empty, GUI.skin.GetStyle("downarrow")) && _baseLine < _credits.Length - LINES_PER_PAGE) {
            _baseLineControl++;
        }

        _baseLineControl = GUIGesture.VerticalSlider(_windowRect, _baseLineControl, 0f, _credits.Length - LINES_PER_PAGE, 0.01f);
        _baseLine = Mathf.RoundToInt(_baseLineControl);

        Rect backRect = new Rect(10, 452, 80, 25);
        if (SFGUI.Button(backRect, "Back", GUI.skin.GetStyle("greybutton12"))) {
            _gameManager.GotoGameOptionsMenu();
        }
    }
}
