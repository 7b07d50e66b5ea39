/*
 * Starts web requests by cloning a template GameObject that must carry a WebRequest component.
 * Each call hands the service path, the optional form, the callback and a parameter to the new
 * clone, which then runs on its own.
 */
using UnityEngine;

public class WebManager : MonoBehaviour {
	public GameObject _webRequestTemplate;

	public void InvokeURL(string serviceURL, WebAsyncCallback callback, object parameter) {
		GameObject go = (GameObject)Object.Instantiate(_webRequestTemplate);
		WebRequest request = (WebRequest)go.GetComponent("WebRequest");
		request.InvokeURL(serviceURL, callback, parameter);
	}

	public void InvokeURL(string serviceURL, WWWForm form, WebAsyncCallback callback, object parameter) {
		GameObject go = (GameObject)Object.Instantiate(_webRequestTemplate);
		WebRequest request = (WebRequest)go.GetComponent("WebRequest");
		request.InvokeURL(serviceURL, form, callback, parameter);
	}
}
