// A stand-in for the game's web services, which cannot be had: accounts, stats and leaderboards, kept in memory.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

public class GameServer {
	public static readonly string[] DefaultPrefixes = { "http://127.0.0.1:8080/", "http://localhost:8080/" };

	// prefixes: HttpListener prefixes such as "http://127.0.0.1:8080/"; none given = DefaultPrefixes.
	public GameServer(params string[] prefixes) {
		_prefixes = prefixes != null && prefixes.Length > 0 ? prefixes : DefaultPrefixes;
	}

	public string[] Prefixes {
		get { return (string[])_prefixes.Clone(); }
	}

	// One line per request ("POST iphone/... -> answer") goes here; null = silent.
	public TextWriter Log { get; set; }

	// Starts listening and answering on a background thread; throws HttpListenerException if the port is taken.
	public void Start() {
		if (_listener != null) throw new InvalidOperationException("GameServer is already started");
		HttpListener listener = new HttpListener();
		foreach (string prefix in _prefixes) listener.Prefixes.Add(prefix);
		try {
			listener.Start();
		} catch {
			listener.Close();
			throw;
		}
		_listener = listener;
		_thread = new Thread(() => Serve(listener)) { IsBackground = true, Name = "GameServer" };
		_thread.Start();
	}

	// Stops listening and waits for the request in hand; what was sent is kept for a later Start.
	// At most a second: on Linux a GetContext begun just as the listener closes can wait for ever.
	public void Stop() {
		if (_listener == null) return;
		_listener.Close();
		_thread.Join(1000);
		_listener = null;
		_thread = null;
	}

	private void Serve(HttpListener listener) {
		while (true) {
			HttpListenerContext context;
			try {
				context = listener.GetContext();
			} catch (Exception) {
				if (!listener.IsListening) return;	// Stop closed it
				continue;
			}
			Handle(context);
		}
	}

	private void Handle(HttpListenerContext context) {
		HttpListenerRequest request = context.Request;
		string path = request.Url.AbsolutePath.TrimStart('/');
		int status = 200;
		string answer;
		try {
			NameValueCollection fields = HttpUtility.ParseQueryString(request.Url.Query);
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8)) {
				fields.Add(HttpUtility.ParseQueryString(reader.ReadToEnd()));
			}
			lock (_gate) {
				answer = Answer(path, fields);
			}
			if (answer == null) {
				status = 404;
				answer = "Not found: " + path;
			}
		} catch (Exception e) {
			status = 500;
			answer = "Error: " + e.Message;
		}
		Log?.WriteLine("{0} {1} -> {2}", request.HttpMethod, path, status == 200 ? answer : status + " " + answer);
		try {
			byte[] body = Encoding.UTF8.GetBytes(answer);
			context.Response.StatusCode = status;
			context.Response.ContentType = "text/plain; charset=utf-8";
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		} catch (Exception) {
			context.Response.Abort();	// the game gave up waiting
		}
	}

	// The answer for a service path, or null when there is no such service.
	private string Answer(string path, NameValueCollection fields) {
		switch (path.ToLowerInvariant()) {
			case "iphone/accounts.asmx/createanonymous": return CreateAccount(GuestName, null, null, fields["deviceId"]);
			case "iphone/accounts.asmx/createnamed": return CreateNamed(fields);
			case "iphone/statslogger.asmx/logstats": return LogStats(fields);
			case "iphone/statslogger.asmx/logresults": return LogResults(fields);
			case "iphone/leaderboard.asmx/getleaderboardlist": return string.Join("|", _leaderboards.Select(lb => lb.Id + "," + lb.Name + "," + lb.ColumnTitle));
			case "iphone/leaderboard.asmx/getleaderboard": return GetLeaderboard(fields);
			default: return null;
		}
	}

	private string CreateNamed(NameValueCollection fields) {
		string name = (fields["username"] ?? string.Empty).Trim();
		if (name.Length == 0) return "Error: please enter a profile name";
		if (name.IndexOfAny(ReservedChars) >= 0 || name.Any(char.IsControl)) return "Error: a profile name cannot contain | : or ,";
		bool taken = string.Equals(name, GuestName, StringComparison.OrdinalIgnoreCase)
			|| _accounts.Values.Any(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase));
		if (taken) return "Error: that profile name is already taken";
		return CreateAccount(name, fields["password"], fields["emailAddress"], fields["deviceId"]);
	}

	private string CreateAccount(string name, string password, string emailAddress, string deviceId) {
		Account account = new Account { Id = _nextId++, Name = name, Password = password, EmailAddress = emailAddress, DeviceId = deviceId };
		_accounts.Add(account.Id, account);
		return "#" + account.Id + "#";
	}

	// stats = "Type:id:count,..." summed per user, game type, and Type:id.
	private string LogStats(NameValueCollection fields) {
		long userId;
		int gameTypeId;
		if (!TryField(fields, "userid", out userId) || !TryField(fields, "gametypeid", out gameTypeId)) return "Error: userid and gametypeid must be whole numbers";
		List<KeyValuePair<string, long>> parsed = new List<KeyValuePair<string, long>>();
		foreach (string stat in (fields["stats"] ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries)) {
			string[] parts = stat.Split(':');
			long id, count;
			if (parts.Length != 3 || !long.TryParse(parts[1], out id) || !long.TryParse(parts[2], out count)) return "Error: stats must be Type:id:count,...";
			parsed.Add(new KeyValuePair<string, long>(userId + ":" + gameTypeId + ":" + parts[0].Trim() + ":" + id, count));
		}
		foreach (KeyValuePair<string, long> stat in parsed) {
			long total;
			_stats.TryGetValue(stat.Key, out total);
			_stats[stat.Key] = total + stat.Value;
		}
		return "OK";
	}

	private string LogResults(NameValueCollection fields) {
		long userId;
		int overs, runs, wickets;
		if (!TryField(fields, "userid", out userId) || !TryField(fields, "gametypeid", out overs)
			|| !TryField(fields, "runs", out runs) || !TryField(fields, "wickets", out wickets)) return "Error: userid, gametypeid, runs and wickets must be whole numbers";
		if (runs < 0 || wickets < 0) return "Error: runs and wickets cannot be negative";
		_results.Add(new Result { UserId = userId, Overs = overs, Runs = runs, Wickets = wickets });
		return "OK";
	}

	// Rows "playerName|value:..." best first, at most 100; an empty body when nothing was logged for those overs.
	private string GetLeaderboard(NameValueCollection fields) {
		string id = fields["name"] ?? string.Empty;
		Leaderboard leaderboard = _leaderboards.FirstOrDefault(lb => lb.Id == id);
		if (leaderboard == null) return "Error: there is no leaderboard called " + id;
		int overs;
		if (!TryField(fields, "overs", out overs)) return "Error: overs must be a whole number";
		IEnumerable<string> rows = _results
			.Where(r => overs == 0 || r.Overs == overs)
			.GroupBy(r => r.UserId)
			.Select(g => new { UserId = g.Key, Value = leaderboard.Score(g.Select(r => (long)r.Runs)) })
			.OrderByDescending(p => p.Value).ThenBy(p => p.UserId)
			.Take(MaxRows)
			.Select(p => NameOf(p.UserId) + "|" + p.Value);
		return string.Join(":", rows);
	}

	private string NameOf(long userId) {
		Account account;
		return _accounts.TryGetValue(userId, out account) ? account.Name : GuestName;
	}

	private static bool TryField(NameValueCollection fields, string name, out int value) {
		return int.TryParse(fields[name], out value);
	}

	private static bool TryField(NameValueCollection fields, string name, out long value) {
		return long.TryParse(fields[name], out value);
	}

	private class Account {
		public long Id;
		public string Name, Password, EmailAddress, DeviceId;
	}

	private class Result {
		public long UserId;
		public int Overs, Runs, Wickets;
	}

	private class Leaderboard {
		public string Id, Name, ColumnTitle;
		public Func<IEnumerable<long>, long> Score;	// one player's runs, one per match -> the value shown
	}

	private const string GuestName = "Guest";
	private const int MaxRows = 100;
	private static readonly char[] ReservedChars = { '|', ':', ',' };	// the leaderboard answers' separators

	private readonly Leaderboard[] _leaderboards = {
		new Leaderboard { Id = "highscore", Name = "Highest Score", ColumnTitle = "Runs", Score = runs => runs.Max() },
		new Leaderboard { Id = "totalruns", Name = "Total Runs", ColumnTitle = "Runs", Score = runs => runs.Sum() },
	};
	private readonly string[] _prefixes;
	private readonly object _gate = new object();
	private readonly Dictionary<long, Account> _accounts = new Dictionary<long, Account>();
	private readonly List<Result> _results = new List<Result>();
	private readonly Dictionary<string, long> _stats = new Dictionary<string, long>();	// "userid:gametypeid:Type:id" -> total count
	private long _nextId = 1;
	private HttpListener _listener;
	private Thread _thread;
}
