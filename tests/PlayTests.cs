/*
 * Drives the game through its screens as a player would. Most tests start a fresh or profiled game
 * with the Game helper, then click, drag or set input axes through Host and step frames. They then
 * check the loaded level, the texts and rects of the drawn controls, and singletons such as
 * ProfileManager, GameManager and GameStateController. Tests that depend on the server wait on a
 * condition with Game.Answered or Game.Until rather than a set number of frames. Results seeds
 * accounts and scores straight through Game.Post before the screens read them back.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One test for each thing the player does, through the example's scenes, input and the controls drawn.
[Collection("Game")]
public class PlayTests
{
	/// <summary>
	/// The fixture is shared by every class in the "Game" collection. xUnit runs those classes one
	/// after another, so a test can stop and restart its server without another test racing it.
	/// </summary>
	readonly ServerFixture _server;

	public PlayTests(ServerFixture server)
	{
		_server = server;
	}

	// A named account with results logged for a number of overs.
	static void Results(string name, int overs, params int[] runs)
	{
		// Creates the account through the web service, not the screens. Trim('#') strips any '#'
		// from both ends of the reply, leaving the id that is passed as userid below.
		string id = Game.Post("Accounts.asmx/CreateNamed", "username", name, "password", "x", "emailAddress", name + "@club.org", "deviceId", "t").Trim('#');
		// Logs one result per entry in runs, each with one wicket and filed under the overs as the
		// game type. The test fails at once unless the service answers OK, so Results("amy", 6,
		// 25, 10) logs two 6-over results.
		foreach (int r in runs)
			Assert.Equal("OK", Game.Post("StatsLogger.asmx/LogResults", "userid", id, "gametypeid", overs.ToString(), "runs", r.ToString(), "wickets", "1"));
	}

	static string FirstCreditLine()
	{
		// The top credit line is the control drawn at (25, 70); First throws if nothing is drawn
		// there.
		return Host.Controls.First(c => c.Rect.x == 25 && c.Rect.y == 70).Text;
	}

	static string BatterUniform()
	{
		// The chosen batter colour shows as the material name of the first Renderer under the
		// "Batter model" child, for example "BatterRed".
		var model = Objects.Batter.transform.FindChild("Batter model").gameObject;
		return ((Renderer)model.GetComponentInChildren(typeof(Renderer))).material.name;
	}

	[Fact]
	public void StartLoadsTheMenusAndShowsTheFirstRunMenuWithoutProfile()
	{
		// Fresh before Start gives a run with no saved profile, so the first-run menu with Skip is
		// drawn instead of the main menu with Quick Start.
		Game.Fresh();
		Game.Start();
		Assert.Equal("MainMenu", Host.LoadedLevelName);
		Assert.NotNull(GameObject.Find("GameManager"));
		Assert.Contains("Skip", Game.Texts);
		Assert.DoesNotContain("Quick Start", Game.Texts);
	}

	[Fact]
	public void FirstRunSkipWithoutNetworkGoesToTheMainMenuWithoutProfile()
	{
		Game.Fresh();
		Game.Start();
		// With the network off, Create Profile is disabled, and Skip leaves no profile at all,
		// which keeps the Hall of Fame disabled.
		Game.Click("Disable Network Access");
		Assert.Contains("Network Access is OFF", Game.Texts);
		Assert.False(Game.Control("Create Profile").Enabled);

		Game.Click("Skip");
		Assert.False(Game.Control("Hall of Fame").Enabled);
		Assert.Equal(0, ProfileManager.Instance.Count);
	}

	[Fact]
	public void FirstRunHelpOpensTheHelp()
	{
		Game.Fresh();
		Game.Start();
		Game.Click("Help");
		Assert.Equal("Instructions", Host.LoadedLevelName);
	}

	[Fact]
	public void MainMenuShowsTheProfileNameAndItsButtons()
	{
		Game.StartWithProfile("ann");
		Assert.Contains("ann", Game.Texts);
		Assert.DoesNotContain("Create Profile", Game.Texts);
		foreach (string button in new[] { "Help", "Quick Start", "Play Match", "Hall of Fame", "Options" })
			Assert.True(Game.Control(button).Enabled, button);
	}

	[Fact]
	public void CreateProfileTypesOnTheKeyboardAndGetsAnAccount()
	{
		Game.CreateProfile("cara", "pw1", "pw1", "cara@club.org");

		// The account only exists once the server answers, so the test waits for the main menu
		// before checking for a positive id and for a profile file that begins with the name.
		Game.Answered(() => Game.Texts.Contains("Quick Start"));
		Assert.Contains("cara", Game.Texts);
		Assert.True(ProfileManager.Instance.Current.Id > 0);
		Assert.StartsWith("cara", File.ReadAllText("sc_profiles.txt"));
	}

	[Fact]
	public void AnonymousProfileFromTheServerLastsBetweenRuns()
	{
		Game.Fresh();
		Game.Start();
		// Skip with the network on asks the server for an anonymous account; the profile file is
		// written once it answers.
		Game.Click("Skip");
		Game.Answered(() => File.Exists("sc_profiles.txt"));
		long id = ProfileManager.Instance.Current.Id;
		Assert.True(id > 0);

		// After Forget, Start must rebuild the same anonymous profile, with the same id, from
		// sc_profiles.txt.
		Game.Forget();
		Game.Start();
		Assert.Contains("Quick Start", Game.Texts);
		Assert.Equal(id, ProfileManager.Instance.Current.Id);
		Assert.True(ProfileManager.Instance.Current.IsAnon);
	}

	[Fact]
	public void OptionsAreKeptBetweenRuns()
	{
		Game.StartWithProfile();
		Game.Click("Options");
		Game.Drag(270, 115, 70, 115);	// effects slider, 200 px left at 0.01 a px: 8 -> 6
		Game.Click("3 Overs");
		Assert.True(GameManager.Instance.ButtonPressAudioSource.isPlaying);	// the press sound, at the effects volume
		Assert.Equal(0.75f, GameManager.Instance.ButtonPressAudioSource.volume);
		Game.Click("Enabled");

		// A second Start must restore the options: the dragged effects row at y 95 reads volume6,
		// the untouched row at y 160 keeps volume8, and 3 Overs and Enabled stay selected.
		Game.Start();
		Game.Click("Options");
		Assert.Equal("volume6", Host.Controls.First(c => c.Rect.y == 95).Text);
		Assert.Equal("volume8", Host.Controls.First(c => c.Rect.y == 160).Text);
		Assert.True(Game.Control("3 Overs").Value);
		Assert.False(Game.Control("Disabled").Value);
	}

	[Fact]
	public void CreditsScrollWithTheArrowsAndByDragging()
	{
		Game.StartWithProfile();
		Game.Click("Options");
		Game.Click("Credits");
		string top = FirstCreditLine();
		Assert.Equal("Flashpoint Cricket", top);	// the tap that opened it does not scroll it

		Host.SetMouse(160, 430, true);	// the down arrow, held for 3 frames
		Game.Frames(3);
		// The arrow is released, with one more frame stepped, before the top line is compared.
		Host.SetMouse(160, 430, false);
		Game.Frames(1);
		Assert.NotEqual(top, FirstCreditLine());
		Game.Drag(160, 70, 160, 410);	// 340 px down, a line per 100 px: back to the top
		Assert.Equal(top, FirstCreditLine());
	}

	// 8 (and 10: the help before the first match goes on to it)
	[Fact]
	public void PlayMatchSettingsStartTheMatchAfterTheHelp()
	{
		Game.StartWithProfile();
		Game.Click("Play Match");
		// Red, 6 overs and Hard are chosen here and checked only once the match has loaded.
		Game.Click("redtoggle");
		Game.Click("6 Overs");
		Game.Click("Hard");
		Game.Click("Start");
		Assert.Equal("InstructionsBeforeMatch", Host.LoadedLevelName);
		Game.Click("Next");
		Game.Click("Done");

		// Until polls, so the checks below run only after OnField has loaded and its controller
		// holds a state; the assert fails if that never happens.
		Assert.True(Game.Until(() => Host.LoadedLevelName == "OnField" && GameStateController.Instance.State != null));
		Assert.Equal(6, GameStateController.Instance.OversPerInnings);
		Assert.Equal("BatterRed", BatterUniform());
		Assert.Equal(Difficulty.Hard, GameManager.Instance.Difficulty);
	}

	[Fact]
	public void QuickStartPlaysTheQuickStartOversWithTheLastPlayMatchColour()
	{
		Game.StartWithProfile();
		// Marking the help as seen in PlayerPrefs before the clicks means no help comes between
		// Quick Start and the match.
		PlayerPrefs.SetInt("HasSeenInstructions", 1);
		Game.Click("Play Match");
		Game.Click("6 Overs");
		Game.Click("yellowtoggle");
		// Back leaves the settings without starting a match. Quick Start then plays 1 over rather
		// than the 6 chosen, yet keeps the yellow batter.
		Game.Click("Back");
		Game.Click("Quick Start");

		Assert.True(Game.Until(() => Host.LoadedLevelName == "OnField" && GameStateController.Instance.State != null));
		Assert.Equal(1, GameStateController.Instance.OversPerInnings);
		Assert.Equal("BatterYellow", BatterUniform());
	}

	[Fact]
	public void HelpHasTwoPagesAndIsNotShownAgainBeforeAMatch()
	{
		Game.StartWithProfile();
		Game.Click("Help");
		Assert.Contains("Help (1/2)", Game.Texts);
		Game.Click("Next");
		Assert.Contains("Help (2/2)", Game.Texts);
		Game.Click("Done");
		Assert.Contains("Quick Start", Game.Texts);

		// Having read both help pages from the menu, Start goes straight to OnField with no help
		// in between.
		Game.Click("Play Match");
		Game.Click("Start");
		Assert.Equal("OnField", Host.LoadedLevelName);
	}

	[Fact]
	public void PregameInstructionsGoOnToTheMatchOnATap()
	{
		Game.StartWithProfile();
		Game.Click("Quick Start");
		Assert.Equal("PregameInstructions", Host.LoadedLevelName);
		Assert.Contains("PregameInstructions", Game.Texts);
		// A plain tap at (20, 100) carries on to the match; the upload test below uses the same
		// tap.
		Game.Click(20, 100);
		Assert.Equal("OnField", Host.LoadedLevelName);
	}

	[Fact]
	public void LoadingScreenShowsATipThenTheMatch()
	{
		Game.StartWithProfile();
		PlayerPrefs.SetInt("HasSeenInstructions", 1);
		Game.Click("Play Match");
		Game.Click("Start");	// the frame after the press draws the loading screen, then loads the match

		Assert.Contains("Loading...", Game.Texts);
		// The tip is the long label at y 320. Only its length is checked, so any tip over 20
		// characters passes.
		Assert.Contains(Host.Controls, c => c.Rect.y == 320 && c.Text.Length > 20);
		Assert.Equal("OnField", Host.LoadedLevelName);
	}

	[Fact]
	public void OneOverMatchEndsInStatisticsAndDoneGoesBackToTheMenu()
	{
		GameStateController match = Game.Match();
		Assert.Contains("Overs: 0.0", Game.Texts);

		Match.PlayToTheEnd(match);
		Assert.Contains("Match Statistics", Game.Texts);
		Assert.Contains("Overs: 1.0", Game.Texts);
		// "Runs: " is 6 characters and "Wickets lost: " is 14, so Substring leaves just the
		// numbers, which must come back in the Score line as runs/wickets.
		string runs = Game.Texts.First(t => t.StartsWith("Runs: ")).Substring(6);
		string wickets = Game.Texts.First(t => t.StartsWith("Wickets lost: ")).Substring(14);
		Assert.Contains("Score: " + runs + "/" + wickets, Game.Texts);

		Game.Click("Done");
		Assert.Contains("Quick Start", Game.Texts);
	}

	[Fact]
	public void FieldViewPansZoomsAndReturns()
	{
		GameStateController match = Game.Match();
		Game.Click("Field View");
		Assert.Contains("Return", Game.Texts);
		Assert.DoesNotContain("Default", Game.Texts);

		// A 200 px sideways drag must turn the field view's yaw, and a scroll-wheel axis of 10 for
		// one frame must zoom in.
		Game.Drag(60, 100, 260, 100);
		Assert.NotEqual(0f, CameraController.Instance.FielderViewYaw);
		Host.SetAxis("Mouse ScrollWheel", 10f);
		Game.Frames(1);
		Assert.True(CameraController.Instance.Zoom > 0f);

		Game.Click("Return");
		Assert.Contains("Field View", Game.Texts);
		Assert.Contains("Default", Game.Texts);
		// After the round trip the match is still waiting in PreDeliveryState.
		Assert.IsType<PreDeliveryState>(match.State);
	}

	[Fact]
	public void CameraAxesSwitchCamerasAndTheFreeCameraMoves()
	{
		Game.Match();
		// Finds each camera by object name and component type through ComponentFinder.
		Func<string, Camera> camera = name => (Camera)ComponentFinder.Find(name, "Camera");
		Host.SetAxis("BowlerCamera", 1f);
		Game.Frames(1);
		Assert.True(camera("BowlerCamera").enabled);
		Assert.False(camera("Main Camera").enabled);

		// The FreeCamera axis shows the free camera's mode text and lets the Vertical axis move
		// it; BatterCamera then hands the view back to Main Camera.
		Host.SetAxis("FreeCamera", 1f);
		Game.Frames(1);
		Assert.Contains(Game.Texts, t => t.StartsWith("Free Camera Mode"));
		Vector3 before = camera("FreeCamera").transform.position;
		Host.SetAxis("Vertical", 1f);
		Game.Frames(1);
		Assert.NotEqual(before, camera("FreeCamera").transform.position);

		Host.SetAxis("BatterCamera", 1f);
		Game.Frames(1);
		Assert.True(camera("Main Camera").enabled);
		Assert.False(camera("FreeCamera").enabled);
	}

	[Fact]
	public void MatchStatsAndResultAreUploadedForAProfileWithAnId()
	{
		Game.Fresh();
		Game.Start();
		Game.Click("Skip");
		Game.Answered(() => ProfileManager.Instance.Current.Id > 0);
		Game.Click("Quick Start");
		Game.Click(20, 100);
		Assert.True(Game.Until(() => GameStateController.Instance != null && GameStateController.Instance.State is PreDeliveryState));
		// The request log's length is noted here so that Substring(seen) searches only what this
		// match sent.
		int seen = _server.Requests.Length;

		Match.PlayToTheEnd(GameStateController.Instance);
		Game.Answered(() => _server.Requests.Substring(seen).Contains("LogResults -> OK"));
		Assert.Contains("POST iphone/StatsLogger.asmx/LogStats -> OK", _server.Requests.Substring(seen));
		// Game.Stats must empty once the upload has been made.
		Game.Answered(() => Game.Stats.Count == 0);
	}

	[Fact]
	public void HallOfFameSelectsALeaderboardAndATab()
	{
		// Seeds a 3-over result for hal and a 1-over result for hal2, so each board has a name to
		// wait for.
		Results("hal", 3, 12);
		Results("hal2", 1, 7);
		Game.StartWithProfile();
		Game.Click("Hall of Fame");
		Game.Answered(() => Game.Texts.Contains("hal"));
		// The board on show disables its own button, and the 3-over board opens first.
		Assert.False(Game.Control("3 Overs").Enabled);

		// Highest Score opens the list of boards, and choosing Total Runs loads that board, which
		// holds the same seeded names.
		Game.Click("Highest Score");
		Assert.Contains("Select a Hall of Fame", Game.Texts);
		Game.Click("Total Runs");
		Game.Answered(() => Game.Texts.Contains("hal"));
		Assert.Contains("Total Runs", Game.Texts);
		Game.Click("1 Over");
		Game.Answered(() => Game.Texts.Contains("hal2"));
		Assert.False(Game.Control("1 Over").Enabled);
	}

	[Fact]
	public void LeaderboardRowsAreRankedFromTheLoggedResults()
	{
		Results("amy", 6, 25, 10);
		Results("zed", 6, 40);
		Results("kit", 3, 5);	// the 3-over board opens first: not empty
		Game.StartWithProfile();
		Game.Click("Hall of Fame");
		Game.Answered(() => Game.Texts.Contains("kit"));
		Game.Click("6 Overs");
		Game.Answered(() => Game.Texts.Contains("zed"));

		// Ranked rows are the labels between y 100 and 360 in the rank, name and score columns at
		// x 35, 70 and 225. zed's 40 ranks first, and amy's two results give one row showing 25,
		// not 10.
		var rows = Host.Controls.Where(c => c.Kind == "Label" && c.Rect.y >= 100 && c.Rect.y < 360 && (c.Rect.x == 35 || c.Rect.x == 70 || c.Rect.x == 225));
		Assert.Equal(new[] { "1", "zed", "40", "2", "amy", "25" }, rows.Select(c => c.Text));
	}

	[Fact]
	public void LeaderboardServerErrorShowsTheErrorBox()
	{
		Game.StartWithProfile();
		// Stopping the server makes the Hall of Fame request fail; finally restarts it so later
		// tests in the collection still reach it.
		_server.Server.Stop();
		try
		{
			Game.Click("Hall of Fame");
			Game.Answered(() => Game.Texts.Contains("Server Error. Please try later"));
			Assert.Contains("Error", Game.Texts);
		}
		finally
		{
			_server.Server.Start();
		}
	}

	[Fact]
	public void SpinningMessageShowsTheQueuedTextThenGoes()
	{
		Game.Match();
		var manager = (SpinningMessageManager)ComponentFinder.Find("Main Camera", "SpinningMessageManager");
		// The queued text must appear the very next frame, and Until then allows up to 200 frames
		// for its object to be gone.
		manager.QueueMessage("SIX!");
		Game.Frames(1);
		GameObject text = GameObject.Find(SpinningMessageManager.SPINNING_TEXT_NAME);
		Assert.Equal("SIX!", ((TextMesh)text.GetComponent(typeof(TextMesh))).text);
		Assert.True(Game.Until(() => GameObject.Find(SpinningMessageManager.SPINNING_TEXT_NAME) == null, 200));
	}

	[Fact]
	public void RunnerRunsBetweenTheWicketsCountingRuns()
	{
		Game.Match();
		RunnerController runner = RunnerController.Runner0;
		runner.BeginRunning();
		// Two runs must be made within 400 frames, leaving the runner below z -80; after
		// EndRunning, ten more frames must not move him.
		Assert.True(Game.Until(() => runner.RunsMade == 2, 400));
		Assert.True(runner.transform.position.z < -80f);

		runner.EndRunning();
		Vector3 stopped = runner.transform.position;
		Game.Frames(10);
		Assert.Equal(stopped, runner.transform.position);
	}

	[Fact]
	public void ProfilerSectionsStartAndEnd()
	{
		// Sections are tracked separately: starting fielding leaves frame unstarted, and ending it
		// clears only its own flag.
		int fielding = Profiler.Instance.Register("fielding");
		int frame = Profiler.Instance.Register("frame");
		Profiler.Instance.Start(fielding);
		Assert.True(Profiler.Instance.HasStarted(fielding));
		Assert.False(Profiler.Instance.HasStarted(frame));
		Profiler.Instance.End(fielding);
		Assert.False(Profiler.Instance.HasStarted(fielding));
	}
}
