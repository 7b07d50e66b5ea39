using UnityEngine;

// Finds a component by the name of its (active) game object and the name of its type.
public class ComponentFinder
{
	public static Component Find(string objectName, string componentName)
	{
		GameObject gameObject = GameObject.Find(objectName);
		if (gameObject == null)
		{
			return null;
		}
		return gameObject.GetComponent(componentName);
	}
}
