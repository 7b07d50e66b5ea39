using UnityEngine;

public class Intersection
{
	// Does the segment from -> to pass through the axis aligned box min..max? hit is where it enters the box.
	public static bool RayVsAABB(Vector3 from, Vector3 to, Vector3 min, Vector3 max, ref Vector3 hit)
	{
		Vector3 direction = to - from;
		float enter = 0.0f;
		float exit = 1.0f;
		
		for (int axis = 0; axis < 3; axis++)
		{
			if (Mathf.Abs(direction[axis]) < 1e-6f)
			{
				if (from[axis] < min[axis] || from[axis] > max[axis])
				{
					return false;
				}
			}
			else
			{
				float t1 = (min[axis] - from[axis]) / direction[axis];
				float t2 = (max[axis] - from[axis]) / direction[axis];
				enter = Mathf.Max(enter, Mathf.Min(t1, t2));
				exit = Mathf.Min(exit, Mathf.Max(t1, t2));
				if (enter > exit)
				{
					return false;
				}
			}
		}
		
		hit = from + enter * direction;
		return true;
	}
}
