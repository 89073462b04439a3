// Stands in for the game's SmartFoxServer 2X zone (login, user variables, lobby and game rooms) and
// for its HTTP history services. Speaks the JSON-lines protocol of stubs/Sfs2X/SmartFox.cs on
// 127.0.0.1:9990 and serves files over HTTP on 127.0.0.1:8090 and :8080. The game's replies come
// from an operator (Program's standard input, or a test calling Operator).
//
// Public API, for tests hosting it in-process:
//   new StandInServer(usersFile, httpDir)  users file: `name password balance rooms dtype stype [expired]`
//                                           a line, lines starting with '#' are comments; httpDir may be null (all 404)
//   Start(), Stop()                         listen / close everything (a new instance starts afresh)
//   Operator(line)                          `<cmd> [<json object>]` sends that extension response ({} when
//                                           omitted) to every logged-in user; `leave` takes them out of
//                                           their game room; `drop` closes every connection; `lag <ms>`
//                                           delays ping answers; `refuse <code>` refuses the next login,
//                                           whoever sends it, with that error code
//   event Output                            every line the server prints (Program writes it to stdout)
//   Requests                                the extension requests received so far, in order
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace SmartFoxServer
{
	/// <summary>One extension request as received: the sender's name (null before login), the
	/// command, its parameters as JSON, and the room it was sent to (null: the zone).</summary>
	public sealed record ExtensionCall(string User, string Cmd, string Json, string Room);

	public sealed class StandInServer
	{
		public const int SfsPort = 9990;
		public static readonly int[] HttpPorts = { 8090, 8080 };
		public const string LobbyRoom = "Lobby";

		sealed class Account
		{
			public int Id, SType;
			public string Name, Password, Balance, Rooms, DType;
			public bool Expired;
		}

		sealed class Session
		{
			public TcpClient Tcp;
			public StreamWriter Writer;
			public Account User;      // null until logged in
			public bool InLobby;
			public string GameRoom;   // null when in no game room
		}

		readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
		readonly List<Session> sessions = new List<Session>();
		readonly List<ExtensionCall> requests = new List<ExtensionCall>();
		readonly object gate = new object(), printLock = new object();
		readonly string httpRoot, usersFile;
		TcpListener listener;
		readonly List<TcpListener> http = new List<TcpListener>();
		volatile int lagMs;
		int refuseCode;

		public event Action<string> Output;

		public IReadOnlyList<ExtensionCall> Requests { get { lock (requests) return requests.ToArray(); } }

		public StandInServer(string usersFile, string httpDir)
		{
			this.usersFile = usersFile;
			httpRoot = httpDir == null ? null : Path.GetFullPath(httpDir);
			int n = 0;
			foreach (var raw in File.ReadAllLines(usersFile))
			{
				n++;
				var line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				var f = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (f.Length < 6 || f.Length > 7 || !int.TryParse(f[5], out int stype) || (f.Length == 7 && f[6] != "expired"))
					throw new FormatException(usersFile + ":" + n + ": expected `name password balance rooms dtype stype [expired]`");
				accounts[f[0]] = new Account
				{
					Id = accounts.Count + 1, Name = f[0], Password = f[1], Balance = f[2], Rooms = f[3], DType = f[4],
					SType = stype, Expired = f.Length == 7,
				};
			}
		}

		public void Start()
		{
			listener = new TcpListener(IPAddress.Loopback, SfsPort);
			listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
			listener.Start();
			new Thread(AcceptLoop) { IsBackground = true, Name = "SFS accept" }.Start();

			foreach (int port in HttpPorts)
			{
				var h = new TcpListener(IPAddress.Loopback, port);
				h.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
				h.Start();
				http.Add(h);
				new Thread(() => HttpLoop(h)) { IsBackground = true, Name = "HTTP" }.Start();
			}

			Print("listening on 127.0.0.1:" + SfsPort + " (SmartFox) and :" + string.Join(", :", HttpPorts) +
				" (HTTP from " + (httpRoot ?? "nowhere") + "); users from " + usersFile);
		}

		public void Stop()
		{
			listener?.Stop();
			foreach (var h in http) h.Stop();
			lock (gate) foreach (var s in sessions.ToArray()) s.Tcp.Close();
		}

		public void Operator(string line)
		{
			line = (line ?? "").Trim();
			if (line.Length == 0) return;
			int sp = line.IndexOfAny(new[] { ' ', '\t' });
			string word = sp < 0 ? line : line.Substring(0, sp);
			string rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();

			// The words leave, drop, lag and refuse are commands unless a JSON object follows them.
			if (word == "leave" && rest == "") { OperatorLeave(); return; }
			if (word == "drop" && rest == "") { Drop(); return; }
			if (word == "lag" && !rest.StartsWith("{"))
			{
				if (int.TryParse(rest, out int ms) && ms >= 0) { lagMs = ms; Print("ping answers delayed by " + ms + " ms"); }
				else Print("usage: lag <ms>");
				return;
			}
			if (word == "refuse" && !rest.StartsWith("{"))
			{
				if (int.TryParse(rest, out int code) && code > 0) { refuseCode = code; Print("the next login will be refused: " + code); }
				else Print("usage: refuse <code>");
				return;
			}

			JsonObject data;
			try { data = rest == "" ? new JsonObject() : JsonNode.Parse(rest) as JsonObject; }
			catch (JsonException e) { Print("not a JSON object: " + e.Message); return; }
			if (data == null) { Print("not a JSON object: " + rest); return; }

			lock (gate)
			{
				var targets = sessions.Where(s => s.User != null).ToList();
				if (targets.Count == 0) { Print("no user is logged in"); return; }
				foreach (var s in targets)
					Send(s, new JsonObject { ["t"] = "ext", ["cmd"] = word, ["params"] = data.DeepClone() });
				Print("sent " + word + " to " + string.Join(", ", targets.Select(s => s.User.Name)));
			}
		}

		void OperatorLeave()
		{
			lock (gate)
			{
				var inGame = sessions.Where(s => s.User != null && s.GameRoom != null).ToList();
				if (inGame.Count == 0) { Print("no user is in a game room"); return; }
				foreach (var s in inGame) ExitRoom(s, s.GameRoom);
			}
		}

		void Drop()
		{
			Session[] all;
			lock (gate) all = sessions.ToArray();
			foreach (var s in all) s.Tcp.Close();
			Print("dropped " + all.Length + " connection(s)");
		}

		void AcceptLoop()
		{
			while (true)
			{
				TcpClient client;
				Session s;
				try { client = listener.AcceptTcpClient(); }
				catch (Exception) { return; }   // stopped
				try
				{
					s = new Session
					{
						Tcp = client,
						Writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { NewLine = "\n", AutoFlush = true },
					};
				}
				catch (Exception) { continue; }   // the client left at once
				lock (gate) sessions.Add(s);
				new Thread(() => SessionLoop(s)) { IsBackground = true, Name = "SFS session" }.Start();
			}
		}

		void SessionLoop(Session s)
		{
			try
			{
				var reader = new StreamReader(s.Tcp.GetStream(), new UTF8Encoding(false));
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					try { Handle(s, JsonNode.Parse(line).AsObject()); }
					catch (Exception e) when (e is JsonException || e is InvalidOperationException || e is FormatException)
					{
						Print("bad message " + line + ": " + e.Message);
					}
				}
			}
			catch (Exception) { }   // the connection closed or the server stopped under this session
			string who;
			lock (gate)
			{
				sessions.Remove(s);
				who = s.User?.Name;
				s.User = null;
			}
			s.Tcp.Close();
			if (who != null) Print(who + " disconnected");
		}

		void Handle(Session s, JsonObject msg)
		{
			switch ((string)msg["t"])
			{
				case "login": Login(s, (string)msg["user"], (string)msg["password"], msg["params"] as JsonObject); break;
				case "logout": Logout(s); break;
				case "leave": Leave(s, (string)msg["room"]); break;
				case "ext": Extension(s, (string)msg["cmd"], msg["params"] as JsonObject ?? new JsonObject(), (string)msg["room"]); break;
				case "ping":
					long at = (long)msg["at"];
					Task.Delay(lagMs).ContinueWith(_ => Send(s, new JsonObject { ["t"] = "pong", ["at"] = at }));
					break;
				default: Print("unknown message " + msg.ToJsonString()); break;
			}
		}

		void Login(Session s, string name, string password, JsonObject extra)
		{
			lock (gate)
			{
				string oldPassword = Text(extra, "old_password");
				int code, refused = Interlocked.Exchange(ref refuseCode, 0);
				if (refused != 0) code = refused;
				else if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(password)) code = 200;
				else if (!accounts.TryGetValue(name, out var acc)) code = 202;
				else if (oldPassword != null)
				{
					// A change-password login: the login password is the new one.
					if (oldPassword != acc.Password) code = 209;
					else
					{
						string newPassword = Text(extra, "new_password");
						acc.Password = string.IsNullOrEmpty(newPassword) ? password : newPassword;
						acc.Expired = false;
						code = 210;
					}
				}
				else if (password != acc.Password) code = 201;
				else if (s.User != null || sessions.Any(x => x.User == acc)) code = 203;
				else if (acc.Expired) code = 208;
				else
				{
					s.User = acc;
					s.InLobby = true;
					s.GameRoom = null;
					Send(s, new JsonObject { ["t"] = "login", ["user"] = UserJson(acc) });
					Send(s, new JsonObject
					{
						["t"] = "vars", ["user"] = UserJson(acc),
						["vars"] = new JsonObject { ["name"] = acc.Name, ["balance"] = acc.Balance, ["rooms"] = acc.Rooms, ["dtype"] = acc.DType, ["stype"] = acc.SType },
					});
					Send(s, new JsonObject { ["t"] = "join", ["room"] = RoomJson(LobbyRoom, false) });
					Print("login " + name + " (id " + acc.Id + ")");
					return;
				}
				Send(s, new JsonObject { ["t"] = "login_error", ["code"] = code });
				Print("login " + name + " refused: " + code + (code == 210 ? " (password changed)" : ""));
			}
		}

		void Logout(Session s)
		{
			lock (gate)
			{
				if (s.User != null) Print("logout " + s.User.Name);
				s.User = null;
				s.InLobby = false;
				s.GameRoom = null;
				Send(s, new JsonObject { ["t"] = "logout" });
			}
		}

		void Leave(Session s, string room)
		{
			lock (gate)
			{
				if (s.User == null) return;
				string target = room ?? s.GameRoom ?? (s.InLobby ? LobbyRoom : null);
				if ((target != null && target == s.GameRoom) || (target == LobbyRoom && s.InLobby)) ExitRoom(s, target);
				else Print("leave " + room + ": " + s.User.Name + " is not in that room");
			}
		}

		void Extension(Session s, string cmd, JsonObject data, string room)
		{
			string json = data.ToJsonString();
			string user;
			lock (gate) user = s.User?.Name;
			lock (requests) requests.Add(new ExtensionCall(user, cmd, json, room));
			Print("request " + cmd + " " + json + " (" + (user ?? "not logged in") + ", room " + (room ?? "none") + ")");

			if (cmd != "join_room") return;
			lock (gate)
			{
				if (s.User == null) return;
				string name = Text(data, "room_name");
				if (string.IsNullOrEmpty(name))
				{
					Send(s, new JsonObject { ["t"] = "join_error", ["message"] = "join_room needs room_name" });
					return;
				}
				if (s.GameRoom != null && s.GameRoom != name) ExitRoom(s, s.GameRoom);
				s.GameRoom = name;
				Send(s, new JsonObject { ["t"] = "join", ["room"] = RoomJson(name, true) });
				Print(s.User.Name + " joined " + name);
			}
		}

		/// <summary>Takes the user out of that room (game room or lobby) and tells the client. Under gate.</summary>
		void ExitRoom(Session s, string room)
		{
			bool game = room == s.GameRoom;
			if (game) s.GameRoom = null; else s.InLobby = false;
			Send(s, new JsonObject { ["t"] = "exit", ["room"] = RoomJson(room, game), ["user"] = UserJson(s.User) });
			Print(s.User.Name + " left " + room);
		}

		void HttpLoop(TcpListener h)
		{
			while (true)
			{
				TcpClient client;
				try { client = h.AcceptTcpClient(); }
				catch (Exception) { return; }   // stopped
				try { using (client) Serve(client.GetStream()); }
				catch (Exception) { }   // the client left mid-answer
			}
		}

		/// <summary>HTTP/1.1, one request a connection: GET answers the file at the URL's path under
		/// the http folder plus ".json" (query ignored); anything else is 404.</summary>
		void Serve(NetworkStream stream)
		{
			var reader = new StreamReader(stream, Encoding.ASCII);
			string[] request = (reader.ReadLine() ?? "").Split(' ');
			while (!string.IsNullOrEmpty(reader.ReadLine())) { }   // headers
			string target = request.Length > 1 ? request[1] : "/";
			int q = target.IndexOf('?');
			string path = Uri.UnescapeDataString(q < 0 ? target : target.Substring(0, q));
			string file = httpRoot == null ? null : Path.GetFullPath(Path.Combine(httpRoot, path.TrimStart('/') + ".json"));
			bool found = request[0] == "GET" && file != null &&
				file.StartsWith(httpRoot + Path.DirectorySeparatorChar, StringComparison.Ordinal) && File.Exists(file);
			byte[] body = found ? File.ReadAllBytes(file) : Encoding.UTF8.GetBytes("not found");
			string head = "HTTP/1.1 " + (found ? "200 OK" : "404 Not Found") + "\r\nContent-Type: " +
				(found ? "application/json; charset=utf-8" : "text/plain") + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
			stream.Write(Encoding.ASCII.GetBytes(head));
			stream.Write(body);
			Print(request[0] + " " + target + " " + (found ? 200 : 404));
		}

		void Send(Session s, JsonObject msg)
		{
			string line = msg.ToJsonString();
			lock (s)
			{
				try { s.Writer.WriteLine(line); }
				catch (IOException) { }
				catch (ObjectDisposedException) { }
				catch (InvalidOperationException) { }
			}
		}

		void Print(string text)
		{
			lock (printLock) Output?.Invoke(text);
		}

		static string Text(JsonObject o, string key) => o != null && o[key] is JsonValue v && v.GetValueKind() == JsonValueKind.String ? (string)v : null;

		static JsonObject UserJson(Account a) => new JsonObject { ["id"] = a.Id, ["name"] = a.Name };

		static JsonObject RoomJson(string name, bool game) => new JsonObject { ["name"] = name, ["game"] = game };
	}
}
