/*
 * Draws an on-screen keyboard with Unity's immediate-mode GUI and appends the typed characters to
 * Text. Awake turns the row strings into key rectangles and adds shift and backspace keys. On each
 * OnGUI call while Visible, DrawButtons draws every key and tests the pointer against it, counting
 * a "Fire1" release over a key as a press. A larger copy of the key label under the pointer is
 * shown above the pointer.
 */
using UnityEngine;
using System.Collections;

public class Keyboard : MonoBehaviour {
	private struct Key {
		public int x;
		public int y;
		public int width;
		public int height;
		public string label;

		public Key(int x, int y, int width, int height, string label) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
			this.label = label;
		}

	};

	private enum KeyboardMode {
		NORMAL,
		SHIFT,
	}
	
	public GUISkin Skin;
	public int Top = 0;
	private const string BACKSPACE_KEY_TEXT = "<<";

	/// <summary>
	/// Each character becomes one key, and row i starts at the offset _xStart[i].
	/// </summary>
	private static string[] _rows = {	"1234567890",
										"qwertyuiop.",
										"asdfghjkl@",
										"zxcvbnm_-"};
	
	private static int[] _xStart = {1, 1, 15, 29};
			
	private int _yStart = 330;
	private int _rowHeight = 35;
	private int _keyHeight = 32;
	private int _colWidth = 28;
	private int _keyWidth = 27;
	private ArrayList _keys;

	private KeyboardMode _mode = KeyboardMode.NORMAL;
	
	private bool _mouseDown = false;
	private string _text = "";
	private string _mouseOverLabel = "";
	private float BACKSPACE_KEY_ENLARGEMENT_MULTIPLIER = 1.2f;
	
	
	public bool Visible = false;
	
	
	public string Text {
		get { return _text; }
		set { _text = value; }
	}
	
	void Awake() {
		// Compile list of buttons from keymap
		int x = 0, y = 0;
		string label = "";
		
		_keys = new ArrayList();
		
		for (int row = 0; row < _rows.Length; row ++) {
			// Rows are 35 pixels apart from y = 5, so the fourth row sits at y = 110.
			y = 5 + row * _rowHeight;
			
			for (int col = 0; col < _rows[row].Length; col ++) {
				// The second letter row starts at 5 + 15 = 20, and columns are 28 apart while keys
				// are 27 wide, leaving a one-pixel gap.
				x = 5 + _xStart[row] + col * _colWidth;
				
				label = _rows[row][col].ToString();
				_keys.Add(new Key(x, y, _keyWidth, _keyHeight, label));
			}
		}

		// Shift key
		x = _xStart[0];
		// Placed after the loop so y still holds the last row's value, with x = 1.
		_keys.Add(new Key(x, y, _keyWidth, _keyHeight, "^"));
		
		// Backspace key
		x = 5 + _xStart[0] + _rows[0].Length * _colWidth;
		y = 5;
		// Sits just right of the digit row at 5 + 1 + 10 * 28 = 286, and is (int)(27 * 1.2) = 32
		// wide.
		_keys.Add(new Key(x, y, (int)(_keyWidth * BACKSPACE_KEY_ENLARGEMENT_MULTIPLIER), _keyHeight, BACKSPACE_KEY_TEXT));
	}
	
	
	void OnGUI() {
		useGUILayout = false;
		
		if (!Visible) {
			return;
		}
		
		if (Skin != null) {
			GUI.skin = Skin;
		}
		
		DrawButtons();
		
		// Big label
		if (_mouseOverLabel != "") {
			int x, y, width, height;
			Vector3 mouse = Input.mousePosition;

			x = (int)mouse.x;
			// Mouse y counts up from the bottom and GUI y counts down from the top, so it is
			// flipped, raised 50 pixels, and then centred by subtracting half the size.
			y = (int)(Screen.height - Input.mousePosition.y - 50);
			width = 50;
			height = 50;
			x -= width / 2;
			y -= height / 2;

			Rect labelRect = new Rect(x, y, width, height);
			GUI.Button(labelRect, _mouseOverLabel, GUI.skin.GetStyle("keyboardButton24"));
		}
	}
	
    void DrawButtons()
    {
    	float mx = 0, my = 0;
    	bool mup = false;	// Mouse button just up?
    	
    	// While held, the pointer is sampled every call, and on the first call after release mup
    	// is set. Otherwise mx and my stay 0, which lies outside every key, so hover labels appear
    	// only during a press.
    	if (Input.GetButton("Fire1")) {
    		_mouseDown = true;
    		Vector3 mouse = Input.mousePosition;
    		mx = mouse.x;
    		// Top is subtracted so the pointer is in the keyboard's own coordinates, matching
    		// key.x and key.y.
    		my = Screen.height - Input.mousePosition.y - Top;
    	} else if (_mouseDown) {
    		mup = true;
    		// Clearing _mouseDown in the same call that sets mup keeps later OnGUI calls from
    		// registering the same release again.
    		_mouseDown = false;
    		Vector3 mouse = Input.mousePosition;
    		mx = mouse.x;
    		my = Screen.height - Input.mousePosition.y - Top;
    	}
    	
    	_mouseOverLabel = "";
    	
    	foreach (Key key in _keys) {
    		string label = key.label;
    		
    		// Shift only uppercases single letters a to z, and the switch below tests the
    		// unshifted key.label, so "^" and "<<" keep working in either mode.
    		if (_mode == KeyboardMode.SHIFT && key.label.Length == 1 && key.label[0] >= 'a' && key.label[0] <= 'z') {
    			label = label.ToUpper();
    		}
    		
	    	float x = key.x + key.width/2 - mx;
	    	float y = key.y + key.height/2 - my;
	        float dist = Mathf.Sqrt(x*x + y*y);
    		int width = key.width;
    		int height = key.height;
    		int left = key.x;
    		int top = key.y;
    		bool drawn = false;
    		bool pressed = false;
    		
    		// The hit test is inclusive on all four edges.
    		if (mx >= left && my >= top && mx <= left + width && my <= top + height) {
    			// Touching this key
    			if (mup) {
    				// Key was released
    				pressed = true;
    			}

    			_mouseOverLabel = label;
    		}
    		
			// Top is added back here because the key positions are relative to the keyboard.
			Rect rect = new Rect(left, top + Top, width, height);
			
			// The press is decided by the release test above, not by this call's return value.
			SFGUI.Button(rect, label);
			
			if (pressed) {
				switch (key.label) {
					case BACKSPACE_KEY_TEXT:
						// Backspace on empty text changes nothing.
						if (_text.Length > 0) {
							_text = _text.Substring(0, _text.Length - 1);
						}
						break;
					case "^":
						// Shift stays on after a letter is typed until "^" is pressed again.
						if (_mode == KeyboardMode.NORMAL) {
							_mode = KeyboardMode.SHIFT;
						} else {
							_mode = KeyboardMode.NORMAL;
						}
						break;
					default:
						_text += label;
						break;
				}
			}
    	}
	}
}
