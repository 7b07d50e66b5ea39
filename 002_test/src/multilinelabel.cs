/*
 * Static label-drawing helpers; the two-argument Draw uses the skin's label style.
 */
using UnityEngine;

public class MultilineLabel {
	
	private static void Draw(Rect rect, string text) {
		Draw(rect, text, GUI.skin.label);
	}
	
	private static void Draw(Rect rect, string text, GUIStyle style) {
	}
}
