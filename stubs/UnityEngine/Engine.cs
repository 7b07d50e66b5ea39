// A stand-in for Unity, written from the game's calls, not from Unity's sources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// The world: every object in creation order, the lifecycle of the scripts, the frame, coroutines,
	// delayed destruction and scene loads. Not Unity API; the host drives it through Host.
	internal static class Engine
	{
		internal const float FrameTime = 0.02f;

		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<Component> Components = new List<Component>();
		internal static bool Building;
		internal static int Frame;
		internal static string LoadedLevel = "";
		internal static string PendingLevel;
		internal static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

		private static readonly List<Component> _createdWhileBuilding = new List<Component>();
		private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		private static readonly List<KeyValuePair<Object, int>> _destroyQueue = new List<KeyValuePair<Object, int>>();

		// The message methods a script class has, found once per class.
		internal enum Message { Awake, OnEnable, OnDisable, Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDestroy }

		internal sealed class Messages
		{
			internal readonly MethodInfo[] Methods = new MethodInfo[9];
		}

		private static readonly Dictionary<Type, Messages> _messages = new Dictionary<Type, Messages>();

		internal static void Register(GameObject gameObject)
		{
			Objects.Add(gameObject);
		}

		internal static void Register(Component component)
		{
			Components.Add(component);
			if (Building)
			{
				_createdWhileBuilding.Add(component);
			}
		}

		// ---- lifecycle ----

		// New or newly active components: Awake for all (of active objects), then OnEnable for the enabled.
		internal static void Activate(List<Component> components)
		{
			foreach (Component component in components)
			{
				MonoBehaviour script = component as MonoBehaviour;
				if (!(script is null) && !script.Destroyed && !script.Awoken && script.gameObject.ActiveSelf)
				{
					script.Awoken = true;
					Call(script, Message.Awake);
				}
			}
			foreach (Component component in components)
			{
				MonoBehaviour script = component as MonoBehaviour;
				if (!(script is null))
				{
					Refresh(script);
				}
			}
		}

		// Brings OnEnable/OnDisable in line with the script's enabled flag and its object's active flag.
		internal static void Refresh(MonoBehaviour script)
		{
			if (Building || script.Destroyed)
			{
				return;
			}
			bool active = script.gameObject.ActiveSelf;
			if (!script.Awoken)
			{
				if (!active)
				{
					return;
				}
				script.Awoken = true;
				Call(script, Message.Awake);
				if (script.Destroyed)
				{
					return;
				}
			}
			bool live = script.gameObject.ActiveSelf && script.enabled;
			if (live && !script.EnableSent)
			{
				script.EnableSent = true;
				Call(script, Message.OnEnable);
			}
			else if (!live && script.EnableSent)
			{
				script.EnableSent = false;
				Call(script, Message.OnDisable);
			}
		}

		internal static void ActivationChanged(List<GameObject> changed, bool nowActive)
		{
			if (Building)
			{
				return;
			}
			List<Component> components = new List<Component>();
			foreach (GameObject gameObject in changed)
			{
				components.AddRange(gameObject.ComponentList);
			}
			if (nowActive)
			{
				Activate(components);
				return;
			}
			foreach (Component component in components)
			{
				MonoBehaviour script = component as MonoBehaviour;
				if (!(script is null))
				{
					Refresh(script);
					StopCoroutines(script);
				}
			}
		}

		private static bool IsLive(MonoBehaviour script)
		{
			return !script.Destroyed && script.Awoken && script.enabled && script.gameObject.ActiveSelf;
		}

		private static void Call(MonoBehaviour script, Message message)
		{
			MethodInfo method = Lookup(script)[(int)message];
			if (method == null)
			{
				return;
			}
			try
			{
				object result = method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, null, null);
				IEnumerator routine = result as IEnumerator;
				// Any message method that returns an enumerator is run as a coroutine here,
				// whereas Unity refuses this for Update and the like.
				if (routine != null)
				{
					StartCoroutine(script, routine);
				}
			}
			catch (Exception exception)
			{
				LogException(exception, script.GetType().Name + "." + message);
			}
		}

		private static MethodInfo[] Lookup(MonoBehaviour script)
		{
			if (script.Messages == null)
			{
				Type type = script.GetType();
				Messages messages;
				if (!_messages.TryGetValue(type, out messages))
				{
					messages = new Messages();
					string[] names = Enum.GetNames(typeof(Message));
					for (int i = 0; i < names.Length; i++)
					{
						for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
						{
							MethodInfo method = t.GetMethod(names[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
							if (method != null)
							{
								messages.Methods[i] = method;
								break;
							}
						}
					}
					_messages[type] = messages;
				}
				script.Messages = messages;
			}
			return script.Messages.Methods;
		}

		internal static void LogException(Exception exception, string where)
		{
			string text = exception.GetType().Name + " in " + where + ": " + exception.Message;
			string trace = exception.StackTrace ?? "";
			int shown = 0;
			// At most four stack lines are kept, and frames from reflection and this engine are
			// skipped; Unity logs the full trace.
			foreach (string frame in trace.Split('\n'))
			{
				string line = frame.Trim();
				if (shown < 4 && line.Length > 0 && !line.StartsWith("at System.Reflection.") && !line.StartsWith("at UnityEngine.Engine.") && !line.Contains("InvokeStub_"))
				{
					text += "\n  " + line;
					shown++;
				}
			}
			Debug.LogError(text);
		}

		// ---- the frame ----

		internal static void Step()
		{
			Input.BeginFrame();
			GUI.BeginFrame();
			RunStarts();
			// FixedUpdate runs exactly once per frame here, because the fixed step and the frame
			// step are both 0.02 s; Unity may run it several times in a frame, or not at all, by
			// its own fixed-step clock.
			RunPass(Message.FixedUpdate);
			// Coroutines resume before Update here; in Unity a coroutine that yielded null resumes
			// after Update and before LateUpdate.
			RunCoroutines();
			RunPass(Message.Update);
			RunPass(Message.LateUpdate);
			RunPass(Message.OnGUI);
			GUI.EndFrame();
			RunDestroys();
			if (PendingLevel != null)
			{
				string level = PendingLevel;
				PendingLevel = null;
				Load(level);
			}
			Input.EndFrame();
			Frame++;
		}

		private static void RunStarts()
		{
			foreach (Component component in Components.ToArray())
			{
				MonoBehaviour script = component as MonoBehaviour;
				if (!(script is null) && !script.Started && IsLive(script))
				{
					script.Started = true;
					Call(script, Message.Start);
				}
			}
		}

		// Start runs just before a script's first frame call, once it is enabled and its object active.
		private static void RunPass(Message message)
		{
			foreach (Component component in Components.ToArray())
			{
				MonoBehaviour script = component as MonoBehaviour;
				if (script is null || !IsLive(script))
				{
					continue;
				}
				if (!script.Started)
				{
					script.Started = true;
					Call(script, Message.Start);
					if (!IsLive(script))
					{
						continue;
					}
				}
				if (message == Message.OnGUI)
				{
					GUI.BeginScript();
				}
				Call(script, message);
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine();
			coroutine.Owner = owner;
			coroutine.Routine = routine;
			if (!owner.gameObject.ActiveSelf)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				coroutine.Done = true;
				return coroutine;
			}
			_coroutines.Add(coroutine);
			Advance(coroutine);
			return coroutine;
		}

		private static void Advance(Coroutine coroutine)
		{
			coroutine.LastFrame = Frame;
			try
			{
				if (coroutine.Routine.MoveNext())
				{
					coroutine.Current = coroutine.Routine.Current;
				}
				else
				{
					coroutine.Done = true;
				}
			}
			catch (Exception exception)
			{
				coroutine.Done = true;
				LogException(exception, coroutine.Owner.GetType().Name + " coroutine");
			}
		}

		private static void RunCoroutines()
		{
			foreach (Coroutine coroutine in _coroutines.ToArray())
			{
				if (coroutine.Done || coroutine.LastFrame == Frame)
				{
					continue;
				}
				if (coroutine.Owner.Destroyed)
				{
					coroutine.Done = true;
					continue;
				}
				// Only an unfinished WWW or Coroutine holds a coroutine back; any other yielded
				// value, such as one of Unity's wait objects, lets it resume on the next frame,
				// where Unity would honour the wait.
				WWW www = coroutine.Current as WWW;
				if (www != null && !www.isDone)
				{
					continue;
				}
				Coroutine inner = coroutine.Current as Coroutine;
				if (inner != null && !inner.Done)
				{
					continue;
				}
				Advance(coroutine);
			}
			_coroutines.RemoveAll(c => c.Done);
		}

		private static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine coroutine in _coroutines)
			{
				if (ReferenceEquals(coroutine.Owner, owner))
				{
					coroutine.Done = true;
				}
			}
		}

		// ---- destruction ----

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			// A delay becomes whole frames, rounded up, so 0.05 s gives ceil(2.5) = 3 frames.
			int frames = delay <= 0f ? 0 : (int)Math.Ceiling(delay / FrameTime - 1e-4);
			_destroyQueue.Add(new KeyValuePair<Object, int>(obj, Frame + frames));
		}

		private static void RunDestroys()
		{
			List<KeyValuePair<Object, int>> due = _destroyQueue.FindAll(entry => entry.Value <= Frame);
			_destroyQueue.RemoveAll(entry => entry.Value <= Frame);
			foreach (KeyValuePair<Object, int> entry in due)
			{
				DestroyNow(entry.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.Destroyed)
			{
				return;
			}
			GameObject gameObject = obj as GameObject;
			if (!(gameObject is null))
			{
				List<GameObject> all = new List<GameObject>();
				GameObject.Collect(gameObject, all);
				foreach (GameObject each in all)
				{
					foreach (Component component in each.ComponentList.ToArray())
					{
						Retire(component);
					}
				}
				gameObject.transform.AttachKeepingLocal(null);
				foreach (GameObject each in all)
				{
					each.Destroyed = true;
					Objects.Remove(each);
				}
				return;
			}
			Component single = obj as Component;
			if (!(single is null))
			{
				if (single is Transform)
				{
					Debug.LogError("Can't destroy Transform component of '" + single.name + "'.");
					return;
				}
				Retire(single);
				single.gameObject.ComponentList.Remove(single);
				return;
			}
			obj.Destroyed = true;
		}

		private static void Retire(Component component)
		{
			MonoBehaviour script = component as MonoBehaviour;
			if (!(script is null))
			{
				if (script.EnableSent)
				{
					script.EnableSent = false;
					Call(script, Message.OnDisable);
				}
				if (script.Awoken)
				{
					Call(script, Message.OnDestroy);
				}
				StopCoroutines(script);
			}
			component.Destroyed = true;
			Components.Remove(component);
		}

		// ---- scenes ----

		internal static void Load(string level)
		{
			Action build;
			if (!Scenes.TryGetValue(level, out build))
			{
				Debug.LogError("Level '" + level + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject gameObject in Objects.ToArray())
			{
				if (!gameObject.Destroyed && gameObject.transform.parent is null && !gameObject.KeepOnLoad)
				{
					DestroyNow(gameObject);
				}
			}
			_destroyQueue.RemoveAll(entry => entry.Key.Destroyed);
			LoadedLevel = level;
			Build(build);
		}

		// While the builder runs nothing is woken; then Awake for all, OnEnable for the enabled.
		private static void Build(Action build)
		{
			_createdWhileBuilding.Clear();
			Building = true;
			try
			{
				build();
			}
			finally
			{
				Building = false;
			}
			List<Component> created = new List<Component>(_createdWhileBuilding);
			_createdWhileBuilding.Clear();
			Activate(created);
		}

		// A fresh world: every object dropped (no callbacks), clocks, input, loads and GUI state reset.
		internal static void Reset(string firstScene)
		{
			Action build;
			if (!Scenes.TryGetValue(firstScene, out build))
			{
				throw new ArgumentException("No scene registered as '" + firstScene + "'");
			}
			foreach (GameObject gameObject in Objects)
			{
				gameObject.Destroyed = true;
			}
			foreach (Component component in Components)
			{
				component.Destroyed = true;
			}
			Objects.Clear();
			Components.Clear();
			_coroutines.Clear();
			_destroyQueue.Clear();
			_createdWhileBuilding.Clear();
			Building = false;
			PendingLevel = null;
			Frame = 0;
			Input.Reset();
			GUI.Reset();
			PlayerPrefs.Reset();
			RenderSettings.ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
			LoadedLevel = firstScene;
			Build(build);
		}
	}
}
