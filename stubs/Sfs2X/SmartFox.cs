// Stands in for the SmartFox 2X client (Sfs2X.SmartFox): connects over TCP to ConfigData.Host:Port
// and exchanges one JSON object per line with stubs/SmartFoxServer.
//
// Client → server: {"t":"login","user","password","zone","params":{..}}, {"t":"logout"},
//   {"t":"leave","room":name|null}, {"t":"ext","cmd","params":{..},"room":name|null}, {"t":"ping","at":n}.
// Server → client: {"t":"login","user":{"id","name"}}, {"t":"login_error","code"},
//   {"t":"vars","user":{..},"vars":{name: value}}, {"t":"join","room":{"name","game"}},
//   {"t":"join_error","message"}, {"t":"exit","room":{..},"user":{..}}, {"t":"logout"},
//   {"t":"ext","cmd","params":{..}}, {"t":"pong","at":n} (the ping's "at" echoed).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace Sfs2X
{
	public class SmartFox
	{
		static readonly TimeSpan ConnectTimeout = TimeSpan.FromSeconds(10);

		readonly Dictionary<string, List<EventListenerDelegate>> listeners = new Dictionary<string, List<EventListenerDelegate>>();
		readonly ConcurrentQueue<BaseEvent> queue = new ConcurrentQueue<BaseEvent>();
		readonly object sync = new object();      // connection, rooms, lag timer
		readonly object writeLock = new object();
		readonly List<Room> joinedRooms = new List<Room>();
		TcpClient tcp;
		StreamWriter writer;
		Timer lagTimer;
		bool manualDisconnect;
		volatile bool connected, connecting;
		volatile User mySelf;

		/// <summary>True (the default): events wait in a queue until ProcessEvents. False: they are
		/// dispatched at once, on the network thread.</summary>
		public bool ThreadSafeMode { get; set; } = true;
		public bool IsConnected => connected;
		public bool IsConnecting => connecting;
		/// <summary>The zone of the ConfigData last passed to Connect.</summary>
		public string CurrentZone { get; private set; }
		public User MySelf => mySelf;
		public SFSUserManager UserManager { get; } = new SFSUserManager();
		/// <summary>There is no UDP channel.</summary>
		public bool UdpInited => false;

		/// <summary>The most recently joined room the user is still in, or null.</summary>
		public Room LastJoinedRoom { get { lock (sync) return joinedRooms.Count == 0 ? null : joinedRooms[joinedRooms.Count - 1]; } }

		/// <summary>Each registration runs once per event: a handler registered twice runs twice.</summary>
		public void AddEventListener(string eventType, EventListenerDelegate listener)
		{
			lock (listeners)
			{
				if (!listeners.TryGetValue(eventType, out var list)) listeners[eventType] = list = new List<EventListenerDelegate>();
				list.Add(listener);
			}
		}

		public void RemoveAllEventListeners() { lock (listeners) listeners.Clear(); }

		/// <summary>Runs every queued event's handlers on the caller's thread. An exception from a
		/// handler propagates; the events after it stay queued for the next call.</summary>
		public void ProcessEvents()
		{
			while (queue.TryDequeue(out var evt)) Dispatch(evt);
		}

		/// <summary>Connects on a background thread; CONNECTION {success} tells the outcome. Ignored
		/// while connected or connecting.</summary>
		public void Connect(ConfigData cfg)
		{
			lock (sync)
			{
				if (connected || connecting) return;
				connecting = true;
				CurrentZone = cfg.Zone;
			}
			new Thread(() => Run(cfg.Host, cfg.Port)) { IsBackground = true, Name = "Sfs2X connection" }.Start();
		}

		/// <summary>Closes the connection, so IsConnected is false at once; CONNECTION_LOST
		/// {reason:"manual"} follows.</summary>
		public void Disconnect()
		{
			lock (sync)
			{
				if (tcp == null) return;
				manualDisconnect = true;
				connected = false;
				tcp.Close();
			}
		}

		/// <summary>Sends the request; does nothing while not connected.</summary>
		public void Send(BaseRequest request) => Write(request.ToMessage());

		/// <summary>Pings the server at once and then every interval seconds while enabled; each answer
		/// raises PING_PONG {lagValue: round trip in ms}. Stops at logout and disconnection.</summary>
		public void EnableLagMonitor(bool enabled, int interval)
		{
			lock (sync)
			{
				lagTimer?.Dispose();
				lagTimer = enabled ? new Timer(_ => Write(new JsonObject { ["t"] = "ping", ["at"] = Stopwatch.GetTimestamp() }),
					null, TimeSpan.Zero, TimeSpan.FromSeconds(interval)) : null;
			}
		}

		void Write(JsonObject message)
		{
			string line = message.ToJsonString();
			lock (writeLock)
			{
				StreamWriter w;
				lock (sync) w = writer;
				if (w == null) return;
				try { w.WriteLine(line); }
				catch (IOException) { }              // the reader thread reports the loss
				catch (ObjectDisposedException) { }
			}
		}

		void Run(string host, int port)
		{
			var client = new TcpClient();
			try
			{
				using (var cts = new CancellationTokenSource(ConnectTimeout))
					client.ConnectAsync(host, port, cts.Token).AsTask().GetAwaiter().GetResult();
			}
			catch (Exception)
			{
				client.Dispose();
				connecting = false;
				Raise(SFSEvent.CONNECTION, "success", false);
				return;
			}

			var stream = client.GetStream();
			lock (sync)
			{
				tcp = client;
				manualDisconnect = false;
				writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\n", AutoFlush = true };
				connected = true;
				connecting = false;
			}
			Raise(SFSEvent.CONNECTION, "success", true);

			try
			{
				var reader = new StreamReader(stream, new UTF8Encoding(false));
				string line;
				while ((line = reader.ReadLine()) != null) Receive(line);
			}
			catch (Exception) { }   // closed by either side

			bool manual;
			lock (sync)
			{
				manual = manualDisconnect;
				writer = null;
				tcp = null;
				client.Dispose();
				lagTimer?.Dispose();
				lagTimer = null;
				joinedRooms.Clear();
				connected = false;
			}
			mySelf = null;
			UserManager.Clear();
			Raise(SFSEvent.CONNECTION_LOST, "reason", manual ? "manual" : "unknown");
		}

		void Receive(string line)
		{
			try
			{
				var msg = JsonNode.Parse(line).AsObject();
				switch ((string)msg["t"])
				{
					case "login":
						mySelf = UserManager.Get(msg["user"], true);
						Raise(SFSEvent.LOGIN);
						break;
					case "login_error":
						int code = (int)msg["code"];
						Raise(SFSEvent.LOGIN_ERROR, "errorCode", code, "errorMessage", SFSErrorCodes.GetErrorMessage(code));
						break;
					case "vars":
						var user = UserManager.Get(msg["user"]);
						user.SetVariables(msg["vars"].AsObject());
						Raise(SFSEvent.USER_VARIABLES_UPDATE, "user", user);
						break;
					case "join":
						var room = Room.FromJson(msg["room"]);
						lock (sync)
						{
							joinedRooms.RemoveAll(r => r.Name == room.Name);
							joinedRooms.Add(room);
						}
						Raise(SFSEvent.ROOM_JOIN, "room", room);
						break;
					case "join_error":
						Raise(SFSEvent.ROOM_JOIN_ERROR, "errorMessage", (string)msg["message"]);
						break;
					case "exit":
						var leaver = UserManager.Get(msg["user"]);
						string name = (string)msg["room"]["name"];
						Room left;
						lock (sync)
						{
							left = joinedRooms.Find(r => r.Name == name) ?? Room.FromJson(msg["room"]);
							if (leaver.IsItMe) joinedRooms.RemoveAll(r => r.Name == name);
						}
						Raise(SFSEvent.USER_EXIT_ROOM, "room", left, "user", leaver);
						break;
					case "logout":
						lock (sync)
						{
							joinedRooms.Clear();
							lagTimer?.Dispose();
							lagTimer = null;
						}
						mySelf = null;
						UserManager.Clear();
						Raise(SFSEvent.LOGOUT);
						break;
					case "ext":
						Raise(SFSEvent.EXTENSION_RESPONSE, "cmd", (string)msg["cmd"], "params", SFSObject.FromJson(msg["params"]?.AsObject()));
						break;
					case "pong":
						int lag = (int)Math.Round(Stopwatch.GetElapsedTime((long)msg["at"]).TotalMilliseconds);
						Raise(SFSEvent.PING_PONG, "lagValue", lag);
						break;
				}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("Sfs2X: cannot handle message " + line + ": " + e.Message);
			}
		}

		void Raise(string type, params object[] keysAndValues)
		{
			var p = new Dictionary<string, object>();
			for (int i = 0; i < keysAndValues.Length; i += 2) p[(string)keysAndValues[i]] = keysAndValues[i + 1];
			var evt = new BaseEvent(type, p);
			if (ThreadSafeMode) { queue.Enqueue(evt); return; }
			try { Dispatch(evt); }
			catch (Exception e) { Console.Error.WriteLine("Sfs2X: " + type + " handler failed: " + e); }
		}

		void Dispatch(BaseEvent evt)
		{
			EventListenerDelegate[] handlers;
			lock (listeners)
			{
				if (!listeners.TryGetValue(evt.Type, out var list)) return;
				handlers = list.ToArray();
			}
			foreach (var h in handlers) h(evt);
		}
	}
}
