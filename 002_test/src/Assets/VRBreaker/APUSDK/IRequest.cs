/// <summary>
/// Pending request that carries a message, a response handler and an arrival check.
/// </summary>
public interface IRequest
{
	ServerResponseHandler ServerResponseHandler { get; }

	object Message { get; }

	bool HasArrived();
}
