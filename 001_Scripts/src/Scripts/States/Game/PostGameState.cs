/*
 * End-of-match screen state. Its constructor triggers the stats and result uploads, turns the
 * finished match's figures into display strings and clears the feedback text. OnGUI draws those
 * strings in a stats box, with a Done button that goes back to the main menu. The strings are
 * built once, so later changes to GameInfo do not show.
 */
using UnityEngine;

public class PostGameState : GameState
{
	private string _score;
	private string _wickets;
	private string _overs;
	private string _difficulty;
	private string _fours;
	private string _sixes;

	public PostGameState()
	{
		GameStateController gameController = GameStateController.Instance;
		gameController.UploadStats();
		gameController.UploadResult();
		
		GameInfo gameInfo = gameController.GameInfo;
		_score      = "Runs: " + gameInfo.Runs;
		_wickets    = "Wickets lost: " + gameInfo.Wickets;
		_overs      = "Overs completed: " + gameInfo.OverNumber;
		
		_difficulty = "Difficulty: ";
		GameManager gameManager = Objects.GameManager.GetComponent( "GameManager" ) as GameManager;
		// A difficulty other than Easy, Medium or Hard leaves the label reading just "Difficulty:
		// ".
		switch( gameManager.Difficulty )
		{
		case Difficulty.Easy:
			_difficulty += "Easy";
			break;
		case Difficulty.Medium:
			_difficulty += "Medium";
			break;
		case Difficulty.Hard:
			_difficulty += "Hard";
			break;
		default:
			break;
		}
		
		_fours       = "4's: " + gameInfo.Fours;
		_sixes       = "6's: " + gameInfo.Sixes;
		
		FeedbackController feedback = Objects.FeedbackManager.GetComponent( "FeedbackController" ) as FeedbackController;
		feedback.Feedback = string.Empty;
	}

	public override void OnGUI()
	{
		// Every rect is a fixed pixel position; the menu bar at y 450 with height 30 and width 320
		// fills the bottom of a 320x480 area.
		Rect statsBox = new Rect( 40, 80, 240, 320 );
		GUI.Box( statsBox, "Match Statistics", GUI.skin.GetStyle( "statsbox" ) );
		
		Rect scoreLbl = new Rect( 140, 130, 100, 40 );
		GUI.Label( scoreLbl, _score, GUI.skin.GetStyle( "label24" ) );
		
		Rect wicketsLbl = new Rect( 150, 165, 100, 12 );
		GUI.Label( wicketsLbl, _wickets, GUI.skin.GetStyle( "label12" ) );
		
		Rect oversLbl = new Rect( 150, 180, 100, 12 );
		GUI.Label( oversLbl, _overs, GUI.skin.GetStyle( "label12" ) );
		
		Rect difficultyLbl = new Rect( 150,195,100,12 );
		GUI.Label( difficultyLbl, _difficulty, GUI.skin.GetStyle( "label12" ) );
		
		Rect sixesLbl = new Rect( 150, 230, 100, 30 );
		GUI.Label( sixesLbl, _sixes, GUI.skin.GetStyle( "label24" ) );
		
		Rect foursLbl = new Rect( 150, 290, 100, 30 );
		GUI.Label( foursLbl, _fours, GUI.skin.GetStyle( "label24" ) );
		
		Rect menuBar = new Rect( 0,450,320,30 );
		GUI.Label( menuBar, string.Empty, GUI.skin.GetStyle( "menubar" ) );
		
		Rect doneBtnRect = new Rect( 230,452,80,25 );
		
		// The button's true result runs for one GUI pass, so the level load below happens once per
		// press.
		if( SFGUI.Button( doneBtnRect, "Done", GUI.skin.GetStyle( "greybutton12" ) ) )
		{
			// Unused assets are released and the GameManager's audio source is played before the
			// MainMenu scene is loaded.
			Application.GarbageCollectUnusedAssets();
			Objects.GameManager.audio.Play();
			Application.LoadLevel( "MainMenu" );
		}
	}
}
