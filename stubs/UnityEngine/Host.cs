// A stand-in for Unity, written from the game's calls, not from Unity's sources.
// Host is not Unity API: it lets a program do Unity's part (build scenes, run frames, feed input).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		// build() creates the scene's game objects; Awake waits until it has returned.
		public static void RegisterScene(string name, Action build)
		{
			Engine.Scenes[name] = build;
		}

		// A fresh world (every object, frame count, input, pending loads, GUI state), then the first scene.
		public static void Start(string firstScene)
		{
			Engine.Reset(firstScene);
		}

		// One frame; a LoadLevel asked for during it is applied at its end.
		public static void Step()
		{
			Engine.Step();
		}

		// Screen coordinates, y from the top (as GUI rects); kept until changed.
		public static void SetMouse(float x, float y, bool fire1)
		{
			Input.SetMouse(x, y, fire1);
		}

		// For the next frame only.
		public static void SetAxis(string name, float value)
		{
			Input.SetAxis(name, value);
		}

		// The controls drawn by OnGUI in the last frame, in order.
		public static List<DrawnControl> Controls
		{
			get { return GUI.LastControls; }
		}

		public static string LoadedLevelName
		{
			get { return Engine.LoadedLevel; }
		}
	}

	// One control drawn in a frame: kind, rect on screen, text (or texture name, or style name), enabled.
	public class DrawnControl
	{
		public string Kind;
		public Rect Rect;
		public string Text;
		public bool Enabled;
		// The value of a Toggle.
		public bool Value;

		public override string ToString()
		{
			string text = (Text ?? "").Replace("\r", "").Replace("\n", "\\n");
			string line = string.Format("{0,-13} ({1},{2} {3}x{4}) \"{5}\"", Kind, Rect.x, Rect.y, Rect.width, Rect.height, text);
			if (Kind == "Toggle")
			{
				line += Value ? " [on]" : " [off]";
			}
			if (!Enabled)
			{
				line += " (disabled)";
			}
			return line;
		}
	}
}
