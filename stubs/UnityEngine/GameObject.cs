// A stand-in for Unity, written from the game's calls, not from Unity's sources.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// A named thing in the scene: a transform and a list of components. Activation is per object, as in
	// Unity 3 (SetActiveRecursively reaches the children).
	public sealed class GameObject : Object
	{
		internal readonly List<Component> ComponentList = new List<Component>();
		internal bool ActiveSelf = true;
		internal bool KeepOnLoad;
		private readonly Transform _transform;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			Engine.Register(this);
			_transform = (Transform)AddComponentRaw(typeof(Transform));
		}

		public Transform transform
		{
			get { return _transform; }
		}

		public Renderer renderer
		{
			get { return GetComponent(typeof(Renderer)) as Renderer; }
		}

		public Animation animation
		{
			get { return GetComponent(typeof(Animation)) as Animation; }
		}

		public AudioSource audio
		{
			get { return GetComponent(typeof(AudioSource)) as AudioSource; }
		}

		public Camera camera
		{
			get { return GetComponent(typeof(Camera)) as Camera; }
		}

		public bool active
		{
			get { return ActiveSelf; }
			set
			{
				if (ActiveSelf == value)
				{
					return;
				}
				ActiveSelf = value;
				Engine.ActivationChanged(new List<GameObject> { this }, value);
			}
		}

		public void SetActiveRecursively(bool state)
		{
			List<GameObject> changed = new List<GameObject>();
			Collect(this, changed);
			changed.RemoveAll(g => g.ActiveSelf == state);
			foreach (GameObject gameObject in changed)
			{
				gameObject.ActiveSelf = state;
			}
			Engine.ActivationChanged(changed, state);
		}

		// The first active object of that name, in creation order ("Parent/Child" paths also work).
		public static GameObject Find(string name)
		{
			if (name == null)
			{
				return null;
			}
			// Leading slashes are trimmed off, so "/Name" also matches an object that has a
			// parent, whereas in Unity a leading slash limits the search to root objects.
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject gameObject in Engine.Objects)
			{
				if (gameObject.Destroyed || !gameObject.ActiveSelf || gameObject.name != path[path.Length - 1])
				{
					continue;
				}
				Transform ancestor = gameObject.transform.parent;
				bool matches = true;
				for (int i = path.Length - 2; i >= 0 && matches; i--)
				{
					matches = !(ancestor is null) && ancestor.name == path[i];
					ancestor = matches ? ancestor.parent : null;
				}
				if (matches)
				{
					return gameObject;
				}
			}
			return null;
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform))
			{
				return _transform;
			}
			Component component = AddComponentRaw(componentType);
			if (!Engine.Building)
			{
				Engine.Activate(new List<Component> { component });
			}
			return component;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component component in ComponentList)
			{
				if (type.IsInstanceOfType(component))
				{
					return component;
				}
			}
			return null;
		}

		// By the class name: the class itself first, then a class derived from one of that name.
		public Component GetComponent(string type)
		{
			foreach (Component component in ComponentList)
			{
				if (component.GetType().Name == type)
				{
					return component;
				}
			}
			foreach (Component component in ComponentList)
			{
				for (Type t = component.GetType().BaseType; t != null; t = t.BaseType)
				{
					if (t.Name == type)
					{
						return component;
					}
				}
			}
			return null;
		}

		// Depth first through this object and its children; active objects first, then any.
		public Component GetComponentInChildren(Type type)
		{
			List<GameObject> all = new List<GameObject>();
			Collect(this, all);
			// The second pass, which also searches inactive objects, goes beyond Unity, which
			// returns a component only from an active object and otherwise null.
			foreach (bool activeOnly in new bool[] { true, false })
			{
				foreach (GameObject gameObject in all)
				{
					if (activeOnly && !gameObject.ActiveSelf)
					{
						continue;
					}
					Component component = gameObject.GetComponent(type);
					if (!(component is null))
					{
						return component;
					}
				}
			}
			return null;
		}

		internal Component AddComponentRaw(Type componentType)
		{
			if (!typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
			{
				throw new ArgumentException("AddComponent: " + componentType + " is not a component class");
			}
			Component component = (Component)Activator.CreateInstance(componentType, true);
			component.Owner = this;
			ComponentList.Add(component);
			Engine.Register(component);
			return component;
		}

		internal static void Collect(GameObject root, List<GameObject> into)
		{
			into.Add(root);
			for (int i = 0; i < root.transform.GetChildCount(); i++)
			{
				Collect(root.transform.GetChild(i).gameObject, into);
			}
		}
	}
}
