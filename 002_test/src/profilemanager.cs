/*
 * Keeps the player's profiles in a lazily created singleton and saves them to a text file in the
 * writable documents folder. The constructor loads that file: its first line names the current
 * profile, and each later line holds one profile as "name,id,anon", in the form written by
 * PlayerProfile.ToString. New accounts are sent to the web service through WebManager. The
 * callbacks read a '#'-wrapped numeric id from the reply, store it on the profile and call Save.
 */
using System.Collections;
using System.IO;
using UnityEngine;

public class PlayerProfile {
	public PlayerProfile() { 
		Name = "Guest";
	}
	
	public PlayerProfile(string profile) {
		// A name containing a comma would shift the fields. Fewer than two fields, or an id that
		// is not numeric, makes Parse or the index throw.
		string[] fields = profile.Split(new char[]{','});
		Name = fields[0];
		Id = long.Parse(fields[1].Trim());
		if (fields.Length > 2) {
			IsAnon = bool.Parse(fields[2].Trim());
		} else {
			// Lines holding only a name and an id count as anonymous only when the name is
			// "Guest".
			IsAnon = Name == "Guest";
		}
	}
	
	public string Name {
		get { return _name; }
		set { _name = value; }
	}
	public long Id {
		get { return _id; }
		set { _id = value; }
	}
	public bool IsAnon {
		get { return _anon; }
		set { _anon = value; }
	}
	
	public override string ToString() {
		// This is the inverse of the string constructor; an anonymous guest is written as
		// "Guest,0,True", which bool.Parse reads back.
		return string.Format("{0},{1},{2}", _name, _id, _anon);
	}
	
	private string _name;
	private long _id;
	private bool _anon = false;
}

public class ProfileManager {
	// Singleton interface
	public static ProfileManager Instance {
		get {
			// The first access builds the manager, which loads the file.
			if (_instance == null) {
				_instance = new ProfileManager();	
			}
			return _instance;
		}
	}
	
	// Add a new profile
	public PlayerProfile AddProfile(string name) {
		// Local only: no server call is made, Id stays 0, and nothing is written until Save.
		PlayerProfile p = new PlayerProfile();
		p.Name = name;
		_profiles.Add(p);
		_current = p;
		
		return p;
	}
	
	// Current profile
	public PlayerProfile Current {
		get { return _current; }
	}
	
	public bool ChangeProfile(string name) {
		// Duplicate names are allowed, and the first profile with the name wins.
		foreach (PlayerProfile profile in _profiles) {
			if (profile.Name == name) {
				_current = profile;
				return true;
			}
		}
		return false;
	}
	
	public int Count {
		get { return _profiles.Count; }
	}
	
	public string[] GetProfileNames() {
		string[] ret = new string[Count];
		int i = 0;
		foreach (PlayerProfile profile in _profiles) {
			ret[i] = profile.Name;
			i++;
		}
		return ret;
	}
	
	public bool Save() {
		// Requires a current profile, because its name is written as the first line. The file is
		// overwritten, and the method returns true.
		string filePath = GetProfileFilePath();
		StreamWriter writer = File.CreateText(filePath);
		
		writer.WriteLine(_current.Name);
		foreach (PlayerProfile p in _profiles) {
			string line = p.ToString();
			writer.WriteLine(line);
		}
		writer.Close();
		
		return true;
	}
	
	private ProfileManager() {
		_current = null;
		Load();
	}
	
	/// <summary>
	/// Adds a local Guest with Id 0 and makes it current straight away. Its server id arrives later
	/// in CreateServerProfileCallback, which then saves.
	/// </summary>
	public void CreateAnonProfile() {
		PlayerProfile anon = new PlayerProfile();
		anon.Name = "Guest";
		anon.Id = 0;
		anon.IsAnon = true;
		_profiles.Add(anon);

		WebManager web = ComponentFinder.Find("WebManager", "WebManager") as WebManager;
		WWWForm form = new WWWForm();
		form.AddField("deviceId", iPhoneSettings.uniqueIdentifier);
		web.InvokeURL("iphone/Accounts.asmx/CreateAnonymous", form, new WebAsyncCallback(CreateServerProfileCallback), anon);
		
		_current = anon;
	}
	
	public void CreateNamedAccount(string username, string password, string emailAddress, WebAsyncCallback callback) {
		// Kept aside until the server confirms it, so a second call before the reply replaces the
		// pending profile.
		_tempProfile = new PlayerProfile();
		_tempProfile.Name = username;
		_tempProfile.IsAnon = false;
		
		WWWForm form = new WWWForm();
		form.AddField("username", username);
		form.AddField("password", password);
		form.AddField("emailAddress", emailAddress);
		form.AddField("deviceId", iPhoneSettings.uniqueIdentifier);
		
		WebManager web = ComponentFinder.Find("WebManager", "WebManager") as WebManager;
		// The caller's callback is passed as the request parameter and is later invoked with a
		// status message.
		web.InvokeURL("iphone/Accounts.asmx/CreateNamed", form, new WebAsyncCallback(CreateNamedAccountCallback), callback);
	}
	
	private void Load() {
		// Any failure while reading, including a missing file, leaves an empty list and no current
		// profile.
		_profiles = new ArrayList();
		
		string filePath = GetProfileFilePath();
		ArrayList fileContents = new ArrayList();
		
		StreamReader reader = null;
		try {		
			reader = new StreamReader(filePath);
			
			string data = null;
			
			while ((data = reader.ReadLine()) != null) {
				if (data.Length > 0) {
					fileContents.Add(data);
				}
			}
		} catch (System.Exception) {
			// File not loaded
			return;
		} finally {
			if (reader != null) {
				reader.Close();
			}
		}

		for (int i = 1; i < fileContents.Count; i++) {
			string fileLine = ((string)fileContents[i]).Trim();
			if (fileLine.Length > 0) {
				PlayerProfile p = new PlayerProfile(fileLine);
				_profiles.Add(p);
			}
		}
		
		if (_profiles.Count > 0) {
			// Selects the saved current profile, otherwise falls back to the first profile in the
			// file.
			if (ChangeProfile((string)fileContents[0])) {
				return;
			} else if (ChangeProfile(((PlayerProfile)_profiles[0]).Name)) {
				return;
			} else {
				_profiles.Clear();
			}
		}
	}
	
	private string GetProfileFilePath() {
		return Path.Combine(iPhoneUtils.WritableDocumentsPath, "sc_profiles.txt");
	}
	
	public void CreateServerProfileCallback(WWW www, object obj) {
		PlayerProfile profile = obj as PlayerProfile;
		// On an error or a malformed reply, the profile keeps Id 0 and nothing is saved.
		if (www.error != null) {
			return;
		}
		
		string response = www.data;
		
		if (!response.StartsWith("#") || !response.EndsWith("#")) {
			return;
		}
		
		// The reply "#42#" gives 42. Text between the hashes that is not numeric makes Parse
		// throw.
		long id = long.Parse(response.Substring(1, response.Length - 2));
		profile.Id = id;
		
		Save();
	}
	
	public void CreateNamedAccountCallback(WWW www, object obj) {
		WebAsyncCallback callback = obj as WebAsyncCallback;
		// A null or empty error counts as success.
		if (www.error != null && www.error != string.Empty) {
			callback(www, www.error);
			return;
		}
		
		string response = www.data;
		// A reply starting with "Error" is passed to the caller as is, and any other malformed
		// reply gets a generic retry message.
		if (!response.StartsWith("#") || !response.EndsWith("#")) {
			if (response.StartsWith("Error")) {
				callback(www, response);
			} else {
				callback(www, "Server or data communication error. Please retry");
			}
			return;
		}
		
		long id = long.Parse(response.Substring(1, response.Length - 2));
		
		_tempProfile.Id = id;
		_profiles.Add(_tempProfile);
		
		// The new account becomes current and is saved before the caller is told "OK".
		_current = _tempProfile;
		
		Save();

		callback(www, "OK");
	}
		
	private static ProfileManager _instance;
	private PlayerProfile _current;
	private PlayerProfile _tempProfile;
	private ArrayList _profiles;
}
