// A stand-in for Unity, written from the game's calls, not from Unity's sources.
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public sealed class Application
	{
		// Takes effect at the end of the frame (the last call wins).
		public static void LoadLevel(string name)
		{
			Engine.PendingLevel = name;
		}

		// The folder the program runs in, so that the files the game writes there last between runs.
		public static string dataPath
		{
			get { return Directory.GetCurrentDirectory(); }
		}

		public static bool isEditor
		{
			get { return true; }
		}

		public static void Quit()
		{
			Debug.Log("Application.Quit called");
		}

		public static void GarbageCollectUnusedAssets()
		{
		}
	}

	// Deterministic: one frame is 0.02 s.
	public sealed class Time
	{
		private static readonly Stopwatch _clock = Stopwatch.StartNew();

		public static float time
		{
			get { return Engine.Frame * Engine.FrameTime; }
		}

		public static float deltaTime
		{
			get { return Engine.FrameTime; }
		}

		public static float fixedDeltaTime
		{
			get { return Engine.FrameTime; }
		}

		public static float realtimeSinceStartup
		{
			get { return (float)_clock.Elapsed.TotalSeconds; }
		}
	}

	public sealed class Screen
	{
		public static int width
		{
			get { return 320; }
		}

		public static int height
		{
			get { return 480; }
		}
	}

	// Lines on standard output.
	public sealed class Debug
	{
		public static bool isDebugBuild
		{
			get { return true; }
		}

		public static void Log(object message)
		{
			System.Console.Out.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			System.Console.Out.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			System.Console.Out.WriteLine("Error: " + message);
		}
	}

	public sealed class iPhoneSettings
	{
		// Made up, fixed for this machine.
		public static string uniqueIdentifier
		{
			get
			{
				byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes("FlashpointCricket:" + Environment.MachineName));
				return Convert.ToHexString(hash).ToLowerInvariant();
			}
		}
	}
}
