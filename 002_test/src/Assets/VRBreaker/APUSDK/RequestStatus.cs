/// <summary>
/// Request lifecycle states: none, waiting for a reply, or reply received.
/// </summary>
public enum RequestStatus
{
	NONE,
	WAITING,
	RECEIVED
}
