// A stand-in for Unity, written from the game's calls, not from Unity's sources.
using System.Collections.Generic;

namespace UnityEngine
{
	// Immediate mode GUI, called from OnGUI once a frame. Nothing is drawn: every control is recorded for
	// the host. A press of Fire1 begins on the first enabled Button, Toggle or RepeatButton under it on the
	// frame it goes down; a Button or Toggle answers once, on the frame Fire1 is released inside it, and a
	// RepeatButton each frame Fire1 is held over it.
	public class GUI
	{
		public delegate void WindowFunction(int id);

		private static GUISkin _skin;
		private static GUISkin _defaultSkin = new GUISkin();
		private static bool _enabled = true;
		private static DrawnControl _pressedControl;	// the control the press began on, as drawn then
		private static Vector2 _origin = Vector2.zero;
		private static string _nextControlName;
		private static string _focusedControl;
		private static List<DrawnControl> _controls = new List<DrawnControl>();
		private static List<DrawnControl> _lastControls = new List<DrawnControl>();

		// Never null: setting null brings back the default skin.
		public static GUISkin skin
		{
			get { return _skin is null ? _defaultSkin : _skin; }
			set { _skin = value; }
		}

		public static bool enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		public static void Label(Rect position, string text)
		{
			Label(position, text, skin.label);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Record("Label", position, Describe(text, null, style));
		}

		public static void Label(Rect position, Texture image)
		{
			Record("Label", position, Describe(null, image, skin.label));
		}

		public static void Box(Rect position, string text)
		{
			Box(position, text, skin.box);
		}

		public static void Box(Rect position, string text, GUIStyle style)
		{
			Record("Box", position, Describe(text, null, style));
		}

		public static bool Button(Rect position, string text)
		{
			return Button(position, text, skin.button);
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return TakePress(Record("Button", position, Describe(text, null, style)));
		}

		public static bool RepeatButton(Rect position, string text, GUIStyle style)
		{
			DrawnControl control = Record("RepeatButton", position, Describe(text, null, style));
			return PressBeganOn(control) && control.Enabled && Input.GetButton("Fire1") && control.Rect.Contains(Input.GuiMouse);
		}

		public static bool Toggle(Rect position, bool value, string text)
		{
			return Toggle(position, value, text, skin.toggle);
		}

		public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
		{
			return ToggleControl(position, value, Describe(text, null, style));
		}

		public static bool Toggle(Rect position, bool value, GUIContent content)
		{
			return Toggle(position, value, content, skin.toggle);
		}

		public static bool Toggle(Rect position, bool value, GUIContent content, GUIStyle style)
		{
			return ToggleControl(position, value, Describe(content, style));
		}

		private static bool ToggleControl(Rect position, bool value, string description)
		{
			DrawnControl control = Record("Toggle", position, description);
			if (TakePress(control))
				value = !value;
			control.Value = value;	// drawn as it returns, as Unity's repaint after the press draws it
			return value;
		}

		// There is no keyboard: the text comes back unchanged.
		public static string TextField(Rect position, string text, int maxLength)
		{
			Record("TextField", position, Describe(text, null, skin.textField));
			return text;
		}

		public static string PasswordField(Rect position, string password, char maskChar, int maxLength)
		{
			string masked = new string(maskChar, (password ?? "").Length);
			Record("PasswordField", position, Describe(masked, null, skin.textField));
			return password;
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			Record("DrawTexture", position, image is null ? "" : image.name);
		}

		// The window's function is called at once; its controls use window-local coordinates.
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Record("Window", clientRect, Describe(text, null, skin.window));
			Vector2 saved = _origin;
			_origin = new Vector2(saved.x + clientRect.x, saved.y + clientRect.y);
			try
			{
				func(id);
			}
			finally
			{
				_origin = saved;
			}
			return clientRect;
		}

		public static void SetNextControlName(string name)
		{
			_nextControlName = name;
		}

		public static void FocusControl(string name)
		{
			_focusedControl = name;
		}

		// ---- for the engine and the host ----

		internal static List<DrawnControl> LastControls
		{
			get { return _lastControls; }
		}

		internal static void BeginFrame()
		{
			_controls = new List<DrawnControl>();
			if (Input.GetButtonDown("Fire1"))
			{
				_pressedControl = null;
			}
			_origin = Vector2.zero;
		}

		// Before each script's OnGUI, as Unity does.
		internal static void BeginScript()
		{
			_skin = null;
			_enabled = true;
			_origin = Vector2.zero;
		}

		internal static void EndFrame()
		{
			_lastControls = _controls;
			_skin = null;
			_enabled = true;
		}

		internal static void Reset()
		{
			_skin = null;
			_defaultSkin = new GUISkin();
			_enabled = true;
			_pressedControl = null;
			_origin = Vector2.zero;
			_nextControlName = null;
			_focusedControl = null;
			_controls = new List<DrawnControl>();
			_lastControls = new List<DrawnControl>();
		}

		private static DrawnControl Record(string kind, Rect position, string text)
		{
			DrawnControl control = new DrawnControl();
			control.Kind = kind;
			control.Rect = new Rect(position.x + _origin.x, position.y + _origin.y, position.width, position.height);
			control.Text = text;
			control.Enabled = _enabled;
			_controls.Add(control);
			_nextControlName = null;
			return control;
		}

		private static bool TakePress(DrawnControl control)
		{
			if (!PressBeganOn(control) || !control.Enabled || !Input.GetButtonUp("Fire1") || !control.Rect.Contains(Input.GuiMouse))
			{
				return false;
			}
			_pressedControl = null;
			return true;
		}

		private static bool PressBeganOn(DrawnControl control)
		{
			// A new press clears it as the frame begins; the first enabled control under it takes it.
			if (Input.GetButtonDown("Fire1") && _pressedControl is null && control.Enabled && control.Rect.Contains(Input.GuiMouse))
			{
				_pressedControl = control;
			}
			return !(_pressedControl is null) && _pressedControl.Kind == control.Kind && _pressedControl.Rect.Equals(control.Rect);
		}

		private static string Describe(string text, Texture image, GUIStyle style)
		{
			if (!string.IsNullOrEmpty(text))
			{
				return text;
			}
			if (!(image is null))
			{
				return image.name;
			}
			return style is null ? "" : style.name;
		}

		private static string Describe(GUIContent content, GUIStyle style)
		{
			return content is null ? Describe(null, null, style) : Describe(content.text, content.image, style);
		}
	}

	// A set of styles. GetStyle answers for any name: a plain style of that name, made when first asked.
	public class GUISkin : Object
	{
		private GUIStyle _label = new GUIStyle("label");
		private GUIStyle _button = new GUIStyle("button");
		private GUIStyle _box = new GUIStyle("box");
		private GUIStyle _toggle = new GUIStyle("toggle");
		private GUIStyle _textField = new GUIStyle("textfield");
		private GUIStyle _window = new GUIStyle("window");
		private GUIStyle[] _customStyles;
		private readonly Dictionary<string, GUIStyle> _made = new Dictionary<string, GUIStyle>(System.StringComparer.OrdinalIgnoreCase);

		public GUISkin()
		{
			name = "GUISkin";
			_customStyles = new GUIStyle[12];
			for (int i = 0; i < _customStyles.Length; i++)
			{
				_customStyles[i] = new GUIStyle("customStyle" + i);
			}
		}

		public GUIStyle label
		{
			get { return _label; }
			set { _label = value; }
		}

		public GUIStyle button
		{
			get { return _button; }
			set { _button = value; }
		}

		public GUIStyle box
		{
			get { return _box; }
			set { _box = value; }
		}

		public GUIStyle toggle
		{
			get { return _toggle; }
			set { _toggle = value; }
		}

		public GUIStyle textField
		{
			get { return _textField; }
			set { _textField = value; }
		}

		public GUIStyle window
		{
			get { return _window; }
			set { _window = value; }
		}

		public GUIStyle[] customStyles
		{
			get { return _customStyles; }
			set { _customStyles = value; }
		}

		public GUIStyle GetStyle(string styleName)
		{
			foreach (GUIStyle style in new GUIStyle[] { _label, _button, _box, _toggle, _textField, _window })
			{
				if (!(style is null) && string.Equals(style.name, styleName, System.StringComparison.OrdinalIgnoreCase))
				{
					return style;
				}
			}
			if (_customStyles != null)
			{
				foreach (GUIStyle style in _customStyles)
				{
					if (!(style is null) && string.Equals(style.name, styleName, System.StringComparison.OrdinalIgnoreCase))
					{
						return style;
					}
				}
			}
			GUIStyle made;
			if (!_made.TryGetValue(styleName ?? "", out made))
			{
				made = new GUIStyle(styleName ?? "");
				_made[styleName ?? ""] = made;
			}
			return made;
		}
	}

	// Only a name here: nothing is drawn.
	public class GUIStyle
	{
		private string _name = "";

		public GUIStyle()
		{
		}

		public GUIStyle(string name)
		{
			_name = name;
		}

		public string name
		{
			get { return _name; }
			set { _name = value; }
		}
	}

	public class GUIContent
	{
		private string _text = "";
		private Texture _image;

		public GUIContent()
		{
		}

		public GUIContent(string text)
		{
			_text = text;
		}

		public GUIContent(Texture image)
		{
			_image = image;
		}

		public GUIContent(string text, Texture image)
		{
			_text = text;
			_image = image;
		}

		public string text
		{
			get { return _text; }
			set { _text = value; }
		}

		public Texture image
		{
			get { return _image; }
			set { _image = value; }
		}
	}
}
