/*
 * Keeps a single persistent SmartFox client and relays its events to other classes through the
 * public Action fields. Awake claims the singleton, builds the connection config (host from a
 * -host argument when given) and registers custom error texts; InitSmartFox then creates the
 * client and its listeners, and Connect opens it. Events are drained in FixedUpdate, and Update
 * reconnects after a lost or failed connection by counting down whole seconds. The Send methods
 * build SFSObject payloads for login, password change, room join and other extension commands,
 * attaching a device identifier read from a file kept under the user's documents folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using Sfs2X.Util;
using Sfs2X.Logging;
using System.Diagnostics;
using System.Security.Cryptography;
using SFSLitJson;
using System.Net;

namespace Aptitude {
/// <summary>
/// Carries the device and spin type read from user variables; either field stays null when its
/// variable is absent.
/// </summary>
public class DeviceConfig
{
	public string deviceType;
	public string spinType;

}

	
	public class SFSConnect : MonoBehaviour {
		
		internal const string baseURL = "http://203.0.113.4:8090/drarotorcasino/";
		
		private static SFSConnect mInstance = null;
		/// <summary>
		/// The host given as "-host NAME" on the command line, or null. It takes the place of the
		/// SmartFox host and of the host of every http address (port and path stay).
		/// </summary>
		internal static string hostName = HostArgument(Environment.GetCommandLineArgs());
		/// <summary>
		/// A retry is allowed only while the failure count stays below this, so with 2 only the
		/// first loss or failed connect after a success schedules one.
		/// </summary>
		static int MAX_RETRY_ATTEMPTS = 2;
		/// <summary>
		/// Number of one-second ticks Update waits before reconnecting, so a retry starts about
		/// three seconds after canAttempt is set.
		/// </summary>
		static int RECONNECT_WAIT_TIME = 3;
		static SmartFox sfs;
		private string defaultHost = "203.0.113.4";
		private string defaultZone = "DraroTorCasino";
		private int defaultTcpPort = 9990;
		/// <summary>
		/// Seconds left in the current tick of Update's reconnect countdown.
		/// </summary>
		private float timeLeft = 1.0f;
		
		//Actions that other classes can register to, and get called during certain events
		public Action<String> onError;
		public Action<String, String> onLoginError;
		public Action<String> onRoomJoined;
		public Action onLoginSuccess;
		public Action onLogout;
		public Action<String, String, String, DeviceConfig> onLobbyDataRecieved;
		public Action onUDPInitSuccess;
		public Action<String> onUDPInitFailure;
		public Action<Boolean> onConnection;
		public Action<String> onConnectionLost;
		public Action<String> onConStatusUpdate;
		public Action<String, ISFSObject> onExtensionResponse;
		public Action<int> onPingPong;
		public Action onUserLeaveRoom;
		
		private ConfigData cfg;
		private int noOfRetryAttempts = 0;
		private int reconnectCounter = 0;
		private bool canAttempt = false;
		private double conAttemptStartTime;
		private double conAttemptEndTime;
		private bool slowInternetConnectivity;
		/// <summary>
		/// Output lines collected by RunCmdCommand's handler; cleared at the start of each run.
		/// </summary>
		List<string> cmdOutput = new List<string>();

		/// <summary>
		/// Sent as "loc" with login and password requests; stays "NA" unless FetchIpAddress finds a
		/// city.
		/// </summary>
		internal string locationData;
		
		#region Unity Functions
		
		void Awake()
		{
			// The first instance survives scene loads; any later copy destroys its own object and
			// returns before touching the config.
			if(mInstance == null) {
				mInstance =  this;
				DontDestroyOnLoad(gameObject);
			} else if(mInstance != this){
				Destroy(gameObject);
				return;
			}
			
			cfg = new ConfigData();

			// The -host argument, when given, overrides the default host; port and zone stay
			// fixed.
			cfg.Host = hostName ?? defaultHost;
			cfg.Port = defaultTcpPort;
			cfg.Zone = defaultZone;
			cfg.Debug = false;
			cfg.UseBlueBox = false;

			// Replaces the client library's messages for these error codes, which then reach
			// onLoginError as the error message.
			SFSErrorCodes.SetErrorMessage(200,"Empty username or password..");
			SFSErrorCodes.SetErrorMessage(201,"Incorrect pasword");
			SFSErrorCodes.SetErrorMessage(202,"Invalid Username");
			SFSErrorCodes.SetErrorMessage(203,"User already logged In");
			SFSErrorCodes.SetErrorMessage(204,"Please upgrade to the latest version to continue playing Triple Chance.");
			SFSErrorCodes.SetErrorMessage(206,"Please Contact Office");
			SFSErrorCodes.SetErrorMessage(207,"Network Error");
			SFSErrorCodes.SetErrorMessage(208,"Password expired");
			SFSErrorCodes.SetErrorMessage(209,"Incorrect old password");
			SFSErrorCodes.SetErrorMessage(210,"Password changed");

			// Creates the identity file on first run, before any login reads it through
			// getSystemUniqueID.
			GenerateSystemUniqueID();
			locationData = "NA";
		}

		internal string GetLocalIPAddress
		{
			get
			{
				string localIP = string.Empty;
				// Takes the first IPv4 address of the local host; the result is empty when it has
				// none.
				IPHostEntry host = Dns.GetHostEntry(Dns.GetHostName());
				foreach (IPAddress ip in host.AddressList)
				{
					if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
					{	
						localIP = ip.ToString();
						break;
					}
				}
				return localIP;
			}
		}

		IEnumerator FetchIpAddress()
		{
			string apiKey = "YOUR_IPSTACK_ACCESS_KEY";
			string apiUrl = "http://api.ipstack.com/" + GetLocalIPAddress + "?access_key=" + apiKey;
			 WWW www = new WWW(apiUrl);	    
        	while (!www.isDone) {
            	yield return null;
        	}
        	string jsondata = www.text;

			// The reply is parsed as JSON and only its city is kept.
			JsonData data = JsonMapper.ToObject (jsondata);

			locationData = (data ["city"] == null) ? "NA" : (string)data ["city"];
		}

		static string HostArgument(string[] args)
		{
			// With args ["game.exe", "-host", "example"] the index is 1 and the result is
			// "example"; a trailing "-host" with nothing after it yields null.
			int i = Array.IndexOf(args, "-host");
			return (i >= 0 && i + 1 < args.Length) ? args[i + 1] : null;
		}

		/// <summary>
		/// Returns url with its host replaced by hostName; without the setting it stays as written.
		/// </summary>
		internal static string Url(string url)
		{
			if (hostName == null)
				return url;
			int start = url.IndexOf("://") + 3;
			int end = url.IndexOfAny(new char[] { ':', '/' }, start);
			return url.Substring(0, start) + hostName + (end < 0 ? string.Empty : url.Substring(end));
		}

		public static SFSConnect Instance {
			get {
				return mInstance;
			}
		}
		
		public void InitSmartFox()
		{
			// Listeners are removed from any previous client before it is dropped, so a replaced
			// client no longer calls these handlers.
			if (sfs != null)
			{
				sfs.RemoveAllEventListeners();
				sfs = null;
			}

			sfs = new SmartFox();	
			// In thread-safe mode events queue until ProcessEvents runs in FixedUpdate, so
			// handlers run on Unity's main thread.
			sfs.ThreadSafeMode = true;
			
			sfs.AddEventListener(SFSEvent.CONNECTION, OnConnection);
			sfs.AddEventListener(SFSEvent.PING_PONG, OnPingPong);
			sfs.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
			sfs.AddEventListener(SFSEvent.LOGIN, OnLogin);
			sfs.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
			sfs.AddEventListener(SFSEvent.ROOM_JOIN, OnRoomJoin);
			sfs.AddEventListener(SFSEvent.LOGOUT, OnLogout);
			sfs.AddEventListener(SFSEvent.ROOM_JOIN_ERROR, OnRoomJoinError);
			sfs.AddEventListener(SFSEvent.USER_VARIABLES_UPDATE, OnUserVarUpdate);
			sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
			sfs.AddEventListener(SFSEvent.USER_EXIT_ROOM, OnUserLeaveRoom);
			
		}

		public void OnPingPong(BaseEvent evt)
		{
			if(onPingPong != null)
				onPingPong((int)evt.Params["lagValue"]);
		}
		
		public void Connect()
		{
			// The start time lets OnConnection flag connections that took 8 seconds or more as
			// slow.
			conAttemptStartTime = Time.time;
			sfs.Connect(cfg);
		}
		
		void Update()
		{
			//Attempts to connect to server
			if (IsInitialized && !sfs.IsConnected && !sfs.IsConnecting && canAttempt)
			{
				timeLeft -= Time.deltaTime;
				if(timeLeft < 0f) {
					timeLeft = 1.0f;
					reconnectCounter ++;
					// Example: ticks end at about 1, 2 and 3 seconds; at the third,
					// reconnectCounter reaches 3, the flag clears so only one attempt starts, and
					// a brand-new client is created and connected.
					if(reconnectCounter == SFSConnect.RECONNECT_WAIT_TIME) {
						reconnectCounter = 0;
						canAttempt = false;
						InitSmartFox();
						Connect(); 
					}
				}
			}
		}
		
		void FixedUpdate()
		{
			if(sfs != null)
				sfs.ProcessEvents();
		}
		
		#endregion

		#region EventListener
		private void OnRoomJoinError(BaseEvent evt)
		{
			if(onError != null)
				onError("Room join failed: " + (string)evt.Params["errorMessage"]);
		}
		
		private void OnRoomJoin(BaseEvent evt)
		{
			// Cancelling first makes a repeated join restart the keep-alive rather than stack a
			// second timer; it then fires every 120 seconds.
			CancelInvoke("SendNeverExpireSessionRequest");
			InvokeRepeating("SendNeverExpireSessionRequest", 120f, 120f);

			UnityEngine.Debug.Log("OnRoomJoin Success");
			
			// Game rooms report their name to onRoomJoined; any other room raises
			// onUDPInitSuccess.
			Room room = (Room)evt.Params["room"];
			if(room.IsGame)
			{
				if(onRoomJoined != null)
					onRoomJoined(room.Name);
			}
			else
			{
				if(!sfs.UdpInited)
				{
					if(onUDPInitSuccess != null)
						onUDPInitSuccess();
				}
				else
				{
					if(onUDPInitSuccess != null)
						onUDPInitSuccess();
				}
			}
		}
		
		private void OnLogin(BaseEvent evt)
		{
			UnityEngine.Debug.Log("OnLogin Success");
			if(onLoginSuccess != null)
				onLoginSuccess();
			// Lag monitoring starts after login with a 10-second interval; its readings reach
			// onPingPong as lagValue.
			sfs.EnableLagMonitor(true, 10);
		}
		
		private void OnLogout(BaseEvent evt)
		{
			if(onLogout != null)
				onLogout();
		}
		
		/// <summary>
		/// Gathers the user's variables into lobby data; unmatched names keep empty strings, and
		/// listeners are called even when no variable matched.
		/// </summary>
		private void OnUserVarUpdate(BaseEvent evt)
		{
			string user = "";
			string balance = "";
			string roomName = "";
			string deviceType = "";
			string spinType = "";
			DeviceConfig dConfig = new DeviceConfig ();

			SFSUser u = (SFSUser)evt.Params["user"];
			List<UserVariable> userVariables = u.GetVariables();
			
			foreach (UserVariable v in userVariables)
			{
				if(v.Name == "name"){
					user = v.GetStringValue();
				}
				
				if(v.Name == "rooms" ){
					roomName = v.GetStringValue();
				}
				 
				if(v.Name == "balance" ){
					balance = v.GetStringValue();
				}

				if(v.Name == "dtype" ){
					deviceType = v.GetStringValue();

					dConfig.deviceType = deviceType;
					UnityEngine.Debug.Log(deviceType);
				}

				if(v.Name == "stype" ){
					// The spin type arrives as an integer and is passed on as text, e.g. 2 becomes
					// "2".
					spinType = v.GetIntValue().ToString();
					UnityEngine.Debug.Log(spinType);

					dConfig.spinType = spinType;
				}
			}

			if(onLobbyDataRecieved != null)
				onLobbyDataRecieved(user, balance, roomName, dConfig);
		}
		
		private void OnLoginError( BaseEvent evt)
		{
			if(onLoginError != null) {
				// The code is converted to text before both reach listeners; nothing is read when
				// no listener is set.
				string errCode = evt.Params ["errorCode"].ToString ();
				onLoginError((string)evt.Params["errorMessage"], errCode);
			}
		}
		
		private void OnConnectionLost(BaseEvent evt)
		{
			UnityEngine.Debug.Log("OnConnectionLost");
			// Losses and failed connects share one counter, which only a successful connection
			// resets.
			noOfRetryAttempts ++;
			if(noOfRetryAttempts < MAX_RETRY_ATTEMPTS) {
				canAttempt = true;
			}
			timeLeft = 1.0f;
			
			string reason = (string)evt.Params["reason"];
			
			if(onConnectionLost != null)
				onConnectionLost("Connection was lost; reason is: " + reason);
		}
		
		private void OnConnection(BaseEvent evt)
		{
			conAttemptEndTime = Time.time;
			if ((bool)evt.Params["success"])
			{
				noOfRetryAttempts = 0;
				canAttempt = false;
				// Example: start at 10.0 s and success at 18.5 s gives 8.5, which sets the slow
				// flag; once set it stays set.
				if((conAttemptEndTime - conAttemptStartTime) >= 8) {
					slowInternetConnectivity = true;
				}
				if(onConnection != null)
					onConnection(true);
			}
			else
			{
				timeLeft = 1.0f;
				noOfRetryAttempts ++;
				if(noOfRetryAttempts < MAX_RETRY_ATTEMPTS) {
					// While retries remain, the retry panel is shown and Update reconnects; after
					// the last one listeners receive false.
					UIManager.Instance.retryConPanel.SetActive(true);
					canAttempt = true;
				}
				else{
					if(onConnection != null)
						onConnection(false);
				}
			}
		}
		
		private void OnExtensionResponse(BaseEvent evt)
		{
			string cmd = (string)evt.Params["cmd"];
			ISFSObject dataObject = (SFSObject)evt.Params["params"];

			if(onExtensionResponse != null)
			{
				onExtensionResponse(cmd, dataObject);
			}
		}

		private void OnUserLeaveRoom(BaseEvent evt)
		{
			var room =  (Room)evt.Params["room"];
			var user = (User)evt.Params[ "user" ];
			// Fires only when the current user leaves a game room; other users leaving and
			// non-game rooms are ignored.
			if(room.IsGame && user.IsItMe)
			if(onUserLeaveRoom != null)	
				onUserLeaveRoom();
		}
		
		#endregion
		
		#region Utility methods to send requests
		public static bool IsInitialized
		{
			get
			{
				return (sfs != null);
			}
		}
		
		public static bool IsConnected
		{
			get
			{
				return (sfs != null && sfs.IsConnected);
			}
		}
		
		/// <summary>
		/// send login request
		/// </summary>
		/// <param name="username">userName</param>
		/// <param name="password">password</param>
		public void SendLoginRequest(string username, string password)
		{	
			// Login carries the client version, the stored device identifier, local IP and
			// location alongside the credentials, into the zone the client currently holds.
			ISFSObject dataToSend = new SFSObject();
			dataToSend.PutText("game_version",  Application.version);
			// The identifier comes from the stored file or the device id; the user name does not
			// change it.
			string macAddress = getSystemUniqueID(username);
			dataToSend.PutText("mac_address", macAddress); 
			dataToSend.PutText("new_password", string.Empty); 

			dataToSend.PutText("device_type", "D"); 
			dataToSend.PutText("ip",  GetLocalIPAddress); 
			dataToSend.PutText("loc",  locationData);
			dataToSend.PutText("dtype", "D"); 
			sfs.Send(new LoginRequest(username, password, sfs.CurrentZone, dataToSend));
		}

		internal void SendChangePassLoginRequest(string username, string curPassword, string newPassword)
		{	
			ISFSObject dataToSend = new SFSObject();
			dataToSend.PutText("room_name", "TC1"); 
			dataToSend.PutText("game_version",  Application.version);
			string macAddress = getSystemUniqueID(username);
			dataToSend.PutText("mac_address", macAddress); 
			dataToSend.PutText("old_password", curPassword); 
			dataToSend.PutText("new_password", newPassword); 
			dataToSend.PutText("ip",  GetLocalIPAddress); 
			dataToSend.PutText("loc",  locationData);
			dataToSend.PutText("dtype", "D"); 
			dataToSend.PutText("device_type", "D"); 
			
			// The new password is the login credential, while the old one travels only inside the
			// payload.
			sfs.Send(new LoginRequest(username, newPassword, sfs.CurrentZone, dataToSend));
		}


		private string processorID
		{
			get{
				string cpuID = string.Empty;
				if(cmdOutput.Count > 1) 
				{
					cpuID = cmdOutput[1];
				}
				return cpuID;
			}
			
		}
		/// <summary>
		/// Runs the command through cmd.exe without a window and returns at once; output lines
		/// arrive later through the handlers.
		/// </summary>
		public void RunCmdCommand(string command)
		{
			// setup the process with the ProcessStartInfo class
			cmdOutput.Clear();
			System.Diagnostics.Process process = new System.Diagnostics.Process();
			process.StartInfo.FileName = "cmd.exe";
			process.StartInfo.Arguments = "/c " + command;
			process.StartInfo.RedirectStandardOutput = true;
			process.StartInfo.RedirectStandardError = true;
			process.StartInfo.UseShellExecute = false;
			process.StartInfo.CreateNoWindow = true;
			process.OutputDataReceived += new DataReceivedEventHandler(ProcessOutputHandler);
         	process.ErrorDataReceived += new DataReceivedEventHandler(ProcessErrorHandler); 
			process.Start();
			process.BeginOutputReadLine();
         	process.BeginErrorReadLine();
		}

		 private void ProcessOutputHandler(object sender, DataReceivedEventArgs e)
         {
            if (!string.IsNullOrEmpty(e.Data))
            {
               	cmdOutput.Add(e.Data);
            }
         }

		private void ProcessErrorHandler(object sender, DataReceivedEventArgs e)
         {
            if (!string.IsNullOrEmpty(e.Data))
            {
				UnityEngine.Debug.LogError("Error: " + e.Data +":" );
            }
         }

	private void GenerateSystemUniqueID()
		{
			string processorIDKey = SystemInfo.deviceUniqueIdentifier;
			
			string dateIDKey;
			// Milliseconds from 1970 to the current local time, cut to whole seconds, form the
			// time part of the stored identifier.
			DateTime time = new DateTime(1970, 1, 1, 0, 0, 0);
     		DateTime nowTime = new DateTime(DateTime.Now.Year,DateTime.Now.Month,DateTime.Now.Day,DateTime.Now.Hour,DateTime.Now.Minute, DateTime.Now.Second);
     		TimeSpan span = nowTime - time;
			dateIDKey = span.TotalMilliseconds.ToString("####");
			string folderForExe = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
			folderForExe += "/MyGameFiles";
			string fileToCheck = folderForExe + "/ptwi.txt";

			// The folder is created hidden once; later runs reuse it.
			if(!Directory.Exists(folderForExe))
				{
					Directory.CreateDirectory(folderForExe);
					DirectoryInfo dInfo = new DirectoryInfo(folderForExe);
            		dInfo.Attributes |= FileAttributes.Hidden;
				}
				//check for file in the folder
				if(!File.Exists(fileToCheck))
				{
					// The file is written only when missing, as the device id and time joined by
					// an underscore; an existing file is only read and logged.
					using (StreamWriter sw = File.CreateText(fileToCheck)){
						string storingData = processorIDKey + "_" + dateIDKey;
						sw.WriteLine(storingData);
					}
					System.IO.File.SetAttributes(fileToCheck, FileAttributes.ReadOnly);
					System.IO.File.SetAttributes(fileToCheck, FileAttributes.Hidden);
				}
				else
				{
					string[] readIDData = File.ReadAllLines(fileToCheck);
					foreach(var bg in readIDData)
					UnityEngine.Debug.Log(bg);
				}

		}

		private string getSystemUniqueID(string userName)
		{
			string processorIDKey = SystemInfo.deviceUniqueIdentifier;
			
			string folderForExe;
			
			folderForExe = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
			folderForExe += "/MyGameFiles";
			string fileToCheck = folderForExe + "/ptwi.txt";

			if(File.Exists(fileToCheck))
			{
				string[] readIDData = File.ReadAllLines(fileToCheck);
				// Only the file's first line is used; without the file the plain device id is
				// returned.
				processorIDKey = readIDData[0];
			}
			return processorIDKey;
		}






		private string GetMacAddress()
		{
			string macAddress = string.Empty;
			long maxSpeed = -1;

			foreach (System.Net.NetworkInformation.NetworkInterface nic in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
			{
				UnityEngine.Debug.Log("Found MAC Address: " + nic.GetPhysicalAddress() + " Type: " + nic.NetworkInterfaceType);

				string tempMac = nic.GetPhysicalAddress().ToString();
				// Keeps the fastest interface whose physical address has at least 12 characters;
				// on equal speed the first one found stays.
				if (nic.Speed > maxSpeed && !string.IsNullOrEmpty(tempMac) && tempMac.Length >= 12)
				{
					UnityEngine.Debug.Log("New Max Speed = " + nic.Speed + ", MAC: " + tempMac);
					maxSpeed = nic.Speed;
					macAddress = tempMac;
				}
			}

			return macAddress;
		}
		
		/// <summary>
		/// Sends a logout request if connected
		/// Handles the event OnConnectionLogout
		/// </summary>
		public void SendLogoutRequest()
		{
			sfs.Send(new LogoutRequest());
		}

		internal void SendNeverExpireSessionRequest()
		{
			// The keep-alive sends an empty dummy command only while connected and inside a game
			// room.
			if(sfs.IsConnected )
			{
				var room = sfs.LastJoinedRoom;
				if(room != null && room.IsGame) {
					ISFSObject dataToSend = new SFSObject();
					SendExtensionRequest ("dummy", dataToSend);
				}
			}
		}

		/// <summary>
		/// send Join room request
		/// </summary>
		/// <param name="roomName">room name</param>
		public void JoinRoom(string roomName, bool printGame, int gameTime)
		{
			UnityEngine.Debug.Log("roomName: " + roomName);

			ISFSObject dataToSend = new SFSObject();

			dataToSend.PutText("room_name", roomName);
			dataToSend.PutText("game_version",  Application.version);
			// Example: printGame true sends "P", false sends "D"; gameTime 30 goes out as "30".
			dataToSend.PutText("game_type", printGame? "P":"D"); 
			dataToSend.PutText("counter", gameTime.ToString()); 

			SendExtensionRequest ("join_room", dataToSend);
		}
		
		/// <summary>
		/// leave Room
		/// </summary>
		public void LeaveRoom()
		{
			Room room = sfs.LastJoinedRoom;
			sfs.Send(new LeaveRoomRequest(room));
		}
	
		/// <summary>
		/// Send Extension request to communicate with server using requestdata
		/// </summary>
		/// <param name="cmd">command string</param>
		/// <param name="requestData">data to be sent to the server</param>
		public void SendExtensionRequest(string cmd, ISFSObject requestData)
		{
			UnityEngine.Debug.Log(cmd);
			Room last_joined_room = sfs.LastJoinedRoom;
			
			// Every extension request is tied to the last joined room and goes over TCP, as the
			// false UDP flag shows.
			ExtensionRequest request = new ExtensionRequest(cmd, requestData, last_joined_room, false);
			sfs.Send(request);
		}
		
		/// <summary>
		/// Returns self user
		/// </summary>
		/// <returns>self user object</returns>
		public User MySelf()
		{
			return sfs.MySelf;
		}
		
		/// <summary>
		/// returns the user for the given id
		/// </summary>
		/// <param name="userId">id</param>
		/// <returns>user object</returns>
		public User GetUserById(int userId)
		{
			return sfs.UserManager.GetUserById(userId);

		}
		
		/// <summary>
		/// get the last joined room name
		/// </summary>
		/// <returns>returns the name of last joined room</returns>
		public string GetLastJoinedRoomName()
		{
			// Reads LastJoinedRoom directly, so a room must have been joined first.
			return sfs.LastJoinedRoom.Name;
		}

		public bool IsSlowInternetConnectivity
		{
			get
			{
				return slowInternetConnectivity;
			}
		}

		#endregion
		public void OnApplicationQuit()
		{
			// Listeners are removed before disconnecting, so the handlers do not run for the
			// disconnect made while quitting.
			if(sfs.IsConnected)
			{
				sfs.RemoveAllEventListeners();
				sfs.Disconnect();
			}
		}

	}

}
