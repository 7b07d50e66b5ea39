/*
 * Wraps Unity GUI buttons and toggles so that they play a shared click sound, but only once an
 * AudioSource has been assigned through the write-only ButtonPressAudioSource. The volume is read
 * from GameManager.Instance.EffectsVolume each time the sound plays. The return values match the
 * underlying GUI calls, so callers use them as they would Unity's own.
 */
using UnityEngine;

// Custom GUI functions
public class SFGUI {
	private static AudioSource _buttonPressAudioSource;
	
	public static AudioSource ButtonPressAudioSource {
		set { _buttonPressAudioSource = value; }
	}
	
	/// <summary>
	/// Hit-tests without drawing: it reports true on the call where "Fire1" goes down while the
	/// pointer is inside position.
	/// </summary>
	public static bool Button(Rect position, GUIContent guiContent) {
		bool pressed = false;
		Vector3 mp = Input.mousePosition;
        // The y value is flipped because mouse coordinates start at the bottom of the screen and
        // GUI rectangles start at the top.
        Vector2 touchPos = new Vector2(mp.x, Screen.height - Input.mousePosition.y);

        pressed = position.Contains(touchPos) && Input.GetButtonDown("Fire1");
        if (pressed && _buttonPressAudioSource != null) { PlaySound(); }

        // Return results
        return pressed;
	}

    public static bool Button(Rect position, string label)
    {
        // Draw button and register clicks
        bool pressed = GUI.Button(position, label);
        if (pressed && _buttonPressAudioSource != null) { PlaySound(); }

        // Return results
        return pressed;
    }

    public static bool Button(Rect position, string label, GUIStyle style)
    {
        // Draw button and register clicks
        bool pressed = GUI.Button(position, label, style);
        if (pressed && _buttonPressAudioSource != null) { PlaySound(); }

        // Return results
        return pressed;
    }

    public static bool Toggle(Rect position, bool value, GUIContent content)
    {
        bool ret = GUI.Toggle(position, value, content);
        // Sounds only when the toggle actually changes value.
        if (ret != value && _buttonPressAudioSource != null) { PlaySound(); }

        return ret;
    }

    public static bool Toggle(Rect position, bool value, string text)
    {
        bool ret = GUI.Toggle(position, value, text);
        if (ret != value && _buttonPressAudioSource != null) { PlaySound(); }

        return ret;
    }

    public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
    {
        bool ret = GUI.Toggle(position, value, text, style);
        if (ret != value && _buttonPressAudioSource != null) { PlaySound(); }

        return ret;
    }

    private static void PlaySound() 
    {
        _buttonPressAudioSource.volume = GameManager.Instance.EffectsVolume;
        _buttonPressAudioSource.Play(); 
    }
}
