// A stand-in for Unity, written from the game's calls, not from Unity's sources.
// Plain holders of what the game sets: nothing is rendered or played.
namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Material : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class TextAsset : Object
	{
		private string _text = "";

		public TextAsset()
		{
		}

		public TextAsset(string text)
		{
			_text = text;
		}

		public string text
		{
			get { return _text; }
		}
	}

	public class Mesh : Object
	{
		private Vector3[] _vertices = new Vector3[0];
		private Vector3[] _normals = new Vector3[0];
		private Vector2[] _uv = new Vector2[0];
		private Color[] _colors = new Color[0];
		private int[] _triangles = new int[0];

		public Vector3[] vertices
		{
			get { return (Vector3[])_vertices.Clone(); }
			set { _vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
		}

		public Vector3[] normals
		{
			get { return (Vector3[])_normals.Clone(); }
			set { _normals = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
		}

		public Vector2[] uv
		{
			get { return (Vector2[])_uv.Clone(); }
			set { _uv = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
		}

		public Color[] colors
		{
			get { return (Color[])_colors.Clone(); }
			set { _colors = value == null ? new Color[0] : (Color[])value.Clone(); }
		}

		public int[] triangles
		{
			get { return (int[])_triangles.Clone(); }
			set { _triangles = value == null ? new int[0] : (int[])value.Clone(); }
		}

		public void Clear()
		{
			_vertices = new Vector3[0];
			_normals = new Vector3[0];
			_uv = new Vector2[0];
			_colors = new Color[0];
			_triangles = new int[0];
		}

		// Each vertex normal is the normalized sum of the normals of the triangles that use it.
		public void RecalculateNormals()
		{
			Vector3[] sums = new Vector3[_vertices.Length];
			for (int i = 0; i + 2 < _triangles.Length; i += 3)
			{
				int a = _triangles[i], b = _triangles[i + 1], c = _triangles[i + 2];
				if (a >= sums.Length || b >= sums.Length || c >= sums.Length)
				{
					continue;
				}
				Vector3 face = Vector3.Cross(_vertices[b] - _vertices[a], _vertices[c] - _vertices[a]);
				sums[a] += face;
				sums[b] += face;
				sums[c] += face;
			}
			for (int i = 0; i < sums.Length; i++)
			{
				sums[i] = sums[i].normalized;
			}
			_normals = sums;
		}

		/// <summary>
		/// Does nothing, because this Mesh keeps no bounds; Unity recomputes the bounds from the
		/// vertices.
		/// </summary>
		public void RecalculateBounds()
		{
		}
	}

	public class MeshFilter : Component
	{
		private Mesh _mesh;

		public Mesh mesh
		{
			get
			{
				if (_mesh is null)
				{
					_mesh = new Mesh();
				}
				return _mesh;
			}
			set { _mesh = value; }
		}
	}

	public class Renderer : Component
	{
		private bool _enabled = true;
		private Material _material;

		public bool enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		public Material material
		{
			get { return _material; }
			set { _material = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
		private Vector3[] _positions = new Vector3[0];
		private float _startWidth = 1f;
		private float _endWidth = 1f;

		public void SetVertexCount(int count)
		{
			System.Array.Resize(ref _positions, count < 0 ? 0 : count);
		}

		public void SetWidth(float start, float end)
		{
			_startWidth = start;
			_endWidth = end;
		}

		public void SetPosition(int index, Vector3 position)
		{
			_positions[index] = position;
		}
	}

	public class TextMesh : Component
	{
		private string _text = "";

		public string text
		{
			get { return _text; }
			set { _text = value; }
		}
	}

	public class GUITexture : Behaviour
	{
		private Texture _texture;

		public Texture texture
		{
			get { return _texture; }
			set { _texture = value; }
		}
	}

	// Looks along its transform's forward axis.
	public class Camera : Behaviour
	{
		/// <summary>
		/// This field of view is fixed and has no property; a Unity camera uses its own, 60 by
		/// default, and may be orthographic.
		/// </summary>
		private const float FieldOfView = 60f;

		// Screen x, y in pixels (y from the bottom) and z the distance in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float aspect = (float)Screen.width / Screen.height;
			float halfHeight = Mathf.Tan(FieldOfView * 0.5f * Mathf.Deg2Rad) * position.z;
			float halfWidth = halfHeight * aspect;
			float nx = position.x / Screen.width * 2f - 1f;
			float ny = position.y / Screen.height * 2f - 1f;
			Vector3 local = new Vector3(nx * halfWidth, ny * halfHeight, position.z);
			return transform.position + transform.rotation * local;
		}
	}

	public sealed class RenderSettings
	{
		private static Color _ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);

		public static Color ambientLight
		{
			get { return _ambientLight; }
			set { _ambientLight = value; }
		}
	}

	// An animation "plays" for one second after Play, so waits on isPlaying end.
	public class Animation : Behaviour
	{
		private const float PlayTime = 1f;
		private int _endFrame = -1;

		public bool isPlaying
		{
			get { return Engine.Frame < _endFrame; }
		}

		public bool Play(string animation)
		{
			// The name is ignored and true is always returned; Unity returns false when no clip of
			// that name can be played.
			_endFrame = Engine.Frame + (int)(PlayTime / Engine.FrameTime);
			return true;
		}

		public void Stop()
		{
			_endFrame = -1;
		}
	}

	// A looping source plays until stopped; otherwise for one second.
	public class AudioSource : Behaviour
	{
		private AudioClip _clip;
		private float _volume = 1f;
		private bool _loop;
		private bool _ignoreListenerVolume;
		private int _endFrame = -1;
		private bool _playing;

		public AudioClip clip
		{
			get { return _clip; }
			set { _clip = value; }
		}

		public float volume
		{
			get { return _volume; }
			set { _volume = Mathf.Clamp(value, 0f, 1f); }
		}

		public bool loop
		{
			get { return _loop; }
			set { _loop = value; }
		}

		public bool ignoreListenerVolume
		{
			get { return _ignoreListenerVolume; }
			set { _ignoreListenerVolume = value; }
		}

		public bool isPlaying
		{
			get { return _playing && (_loop || Engine.Frame < _endFrame); }
		}

		public void Play()
		{
			_playing = true;
			// This lasts one second whatever the clip, even when there is none; Unity plays for
			// the clip's length.
			_endFrame = Engine.Frame + (int)(1f / Engine.FrameTime);
		}

		public void Stop()
		{
			_playing = false;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
		}

		/// <summary>
		/// Does nothing; Unity makes a temporary object with an AudioSource that plays the clip at
		/// that point.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
		}
	}
}
