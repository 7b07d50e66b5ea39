/*
 * Runs the match as a singleton: it holds the current GameState, the GameInfo score data and the
 * shot, delivery and fielding objects, and forwards Update, FixedUpdate and OnGUI to the state.
 * Start sends a newgame request to the VirtualServer, which is polled every fixed step.
 * NewGameCallback seeds the shared random generator, builds the managers, enters PreDeliveryState
 * and starts the first over. RequestDelivery and RequestShot follow the same request-and-callback
 * pattern, and RequestShot also runs the fielding simulation. The controller also switches cameras
 * on input and draws the score and overs.
 */
using System;
using System.Collections;
using UnityEngine;

public class GameStateController : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake; other scripts read it through Instance, and it is null until Awake has run.
	/// </summary>
	private static GameStateController _instance;
	/// <summary>
	/// Normally replaced through State, which stops the old state first; NewGameCallback assigns
	/// the field directly, so no Stop is called there.
	/// </summary>
	private GameState _state;
	
	private GameInfo _gameInfo;
	
	private BallPathCalculator _bpc;
	/// <summary>
	/// The shot computed locally in RequestShot; Shot lives in GameInfo and is filled from the
	/// server response in ShotCallback.
	/// </summary>
	private IShot _clientShot;
	private ShotFeedback _shotFeedback;
	private Gesture _gesture;
	private string _deliveryInfoText;
	/// <summary>
	/// First element of the delivery response; the second becomes Delivery.
	/// </summary>
	private Delivery _perceivedDelivery;
	private ShotManager _shotManager;
	private DeliveryManager _deliveryManager;
	private FieldSetupManager _fieldSetupManager;
	private VirtualServer _virtualServer;
	private RequestTracker _shotRequestTracker;
	private RequestTracker _newGameRequestTracker;
	private RequestTracker _deliveryRequestTracker;
	
	private bool _autoPositioning;
	private DeliveryParams _deliveryParams;
	
	//fielding variables
	private FieldingSimulator _fieldingSimulator;
	/// <summary>
	/// Null until NewGameCallback seeds it, so StartNewOver and RequestShot's simulation depend on
	/// the newgame response having arrived.
	/// </summary>
	private System.Random _randomGen;
	private BallResult _ballResult;
	/// <summary>
	/// Ball position captured in RequestShot, so the server's shot in ShotCallback computes its
	/// path from the same point as the client shot.
	/// </summary>
	private Vector3 _startingPosition;
	
	
	public Camera currentCamera;
	public GUISkin Skin;
	
	private GameManager _gameManager;
	private PlayerProfile _currentProfile;
	
	private bool _showConsole;
	//profiler
	private int _fpsCounter;
	private int _averageFps;
	private float _fpsTimer;
	private float _simTime;
	/// <summary>
	/// Set in Update to the time between consecutive frames.
	/// </summary>
	private float _lastFrameTimestamp;
	private float _lastFrameTime;
	
	/// <summary>
	/// Filled by UpdateScoreAndOvers. OnGUI passes these to string.Format, but they hold no
	/// placeholders, so the text only changes when UpdateScoreAndOvers runs again.
	/// </summary>
	private string _scoreLabel;
	private string _oversLabel;
	private Rect _scoreRect;
	private Rect _oversRect;
	
	private int _profilerUpdate;
	private int _profilerFixedUpdate;
	private int _profilerWholeFrame;
	private int _profilerFieldingSim;
	private bool _isWide;
	
	public static GameStateController Instance 
	{
		get 
		{
			return _instance;
		}
	}
	
	public GameState State
	{
		get {
			return _state;}
		set {
			// Stop runs on the outgoing state before the new one is stored; assigning null just
			// stops the current state.
			if (_state != null)
			{
				_state.Stop();
				_state = null;
			}
			_state = value;}
	}
	
	public GameInfo GameInfo
	{
		get 
		{
			return _gameInfo;
		}
	}
	
	/// <summary>
	/// These score properties read from _gameInfo, which Awake creates.
	/// </summary>
	public int OverNumber
	{
		get { return _gameInfo.OverNumber; }
	}
	
	public int BallNumber
	{
		get { return _gameInfo.BallNumber; }
	}
	
	public int OversPerInnings
	{
		get { return _gameInfo.OversPerInnings; }
	}
	
	public int Wickets
	{
		get { return _gameInfo.Wickets; }
	}
	
	public int Runs
	{
		get { return _gameInfo.Runs; }
	}
	
	public FieldSetup FieldSetup
	{
		get 
		{
			return _gameInfo.FieldSetup; 
		}
		set 
		{
			_gameInfo.FieldSetup = value; 
		}
	}
	
	public BallPathCalculator Bpc
	{
		get {return _bpc;}
	}
	
	public IShot Shot
	{
		get { return _gameInfo.Shot;}
		set { _gameInfo.Shot = value;}
	}
	
	public IShot ClientShot
	{
		get { return _clientShot;}
		set { _clientShot = value;}
	}
	
	public ShotFeedback ShotFeedback
	{
		get {return _shotFeedback;}
		set {_shotFeedback = value;}
	}
	
	public Gesture Gesture
	{
		get {return _gesture;}
		set {_gesture = value;}
	}
	
	public string DeliveryInfoText
	{
		get {return _deliveryInfoText;}
		set {_deliveryInfoText = value;}
	}
	
	public Delivery Delivery
	{
		get {return _gameInfo.Delivery;}
		set {_gameInfo.Delivery = value;}
	}

	public Delivery PerceivedDelivery
	{
		get {return _perceivedDelivery;}
	}
	
	public ShotManager ShotManager
	{
		get {return _shotManager;}
	}
	
	public DeliveryManager DeliveryManager
	{
		get {return _deliveryManager;}
	}
	
	public FieldSetupManager FieldSetupManager
	{
		get { return _fieldSetupManager; }
	}
	
	public VirtualServer VirtualServer
	{
		get {return _virtualServer;}
	}
	
	public RequestTracker ShotRequestTracker
	{
		get {return _shotRequestTracker;}
	}
	
	public RequestTracker NewGameRequestTracker
	{
		get {return _newGameRequestTracker;}
	}
	
	public RequestTracker DeliveryRequestTracker
	{
		get {return _deliveryRequestTracker;}
	}
	
	public PlayerStats BatterStats
	{
		get {return _gameInfo.BatterStats;}
	}
	
	public PlayerStats BowlerStats
	{
		get {return _gameInfo.BowlerStats;}
	}
		
	public bool AutoPositioning
	{
		get {return _autoPositioning;}
		set {_autoPositioning = value;}
	}
	
	public DeliveryParams DeliveryParams
	{
		get {return _deliveryParams;}
		set {_deliveryParams = value;}
	}
	
	public FieldingSimulator FieldingSimulator
	{
		get {return _fieldingSimulator;}
	}
	
	public System.Random RandomGen
	{
		get { return _randomGen; }
	}
	
	public BallResult BallResult
	{
		get {return _ballResult;}
	}
	
	public bool IsWide
	{
		get { return _isWide; }
		set { _isWide = value; }
	}
	
	
	private void Awake()
	{
		// Instance and Objects are set up before anything else here uses them.
		_instance = this;
		Objects.Initialize();
		useGUILayout = false;
		
		_showConsole = true;
		//stop ambient lighting overpowering spotlight
		Color newAmbientLight = new Color(1.0f, 1.0f, 1.0f);
		RenderSettings.ambientLight = newAmbientLight;
		
		// Only the shot tracker exists from the start; the newgame and delivery trackers stay null
		// until their requests are sent.
		_shotRequestTracker = new RequestTracker(RequestStatus.NONE);
		_fieldingSimulator = new FieldingSimulator();
		
		_virtualServer = new VirtualServer();
		
		_gameInfo = new GameInfo();
		
		_currentProfile = ProfileManager.Instance.Current;
		
		// The score label sits at the top left, with the overs label 25 pixels below it.
		_scoreRect = new Rect(10, 5, 160, 25);
		_oversRect = new Rect(10, 30, 160, 25);
	}
	
	public bool ShowGestureTrail
	{
		set 
		{
			// The trail is looked up on every assignment rather than cached.
			GestureTrail gestureTrail = ComponentFinder.Find("GestureTrail", "GestureTrail") as GestureTrail;
			gestureTrail.Enabled = value;
		}
	}
	
	public void DisplayNotification(Notification notification)
	{
		//find and update the UI
		NotificationUI ui = ComponentFinder.Find("NotificationUI", "NotificationUI") as NotificationUI;
		ui.Display(notification);
	}
	
	// Init/Startup
	private void Start()
	{
		// Without a GameManager the Startup scene is loaded and the rest of setup is skipped.
		if(GameManager.Instance == null)
		{
			Application.LoadLevel("Startup");
			return;
		}
		GameManager.Instance.audio.Stop();
		//set up the Virtual Server
		_gameManager = ComponentFinder.Find("GameManager", "GameManager") as GameManager;
		
		ArrayList message = new ArrayList();
		// The newgame message carries only the overs count; the reply goes to NewGameCallback.
		message.Add(_gameManager.NumberOfOvers);
		
		_newGameRequestTracker = _virtualServer.RequestAction("newgame", message, new ServerResponseHandler(NewGameCallback));
		
		//find and store the main camera
		currentCamera = ComponentFinder.Find("Main Camera", "Camera") as Camera;
		
		//display the initial scoreboard
		UpdateScoreAndOvers();
		
		DisplayNotification(Notification.Default);
		
		//initial profiler stuff
		_lastFrameTimestamp = Time.time;
	}
	
	private void Update()
	{
		if(_state != null)
		{
			_state.Update();
		}
		// Frame time is measured after the state's update, from one Update call to the next.
		_lastFrameTime = Time.time - _lastFrameTimestamp;
		_lastFrameTimestamp = Time.time;
	}
	
	private void FixedUpdate()
	{
		// The server is polled on every fixed step before the state's FixedUpdate runs.
		_virtualServer.Listen();
		
		if(_state != null)
		{
			_state.FixedUpdate();
		}
		//use this input as a flag to switch camera
		if(Input.GetAxis("BatterCamera") != 0)
		{
			Camera newCurrentCamera = ComponentFinder.Find("Main Camera", "Camera") as Camera;
				newCurrentCamera.enabled = true;
				currentCamera = newCurrentCamera;
				(ComponentFinder.Find("BowlerCamera", "Camera") as Camera).enabled = false;
				(ComponentFinder.Find("FreeCamera", "Camera") as Camera).enabled = false;
				(ComponentFinder.Find("ShoulderCamera", "Camera") as Camera).enabled = false;
		}
		else if (Input.GetAxis("BowlerCamera") != 0)
		{
			Camera newCurrentCamera = ComponentFinder.Find("BowlerCamera", "Camera") as Camera;
				newCurrentCamera.enabled = true;
				currentCamera = newCurrentCamera;
				(ComponentFinder.Find("Main Camera", "Camera") as Camera).enabled = false;
				(ComponentFinder.Find("FreeCamera", "Camera") as Camera).enabled = false;
				(ComponentFinder.Find("ShoulderCamera", "Camera") as Camera).enabled = false;
		}
		else if(Input.GetAxis("ShoulderCamera") != 0)
		{
			Camera newCurrentCamera = ComponentFinder.Find("ShoulderCamera", "Camera") as Camera;
				newCurrentCamera.enabled = true;
				currentCamera = newCurrentCamera;
				(ComponentFinder.Find("Main Camera", "Camera") as Camera).enabled = false;
				(ComponentFinder.Find("BowlerCamera", "Camera") as Camera).enabled = false;
				(ComponentFinder.Find("FreeCamera", "Camera") as Camera).enabled = false;
		}
		else if(Input.GetAxis("FreeCamera") != 0)
		{
			Camera newCurrentCamera = ComponentFinder.Find("FreeCamera", "Camera") as Camera;
				newCurrentCamera.enabled = true;
				currentCamera = newCurrentCamera;
				(ComponentFinder.Find("Main Camera", "Camera") as Camera).enabled = false;
				(ComponentFinder.Find("BowlerCamera", "Camera") as Camera).enabled = false;
				(ComponentFinder.Find("ShoulderCamera", "Camera") as Camera).enabled = false;
		}
	}
	
	public void OnGUI()
	{
		useGUILayout = false;
		//assign the skin
		if(Skin != null)
		{
			GUI.skin = Skin;
		}
		
		if(_state != null)
		{
			// The state draws first, so the score and overs labels, in custom styles 0 and 1,
			// appear on top.
			_state.OnGUI();
		}
		
		string outputString = string.Format(_scoreLabel, Runs, Wickets);
		GUI.Label(_scoreRect, outputString, GUI.skin.customStyles[0]);
		outputString = string.Format(_oversLabel, OverNumber, BallNumber);
		GUI.Label(_oversRect, outputString, GUI.skin.customStyles[1]);
		//disable skins, so we don't break other things
		GUI.skin = null;	
	}
	
	public void UpdateScoreAndOvers()
	{
		// Example: 45 runs for 2 wickets in over 3, ball 4 gives "Score: 45/2" and "Overs: 3.4".
		_scoreLabel = string.Format("Score: {0}/{1}", Runs, Wickets);
		_oversLabel = string.Format("Overs: {0}.{1}", OverNumber, BallNumber);
	}
	
	public void StartNewOver()
	{
		Console.Instance.AddMessage("Starting new over");
		// Pace and spin are each chosen with even odds from the seeded generator, then a random
		// field setup of that type is applied to the fielders.
		if(_randomGen.NextDouble() < 0.5d)
		{
			_gameInfo.CurrentBowlType = BaseBowlType.Pace;
		}
		else
		{
			_gameInfo.CurrentBowlType = BaseBowlType.Spin;
		}
		
		FielderManager fm = FielderManager.Instance;
		this.FieldSetup = _fieldSetupManager.ChooseRandomSetup(_gameInfo.CurrentBowlType, _randomGen);
		fm.ApplyFieldSetup(this.FieldSetup);
	}
	
	public void RequestDelivery()
	{
		ArrayList message = new ArrayList();
		
		// The delivery request carries an empty message; DeliveryCallback handles the reply.
		_deliveryRequestTracker = _virtualServer.RequestAction("delivery", message, new ServerResponseHandler(DeliveryCallback));
	}
	
	public void RequestShot()
	{
		Vector3 batterPosition = Objects.Batter.transform.position;
		
		// Clears the server shot so it stays null until ShotCallback supplies a new one.
		this.Shot = null;
		float modifier = 0.0f;
		if(_gesture != null)
		{
			if (_gesture.ShotProfile != null)
				StatsLogger.Instance.IncrementStat(StatsType.ShotsPlayed, _gesture.ShotProfile.ID, 1);
		}
		// Easy scales the shot by 1.2, Medium by 1.1, and any other difficulty by 1.0.
		float difficultyModifier = 1.0f;

		if(_gameManager.Difficulty == Difficulty.Easy)
		{
			difficultyModifier = 1.2f;
		}
		else if(_gameManager.Difficulty == Difficulty.Medium)
		{
			difficultyModifier = 1.1f;
		}
		
		ShotFeedback clientShotFeedback;
		_clientShot = _shotManager.CalculateShot(_gesture, this.Delivery, batterPosition, BatterStats, BowlerStats, difficultyModifier, out clientShotFeedback, out modifier);
		
		// Client feedback is used only when none is already held; in that case the feedback text
		// is built from it immediately.
		if(_shotFeedback == null)
		{
			_shotFeedback = clientShotFeedback;
			DetermineFeedback();
		}
		
		_startingPosition = Objects.Ball.transform.position;
		_clientShot.CalculatePath(_startingPosition);
		
		//record the batter hit it, if there was gesture
		if(_gesture != null && _gesture.ShotProfile != null && !_clientShot.IsMiss)
			StatsLogger.Instance.IncrementStat(StatsType.ShotsHit, _gesture.ShotProfile.ID, 1);
		
		// A missed shot with a gesture ends here without fielding, so the keeper branch below is
		// reached only for a miss with no gesture.
		if(_gesture != null && _clientShot.IsMiss)
			return;
		
		ArrayList messageList = new ArrayList();
		// One FielderStats entry per fielder is expected, so the capacity is set up front.
		messageList.Capacity = FielderManager.nFielders;
		
		//need to know whereabouts fielders are at the time of the shot
		FielderManager fielderManager = FielderManager.Instance;
		
		//if it's a miss, we need the keeper to receive the ball
		if(_clientShot.IsMiss)
		{
			fielderManager.TeleportWicketKeeper(_clientShot.Path);
		}
		
		// Each fielder enters the simulation at its current position with fresh PlayerStats.
		foreach(FielderController fContr in fielderManager.Fielders)
		{
			FielderStats fs = new FielderStats();
			fs.StartPosition = fContr.Transform.position;
			fs.Stats = new PlayerStats();
			messageList.Add(fs);
		}
		
		// Measures the wall-clock cost of the simulation; the result is stored in _simTime.
		_simTime = Time.realtimeSinceStartup;
		// Timeout and reaction modifier by difficulty: Easy 0.8 and 0.8, Medium 1.0 and 0.9, any
		// other 1.2 and 1.2.
		float timeout = 1.0f;
		float reactModifier = 1.0f;
		if(_gameManager.Difficulty == Difficulty.Easy)
		{
			timeout = 0.8f;
			reactModifier = 0.8f;
		}
		else if(_gameManager.Difficulty == Difficulty.Medium)
		{
			reactModifier = 0.9f;
			timeout = 1.0f;
		}
		else
		{
			reactModifier = 1.2f;
			timeout = 1.2f;
		}

		_fieldingSimulator.ProcessSimulation(_clientShot.Path, messageList, _randomGen, modifier, timeout, reactModifier);
		
		_simTime = Time.realtimeSinceStartup - _simTime;
		// The fielder manager receives the simulator after it has processed the shot.
		fielderManager.SetFieldingSimulator(_fieldingSimulator);
	}
	
	public void NewGameCallback(object message)
	{
		// Expected layout: [seed, batter stats, bowler stats]; a different element type fails the
		// cast.
		ArrayList messages = (ArrayList)message;
		
		int randomSeed = (int)messages[0];
		_randomGen = new System.Random(randomSeed);
		
		_gameInfo.BatterStats = (PlayerStats)messages[1];
		_gameInfo.BowlerStats = (PlayerStats)messages[2];
		
		// All managers share the same seeded generator, so one seed reproduces the whole sequence
		// of random choices.
		_shotManager = new ShotManager("shots", _randomGen);
		_deliveryManager = new DeliveryManager("deliveries", _randomGen);
		_fieldSetupManager = new FieldSetupManager("fieldSetups");
		
		// StartNewOver needs _fieldSetupManager and _randomGen, so it must follow their creation.
		_state = new PreDeliveryState();
		StartNewOver();
		
		StatsLogger.Instance.RegisterStat(StatsType.GamesPlayed, _gameInfo.OversPerInnings, 1);
	}
	
	public void DeliveryCallback(object message)
	{
		// Expected layout: [perceived delivery, actual delivery].
		ArrayList messages = (ArrayList)message;
		_perceivedDelivery = (Delivery)messages[0];
		this.Delivery = (Delivery)messages[1];
	}
	
	public void ShotCallback(object message)
	{
		// Expected layout: [shot, feedback]; the path uses _startingPosition, so RequestShot must
		// have run first.
		ArrayList responseMessages = (ArrayList)message;
		this.Shot = (IShot)responseMessages[0];
		_shotFeedback = (ShotFeedback)responseMessages[1];
		this.Shot.CalculatePath(_startingPosition);
	}
	
	public void Bowled()
	{
		//send to the statslogger
		StatsLogger.Instance.RegisterStat(StatsType.InningsScore, OversPerInnings, _gameInfo.BatterScore); 		
		StatsLogger.Instance.IncrementStat(StatsType.Out, (int)OutType.Bowled, 1);
		
		//notificationtext
		DisplayNotification(Notification.Bowled);
		
		//update stats
		_gameInfo.IncreaseWickets();
	}
	
	public void RetrieveBallResult()
	{
		// Starts from the simulator's result and overwrites its miss and wide flags. A client path
		// that hits the batter's wickets also marks it bowled.
		_ballResult = _fieldingSimulator.BallResult;
		_ballResult.IsMiss = ClientShot.IsMiss;
		_ballResult.IsWide = _isWide;
		if(_clientShot != null && _clientShot.Path.HitsBatterWickets)
			_ballResult.IsBowled = true;
	}
	
	public void SetBowledBallResult()
	{
		// A fresh result marked as both bowled and missed, with no fielding data.
		_ballResult = new BallResult();
		_ballResult.IsBowled = true;
		_ballResult.IsMiss = true;
	}
	
	public void UploadStats()
	{
		// Stats are uploaded only for a stored profile with a positive id.
		if(_currentProfile != null && _currentProfile.Id > 0)
		{
			StatsLogger.Instance.Upload(_currentProfile.Id, _gameInfo.OversPerInnings);
		}
	}
	
	public void UploadResult()
	{
		// The same profile check applies to uploading the final result.
		if(_currentProfile != null && _currentProfile.Id > 0)
		{
			StatsLogger.Instance.UploadResult(_currentProfile.Id, _gameInfo.OversPerInnings, _gameInfo.Runs, _gameInfo.Wickets);
		}
	}
	
	private void DetermineFeedback()
	{
		// The feedback component is found on the feedback object by name, and its text is rebuilt
		// from the current feedback.
		FeedbackController fc = Objects.FeedbackManager.GetComponent("FeedbackController") as FeedbackController;
		fc.DetermineFeedbackText();
	}
}
