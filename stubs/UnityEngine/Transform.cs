// A stand-in for Unity, written from the game's calls, not from Unity's sources.
using System.Collections.Generic;

namespace UnityEngine
{
	// Position, rotation and scale relative to the parent; world values follow the parent chain.
	public class Transform : Component
	{
		private Vector3 _localPosition = Vector3.zero;
		private Quaternion _localRotation = Quaternion.identity;
		private Vector3 _localScale = Vector3.one;
		private Transform _parent;
		private readonly List<Transform> _children = new List<Transform>();

		// Setting the parent keeps the world position, rotation and (as far as it can) scale.
		public Transform parent
		{
			get { return _parent; }
			set
			{
				if (ReferenceEquals(value, _parent))
				{
					return;
				}
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				Vector3 worldScale = lossyScale;
				AttachKeepingLocal(value);
				position = worldPosition;
				rotation = worldRotation;
				localScale = _parent is null ? worldScale : Divide(worldScale, _parent.lossyScale);
			}
		}

		public Vector3 localPosition
		{
			get { return _localPosition; }
			set { _localPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return _localRotation; }
			set { _localRotation = value; }
		}

		public Vector3 localScale
		{
			get { return _localScale; }
			set { _localScale = value; }
		}

		internal Vector3 lossyScale
		{
			get { return _parent is null ? _localScale : Multiply(_parent.lossyScale, _localScale); }
		}

		public Vector3 position
		{
			get { return _parent is null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { _localPosition = _parent is null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent is null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public int GetChildCount()
		{
			return _children.Count;
		}

		public Transform GetChild(int index)
		{
			// An index out of range throws the list's ArgumentOutOfRangeException in this stub,
			// whereas Unity throws a UnityException saying the child is out of bounds.
			return _children[index];
		}

		// A direct child by name, or a "child/grandchild" path.
		public Transform FindChild(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				Transform found = null;
				foreach (Transform child in current._children)
				{
					if (child.name == part)
					{
						found = child;
						break;
					}
				}
				if (found is null)
				{
					return null;
				}
				current = found;
			}
			return current;
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 inParent = _localPosition + _localRotation * Multiply(_localScale, point);
			return _parent is null ? inParent : _parent.TransformPoint(inParent);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 inParent = _parent is null ? point : _parent.InverseTransformPoint(point);
			return Divide(Quaternion.Inverse(_localRotation) * (inParent - _localPosition), _localScale);
		}

		public void LookAt(Transform target)
		{
			LookAt(target.position, Vector3.up);
		}

		public void LookAt(Transform target, Vector3 worldUp)
		{
			LookAt(target.position, worldUp);
		}

		public void LookAt(Vector3 worldPosition)
		{
			LookAt(worldPosition, Vector3.up);
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 direction = worldPosition - position;
			if (direction.sqrMagnitude < 1e-12f)
			{
				return;
			}
			rotation = Quaternion.LookRotation(direction, worldUp);
		}

		// Euler angles in degrees about the object's own axes.
		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			_localRotation = _localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		public void Rotate(Vector3 eulerAngles)
		{
			Rotate(eulerAngles.x, eulerAngles.y, eulerAngles.z);
		}

		// Re-parents without touching the local values (used when copying a hierarchy).
		internal void AttachKeepingLocal(Transform newParent)
		{
			if (!(_parent is null))
			{
				_parent._children.Remove(this);
			}
			_parent = newParent;
			if (!(newParent is null))
			{
				newParent._children.Add(this);
			}
		}

		private static Vector3 Multiply(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		private static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
		}
	}
}
