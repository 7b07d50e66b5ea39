/*
 * Builds a tube mesh along a line of points. Each point gets a ring of _segments vertices taken
 * from _segmentVerts, turned to face the line's local direction and scaled by that point's radius.
 * The setters write into per-point arrays, and LateUpdate rebuilds the mesh only when IsDirty
 * reports a change. SetVertexCount must run before the indexed setters, because it allocates the
 * arrays they write to.
 */
using UnityEngine;

public partial class TubeRenderer : MonoBehaviour
{
	private Vector3[] _points;

	private Vector3[] _lastPoints;

	private float[] _radii;

	private Color[] _colors;

	public Material Material;

	private Mesh _mesh;

	private Vector3[] _vertices;

	private int[] _triangles;

	private Vector2[] _uvs;

	private Color[] _vertColors;

	private Vector3[] _segmentVerts;

	private int _segments = 3;

	private bool _isDirty = true;

	private bool _dirtyColors = true;

	public Vector3[] Points => _points;

	public float[] Radii => _radii;

	public Color[] Colors => _colors;

	public int Segments
	{
		get
		{
			return _segments;
		}
		set
		{
			_segments = value;
			_isDirty = true;
			UpdateCache();
		}
	}

	public void Awake()
	{
		gameObject.AddComponent(typeof(MeshFilter));
		MeshRenderer meshRenderer = gameObject.AddComponent(typeof(MeshRenderer)) as MeshRenderer;
		meshRenderer.material = Material;
		_lastPoints = null;
		_mesh = (gameObject.GetComponent("MeshFilter") as MeshFilter).mesh;
		UpdateCache();
	}

	public void LateUpdate()
	{
		if (IsDirty())
		{
			RebuildMesh();
		}
	}

	/// <summary>
	/// Reports a change when there is no snapshot, when the point count differs, when a flag is
	/// set, or when any point differs from the snapshot that RebuildMesh takes. SetPosition depends
	/// on this comparison because it sets no flag.
	/// </summary>
	private bool IsDirty()
	{
		if (_points == null)
		{
			return false;
		}
		if (_lastPoints == null)
		{
			return true;
		}
		if (_lastPoints.Length != _points.Length)
		{
			return true;
		}
		if (_isDirty || _dirtyColors)
		{
			return true;
		}
		for (int i = 0; i < _points.Length; i++)
		{
			if (_lastPoints[i] != _points[i])
			{
				return true;
			}
		}
		return false;
	}

	private void RebuildMesh()
	{
		int count = _points.Length;
		if (_dirtyColors)
		{
			UpdateCache();
		}
		_dirtyColors = false;
		Quaternion rotation = default(Quaternion);
		for (int i = 0; i < count; i++)
		{
			Vector3 direction = ComputeSpline(i);
			// A zero direction, from coincident neighbours, keeps the previous point's rotation.
			if (direction != Vector3.zero)
			{
				rotation.SetLookRotation(direction, Vector3.up);
			}
			for (int j = 0; j < _segments; j++)
			{
				Vector3 point = _radii[i] * (rotation * _segmentVerts[j]);
				point += _points[i];
				// Ring vertex j of point i goes to index i * _segments + j; with 3 segments, point
				// 2, vertex 1 is index 7.
				_vertices[i * _segments + j] = point;
			}
		}
		_mesh.vertices = _vertices;
		_mesh.triangles = _triangles;
		_mesh.uv = _uvs;
		_mesh.colors = _vertColors;
		_mesh.RecalculateNormals();
		_mesh.RecalculateBounds();
		if (_lastPoints == null || _lastPoints.Length != _points.Length)
		{
			_lastPoints = new Vector3[_points.Length];
		}
		for (int k = 0; k < _lastPoints.Length; k++)
		{
			_lastPoints[k] = _points[k];
		}
		_isDirty = false;
	}

	/// <summary>
	/// Uses the difference between neighbouring points, with one-sided differences at the ends; a
	/// lone point faces +Z.
	/// </summary>
	private Vector3 ComputeSpline(int i)
	{
		if (_points.Length <= 1)
		{
			return new Vector3(0f, 0f, 1f);
		}
		if (i == 0)
		{
			return _points[1] - _points[0];
		}
		if (i >= _points.Length - 1)
		{
			return _points[_points.Length - 1] - _points[_points.Length - 2];
		}
		return _points[i + 1] - _points[i - 1];
	}

	public void SetVertexCount(int count)
	{
		_points = new Vector3[count];
		_lastPoints = new Vector3[count];
		_radii = new float[count];
		_colors = new Color[count];
		for (int i = 0; i < count; i++)
		{
			_radii[i] = 1f;
			_colors[i] = Color.white;
			_colors[i].a = 0.2f;
		}
		UpdateCache();
	}

	public void SetWidth(float start, float end)
	{
		if (_points != null)
		{
			for (int i = 0; i < _points.Length; i++)
			{
				// Radii run linearly from start to end, so 3 points from 1 to 0 give 1, 0.5 and 0.
				// Max(1, …) avoids dividing by zero when there is one point.
				_radii[i] = start + (float)i / Mathf.Max(1, _points.Length - 1) * (end - start);
			}
			UpdateCache();
		}
	}

	public void SetWidth(int index, float width)
	{
		_radii[index] = width;
		_isDirty = true;
	}

	public void SetPosition(int index, Vector3 position)
	{
		_points[index] = position;
	}

	public void SetColor(int index, Color color)
	{
		_colors[index] = color;
		_dirtyColors = true;
	}
}
