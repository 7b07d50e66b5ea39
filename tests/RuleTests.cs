/*
 * Checks the rules the game rests on directly on its classes rather than through menus. The rules
 * covered are scoring, overs and wickets, gesture rules and profiles, shot and delivery
 * calculation, ball paths, box intersection, the fielding simulation, the shipped data files,
 * saved profiles, stats and the create-profile form. Pure rule tests build their objects
 * themselves, while tests that need the match scene call Game.Match. Ball-path and fielding tests
 * first load a small Pitch scene so that lookups by name find the ball and wickets. Drag turns two
 * screen points into GestureData, and Field places all fielders but one far away with a seeded
 * Random so results repeat.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules the game rests on, through the game's own classes.
[Collection("Game")]
public class RuleTests
{
	/// <summary>
	/// Gives UploadedStatsAreTakenByTheServer the request log it searches.
	/// </summary>
	readonly ServerFixture _server;

	public RuleTests(ServerFixture server)
	{
		_server = server;
	}

	// ---- scoring ----

	[Theory]
	[InlineData(true, false, false, false, true, 9f, 1)]	// a wide adds one even when bowled
	[InlineData(false, true, false, false, false, 9f, 4)]	// a four, whatever the running time
	[InlineData(true, false, true, false, false, 9f, 7)]	// a six off a wide
	[InlineData(false, false, false, true, false, 9f, 0)]	// caught on the full: no runs
	[InlineData(false, false, false, false, false, 7f, 2)]	// running: 7 s to the wicket at 60/200 a second
	public void RunsOfABall(bool wide, bool four, bool six, bool caught, bool bowled, float timeToWicket, int runs)
	{
		// Each row sets one ball's flags and the runs BallResult.Runs must give. A wide still
		// scores 1 when bowled, a six off a wide totals 7, and a full catch scores 0. Only the
		// last row, with no flag set, rests on the running time.
		var result = new BallResult { IsWide = wide, IsFour = four, IsSix = six, IsCaughtOnFull = caught, IsBowled = bowled, TimeToWicket = timeToWicket };
		Assert.Equal(runs, result.Runs);
	}

	// ---- overs and game over ----

	[Fact]
	public void SixthBallEndsTheOver()
	{
		// Five balls leave the over open. The sixth returns true, moves OverNumber to 1 and resets
		// BallNumber to 0, and with 2 overs per innings the game goes on.
		var game = new GameInfo { OversPerInnings = 2 };
		for (int ball = 1; ball < 6; ball++)
			Assert.False(game.IncrementBallNumber());
		Assert.True(game.IncrementBallNumber());
		Assert.Equal(1, game.OverNumber);
		Assert.Equal(0, game.BallNumber);
		Assert.False(game.GameOver);
	}

	[Fact]
	public void GameIsOverAfterTheLastOver()
	{
		var game = new GameInfo { OversPerInnings = 2 };
		// With OversPerInnings at 2, the game is over exactly when the second over is counted.
		game.IncrementOverNumber();
		Assert.False(game.GameOver);
		game.IncrementOverNumber();
		Assert.True(game.GameOver);
	}

	[Fact]
	public void TenWicketsAreAllOutAndEachNewBatterStartsOnNought()
	{
		// Nine wickets keep the 12 runs and the game going and leave the batter's score at 0; the
		// tenth wicket ends the game.
		var game = new GameInfo { OversPerInnings = 20 };
		game.IncreaseRuns(12);
		for (int wicket = 1; wicket < 10; wicket++)
			game.IncreaseWickets();
		Assert.False(game.GameOver);
		Assert.Equal(0, game.BatterScore);
		Assert.Equal(12, game.Runs);
		game.IncreaseWickets();
		Assert.True(game.GameOver);
	}

	// ---- gestures: points are screen fractions, y up ----

	static GestureData Drag(float x1, float y1, float x2, float y2, float pathLength = -1f)
	{
		// Two points in screen fractions make the gesture, and the path length defaults to their
		// straight-line distance. For (0.5, 0.2) to (0.5, 0.8) both are 0.6, unless a longer path
		// is passed.
		var points = new ArrayList { new Vector3(x1, y1, 0f), new Vector3(x2, y2, 0f) };
		float distance = Mathf.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
		return new GestureData(points, 0.2f, pathLength < 0f ? distance : pathLength, distance);
	}

	[Theory]
	[InlineData("angle, 90, 20", 0.5f, 0.2f, 0.5f, 0.8f, -1f, true)]
	[InlineData("angle, 90, 20", 0.2f, 0.5f, 0.8f, 0.5f, -1f, false)]
	[InlineData("angle, 323.2, 21.35", 0.2f, 0.8f, 0.6f, 0.5f, -1f, true)]	// across 0 degrees
	[InlineData("directness, 0.7, 1.01", 0.5f, 0.2f, 0.5f, 0.8f, -1f, true)]
	[InlineData("directness, 0.7, 1.01", 0.5f, 0.2f, 0.5f, 0.8f, 1.2f, false)]
	[InlineData("movement, 0.1, 3.0", 0.5f, 0.5f, 0.52f, 0.5f, -1f, false)]
	[InlineData("start, bottom, 0.3", 0.5f, 0.2f, 0.5f, 0.8f, -1f, true)]
	[InlineData("start, left, 0.3", 0.9f, 0.2f, 0.5f, 0.8f, -1f, false)]
	[InlineData("end, top, 0.3", 0.5f, 0.2f, 0.5f, 0.8f, -1f, true)]
	[InlineData("end, middle vertical, 0.2", 0.5f, 0.2f, 0.5f, 0.8f, -1f, false)]
	public void GestureRuleFromTheDataFile(string rule, float x1, float y1, float x2, float y2, float pathLength, bool satisfied)
	{
		// The rule text is split on commas and trimmed, so "angle, 90, 20" becomes the fields
		// angle, 90 and 20. In the directness rows a path of 1.2 for a 0.6 drag makes their ratio
		// 0.5 or 2, outside 0.7 to 1.01 either way round. In the movement row the 0.02 move is
		// under the 0.1 minimum.
		Rule parsed = Rule.CreateRuleFromNode(rule.Split(',').Select(s => s.Trim()).ToArray());
		Assert.Equal(satisfied, parsed.IsSatisfied(Drag(x1, y1, x2, y2, pathLength)));
	}

	[Fact]
	public void GestureProfileQualityIsTheShareOfRulesMet()
	{
		var profile = new GestureProfile(1, "Straight Drive");
		// A profile with no rules matches fully at 1. With an angle rule at 90 that a flat drag
		// fails and a movement rule it meets, the quality is 1 of 2, or 0.5.
		Assert.Equal(1f, profile.CompareGestureData(Drag(0.2f, 0.5f, 0.8f, 0.5f)));
		profile.AddRule(new AngleRule(90f, 20f));
		profile.AddRule(new MovementRule(3f));
		Assert.Equal(0.5f, profile.CompareGestureData(Drag(0.2f, 0.5f, 0.8f, 0.5f)));
	}

	[Fact]
	public void ShippedShotsTellTheCompassDragsApart()
	{
		// Random(1) seeds the manager so loading repeats the same way.
		var shots = new ShotManager("shots", new System.Random(1)).ShotProfiles.Cast<ShotProfile>().ToList();
		// a 100 px drag on the 320 x 480 glass in each of the eight directions
		for (int i = 0; i < 8; i++)
		{
			float angle = i * 45f * Mathf.Deg2Rad;
			// Dividing by 320 and 480 turns a 100 px move into screen fractions: at 0 degrees the
			// drag ends at (0.8125, 0.5), and at 90 degrees at (0.5, about 0.708).
			GestureData drag = Drag(0.5f, 0.5f, 0.5f + 100f * Mathf.Cos(angle) / 320f, 0.5f + 100f * Mathf.Sin(angle) / 480f);
			// Only a quality above 0.99 counts as a match, and each direction must match exactly
			// one shot.
			var matched = shots.Where(s => s.GestureProfile.CompareGestureData(drag) > 0.99f).Select(s => s.Name).ToList();
			Assert.True(matched.Count == 1, i * 45 + " degrees: " + string.Join(", ", matched));
		}
	}

	[Fact]
	public void BestMatchIsTheShotWithTheHighestQuality()
	{
		GameStateController match = Game.Match();
		// A new GestureManager over the match's shot profiles is fed one mouse point per stepped
		// frame.
		var gestures = new GestureManager(match.ShotManager.ShotProfiles);
		// drawn right: the drives listed before the square cut meet two of its three rules
		foreach (float x in new[] { 40f, 120f, 200f })
		{
			Host.SetMouse(x, 400f, true);
			Host.Step();
			gestures.Update();
		}
		Assert.Equal("Square Cut", gestures.GetBestMatch().Name);
	}

	// ---- shots ----

	[Theory]
	[InlineData(0f, 0f, false)]	// at the sweet spot, in time
	[InlineData(0f, 50f, true)]	// too late
	[InlineData(30f, 0f, true)]	// out of reach
	public void ShotConnectsOnlyNearTheSweetSpotInTime(float offX, float offZ, bool miss)
	{
		GameStateController match = Game.Match();
		ShotManager shots = match.ShotManager;
		Vector3 batter = Objects.Batter.transform.position;
		Delivery delivery = StockDelivery(match.DeliveryManager);
		var gesture = new Gesture(1, 0.2f, 0f, 0f, Vector3.zero);
		// The gesture is tied to the delivery's last sample and the ball is set at the batter's
		// sweet spot plus the row's offset, so only the offset differs between rows.
		gesture.DeliveryIndex = delivery.Path.Count - 1;
		gesture.BallPos = batter + gesture.GetSweetSpot() + new Vector3(offX, 0f, offZ);

		ShotFeedback feedback;
		float roll;
		IShot shot = shots.CalculateShot(gesture, delivery, batter, new PlayerStats(), new PlayerStats(), 1f, out feedback, out roll);
		Assert.Equal(miss, shot.IsMiss);
		if (!miss)
			Assert.True(shot.CalculatePath(gesture.BallPos).GetSample(40).Position.z < gesture.BallPos.z - 100f, "a straight drive goes back past the bowler");
	}

	[Fact]
	public void LeftBallIsAMissThatCarriesOn()
	{
		GameStateController match = Game.Match();
		Delivery delivery = StockDelivery(match.DeliveryManager);
		ShotFeedback feedback;
		float roll;
		// A null gesture is a ball left alone: a miss with no feedback, whose path from the
		// delivery's last sample is past z 110 by sample 5.
		IShot shot = match.ShotManager.CalculateShot(null, delivery, Objects.Batter.transform.position, new PlayerStats(), new PlayerStats(), 1f, out feedback, out roll);
		Assert.True(shot.IsMiss);
		Assert.Null(feedback);
		Assert.True(shot.CalculatePath(delivery.Path.GetSample(delivery.Path.Count - 1).Position).GetSample(5).Position.z > 110f);
	}

	// The first pace delivery of the file, pitched on its ideal spot by a bowler who never strays.
	static Delivery StockDelivery(DeliveryManager deliveries)
	{
		DeliveryProfile profile = deliveries.DeliveryProfiles.Cast<DeliveryProfile>().First(p => p.BaseBowlType == BaseBowlType.Pace);
		// The bowler has Precision and PaceBowling of 1, aims at the profile's ideal bounce target
		// at its average speed, and bowls with no spin.
		var bowler = new PlayerStats { Precision = 1f, PaceBowling = 1f };
		var aim = new DeliveryParams { Target = profile.IdealBounceTarget, Speed = profile.AverageSpeed, Spin = 0f };
		return deliveries.CalculateDelivery(new PlayerStats(), bowler, profile, aim);
	}

	// ---- ball flight and the wickets ----

	// Ball and wickets where the match has them, for the classes that find them by name.
	static void Pitch()
	{
		Host.RegisterScene("Pitch", () =>
		{
			new GameObject("Ball");
			new GameObject("BatterWicket").transform.position = new Vector3(0f, 0f, 110f);
			new GameObject("BowlerWicket").transform.position = new Vector3(0f, 0f, -110f);
		});
		// Initialize runs after Start, once the Ball and the wickets at z 110 (batter) and -110
		// (bowler) exist.
		Host.Start("Pitch");
		Objects.Initialize();
	}

	[Theory]
	[InlineData(0f, true)]
	[InlineData(12f, false)]
	public void BallOnTheStumpsHitsTheBatterWicket(float x, bool hits)
	{
		Pitch();
		// The ball starts at z 60, 50 short of the batter wicket, moving along +z. At x 0 it hits
		// the stumps and the path ends short of 110; at x 12 it passes them and the path reaches
		// 110 or more.
		BallPath path = new BallPathCalculator().Calculate(new Vector3(x, 4f, 60f), new Vector3(0f, 0f, 3f), Vector3.zero);
		Assert.Equal(hits, path.HitsBatterWickets);
		Assert.Equal(hits, path.GetSample(path.Count - 1).Position.z < 110f);
	}

	[Fact]
	public void BallDroppedOnThePitchBouncesLowerEachTimeAndComesToRest()
	{
		Pitch();
		BallPath path = new BallPathCalculator().Calculate(new Vector3(0f, 20f, 0f), Vector3.zero, Vector3.zero);
		// A bounce is a sample moving upward right after one that was not, and two bounces are
		// needed to find the first peak between them.
		var bounces = Enumerable.Range(1, path.Count - 1).Where(i => path.GetSample(i).Velocity.y > 0f && path.GetSample(i - 1).Velocity.y <= 0f).ToList();
		Assert.True(bounces.Count >= 2);
		Assert.True(path.GetSample(bounces[0]).HitGround);
		float firstPeak = Enumerable.Range(bounces[0], bounces[1] - bounces[0]).Max(i => path.GetSample(i).Position.y);
		// The upper bound, 20 × 0.42² + 0.5 ≈ 4.03, is the height a 20-unit drop would regain
		// keeping 0.42 of its speed, plus 0.5. The lower bound of 1 shows the ball really rose.
		Assert.InRange(firstPeak, 1f, 20f * 0.42f * 0.42f + 0.5f);
		BallPathSample last = path.GetSample(path.Count - 1);
		// At rest the ball's centre sits exactly BALL_RADIUS above the ground, with speed under
		// 0.01.
		Assert.Equal(BallPathCalculator.BALL_RADIUS, last.Position.y);
		Assert.True(last.Velocity.magnitude < 0.01f);
	}

	[Theory]
	[InlineData(-5f, 0.5f, 5f, 0.5f, true, -1f)]	// through the box: enters at its side
	[InlineData(-5f, 3f, 5f, 3f, false, 0f)]		// above it, level
	[InlineData(-5f, 0.5f, -2f, 0.5f, false, 0f)]	// stops short of it
	[InlineData(0f, 0.5f, 5f, 0.5f, true, 0f)]		// starts inside: hit where it starts
	public void SegmentAgainstABox(float x1, float y1, float x2, float y2, bool hits, float hitX)
	{
		Vector3 hit = Vector3.zero;
		// The box spans -1 to 1 in x and z and 0 to 1 in y, so a segment at y 0.5 from x -5 first
		// meets it at x -1.
		Assert.Equal(hits, Intersection.RayVsAABB(new Vector3(x1, y1, 0f), new Vector3(x2, y2, 0f), new Vector3(-1f, 0f, -1f), new Vector3(1f, 1f, 1f), ref hit));
		if (hits)
			Assert.Equal(new Vector3(hitX, y1, 0f), hit);
	}

	// ---- fielding: ten fielders and the bowler (index 10), the keeper index 0 ----

	static FieldingSimulator Field(Vector3 start, Vector3 velocity, int fielder = -1, Vector3 at = default(Vector3))
	{
		// Every fielder but the chosen one starts at z 650, far from the ball. Random(3) seeds the
		// simulation, and Pitch is loaded first as in the ball-path tests.
		Pitch();
		var fielders = new ArrayList();
		for (int i = 0; i < 11; i++)
			fielders.Add(new FielderStats { StartPosition = i == fielder ? at : new Vector3(0f, 0f, 650f) });
		var simulator = new FieldingSimulator();
		simulator.ProcessSimulation(new BallPathCalculator().Calculate(start, velocity, Vector3.zero), fielders, new System.Random(3), 0f, 1f, 1f);
		return simulator;
	}

	[Theory]
	[InlineData(4.95f, true)]	// lofted: over the rope on the full
	[InlineData(1.56f, false)]	// flatter: bounces first
	public void BallPastTheBoundaryIsASixOnTheFullElseAFour(float up, bool six)
	{
		// The launch speed is 9 in both rows, since up² + (81 − up²) = 81. With up at 4.95 the
		// ball leaves at about 7.52 along -z and carries over the rope; with 1.56 it leaves at
		// about 8.86 and lands first.
		FieldingSimulator fielding = Field(new Vector3(0f, 10f, 100f), new Vector3(0f, up, -Mathf.Sqrt(81f - up * up)));
		Assert.True(fielding.IsComplete);
		Assert.Equal(six, fielding.BallResult.IsSix);
		Assert.Equal(!six, fielding.BallResult.IsFour);
		Assert.Equal(six ? 6 : 4, fielding.BallResult.Runs);
	}

	[Fact]
	public void BallStraightToAFielderOnTheFullIsCaught()
	{
		// Fielder 5 at z -300 is placed in line with a ball hit along -z from z 100.
		FieldingSimulator fielding = Field(new Vector3(0f, 10f, 100f), new Vector3(0f, 1.1f, -6f), 5, new Vector3(0f, 0f, -300f));
		Assert.True(fielding.IsComplete);
		Assert.True(fielding.BallResult.IsCaughtOnFull);
		Assert.Equal(0, fielding.BallResult.Runs);
		Assert.Contains(fielding.FielderActions[5].Cast<object>(), a => a is FielderCatch);
	}

	[Fact]
	public void BallFieldedInTheDeepIsThrownBackToTheWicket()
	{
		var deep = new Vector3(0f, 0f, -420f);
		FieldingSimulator fielding = Field(new Vector3(0f, 10f, 100f), new Vector3(0f, 1f, -6f), 5, deep);
		// At z -420 the fielder meets the ball in the deep, so the first part ends on the throw's
		// wind-up with no result yet; its EndTime is kept to compare with the final time.
		Assert.False(fielding.IsComplete);
		Assert.Contains(fielding.FielderActions[5].Cast<object>(), a => a is FielderThrowWindUp);
		float thrown = fielding.EndTime;

		// ProcessNextPart takes the fielders' current positions in the same eleven-slot layout,
		// and up to five parts are allowed for the throw to finish.
		var positions = Enumerable.Repeat(new Vector3(0f, 0f, 650f), 11).ToArray();
		positions[5] = deep;
		for (int part = 0; part < 5 && !fielding.IsComplete; part++)
			fielding.ProcessNextPart(positions);
		Assert.True(fielding.IsComplete);
		Assert.False(fielding.BallResult.IsFour || fielding.BallResult.IsSix || fielding.BallResult.IsCaughtOnFull);
		Assert.True(fielding.BallResult.TimeToWicket > thrown);
	}

	// ---- data files ----

	[Fact]
	public void ShippedFieldSetupsPutTheKeeperBehindTheBatterAndTenFieldersInside()
	{
		// Both bowl types need a setup. Each setup has 10 positions, the first being the keeper
		// beyond the batter wicket's z of 110, and none may lie past the boundary.
		var setups = new FieldSetupManager("fieldSetups").FieldSetups.Cast<FieldSetup>().ToList();
		Assert.Contains(setups, s => s.BowlType == BaseBowlType.Pace);
		Assert.Contains(setups, s => s.BowlType == BaseBowlType.Spin);
		foreach (FieldSetup setup in setups)
		{
			Assert.Equal(10, setup.Positions.Count);
			Assert.True(((Vector3)setup.Positions[0]).z > 110f, setup.Name + ": keeper");
			Assert.All(setup.Positions.Cast<Vector3>(), p => Assert.False(FieldingSimulator.PastBoundary(p), setup.Name));
		}
	}

	[Fact]
	public void ShippedDeliveriesHavePaceAndSpin()
	{
		// Each random pick must return a profile of the bowl type asked for.
		var deliveries = new DeliveryManager("deliveries", new System.Random(1));
		Assert.Equal(BaseBowlType.Pace, deliveries.GetRandomPaceProfile().BaseBowlType);
		Assert.Equal(BaseBowlType.Spin, deliveries.GetRandomSpinProfile().BaseBowlType);
	}

	[Fact]
	public void DataFileNodesValuesAndLists()
	{
		string file = Path.Combine(AppContext.BaseDirectory, "Resources", "tests_sample.txt");
		// Writes a sample into Resources and reads it back. The # line and "not a value" do not
		// stop the read, and several blank lines in a row yield no empty node. A single blank line
		// ends a node, so id 9 comes back as its own node without a [shot] header.
		File.WriteAllText(file, "# comment\n[shot]\nid = 7\nname = Late Cut\nsweet_spot = -0.8, 0.5, 0.0\nmax_deviation = 0.8,0.3\n"
			+ "early_timing = -2.5\nrule = angle, 323.2, 21.35\nrule = movement, 0.1, 3.0\nnot a value\n\n\n[shot]\nid = 8\n\nid = 9");
		var helper = new DataFileHelper("tests_sample");

		DataNode first = helper.GetNextNode();
		Assert.Equal(7, first.GetInt("id"));
		Assert.Equal("Late Cut", first.GetString("name"));
		Assert.Equal(new Vector3(-0.8f, 0.5f, 0f), first.GetVector3("sweet_spot"));
		Assert.Equal(new Vector2(0.8f, 0.3f), first.GetVector2("max_deviation"));
		Assert.Equal(-2.5f, first.GetFloat("early_timing"));
		// Repeated rule keys come back in file order, each split into trimmed fields.
		Assert.Equal(new[] { new[] { "angle", "323.2", "21.35" }, new[] { "movement", "0.1", "3.0" } }, first.GetComplexTypes("rule").Cast<string[]>());
		// A key the node lacks gives null.
		Assert.Null(first.GetString("animation"));
		Assert.Equal(8, helper.GetNextNode().GetInt("id"));
		Assert.Equal(9, helper.GetNextNode().GetInt("id"));
		Assert.Null(helper.GetNextNode());
		File.Delete(file);
	}

	// ---- profiles ----

	[Fact]
	public void SavedProfilesComeBackWithTheCurrentOne()
	{
		Game.Fresh();
		// Both profiles and the current choice must survive Save and Forget. Names return in the
		// order added, and a profile made by name is not anonymous.
		ProfileManager.Instance.AddProfile("ann").Id = 3;
		ProfileManager.Instance.AddProfile("bob").Id = 4;
		ProfileManager.Instance.ChangeProfile("ann");
		ProfileManager.Instance.Save();

		Game.Forget();
		Assert.Equal(new[] { "ann", "bob" }, ProfileManager.Instance.GetProfileNames());
		Assert.Equal("ann", ProfileManager.Instance.Current.Name);
		Assert.Equal(3, ProfileManager.Instance.Current.Id);
		Assert.False(ProfileManager.Instance.Current.IsAnon);
	}

	// ---- stats ----

	[Fact]
	public void StatsAddUpAndKeepTheBestScore()
	{
		Game.Fresh();
		StatsLogger stats = StatsLogger.Instance;
		// Runs for key 4 add up to 2 while key 1 keeps its own count. InningsScore keeps 20 over
		// the later 12 for key 3 but records 12 for key 6. Game.Stats lists type:key:value in
		// first-logged order.
		stats.IncrementStat(StatsType.Runs, 4, 1);
		stats.IncrementStat(StatsType.Runs, 4, 1);
		stats.IncrementStat(StatsType.Runs, 1, 1);
		stats.RegisterStatIfGreater(StatsType.InningsScore, 3, 20);
		stats.RegisterStatIfGreater(StatsType.InningsScore, 3, 12);
		stats.RegisterStatIfGreater(StatsType.InningsScore, 6, 12);
		Assert.Equal(new[] { "Runs:4:2", "Runs:1:1", "InningsScore:3:20", "InningsScore:6:12" }, Game.Stats);
	}

	[Fact]
	public void UploadedStatsAreTakenByTheServer()
	{
		Game.StartWithProfile();
		StatsLogger.Instance.IncrementStat(StatsType.Runs, 4, 1);
		StatsLogger.Instance.IncrementStat(StatsType.Out, (int)OutType.Caught, 1);
		int seen = _server.Requests.Length;
		// Once the server takes the upload, the local list of stats must be empty.
		StatsLogger.Instance.Upload(42, 3);
		Game.Answered(() => _server.Requests.Substring(seen).Contains("POST iphone/StatsLogger.asmx/LogStats -> OK"));
		Assert.Empty(Game.Stats);
	}

	// ---- create profile checks ----

	[Theory]
	[InlineData("pw", "pq", "dee@club.org", "Passwords do not match")]
	[InlineData("pw", "pw", "", "Please enter an email address")]
	[InlineData("pw", "pw", "dee@cluborg", "Email address appears to be formatted incorrectly")]
	public void CreateProfileChecksShowAnError(string password, string confirm, string email, string error)
	{
		// Each row trips one form check: mismatched passwords, a blank email, or an email whose
		// domain has no dot.
		Game.CreateProfile("dee", password, confirm, email);
		Assert.Contains("Error", Game.Texts);
		Assert.Contains(error, Game.Texts);
		// The field texts are noted so the test can show that dismissing the error box leaves them
		// as typed.
		var fields = Host.Controls.Where(c => c.Kind.EndsWith("Field")).Select(c => c.Text).ToList();
		Game.Click("OK");	// answers as the finger lifts: the keyboard it shows types nothing
		Assert.DoesNotContain("Error", Game.Texts);
		Assert.Equal(fields, Host.Controls.Where(c => c.Kind.EndsWith("Field")).Select(c => c.Text));
		Assert.Null(ProfileManager.Instance.Current);
	}

	[Fact]
	public void CreateProfileWithATakenNameShowsTheServersError()
	{
		// Registers dan on the server first, so the form's request is refused and the server's own
		// message is shown.
		Game.Post("Accounts.asmx/CreateNamed", "username", "dan", "password", "x", "emailAddress", "dan@club.org", "deviceId", "t");
		Game.CreateProfile("dan", "pw", "pw", "dan@club.org");
		Game.Answered(() => Game.Texts.Contains("Error"));
		Assert.Contains("Error: that profile name is already taken", Game.Texts);
		Assert.Null(ProfileManager.Instance.Current);
	}
}
