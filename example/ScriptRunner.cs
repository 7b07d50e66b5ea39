using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

// Runs an input script against the game, one command a line:
//   click X Y                      Fire1 down at X,Y for one frame, then up for one frame
//   drag X1 Y1 X2 Y2 [FRAMES]      Fire1 down at X1,Y1, moved to X2,Y2 over FRAMES frames (default 10), then up
//   drag X1 Y1 X2 Y2 FRAMES BUTTON the mouse at X1,Y1, then BUTTON (e.g. Fire2) held over the moves to X2,Y2, then up
//   axis NAME VALUE                an input axis held for one frame (NAME may hold spaces: Mouse ScrollWheel)
//   wait SECONDS                   SECONDS / 0.02 frames
//   screen                         the loaded scene and every control drawn in the last frame
//   # comment, blank lines         ignored (a comment may stand on its own line or after a command)
// Coordinates are screen pixels from the top left (320 x 480), as the GUI rects.
// The game's log (Debug.Log, Console) goes to the same output as it happens.
public static class ScriptRunner
{
	public const float FrameTime = 0.02f;
	const int SettleFrames = 5;

	static int _frame;              // frames run since Startup
	static string _sceneOfLastFrame; // the scene the last frame ran in (a load takes effect at its end)

	public static void Run(IEnumerable<string> lines, TextWriter output)
	{
		var previousOut = System.Console.Out;
		System.Console.SetOut(output);  // the game's log goes where the screens go, in order
		try
		{
			Scenes.RegisterAll();
			Host.Start("Startup");
			_frame = 0;
			Steps(SettleFrames);

			int lineNumber = 0;
			foreach (var raw in lines)
			{
				lineNumber++;
				int comment = raw.IndexOf('#');
				var line = (comment < 0 ? raw : raw.Substring(0, comment)).Trim();
				if (line.Length == 0)
					continue;
				output.WriteLine("> " + line);
				try
				{
					Execute(line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries), output);
				}
				catch (FormatException)
				{
					output.WriteLine("line " + lineNumber + ": cannot read '" + line + "'");
				}
				catch (IndexOutOfRangeException)
				{
					output.WriteLine("line " + lineNumber + ": too few arguments in '" + line + "'");
				}
			}
			output.Flush();
		}
		finally
		{
			System.Console.SetOut(previousOut);
		}
	}

	static void Execute(string[] words, TextWriter output)
	{
		switch (words[0].ToLowerInvariant())
		{
			case "click":
			{
				float x = Number(words[1]), y = Number(words[2]);
				Host.SetMouse(x, y, true);
				Step();
				Host.SetMouse(x, y, false);
				Step();
				break;
			}
			case "drag":
			{
				float x1 = Number(words[1]), y1 = Number(words[2]), x2 = Number(words[3]), y2 = Number(words[4]);
				int frames = words.Length > 5 ? (int)Number(words[5]) : 10;
				string button = words.Length > 6 ? words[6] : "Fire1";
				if (frames < 1)
					frames = 1;
				// the hand is at the first point before another button goes down: that press is no move
				Host.SetMouse(x1, y1, button == "Fire1");
				Step();
				for (int i = 1; i <= frames; i++)
				{
					float t = (float)i / frames;
					Press(x1 + (x2 - x1) * t, y1 + (y2 - y1) * t, button);
					Step();
				}
				Host.SetMouse(x2, y2, false);
				Step();
				break;
			}
			case "axis":
			{
				// the name may hold spaces ("Mouse ScrollWheel"), quoted or not; the value is the last word
				if (words.Length < 3)
					throw new IndexOutOfRangeException();
				string name = string.Join(" ", words, 1, words.Length - 2).Trim('"');
				Host.SetAxis(name, Number(words[words.Length - 1]));
				Step();
				break;
			}
			case "wait":
				Steps((int)Math.Round(Number(words[1]) / FrameTime));
				break;
			case "screen":
			{
				string header = "==== screen: " + _sceneOfLastFrame;
				if (Host.LoadedLevelName != _sceneOfLastFrame)
					header += " (now loading " + Host.LoadedLevelName + ")";
				header += string.Format(CultureInfo.InvariantCulture, ", t = {0:F2} s, {1} controls ====", _frame * FrameTime, Host.Controls.Count);
				output.WriteLine(header);
				foreach (DrawnControl control in Host.Controls)
					output.WriteLine("  " + control);
				output.WriteLine("====");
				break;
			}
			default:
				output.WriteLine("unknown command '" + words[0] + "'");
				break;
		}
	}

	// Frames run as fast as they can: game time is 0.02 s a frame whatever the clock says. Only while a web
	// request is out (a WebRequest instantiated by WebManager, kept until a second after its reply) does a
	// frame take 0.02 s of real time too, as on the phone, so that the reply comes after as many frames.
	static void Step()
	{
		_sceneOfLastFrame = Host.LoadedLevelName;
		var clock = Stopwatch.StartNew();
		Host.Step();
		_frame++;
		if (GameObject.Find(Scenes.WebRequestName + "(Clone)") != null)
		{
			int left = (int)(FrameTime * 1000f - clock.ElapsedMilliseconds);
			if (left > 0)
				Thread.Sleep(left);
		}
	}

	// Fire1 goes with the mouse; another button is held for the next frame, as the stand-in holds named buttons.
	static void Press(float x, float y, string button)
	{
		Host.SetMouse(x, y, button == "Fire1");
		if (button != "Fire1")
			Host.SetAxis(button, 1f);
	}

	static void Steps(int frames)
	{
		for (int i = 0; i < frames; i++)
			Step();
	}

	static float Number(string word)
	{
		return float.Parse(word, NumberStyles.Float, CultureInfo.InvariantCulture);
	}
}
