/// <summary>
/// Two bowling styles; the virtual server picks one 50/50 whenever the ball number is zero, and
/// that choice drives the field setup and delivery profile.
/// </summary>
public enum BaseBowlType
{
	Pace = 0,
	Spin = 1
}
