/*
 * Presents a two-page help screen, each page a texture with text labels placed over it. _page
 * decides which page, annotations and buttons OnGUI draws. Finishing page two records that the
 * instructions were seen. It then loads either the field scene or the main menu, depending on
 * ProgressToGame.
 */
using UnityEngine;

public class InstructionsGUI : MonoBehaviour {
    public GUISkin skin;
    public Texture _helpPage1;
    public Texture _helpPage2;
    /// <summary>
    /// When true, Done leads into the OnField scene instead of back to the main menu.
    /// </summary>
    public bool ProgressToGame;

    Rect _instructionRect;
    Rect _backButtonRect;
    Rect _nextButtonRect;
    /// <summary>
    /// 0 for the first help page, 1 for the second; OnGUI draws nothing page-specific for other
    /// values.
    /// </summary>
    int _page;

    /// <summary>
    /// A label's rect and text; the rects are absolute screen coordinates, not offsets into the
    /// help texture.
    /// </summary>
    struct Annotation {
        public Rect Position;
        public string Text;

        public Annotation(Rect p, string t) {
            Position = p;
            Text = t;
        }
    }
        
    Annotation[] _help1Annotations;
    Annotation[] _help2Annotations;

    void Start() {
        _instructionRect = new Rect(32f, 70f, 256f, 320f);
        _backButtonRect = new Rect(10f, 452f, 80f, 25f);
        _nextButtonRect = new Rect(230f, 452f, 80f, 25f);

        _help1Annotations = new Annotation[] {
            new Annotation(new Rect(175f, 115f, 140f, 20f), "Release to Swing"),
            new Annotation(new Rect(175f, 175f, 140f, 20f), "Draw the Shot"),
            new Annotation(new Rect(175f, 230f, 140f, 20f), "First Touch"),
            new Annotation(new Rect(70f, 380f, 80f, 20f), "Slog"),
            new Annotation(new Rect(150f, 380f, 80f, 20f), "Cut"),
            new Annotation(new Rect(200f, 380f, 80f, 20f), "Experiment!")
        };

        _help2Annotations = new Annotation[] {
            new Annotation(new Rect(60f, 240f, 200f, 40f), "1. Click on the centre button to get\nthe next delivery"),
            new Annotation(new Rect(60f, 280f, 200f, 40f), "2. Click on the button on the top\nright to get an overview of the field"),
            new Annotation(new Rect(60f, 330f, 200f, 100f), "3. Our cricket game is played with\nthe laws of Cricket. For more details\nvisit:"),
            new Annotation(new Rect(60f, 400f, 200f, 20f), "http://studio.example/cricket/laws"),
        };        
    }

    void Update() {

    }

    void OnGUI() {
        // Turning off useGUILayout skips Unity's layout pass, which only fixed-rect GUI calls like
        // these allow.
        useGUILayout = false;
        GUI.skin = skin;

        Rect titleBarRect = new Rect(0f, 0f, 320f, 35f);
        GUI.Label(titleBarRect, string.Empty, GUI.skin.GetStyle("titlebar"));

        // Shows, e.g., "Help (1/2)" on the first page.
        string title = "Help (" + (_page + 1) + "/2)";
        Rect titleRect = new Rect(220f, 2f, 100f, 30f);
        GUI.Label(titleRect, title, GUI.skin.GetStyle("centredlabel12"));
        Rect backdropRect = new Rect(25f, 35f, 270f, 415f);
        GUI.Box(backdropRect, string.Empty);
        Rect headingRect = new Rect(20f, 45f, 280f, 20f);
        GUI.Label(headingRect, "Drag and Swing", GUI.skin.customStyles[6]);
        Rect bottomMenuRect = new Rect(0f, 450f, 320f, 30f);
        GUI.Label(bottomMenuRect, string.Empty, GUI.skin.GetStyle("bottommenubar"));

        if (_page == 0) {
			GUI.DrawTexture(_instructionRect, _helpPage1);
			DrawAnnotations(_help1Annotations);

            if (SFGUI.Button(_backButtonRect, "Back", GUI.skin.GetStyle("greybutton12"))) {
                Application.LoadLevel("MainMenu");
            }

            // Next and Done share a rect, as do the two Back buttons, so each page's buttons
            // appear in the same spots.
            if (SFGUI.Button(_nextButtonRect, "Next", GUI.skin.GetStyle("greybutton12"))) {
                _page = 1;
            }
		} else if (_page == 1) {
            GUI.DrawTexture(_instructionRect, _helpPage2);
            DrawAnnotations(_help2Annotations);

            if (SFGUI.Button(_nextButtonRect, "Done", GUI.skin.GetStyle("greybutton12"))) {
                // Saved before the scene change, so the flag is set whichever scene loads next.
                PlayerPrefs.SetInt("HasSeenInstructions", 1);
                if (ProgressToGame) {
                    Application.GarbageCollectUnusedAssets();
                    LoadLevel.Load("OnField");
                } else {
                    Application.LoadLevel("MainMenu");
                }
            }
            
            if (SFGUI.Button(_backButtonRect, "Back", GUI.skin.GetStyle("greybutton12"))) {
                _page = 0;
            }
        }
    }

    void DrawAnnotations(Annotation[] annotations) {
        foreach (Annotation annotation in annotations)
            GUI.Label(annotation.Position, annotation.Text);
	}
}
