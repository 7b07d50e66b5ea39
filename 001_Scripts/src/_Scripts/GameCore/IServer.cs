using System.Collections;

// A game server: takes requests for actions and answers them through their handlers when Listen finds them arrived.
public interface IServer
{
	RequestTracker RequestAction(string actionName, ArrayList actionArgs, ServerResponseHandler serverResponseHandler);
	
	void Listen();
}
