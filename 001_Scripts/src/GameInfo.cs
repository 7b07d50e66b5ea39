/*
 * Tracks the score state of one batting innings: balls, overs, runs, wickets, the current batter's
 * score and boundary counts, plus the shot, delivery, bowl type, field and both players' stats for
 * the current ball. Callers advance play with IncrementBallNumber, IncreaseRuns and
 * IncreaseWickets. The GameOver flag is latched once the over count reaches OversPerInnings or the
 * tenth wicket falls, and nothing here clears it.
 */
using UnityEngine;

public class GameInfo
{	
	const int BALLS_PER_OVER = 6;
	
	private int _overNumber;
	private int _ballNumber;
	private int _wickets;
	private IShot _shot;
	private Delivery _delivery;
	private PlayerStats _batterStats;
	private PlayerStats _bowlerStats;
	private BaseBowlType _currentBowlType;
	private FieldSetup _fieldSetup;
	private bool _gameOver;
	private int _batterScore;
	private int _runs;
	private int _fours;
	private int _sixes;
	private int _oversPerInnings = 1;
	
	public GameInfo()
	{
		_batterStats = new PlayerStats();

		_batterStats.DriveShots = 0.5f;
		_batterStats.Strength = 0.3f;
		_batterStats.Positioning = 0.2f;
		_batterStats.Awareness = 0.2f;
		_batterStats.Reflexes = 0.4f;
		_batterStats.Precision = 0.1f;
		
		_bowlerStats = new PlayerStats();
		
		_bowlerStats.PaceBowling = 0.8f;
		_bowlerStats.Precision = 0.2f;
		_bowlerStats.Awareness = 0.2f;
		_bowlerStats.Deception = 0.2f;
		
		// Not set yet, looked up on first use
		_oversPerInnings = -1;
		
		_batterScore = 0;
		_sixes = 0;
		_fours = 0;
	}
	
	#region Public Properties
	
	public int OverNumber
	{
		get { return _overNumber; }
	}
	
	public int BallNumber
	{
		get { return _ballNumber; }
	}
	
	public int OversPerInnings
	{
		get {
			// The -1 sentinel from the constructor triggers a one-time lookup; after that, or
			// after the setter runs, the stored value is returned unchanged.
			if (_oversPerInnings == -1)
			{
				// Not yet been set, so retreive the GameManager and get the value
				GameManager gameMgr = ComponentFinder.Find("GameManager", "GameManager") as GameManager;
				if (gameMgr == null)
				{
					// No game manager, so fall back to a hard coded value
					_oversPerInnings = 3;
				}
				else
				{
					// Save the value from the game manager
					_oversPerInnings = gameMgr.NumberOfOvers;
				}
			}
			return _oversPerInnings;
		}
		set { _oversPerInnings = value; }
	}
	
	public int Wickets
	{
		get { return _wickets; }
	}
	
	public int Runs
	{
		get { return _runs; }
	}
	
	public IShot Shot
	{
		get { return _shot; }
		set { _shot = value; }
	}
	
	public Delivery Delivery
	{
		get { return _delivery; }
		set { _delivery = value; }
	}
	
	public PlayerStats BatterStats
	{
		get { return _batterStats; }
		set { _batterStats = value; }
	}
	
	public PlayerStats BowlerStats
	{
		get { return _bowlerStats; }
		set { _bowlerStats = value; }
	}
	
	public BaseBowlType CurrentBowlType
	{
		get { return _currentBowlType; }
		set { _currentBowlType = value; }
	}
	
	public FieldSetup FieldSetup
	{
		get { return _fieldSetup; }
		set { _fieldSetup = value; }
	}
	
	public int Fours
	{
		get { return _fours; }
		set { _fours = value; }
	}
	
	public int Sixes
	{
		get { return _sixes; }
		set { _sixes = value; }
	}
	
	#endregion
	
	/// <summary>
	/// Move on to the next ball, returns true when the over is complete
	/// </summary>
	public bool IncrementBallNumber()
	{
		_ballNumber++;

		// Six calls complete an over: ball 5 becomes 6, is reset to 0 and the over advances, so
		// BallNumber stays in 0..5.
		if (_ballNumber >= BALLS_PER_OVER)
		{
			_ballNumber = 0;
			IncrementOverNumber();
			return true;
		}
		return false;
	}
	
	public void IncrementOverNumber()
	{
		_overNumber++;
		// Reading OversPerInnings here can trigger its lazy lookup. With 3 overs, the third
		// completed over sets _overNumber to 3 and ends the game.
		if (_overNumber >= OversPerInnings)
		{
			_gameOver = true;
		}
	}
	
	public void IncreaseRuns(int runs)
	{
		// Runs count toward both the team total and the current batter's score, and
		// IncreaseWickets resets only the batter's score.
		_runs += runs;
		_batterScore += runs;
	}
	
	public void IncreaseWickets()
	{
		_wickets++;
		
		//New batter starts on zero
		_batterScore = 0;
		
		// The equality test means it is the tenth wicket that sets game over.
		if (_wickets == 10)
		{
			//All out
			_gameOver = true;
		}
	}

	public int BatterScore
	{
		get { return _batterScore; }
	}
	
	public bool GameOver
	{
		get { return _gameOver; }
	}
}
