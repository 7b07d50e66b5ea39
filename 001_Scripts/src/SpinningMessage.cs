/*
 * Flies a text message toward or away from the current camera while spinning it through one full
 * turn, then hides and destroys its GameObject. SetMessage starts it at startDistance, FixedUpdate
 * advances the offset and angle, and Update places the text in front of the camera each frame.
 */
using UnityEngine;

public class SpinningMessage : MonoBehaviour
{
	private bool			_active		= false;
	private TextMesh		_textMesh	= null;
	private MeshRenderer	_renderer	= null;
	private float			_offset		= 0.0f;
	private float			_angle		= 0.0f;

	public float startDistance;
	public float endDistance;
	public float speed;

	private string	_message = string.Empty;

	private void Awake()
	{
		_textMesh	= GetComponent(typeof(TextMesh)) as TextMesh;
		_renderer	= GetComponent(typeof(MeshRenderer)) as MeshRenderer;

		_message = string.Empty;
		_renderer.enabled = true;
	}

	private void Update()
	{
		if (!_active)
			return;

		UpdatePosition();
	}

	private void FixedUpdate()
	{
		// travelTime counts fixed steps rather than seconds, so each step turns 360/steps degrees;
		// start 10, end 2, speed 4 and a 0.02 s step give 100 steps of 3.6°.
		if (!_active)
			return;

			// time takes to get from start to end
			float travelTime = Mathf.Abs(startDistance - endDistance)/(speed*Time.deltaTime);

			// 360 degrees over time desired
			float spinBy = 360.0f/travelTime;

			// apply spin for this frame
			_angle = (_angle - spinBy)%360.0f;

			if (startDistance > endDistance) // flying in
			{
				_offset -= speed*Time.deltaTime;
				
				if (_offset < endDistance)
				{
					Deactivate();
				}
			}
			else if (startDistance < endDistance) // flying out
			{
				_offset += speed*Time.deltaTime;
				
				if (_offset > endDistance)
				{
					Deactivate ();
				}
			}
	}

	public void SetMessage(string message)
	{
		_message = message;
		_textMesh.text = message;

		_offset = startDistance;
		_angle = 0.0f;

		UpdatePosition();
		_renderer.enabled = true;
		_active = true;
	}

	public bool IsActive()
	{
		return _active;
	}

	private void UpdatePosition()
	{
		Camera cam = GameStateController.Instance.currentCamera;
		// The offset is measured along the camera's forward axis, and the spin is applied about
		// the text's x axis after it takes the camera's rotation.
		_textMesh.transform.position = cam.transform.TransformPoint(Vector3.forward*_offset);
		_textMesh.transform.rotation = cam.transform.rotation;
		_textMesh.transform.Rotate (_angle, 0, 0);
	}

	private void Deactivate()
	{
		_renderer.enabled = false;
		_message = string.Empty;

		_active = false;
		
		Destroy(gameObject);
	}
}
