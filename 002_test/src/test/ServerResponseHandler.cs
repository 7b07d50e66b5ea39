/// <summary>
/// Callback that receives a server response message as a plain object.
/// </summary>
public delegate void ServerResponseHandler(object message);
