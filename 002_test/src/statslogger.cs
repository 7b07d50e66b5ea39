/*
 * Collects stat records, each holding a type, an id and a count, in a singleton list and uploads
 * them to the stats web service as one comma-separated form field. RegisterStat always appends a
 * record. The other update methods change the first matching record in place or append one when
 * none matches. Upload swaps in a fresh list before sending, so stats logged during the request
 * wait for the next batch. If the reply is not "OK", the callback puts the sent batch back at the
 * front.
 */
using UnityEngine;
using System.Collections;

public class StatsLogger {

	private ArrayList _statsList;

	private StatsLogger() {
		_statsList = new ArrayList();
	}
	
	private static readonly StatsLogger _instance = new StatsLogger();
	public static StatsLogger Instance {
		get { return _instance; }
	}
	
	// Local API
	public void RegisterStat(StatsType type, int id, int count) {
		// Appends even when a record with the same type and id exists, so duplicates are possible.
		StatInfo info = new StatInfo();
		info.type = type;
		info.count = count;
		info.id = id;
		_statsList.Add(info);
	}

	/// <summary>
	/// Keeps the larger count: a stored 40 becomes 55 for a count of 55, and stays 40 for a count
	/// of 30.
	/// </summary>
	public void RegisterStatIfGreater(StatsType type, int id, int count) {
		for (int i = 0; i < _statsList.Count; i ++) {
			StatInfo info = (StatInfo)_statsList[i];
			if (info.type == type && info.id == id) {
				if (count > info.count) {
					info.count = count;
					// StatInfo is a struct boxed in the ArrayList, so the cast yields a copy that
					// must be written back.
					_statsList[i] = info;
				}
				return;
			}			
		}
		RegisterStat(type, id, count);
	}

	/// <summary>
	/// Matches on type alone, whatever the id, and creates the record with id 0 when none exists.
	/// </summary>
	public void IncrementStat(StatsType type, int amount) {
		for (int i = 0; i < _statsList.Count; i ++) {
			StatInfo info = (StatInfo)_statsList[i];
			if (info.type == type) {
				info.count += amount;
				_statsList[i] = info;
				return;
			}		
		}
		RegisterStat(type, 0, amount);
	}

	public void IncrementStat(StatsType type, int id, int amount) {
		for (int i = 0; i < _statsList.Count; i ++) {
			StatInfo info = (StatInfo)_statsList[i];
			if ((info.type == type) && (info.id == id)) {
				info.count += amount;
				_statsList[i] = info;
				return;
			}		
		}
		RegisterStat(type, id, amount);
	}
	
	// Web API
	public void Upload(long userID, int gameTypeId) {
		if (!CanUpload(userID)) return;

		if (_statsList.Count == 0) return;
		
		string text = string.Empty;
		int i;
		for (i = 0; i < _statsList.Count; i ++) {
			StatInfo stat = (StatInfo)_statsList[i];
			
			// Builds "type:id:count" entries joined by commas, with no comma after the last one.
			text += string.Format("{0}:{1}:{2}", stat.type.ToString(), stat.id, stat.count);
			if (i != _statsList.Count - 1) {
				text += ",";
			}
		}
		
		WWWForm form = new WWWForm();
		form.AddField("userid", userID.ToString());
		form.AddField("gametypeid", gameTypeId);
		form.AddField("stats", text);
		
		WebManager web = ComponentFinder.Find("WebManager", "WebManager") as WebManager;
		
		// stats logged from now on wait for the next upload
		ArrayList sent = _statsList;
		_statsList = new ArrayList();
		// The sent list travels as the request parameter so the callback can restore it.
		web.InvokeURL("iphone/StatsLogger.asmx/LogStats", form, new WebAsyncCallback(StatsLoggerCallback), sent);
	}
	
	public void UploadResult(long userId, int gameTypeId, int runs, int wickets) {
		if (!CanUpload(userId)) return;
		
		WWWForm form = new WWWForm();
		form.AddField("userid", userId.ToString());
		form.AddField("gametypeid", gameTypeId);
		form.AddField("runs", runs);
		form.AddField("wickets", wickets);
		
		WebManager web = ComponentFinder.Find("WebManager", "WebManager") as WebManager;
		
		// No callback is given, so a failed result upload is not retried.
		web.InvokeURL("iphone/StatsLogger.asmx/LogResults", form, null, null);
	}
	
	// Private
	
	private bool CanUpload(long userID) {
		// An id of 0 is the one profiles carry before the server assigns one, and it is never
		// uploaded.
		if (userID == 0) return false;
		GameManager manager = ComponentFinder.Find("GameManager", "GameManager") as GameManager;
		if (manager == null) return false;
		
		if (!manager.AllowNetworkAccess) return false;
		
		return true;		
	}
	
	private void StatsLoggerCallback(WWW www, object obj) {
		// A missing response or a network error also counts as failure.
		if (www != null && www.error == null && www.data == "OK") {
			// Success!!
		} else {
			// not taken: sent again with the next upload
			_statsList.InsertRange(0, (ArrayList)obj);
		}
	}
	
	private struct StatInfo {
		public StatsType type;
		public int gameTypeId;
		public int id;
		public int count;
	};
	
}
