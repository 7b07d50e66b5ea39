using UnityEngine;

// Touch gestures on screen areas: a drag inside a rect moves a value, a pinch scales one.
public class GUIGesture {
	private static float _frameTime = -1f;
	private static bool _wasDown = false;
	private static Vector2 _lastTouch;
	private static Vector2 _delta;
	
	public static float HorizontalSlider(Rect rect, float value, float min, float max, float sensitivity) {
		if (Dragging(rect)) {
			value += _delta.x * sensitivity;
		}
		return Mathf.Clamp(value, min, max);
	}
	
	// Dragging up raises the value.
	public static float VerticalSlider(Rect rect, float value, float min, float max, float sensitivity) {
		if (Dragging(rect)) {
			value -= _delta.y * sensitivity;
		}
		return Mathf.Clamp(value, min, max);
	}
	
	// One pointer only here: the scroll wheel stands for the change of distance between two fingers.
	public static float TwoFingerScaling(Rect rect, float value, float min, float max, float sensitivity) {
		if (rect.Contains(Touch())) {
			value += Input.GetAxis("Mouse ScrollWheel") * sensitivity;
		}
		return Mathf.Clamp(value, min, max);
	}
	
	private static Vector2 Touch() {
		Vector3 mouse = Input.mousePosition;
		return new Vector2(mouse.x, Screen.height - mouse.y);
	}
	
	// A drag is a held touch inside the rect; its move is measured once a frame.
	private static bool Dragging(Rect rect) {
		if (_frameTime != Time.time) {
			_frameTime = Time.time;
			bool down = Input.GetButton("Fire1");
			Vector2 touch = Touch();
			_delta = (down && _wasDown) ? touch - _lastTouch : Vector2.zero;
			_wasDown = down;
			_lastTouch = touch;
		}
		return _wasDown && rect.Contains(_lastTouch);
	}
}
