using UnityEngine;

public class PostDeliveryState : GameState {
	
	private static readonly float _batterRunningSpeed = (Physics.UnitsPerMeter * 6.0f);
	private static readonly float _runDistance = (Physics.UnitsPerMeter * 19.0f);
	
	public PostDeliveryState ()
	{
		GameStateController gsc = GameStateController.Instance;
		
		Notification notification = Notification.Default;
		
		//call the bounce marker off, since it might not have been called off at the end of ballhit state
		Objects.BounceMarker.renderer.enabled = false;
		
		//same with closing the ball trajectory
		BallPathController.Instance.Show = false;
		
		bool isNextOver = false;
		
		//increment balls
		if(!gsc.BallResult.IsWide)
		{
			// Wides do not count toward the over. The return value is true when this ball
			// completes the over.
			isNextOver = gsc.GameInfo.IncrementBallNumber();
		}
		
		//check bowled...
		if(gsc.BallResult.IsBowled && !gsc.BallResult.IsWide)
		{
			notification = Notification.Bowled;
			gsc.Bowled();
		}
		//...check four or six...
		if(gsc.BallResult.IsFour)
		{
			notification = Notification.Four;
			gsc.GameInfo.Fours += 1;
		}
		else if(gsc.BallResult.IsSix)
		{
			notification = Notification.Six;
			gsc.GameInfo.Sixes += 1;
		}
		else if(gsc.BallResult.Runs > 0)
		{
			// Runs map to consecutive enum values, so 3 runs gives Runs1 + 2. The enum order must
			// match.
			notification = (Notification)((int)Notification.Runs1 + (gsc.BallResult.Runs - 1));
		}
		
		if(gsc.BallResult.IsCaughtOnFull && !gsc.BallResult.IsMiss)
		{
			//you can hit the ball and be caught on the full.
			//send to the statslogger
			StatsLogger.Instance.RegisterStat(StatsType.InningsScore, gsc.OversPerInnings, gsc.GameInfo.BatterScore); 		
			StatsLogger.Instance.IncrementStat(StatsType.Out, (int)OutType.Caught, 1);
			
			gsc.GameInfo.IncreaseWickets();
			notification = Notification.Caught;
		}
		
		//record any runs
		if(gsc.BallResult.Runs > 0)
		{
		// Runs are recorded even when the batter was caught on the same ball.
		gsc.GameInfo.IncreaseRuns(gsc.BallResult.Runs);
		StatsLogger.Instance.IncrementStat(StatsType.Runs, gsc.BallResult.Runs, 1);
		}
		
		gsc.DisplayNotification(notification);
		
		gsc.UpdateScoreAndOvers();
		
		// Stats are uploaded when the game ends. They are also uploaded at the end of each over,
		// before a new field is chosen.
		if(gsc.GameInfo.GameOver)
		{
			//record the game as complete
			StatsLogger.Instance.RegisterStat(StatsType.InningsScore, gsc.OversPerInnings, gsc.GameInfo.BatterScore);
			
			//send to statslogger
			gsc.UploadStats();
		}
		else if (isNextOver)
		{
			gsc.UploadStats();
			gsc.StartNewOver();
		}
		
		//reset back to the start.
		FielderManager.Instance.SetAllIdle();
	}
		
	public override void Update()
	{
	}
	
	/// <summary>
	/// This state lasts one fixed step. It reapplies the field, then moves to the post-game or
	/// pre-delivery state.
	/// </summary>
	public override void FixedUpdate()
	{
		GameStateController gsc = GameStateController.Instance;
		FielderManager fm = FielderManager.Instance;
		fm.ApplyFieldSetup(gsc.FieldSetup);
		
		if(GameStateController.Instance.GameInfo.GameOver)
		{
			NotificationUI ui = (NotificationUI)ComponentFinder.Find("NotificationUI", "NotificationUI");
			ui.Remove();
			//PostGameState for review, restart quit
			gsc.State = new PostGameState();
		}
		else
		{
			gsc.State = new PreDeliveryState();
		}
	}
}
