using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

// Engine and game state are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game's web services, in-process on the address the game calls, once for the whole run.
public sealed class ServerFixture : IDisposable
{
	/// <summary>
	/// Requests are written to this log while tests run, so reads lock on this same writer.
	/// </summary>
	public readonly GameServer Server = new GameServer();
	readonly StringWriter _requests = new StringWriter();

	public ServerFixture()
	{
		Server.Log = TextWriter.Synchronized(_requests);
		try
		{
			Server.Start();
		}
		catch (HttpListenerException e)
		{
			throw new InvalidOperationException("Port 8080 is taken (" + e.Message + "): stop whatever listens there (a GameServer started by hand?) and run `dotnet test tests` again.", e);
		}
	}

	// One line a request: "POST iphone/... -> answer".
	public string Requests
	{
		get { lock (Server.Log) return _requests.ToString(); }
	}

	public void Dispose()
	{
		Server.Stop();
		// The last scenario's folder is still the current directory, so move out of it before the
		// tree is deleted.
		Directory.SetCurrentDirectory(Path.GetTempPath());
		if (Directory.Exists(Game.Folders))
			Directory.Delete(Game.Folders, true);
	}
}

[CollectionDefinition("Game")]
public sealed class GameCollection : ICollectionFixture<ServerFixture>
{
}

// A scenario: a fresh folder as current directory (PlayerPrefs.txt, sc_profiles.txt), the game's cached state
// dropped, the example's scenes, input given as the example's scripts give it, the controls drawn read back.
public static class Game
{
	/// <summary>
	/// These fields are looked up by name. If either private field is renamed, the lookup gives
	/// null and Forget and Stats fail.
	/// </summary>
	static readonly FieldInfo ProfilesField = typeof(ProfileManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static);
	static readonly FieldInfo StatsField = typeof(StatsLogger).GetField("_statsList", BindingFlags.NonPublic | BindingFlags.Instance);

	// This run's scenario folders, removed at the end.
	public static readonly string Folders = Path.Combine(Path.GetTempPath(), "cricket-tests-" + Guid.NewGuid().ToString("N"));

	public static void Fresh()
	{
		// Each scenario gets its own folder, so no PlayerPrefs.txt or sc_profiles.txt carries over
		// from an earlier test.
		string folder = Path.Combine(Folders, Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		Directory.SetCurrentDirectory(folder);
		Forget();
	}

	// What outlives a world: the profiles read from the folder, the stats logged so far.
	public static void Forget()
	{
		// This drops the cached ProfileManager instance.
		ProfilesField.SetValue(null, null);
		StatsList.Clear();
	}

	static ArrayList StatsList
	{
		get { return (ArrayList)StatsField.GetValue(StatsLogger.Instance); }
	}

	// The stats waiting for upload, as the upload writes them: "Type:id:count".
	public static List<string> Stats
	{
		get
		{
			// Each entry's public fields type, id and count are read by reflection and joined with
			// ':'.
			return StatsList.Cast<object>().Select(s => string.Join(":", new[] { "type", "id", "count" }.Select(f => s.GetType().GetField(f).GetValue(s)))).ToList();
		}
	}

	// Startup -> GameManager -> MainMenu, in the current folder.
	public static void Start()
	{
		Scenes.RegisterAll();
		Host.Start("Startup");
		Frames(5);
	}

	// A saved profile, so that the game starts on the main menu; id 0 uploads nothing.
	public static void StartWithProfile(string name = "ann", long id = 0)
	{
		Fresh();
		ProfileManager.Instance.AddProfile(name).Id = id;
		ProfileManager.Instance.Save();
		// The profile is saved and then forgotten, so the game must find it in sc_profiles.txt, as
		// on a real start.
		Forget();
		Start();
	}

	// A 1-over quick start match, waiting for the first delivery.
	public static GameStateController Match()
	{
		StartWithProfile();
		Click("Quick Start");
		// Any tap on PregameInstructions goes on to the match.
		Click(20, 100);
		Assert.True(Until(() => GameStateController.Instance != null && GameStateController.Instance.State is PreDeliveryState), "no match");
		return GameStateController.Instance;
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Host.Step();
	}

	// Down, up (a button answers), then the frame that draws what it led to.
	public static void Click(float x, float y)
	{
		Host.SetMouse(x, y, true);
		Host.Step();
		Host.SetMouse(x, y, false);
		Frames(2);
	}

	// The button or toggle showing the text.
	public static void Click(string text)
	{
		DrawnControl control = Host.Controls.FirstOrDefault(c => c.Text == text && (c.Kind == "Button" || c.Kind == "Toggle"));
		// Falls back to any control with that text. Control asserts it exists, so a missing text
		// fails with the screen's texts listed.
		Rect r = (control ?? Control(text)).Rect;
		Click(r.x + r.width / 2, r.y + r.height / 2);
	}

	public static void Drag(float x1, float y1, float x2, float y2, int frames = 10)
	{
		Host.SetMouse(x1, y1, true);
		Host.Step();
		for (int i = 1; i <= frames; i++)
		{
			// t runs from 1/frames up to 1, so the pointer reaches (x2, y2) while still held. With
			// 10 frames, a 200 px drag moves 20 px a frame.
			float t = (float)i / frames;
			Host.SetMouse(x1 + (x2 - x1) * t, y1 + (y2 - y1) * t, true);
			Host.Step();
		}
		Host.SetMouse(x2, y2, false);
		Host.Step();
	}

	public static void Type(string keys)
	{
		foreach (char key in keys)
			Click(key.ToString());
	}

	// The first run menu's Create Profile, the four fields typed on the on-screen keyboard, then Create.
	public static void CreateProfile(string name, string password, string confirm, string email)
	{
		Fresh();
		Start();
		Click("Create Profile");
		Type(name);
		Click(160, 122);	// password field (40,110 240x25)
		Type(password);
		// Each field lies 50 px below the one before.
		Click(160, 172);	// confirm field
		Type(confirm);
		Click(160, 222);	// email field
		Type(email);
		Click("Create");
	}

	// A request to the game's web services as the game sends it: fields name, value, name, value ...
	public static string Post(string service, params string[] fields)
	{
		var form = new List<KeyValuePair<string, string>>();
		// Fields must come in pairs; with an odd count, fields[i + 1] throws on the last name.
		for (int i = 0; i < fields.Length; i += 2)
			form.Add(new KeyValuePair<string, string>(fields[i], fields[i + 1]));
		using (var client = new HttpClient())
			return client.PostAsync("http://127.0.0.1:8080/iphone/" + service, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
	}

	public static List<string> Texts
	{
		get { return Host.Controls.Select(c => c.Text).ToList(); }
	}

	public static DrawnControl Control(string text)
	{
		DrawnControl control = Host.Controls.FirstOrDefault(c => c.Text == text);
		Assert.True(control != null, "no \"" + text + "\" on " + Host.LoadedLevelName + ": " + string.Join(" | ", Texts));
		return control;
	}

	// Frames until the condition holds, at most maxFrames.
	public static bool Until(Func<bool> condition, int maxFrames = 3000)
	{
		// The condition is checked before each frame. It can hold with no frame stepped, and gives
		// false after maxFrames frames.
		for (int i = 0; !condition(); i++)
		{
			if (i == maxFrames)
				return false;
			Host.Step();
		}
		return true;
	}

	// Frames until the condition holds, for answers that come from the server in real time (at most 10 s).
	public static void Answered(Func<bool> condition)
	{
		// Server answers take wall-clock time, not frames, so this is bounded in seconds.
		DateTime end = DateTime.Now.AddSeconds(10);
		while (!condition())
		{
			Assert.True(DateTime.Now < end, "no answer; " + Host.LoadedLevelName + " shows: " + string.Join(" | ", Texts));
			Host.Step();
			Thread.Sleep(2);
		}
	}
}

public static class Match
{
	// Taps the centre button (NotificationUI's rect 96,176 128x128) for each delivery and draws a straight
	// drive while the ball comes, until the match is over.
	public static void PlayToTheEnd(GameStateController match)
	{
		// Stops after 30 deliveries even if the match goes on; the caller's asserts then fail.
		for (int ball = 0; ball < 30 && !(match.State is PostGameState); ball++)
		{
			Game.Click(160, 240);
			Assert.True(Game.Until(() => match.State is RealTimeDeliveryState), "no delivery after the tap");
			// A 100 px drag straight up, spread over 8 frames.
			Game.Drag(160, 330, 160, 230, 8);
			Assert.True(Game.Until(() => match.State is PreDeliveryState || match.State is PostGameState), "the delivery never ended");
		}
		// One more frame, so the post-game screen is drawn.
		Game.Frames(1);
	}
}
