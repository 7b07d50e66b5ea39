/*
 * Holds per-vertex positions, radii and colours for a line and calls RebuildMesh from LateUpdate
 * when they change. Start adds a MeshFilter and a MeshRenderer that uses Material. SetVertexCount
 * allocates all three arrays and must come before the other setters. The width and colour setters
 * raise _isDirty, while position changes are caught by comparing against _lastPoints.
 */
using UnityEngine;

public partial class SFLineRenderer : MonoBehaviour {
	
	
	private Vector3[] _points;
	private Vector3[] _lastPoints;
	
	private float[] _radii;
	private Color[] _colors;
	
	private int _segments = 3;
	private bool _isDirty = true;
	
	public Material Material;
	
	public Vector3[] Points { get { return _points; } }
	public float[] Radii { get { return _radii; } }
	public Color[] Colors { get { return _colors; } }
	public int Segments { get { return _segments; } }
	
	
	
	public void Start() {
		gameObject.AddComponent(typeof(MeshFilter));
		MeshRenderer mr = (MeshRenderer)gameObject.AddComponent(typeof(MeshRenderer));
		mr.material = Material;
		
		_lastPoints = null;
	}
	
	
	public void LateUpdate() {
		if (IsDirty()) {
			RebuildMesh();
		}
	}
	
	/// <summary>
	/// With no points nothing is rebuilt. Otherwise a rebuild is needed if there is no snapshot,
	/// the count changed, the flag is set, or any point differs.
	/// </summary>
	private bool IsDirty() {
		if (_points == null) return false;
		if (_lastPoints == null) return true;
		
		if (_lastPoints.Length != _points.Length) return true;
		
		if (_isDirty) {
			return true;
		}
		
		for (int i = 0; i < _points.Length; i ++) {
			if (_lastPoints[i] != _points[i]) {
				return true;
			}
		}
		return false;
	}
	
	// Compute the spline steepness at a point.
	private Vector3 ComputeSpline(int i) {
		// Uses the central difference between neighbours and one-sided differences at the ends.
		// For points x = 0, 1, 3, index 1 gives (3, 0, 0).
		if (_points.Length <= 1) {
			return new Vector3(0, 0, 1);
		}
		if (i == 0) {
			return _points[1] - _points[0];
		}
		if (i >= _points.Length - 1) {
			return _points[_points.Length - 1] - _points[_points.Length - 2];
		}
		return _points[i + 1] - _points[i - 1];
	}
	
	
	public void SetVertexCount(int count) {
		// Replaces all arrays, resetting every radius to 1 and every colour to white.
		_points = new Vector3[count];
		_radii = new float[count];
		_colors = new Color[count];
		for (int i = 0; i < count; i ++) {
			_radii[i] = 1;
			_colors[i] = Color.white;
		}
	}

	public void SetWidth(float start, float end) {
		if (_points == null) return;
		
		for (int i = 0; i < _points.Length; i ++) {
			// Interpolates linearly along the index, so three points with start 1 and end 3 get 1,
			// 2 and 3. The Max call keeps a single point from dividing by zero.
			_radii[i] = start + (float)i / Mathf.Max(1, _points.Length-1) * (end - start);
		}
		_isDirty = true;
	}
	public void SetWidth(int index, float width) {
		_radii[index] = width;
		_isDirty = true;
	}
	
	public void SetPosition(int index, Vector3 position) {
		// The dirty flag is not set here; the change is found by comparing with _lastPoints.
		_points[index] = position;
	}
	
	public void SetColor(int index, Color color) {
		_colors[index] = color;
		_isDirty = true;
	}
	
}
