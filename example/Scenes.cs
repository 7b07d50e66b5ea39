using System;
using UnityEngine;

// Unity's part: each scene's objects, built in code as Unity would load them from the scene file.
// Names, children, components and public fields are what the game's code looks up and what a scene
// sets; nothing else. Art and sound are blank placeholders named after the field they fill.
// Units are decimetres (Physics.UnitsPerMeter = 10).
public static class Scenes
{
	public static void RegisterAll()
	{
		Host.RegisterScene("Startup", Startup);
		Host.RegisterScene("MainMenu", MainMenu);
		Host.RegisterScene("Instructions", () => Instructions(false));
		Host.RegisterScene("InstructionsBeforeMatch", () => Instructions(true));
		Host.RegisterScene("PregameInstructions", PregameInstructions);
		Host.RegisterScene("Leaderboard", Leaderboard);
		Host.RegisterScene("Loading", Loading);
		Host.RegisterScene("OnField", OnField);
	}

	// GameManager keeps itself (DontDestroyOnLoad), starts the menu music and loads MainMenu; a child holds
	// the button-press sound it hands to SFGUI.
	static void Startup()
	{
		var manager = Make("GameManager", typeof(AudioSource), typeof(GameManager));
		Get<AudioSource>(manager).clip = Clip("MenuMusic");
		var buttonPress = Get<AudioSource>(Child(manager, "ButtonPress", typeof(AudioSource)));
		buttonPress.clip = Clip("ButtonPress");
		Get<GameManager>(manager).ButtonPressAudioSource = buttonPress;
	}

	static void MainMenu()
	{
		Make("Main Camera", typeof(Camera), typeof(MenuCameraController));
		Make("Ground");
		Get<GUITexture>(Make("Logo", typeof(GUITexture))).texture = Tex("Logo");

		// Create profile: the email field ends at y 235; 4 rows of 35 px keys run from Top + 5 to Top + 142 (< 450).
		var keyboard = Get<Keyboard>(Make("Keyboard", typeof(Keyboard)));
		keyboard.Skin = SharedSkin;
		keyboard.Top = 290;

		WebManager();

		// The six menus, all disabled: GameManager enables the one to show.
		var menus = Make("Menus", typeof(FirstRunGUI), typeof(MainMenuGUI), typeof(CreateProfileGUI),
			typeof(GameOptionsMenuGUI), typeof(PlayMatchMenuGUI), typeof(CreditsGUI));
		Menu<FirstRunGUI>(menus).Skin = SharedSkin;
		Menu<MainMenuGUI>(menus).Skin = SharedSkin;
		Menu<CreateProfileGUI>(menus).Skin = SharedSkin;
		Menu<GameOptionsMenuGUI>(menus).Skin = SharedSkin;
		Menu<PlayMatchMenuGUI>(menus).Skin = SharedSkin;
		Menu<CreditsGUI>(menus).Skin = SharedSkin;
	}

	static void Instructions(bool progressToGame)
	{
		var help = Get<InstructionsGUI>(Make("Instructions", typeof(InstructionsGUI)));
		help.skin = SharedSkin;
		help._helpPage1 = Tex("_helpPage1");
		help._helpPage2 = Tex("_helpPage2");
		help.ProgressToGame = progressToGame;
	}

	static void PregameInstructions()
	{
		var go = Make("PregameInstructions", typeof(GUITexture), typeof(PregameInstructionsGUI));
		Get<GUITexture>(go).texture = Tex("PregameInstructions");
		Get<PregameInstructionsGUI>(go).skin = SharedSkin;
	}

	static void Leaderboard()
	{
		Get<LeaderboardGUI>(Make("Leaderboard", typeof(LeaderboardGUI))).leaderboardSkin = SharedSkin;
		Get<GUITexture>(Make("Backdrop", typeof(GUITexture))).texture = Tex("Backdrop");
		WebManager();
	}

	static void Loading()
	{
		var loader = Get<LoadLevel>(Make("LoadLevel", typeof(LoadLevel)));
		loader.Backdrop = Tex("Backdrop");
		loader.Skin = SharedSkin;
	}

	// The match. Wickets on the ground at z = +110 (batter's) and -110 (bowler's), as FieldingSimulator's
	// WICKET_POSITION; the bowler starts his run-up at z = -280, x = 10 (BowlerController.Reset); the batter
	// takes guard in front of his wicket (the shots' sweet spots are measured from him).
	static readonly Vector3 BatterPosition = new Vector3(0f, 0f, 98f);

	static void OnField()
	{
		var skin = SharedSkin;

		// The cameras: CameraController places the Main Camera itself; the spinning messages fly at it.
		var mainCamera = Make("Main Camera", typeof(Camera), typeof(CameraController), typeof(SpinningMessageManager));
		Get<SpinningMessageManager>(mainCamera)._template = SpinningTextTemplate();
		OtherCamera("BowlerCamera", new Vector3(0f, 25f, -140f));
		OtherCamera("ShoulderCamera", new Vector3(8f, 18f, 125f));
		OtherCamera("FreeCamera", new Vector3(0f, 50f, 200f), typeof(FreeCameraController));

		// The match's state machine (its Awake runs Objects.Initialize, once the whole scene exists).
		var gameState = Get<GameStateController>(Make("GameState", typeof(GameStateController)));
		gameState.Skin = skin;
		gameState.currentCamera = Get<Camera>(mainCamera);

		var clips = Get<AudioClips>(Make("AudioClips", typeof(AudioSource), typeof(AudioClips)));
		clips.BatBallHit = Clip("BatBallHit");
		clips.CrowdUnhappy = Clip("CrowdUnhappy");
		clips.CrowdCheer = Clip("CrowdCheer");
		Get<AudioSource>(Make("AmbientCrowd", typeof(AudioSource))).clip = Clip("AmbientCrowd");

		Make("Environment");
		Make("HitBallEmitter");

		// The pitch.
		At(Make("BatterWicket", typeof(Animation)), new Vector3(0f, 0f, 110f));
		At(Make("BowlerWicket", typeof(Animation)), new Vector3(0f, 0f, -110f));
		At(Make("BounceMarker", typeof(MeshRenderer)), new Vector3(0f, 0.1f, 0f));
		At(Make("Ball", typeof(MeshRenderer)), new Vector3(11f, 21f, -90f));

		// Ball paths: TubeRenderer / SFLineRenderer add their own MeshFilter and MeshRenderer.
		var ballPath = Make("BallPath", typeof(TubeRenderer), typeof(BallPathController));
		Get<TubeRenderer>(ballPath).Material = Mat("BallPath");
		Get<TubeRenderer>(Make("EmptyBallPath", typeof(TubeRenderer))).Material = Mat("EmptyBallPath");
		Get<SFLineRenderer>(Make("BallPathShadow", typeof(SFLineRenderer))).Material = Mat("BallPathShadow");

		// The batter (also runner 0) and where he takes guard.
		var batter = At(Make("Batter", typeof(BatterController), typeof(RunnerController)), BatterPosition);
		Get<BatterController>(batter).materials = UniformMaterials("Batter");
		Model(batter, "Batter model");
		At(Make("BatterStartMarker"), BatterPosition);

		// The bowler is a fielder (the eleventh) too.
		var bowler = At(Make("Bowler", typeof(FielderController), typeof(BowlerController)), new Vector3(10f, 0f, -280f));
		FielderModels(bowler);

		var fielders = Get<FielderManager>(Make("FielderManager", typeof(FielderManager)));
		fielders._fielderTemplate = FielderTemplate();
		fielders._goodMaterials = UniformMaterials("Fielder");
		fielders._lodMaterials = UniformMaterials("FielderLowPoly");

		// On-screen parts of the match.
		Get<FeedbackController>(Make("Feedback", typeof(FeedbackController))).Skin = skin;
		var trail = Make("GestureTrail", typeof(GestureTrail), typeof(SFLineRenderer));
		Get<SFLineRenderer>(trail).Material = Mat("GestureTrail");
		Get<GestureTrail>(trail)._lineRenderer = Get<SFLineRenderer>(trail);
		Sprite(trail, "TailSprite");
		Sprite(trail, "HeadSprite");

		var ui = Get<NotificationUI>(Make("NotificationUI", typeof(NotificationUI)));
		ui.Runs1 = Tex("Runs1"); ui.Runs2 = Tex("Runs2"); ui.Runs3 = Tex("Runs3"); ui.Runs4 = Tex("Runs4");
		ui.Runs5 = Tex("Runs5"); ui.Runs6 = Tex("Runs6"); ui.Runs7 = Tex("Runs7");
		ui.Bowled = Tex("Bowled"); ui.Caught = Tex("Caught"); ui.Four = Tex("Four"); ui.Six = Tex("Six");
		ui.Runs = Tex("Runs"); ui.Century = Tex("Century");
		ui.Background = Tex("Background"); ui.Default = Tex("Default");

		// Stats uploads.
		WebManager();
	}

	// ---- parts used by several scenes ----

	// The web request template (a prefab in Unity: here an object of the scene); WebManager instantiates it.
	public const string WebRequestName = "WebRequest";

	static void WebManager()
	{
		var template = Make(WebRequestName, typeof(WebRequest));
		Get<WebManager>(Make("WebManager", typeof(WebManager)))._webRequestTemplate = template;
	}

	// A camera the player can switch to (input axes BowlerCamera, ShoulderCamera, FreeCamera), looking at
	// the batter; only the Main Camera starts enabled.
	static GameObject OtherCamera(string name, Vector3 position, params Type[] more)
	{
		var go = At(Make(name, typeof(Camera)), position);
		foreach (var type in more)
			go.AddComponent(type);
		go.transform.LookAt(BatterPosition);
		Get<Camera>(go).enabled = false;
		return go;
	}

	// A fielder: the animated model (with the right hand among its bones) and the low-poly stand-in.
	// A prefab in Unity; here an object of the scene, kept below the ground out of play (FielderManager
	// places each copy it makes).
	static GameObject FielderTemplate()
	{
		var fielder = At(Make("Fielder", typeof(FielderController)), new Vector3(0f, -100f, 0f));
		FielderModels(fielder);
		return fielder;
	}

	static void FielderModels(GameObject fielder)
	{
		var model = Model(fielder, "Fielder model");
		var hips = Child(model, "Bip01");
		At(Child(hips, "Bip01 R Hand"), fielder.transform.position + new Vector3(-3f, 14f, 2f));
		Child(fielder, "Low Poly Idle", typeof(MeshRenderer));
	}

	static GameObject Model(GameObject parent, string name)
	{
		var model = Child(parent, name, typeof(Animation));
		Child(model, "Mesh", typeof(MeshRenderer));
		return model;
	}

	static void Sprite(GameObject parent, string name)
	{
		var sprite = Child(parent, name, typeof(SpriteRenderer), typeof(MeshFilter), typeof(MeshRenderer));
		Get<SpriteRenderer>(sprite).Material = Mat(name);
	}

	// Text that flies in at the camera, spinning (a prefab SpinningMessageManager instantiates).
	static GameObject SpinningTextTemplate()
	{
		var text = Make("SpinningText", typeof(TextMesh), typeof(MeshRenderer), typeof(SpinningMessage));
		var message = Get<SpinningMessage>(text);
		message.startDistance = 100f;
		message.endDistance = 10f;
		message.speed = 60f;
		return text;
	}

	static Material[] UniformMaterials(string prefix)
	{
		var names = Enum.GetNames(typeof(UniformColor));
		var materials = new Material[names.Length];
		for (int i = 0; i < names.Length; i++)
			materials[i] = Mat(prefix + names[i]);
		return materials;
	}

	// ---- the skin, one for every screen: the styles the code asks for by name, and by index
	// (customStyles[0] score, [1] overs, [6] section headings) ----

	static readonly string[] MenuStyles = {
		"scorelabel", "overslabel", "titlebar", "bottommenubar", "menubar", "centredlabel12",
		"sectionlabel", "greybutton12", "greybutton16", "buttonclear16", "headinglabel12",
		"credittitle", "creditline", "uparrow", "downarrow", "greentoggle", "bluetoggle", "redtoggle",
		"yellowtoggle", "keyboardButton24", "leaderboardlabel", "leaderboardrowlabel",
		"viewfieldbutton", "statsbox", "label12", "label24",
		"volume0", "volume1", "volume2", "volume3", "volume4", "volume5", "volume6", "volume7", "volume8",
	};

	static GUISkin _skin;
	static GUISkin SharedSkin { get { return _skin ?? (_skin = Skin("Skin")); } }

	static GUISkin Skin(string name)
	{
		var skin = new GUISkin();
		skin.name = name;
		var styles = new GUIStyle[MenuStyles.Length];
		for (int i = 0; i < styles.Length; i++)
		{
			styles[i] = new GUIStyle();
			styles[i].name = MenuStyles[i];
		}
		skin.customStyles = styles;
		return skin;
	}

	// ---- helpers ----

	static GameObject Make(string name, params Type[] components)
	{
		var go = new GameObject(name);
		foreach (var type in components)
			go.AddComponent(type);
		return go;
	}

	static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		var go = Make(name, components);
		go.transform.parent = parent.transform;
		go.transform.position = parent.transform.position;
		return go;
	}

	static GameObject At(GameObject go, Vector3 position)
	{
		go.transform.position = position;
		return go;
	}

	static T Get<T>(GameObject go) where T : Component
	{
		return (T)go.GetComponent(typeof(T));
	}

	static T Menu<T>(GameObject menus) where T : Behaviour
	{
		var menu = Get<T>(menus);
		menu.enabled = false;
		return menu;
	}

	static Texture Tex(string name) { var t = new Texture(); t.name = name; return t; }
	static AudioClip Clip(string name) { var c = new AudioClip(); c.name = name; return c; }
	static Material Mat(string name) { var m = new Material(); m.name = name; return m; }
}
