// A stand-in for Unity, written from the game's calls, not from Unity's sources.
using System;
using System.Collections;

namespace UnityEngine
{
	// A part of a game object; its name is the object's name.
	public class Component : Object
	{
		[NonSerialized]
		internal GameObject Owner;

		public GameObject gameObject
		{
			get { return Owner; }
		}

		public Transform transform
		{
			get { return Owner.transform; }
		}

		public Renderer renderer
		{
			get { return Owner.renderer; }
		}

		public Animation animation
		{
			get { return Owner.animation; }
		}

		public AudioSource audio
		{
			get { return Owner.audio; }
		}

		public Camera camera
		{
			get { return Owner.camera; }
		}

		public override string name
		{
			get { return Owner.name; }
			set { Owner.name = value; }
		}

		public Component GetComponent(Type type)
		{
			return Owner.GetComponent(type);
		}

		public Component GetComponent(string type)
		{
			return Owner.GetComponent(type);
		}

		public Component GetComponentInChildren(Type type)
		{
			return Owner.GetComponentInChildren(type);
		}
	}

	// A component that can be switched on and off.
	public class Behaviour : Component
	{
		private bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value)
				{
					return;
				}
				_enabled = value;
				MonoBehaviour script = this as MonoBehaviour;
				if (!(script is null))
				{
					Engine.Refresh(script);
				}
			}
		}
	}

	// The game's scripts. The engine finds their message methods (Awake, Start, Update ...) by reflection.
	public class MonoBehaviour : Behaviour
	{
		[NonSerialized]
		internal bool Awoken;
		[NonSerialized]
		internal bool Started;
		[NonSerialized]
		internal bool EnableSent;
		[NonSerialized]
		internal Engine.Messages Messages;

		private bool _useGUILayout = true;

		public bool useGUILayout
		{
			get { return _useGUILayout; }
			set { _useGUILayout = value; }
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}
	}

	// A running coroutine; yielding one waits until it has finished.
	public sealed class Coroutine
	{
		internal MonoBehaviour Owner;
		internal IEnumerator Routine;
		internal object Current;
		internal bool Done;
		internal int LastFrame;

		internal Coroutine()
		{
		}
	}
}
