// A stand-in for Unity, written from the game's calls, not from Unity's sources.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	// Fields to POST, form-urlencoded.
	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> Fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}
	}

	// A real HTTP request (GET, or POST of a form) on a background task. A coroutine that yields it
	// resumes in the first frame after it is done.
	public sealed class WWW
	{
		private static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		private string _error;
		private string _data = "";
		private volatile bool _isDone;

		public WWW(string url)
		{
			Send(() => new HttpRequestMessage(HttpMethod.Get, url));
		}

		public WWW(string url, WWWForm form)
		{
			List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>(form.Fields);
			Send(() => new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(fields) });
		}

		public bool isDone
		{
			get { return _isDone; }
		}

		// Null on success; a message on a network failure or a status other than 2xx.
		public string error
		{
			get { return _isDone ? _error : null; }
		}

		// The body text.
		public string data
		{
			get { return _isDone ? _data : ""; }
		}

		private void Send(Func<HttpRequestMessage> makeRequest)
		{
			Task.Run(async () =>
			{
				try
				{
					using (HttpRequestMessage request = makeRequest())
					using (HttpResponseMessage response = await _client.SendAsync(request))
					{
						_data = await response.Content.ReadAsStringAsync();
						if (!response.IsSuccessStatusCode)
						{
							_error = (int)response.StatusCode + " " + response.ReasonPhrase;
						}
					}
				}
				catch (Exception exception)
				{
					Exception inner = exception;
					while (inner.InnerException != null)
					{
						inner = inner.InnerException;
					}
					_error = inner.Message;
				}
				finally
				{
					_isDone = true;
				}
			});
		}
	}
}
