/*
 * Simulates a server request that counts as arrived once _delay seconds have passed since
 * construction, and marks its tracker RECEIVED when it does.
 */
using UnityEngine;

public class VirtualRequest : IRequest
{
	private ServerResponseHandler	_serverResponseHandler;
	private object					_message;
	private RequestTracker			_requestTracker;
	private float					_startTime;
	private float					_delay;

	#region PublicMethods

	public VirtualRequest(ServerResponseHandler serverResponseHandler, object message, RequestTracker requestTracker)
	{
		_requestTracker = requestTracker;
		_serverResponseHandler = serverResponseHandler;
		_message = message;

		_startTime = Time.time;
		_delay = 0.0f;
	}

	public ServerResponseHandler ServerResponseHandler
	{
		get { return _serverResponseHandler; }
	}

	public object Message
	{
		get { return _message; }
	}

	public bool HasArrived ()
	{
		// The comparison is strict, so with zero delay a check in the same frame as construction
		// fails, because Time.time does not advance within a frame.
		if (Time.time - _startTime > _delay)
		{
			_requestTracker.Status = RequestStatus.RECEIVED;
			return true;
		}

		return false;
	}

	#endregion
}
