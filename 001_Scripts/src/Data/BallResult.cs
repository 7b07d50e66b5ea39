/// <summary>
/// Holds the outcome flags of one ball and works out the runs it scores from them.
/// </summary>
public class BallResult
{
	private bool _isFour;
	private bool _isSix;
	private bool _isCaughtOnFull;
	private bool _isMiss;
	private bool _isWide;
	private bool _isBowled;
	private float _timeToWicket;
	
	public BallResult()
	{
	}
	
	public bool IsFour
	{
		get { return _isFour; }
		set { _isFour = value; }
	}
	
	public bool IsSix
	{
		get { return _isSix; }
		set { _isSix = value; }
	}
	
	public bool IsCaughtOnFull
	{
		get { return _isCaughtOnFull; }
		set { _isCaughtOnFull = value; }
	}
	
	public bool IsMiss
	{
		get { return _isMiss; }
		set { _isMiss = value; }
	}
	
	public bool IsWide
	{
		get { return _isWide; }
		set { _isWide = value; }
	}
	
	public float TimeToWicket
	{
		get { return _timeToWicket; }
		set { _timeToWicket = value; }
	}
	
	public bool IsBowled
	{
		get { return _isBowled; }
		set { _isBowled = value; }
	}
	
	/// <summary>
	/// A wide adds 1 in every case. A six beats a four, caught on the full or bowled adds nothing
	/// more, and otherwise the runs come from TimeToWicket, truncated. Example: TimeToWicket 10
	/// gives 10·60/200 = 3 runs, while 6.5 gives 1.95, so 1.
	/// </summary>
	public int Runs
	{
		get
		{
			int runs = 0;
			if(IsWide == true)
			{
				runs++;
			}
			
			if(IsSix == true)
			{
				runs += 6;
			}
			else if(IsFour == true)
			{
				runs += 4;
			}
			else if(IsCaughtOnFull == true ||
			        IsBowled == true)
			{
				return runs;
			}
			else
			{
				const float AVERAGE_BALL_SPEED = 200.0f;
				runs += (int)(TimeToWicket * 60.0f / AVERAGE_BALL_SPEED);
			}
			
			return runs;
		}
	}
}
