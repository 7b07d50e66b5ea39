/*
 * Performs one HTTP request per instance with WWW, using the local server address in debug builds
 * and the remote one otherwise. InvokeURL prefixes the service path with that address and starts
 * ProcessRequest. ProcessRequest waits for the download, passes the WWW and the caller's parameter
 * to the callback, then destroys its GameObject one second later. The form overload posts the form
 * fields.
 */
using System.Collections;
using UnityEngine;

public class WebRequest : MonoBehaviour {
    private const string SERVER_ADDRESS_DEV = "http://localhost:8080/";
    private const string SERVER_ADDRESS = "https://gameservices.example/";
	
	private const int WEB_METHOD_TIMEOUT = 10000;
	
	public void InvokeURL(string serviceURL, WebAsyncCallback callback, object parameter) {
		_url = (Debug.isDebugBuild ? SERVER_ADDRESS_DEV : SERVER_ADDRESS) + serviceURL;
		_www = new WWW(_url);
		_callback = callback;
		_obj = parameter;
		StartCoroutine(ProcessRequest());
	}

	public void InvokeURL(string serviceURL, WWWForm form, WebAsyncCallback callback, object parameter) {
		_url = (Debug.isDebugBuild ? SERVER_ADDRESS_DEV : SERVER_ADDRESS) + serviceURL;
		_www = new WWW(_url, form);
		_callback = callback;
		_obj = parameter;
		
		StartCoroutine(ProcessRequest());
	}
	
	public IEnumerator ProcessRequest() {
		// Yielding a WWW suspends the coroutine until the download finishes, whether it succeeds
		// or fails.
		yield return _www;
		
		if (_callback != null) {
			_callback(_www, _obj);
		}
		
		_www = null;
		_callback = null;
		
		// The instance is removed after one request, so each request needs a fresh clone from
		// WebManager.
		Object.Destroy(gameObject, 1f);
	}

	
	private WWW _www;
	private string _url;
	private WebAsyncCallback _callback;
	private object _obj;
}
