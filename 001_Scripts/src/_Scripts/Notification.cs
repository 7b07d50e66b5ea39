/// <summary>
/// Event kinds for notifications: run counts one to seven, boundaries, dismissals and a century.
/// </summary>
public enum Notification
{
	Default,
	
	Runs1,
	Runs2,
	Runs3,
	Runs4,
	Runs5,
	Runs6,
	Runs7,
	
	Four,
	Six,
	
	Bowled,
	Caught,
	
	Century
}
