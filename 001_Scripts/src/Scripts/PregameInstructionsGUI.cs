/*
 * Each GUI pass draws the attached GUITexture's texture over the full 320 by 480 screen with a
 * hint line, and a Fire1 press loads the OnField scene.
 */
using UnityEngine;

public class PregameInstructionsGUI : MonoBehaviour {
	public GUISkin skin;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnGUI() {	
		GUI.skin = skin;
		
		GUITexture instructions = GetComponent(typeof(GUITexture)) as GUITexture;

		Rect fullSceenSize = new Rect(0f, 0f, 320, 480);
		GUI.Label(fullSceenSize, instructions.texture);
		
		Rect backButtonRect = new Rect(10, 460, 320, 20);
		GUI.Label(backButtonRect, "Click anywhere to return to the main menu");


		if (Input.GetButtonDown("Fire1")) {
            Application.LoadLevel("OnField");
		}
    }
}
