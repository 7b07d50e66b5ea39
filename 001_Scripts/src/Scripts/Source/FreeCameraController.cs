/*
 * Fly camera: the Vertical and Horizontal axes move it along its own forward and right, the scroll
 * wheel raises or lowers it, and dragging with Fire2 held turns it without roll.
 */
using UnityEngine;

public class FreeCameraController : MonoBehaviour {
	float dx = 0.0f;
	float dy = 0.0f;
	
	private void FixedUpdate()
	{
		float moveFB = Input.GetAxis ("Vertical");
		// At full axis input it moves 2 units per fixed step.
		transform.position += 2 * moveFB * (transform.rotation * Vector3.forward);
		float moveLR = Input.GetAxis ("Horizontal");
		transform.position += 2 *moveLR * (transform.rotation * Vector3.right);
		
		float moveUD = Input.GetAxis ("Mouse ScrollWheel");
		transform.position += (Physics.UnitsPerMeter * moveUD) * Vector3.up;
	}
	
	private void OnGUI()
	{
		useGUILayout = false;
		if(camera.enabled)
		{
			Rect moveText = new Rect(10.0f, 200.0f, 300.0f, 100.0f);
			GUI.Label (moveText, "Free Camera Mode\nUse WASD to move around, and right-click drag the mouse to change direction.\nUse the scroll wheel to change height");
			//only rotate when right button is held down, so it doesn't interfere with gameplay
			if(Input.GetButton("Fire2"))
			{
				// Mouse drag is scaled by 0.1 and then decayed by 0.8 each time, so a single
				// 10-pixel drag turns the camera 0.8°.
				dx += Event.current.delta.x * 0.1f;
				dy += Event.current.delta.y * 0.1f;
				//interpolate
				dx *= 0.8f;
				dy *= 0.8f;
				transform.rotation *= Quaternion.Euler(dy, dx, 0.0f);
				//remove sideways roll
				transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0.0f);
			}
		}
	}
}
