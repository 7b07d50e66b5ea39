/*
 * Rebuilds the tube mesh through _points with TubeRenderer's ring and triangle helpers: each point
 * gets a ring, turned toward the direction ComputeSpline gives there and scaled by that point's
 * radius; then a copy of the points is kept and the dirty flag is cleared.
 */
using UnityEngine;

public partial class SFLineRenderer {
	
	// Builds a tube through the points, as TubeRenderer does.
	private void RebuildMesh() {
		Mesh mesh = (GetComponent("MeshFilter") as MeshFilter).mesh;
		Vector3[] ring = TubeRenderer.RingVerts(_segments);
		int count = _points.Length;
		Vector3[] vertices = new Vector3[count * _segments];
		Color[] colors = new Color[count * _segments];
		Quaternion rotation = Quaternion.identity;
		
		for (int i = 0; i < count; i ++) {
			Vector3 direction = ComputeSpline(i);
			// A zero direction keeps the previous ring's rotation, which is the identity for the
			// first point.
			if (direction != Vector3.zero) {
				rotation = Quaternion.LookRotation(direction, Vector3.up);
			}
			for (int j = 0; j < _segments; j ++) {
				vertices[i * _segments + j] = _points[i] + _radii[i] * (rotation * ring[j]);
				colors[i * _segments + j] = _colors[i];
			}
		}
		
		mesh.Clear();
		mesh.vertices = vertices;
		mesh.colors = colors;
		mesh.triangles = TubeRenderer.TubeTriangles(count, _segments);
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		
		_lastPoints = (Vector3[])_points.Clone();
		_isDirty = false;
	}
}
