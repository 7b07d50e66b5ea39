/*
 * Switches scenes through an intermediate loading screen. Load stores the target name in a static
 * field, which outlives the scene change, and then loads the "Loading" scene. There, OnGUI draws
 * the backdrop, a random tip and "Loading...", then asks Unity for the stored level. If Load was
 * never called, the level is "OnField".
 */
using UnityEngine;

public class LoadLevel : MonoBehaviour {

	public Texture Backdrop;
	public GUISkin Skin;
	
	private static string _nextLevelName = "OnField";
	
	private string[] tips = {
		"If your strokes are a little erratic, try" +
		"\nstarting a little earlier, and using" +
		"\nslower, smoother, gestures.",
		
		"The shot is registered as you release the" +
		"\ngesture; try a couple of different" +
		"\nrhythms to get your eye in.",

		"Timing matters, it can mean the difference" +
		"\nbetween a six and a sitter.",

		"Try playing shots a touch early or late;" +
		"\nthis affects the direction of the stroke," +
		"\ngiving you more control.",
		
		"Try finding shots on all of the compass" +
		"\npoints. There are also a couple of extra" +
		"\nshots on angles in between.",
		
		"Some shots are only effective against" +
		"\ncertain deliveries. Hooks and Paddle Scoops" +
		"\nare fantastic against bouncers.",

		"The Quick Start option will remember the" +
		"\nlast settings entered into your Play" +
		"\nMatch screen.",
		
		"Red does not, actually, go faster.",
	};
	
	public static void Load(string levelName) {
		_nextLevelName = levelName;
		// Unused assets are released before the loading scene is entered.
		Application.GarbageCollectUnusedAssets();
		Application.LoadLevel("Loading");
	}
	
	
	void OnGUI() {
		// Small tip.
		GUI.skin = Skin;
		// A new tip is chosen on every OnGUI call, and the integer Range excludes its upper bound,
		// so the index runs from 0 to 7.
		int tip = Random.Range(0, tips.Length);
		
		Rect backdropRect = new Rect(32, 32, 256, 256);
		GUI.DrawTexture(backdropRect, Backdrop);
		
		Rect tipRect = new Rect(10, 320, 300, 60);
		GUI.Label(tipRect, tips[tip], Skin.GetStyle("centredlabel12"));

		Rect loadingRect = new Rect(10, 400, 300, 60);
		GUI.Label(loadingRect, "Loading...", Skin.GetStyle("centredlabel12"));

		// The stored level is requested on every OnGUI call of this screen.
		Application.LoadLevel(_nextLevelName);
	}
	
}
