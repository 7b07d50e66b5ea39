/*
 * Billboard component that turns the object each late update to face along the assigned camera's
 * view, keeping the camera's up direction. It then rolls the object around its own forward axis.
 */
using UnityEngine;

public class SpriteRenderer : MonoBehaviour
{
	public Material Material;

	private MeshFilter _meshFilter;

	private MeshRenderer _meshRenderer;

	private Camera _camera;

	private float _roll;

	public Camera Camera
	{
		get
		{
			return _camera;
		}
		set
		{
			_camera = value;
		}
	}

	public float Roll
	{
		get
		{
			return _roll;
		}
		set
		{
			_roll = value;
		}
	}

	private void LateUpdate()
	{
		if (_camera != null)
		{
			transform.LookAt(transform.position + _camera.transform.rotation * Vector3.back, _camera.transform.rotation * Vector3.up);
			// Roll is stored in radians and converted to degrees here.
			transform.rotation *= Quaternion.AngleAxis(_roll * Mathf.Rad2Deg, Vector3.forward);
		}
	}
}
