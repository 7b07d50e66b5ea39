/// <summary>
/// Holds a RequestStatus value that can be changed after construction.
/// </summary>
public class RequestTracker {
	public RequestTracker(RequestStatus status) {
		_status = status;
	}
		
	public RequestStatus Status {
		get { return _status; }
		set { _status = value; }
	}
	
	private RequestStatus _status;
}
