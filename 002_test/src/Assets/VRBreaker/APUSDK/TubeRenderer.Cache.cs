using UnityEngine;

public partial class TubeRenderer
{
	// Sizes the mesh arrays for the current points and segments, and fills what does not move: ring shape, uvs, colours, triangles.
	private void UpdateCache()
	{
		_segmentVerts = RingVerts(_segments);
		if (_points == null)
		{
			return;
		}
		int count = _points.Length;
		_vertices = new Vector3[count * _segments];
		_uvs = new Vector2[count * _segments];
		_vertColors = new Color[count * _segments];
		for (int i = 0; i < count; i++)
		{
			for (int j = 0; j < _segments; j++)
			{
				_uvs[i * _segments + j] = new Vector2((float)j / _segments, (float)i / Mathf.Max(1, count - 1));
				_vertColors[i * _segments + j] = _colors[i];
			}
		}
		_triangles = TubeTriangles(count, _segments);
		_isDirty = true;
	}

	// Unit circle around the z axis, one vertex a segment.
	public static Vector3[] RingVerts(int segments)
	{
		Vector3[] verts = new Vector3[segments];
		for (int j = 0; j < segments; j++)
		{
			float angle = 2f * Mathf.PI * j / segments;
			verts[j] = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0f);
		}
		return verts;
	}

	// Two triangles a segment between each pair of neighbouring rings.
	public static int[] TubeTriangles(int rings, int segments)
	{
		int[] triangles = new int[Mathf.Max(0, rings - 1) * segments * 6];
		int t = 0;
		for (int i = 0; i < rings - 1; i++)
		{
			for (int j = 0; j < segments; j++)
			{
				int a = i * segments + j;
				int b = i * segments + (j + 1) % segments;
				triangles[t++] = a;
				triangles[t++] = a + segments;
				triangles[t++] = b;
				triangles[t++] = b;
				triangles[t++] = a + segments;
				triangles[t++] = b + segments;
			}
		}
		return triangles;
	}
}
