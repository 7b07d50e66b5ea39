// A stand-in for Unity, written from the game's calls, not from Unity's sources.
using System.Collections.Generic;

namespace UnityEngine
{
	// One pointer ("Fire1" and the mouse position) and named axes, all fed by the host for each frame.
	// Buttons other than Fire1 are held while the host sets an axis of that name to a non-zero value.
	public sealed class Input
	{
		private static float _hostX;
		private static float _hostY;
		private static bool _hostFire1;
		private static Dictionary<string, float> _nextAxes = new Dictionary<string, float>();

		private static Vector2 _mouse;
		private static Vector2 _lastMouse;
		private static bool _fire1;
		private static bool _lastFire1;
		private static bool _hadFrame;
		private static Dictionary<string, float> _axes = new Dictionary<string, float>();
		private static Dictionary<string, float> _lastAxes = new Dictionary<string, float>();

		// y from the bottom, as in Unity.
		public static Vector3 mousePosition
		{
			get { return new Vector3(_mouse.x, Screen.height - _mouse.y, 0f); }
		}

		public static bool GetButton(string buttonName)
		{
			return Held(buttonName, false);
		}

		public static bool GetButtonDown(string buttonName)
		{
			return Held(buttonName, false) && !Held(buttonName, true);
		}

		public static bool GetButtonUp(string buttonName)
		{
			return !Held(buttonName, false) && Held(buttonName, true);
		}

		public static float GetAxis(string axisName)
		{
			float value;
			return _axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		private static bool Held(string buttonName, bool lastFrame)
		{
			if (buttonName == "Fire1")
			{
				return lastFrame ? _lastFire1 : _fire1;
			}
			float value;
			return (lastFrame ? _lastAxes : _axes).TryGetValue(buttonName, out value) && value != 0f;
		}

		// The mouse in GUI coordinates (y down) and its move since the last frame.
		internal static Vector2 GuiMouse
		{
			get { return _mouse; }
		}

		internal static Vector2 GuiDelta
		{
			get { return _mouse - _lastMouse; }
		}

		internal static void SetMouse(float x, float y, bool fire1)
		{
			_hostX = x;
			_hostY = y;
			_hostFire1 = fire1;
		}

		internal static void SetAxis(string name, float value)
		{
			_nextAxes[name] = value;
		}

		internal static void BeginFrame()
		{
			_mouse = new Vector2(_hostX, _hostY);
			if (!_hadFrame)
			{
				_lastMouse = _mouse;
				_hadFrame = true;
			}
			_fire1 = _hostFire1;
			_axes = _nextAxes;
			_nextAxes = new Dictionary<string, float>();
		}

		internal static void EndFrame()
		{
			_lastMouse = _mouse;
			_lastFire1 = _fire1;
			_lastAxes = _axes;
			_axes = new Dictionary<string, float>();
		}

		internal static void Reset()
		{
			_hostX = 0f;
			_hostY = 0f;
			_hostFire1 = false;
			_nextAxes = new Dictionary<string, float>();
			_mouse = Vector2.zero;
			_lastMouse = Vector2.zero;
			_fire1 = false;
			_lastFire1 = false;
			_hadFrame = false;
			_axes = new Dictionary<string, float>();
			_lastAxes = new Dictionary<string, float>();
		}
	}

	// The GUI event of the frame: only the mouse move is asked for.
	public sealed class Event
	{
		private static readonly Event _current = new Event();

		public static Event current
		{
			get { return _current; }
		}

		// GUI coordinates, y down.
		public Vector2 delta
		{
			get { return Input.GuiDelta; }
		}
	}
}
