// Stands in for SmartFox's event core (Sfs2X.Core): the event names the project listens to and the
// event object its handlers receive.
using System.Collections.Generic;

namespace Sfs2X.Core
{
	public delegate void EventListenerDelegate(BaseEvent evt);

	public class BaseEvent
	{
		internal BaseEvent(string type, Dictionary<string, object> parameters) { Type = type; Params = parameters; }

		public string Type { get; }

		/// <summary>The event's values, boxed with the exact types the handlers unbox (see SmartFox).</summary>
		public IDictionary<string, object> Params { get; }
	}

	public static class SFSEvent
	{
		public const string CONNECTION = "connection";               // success: bool
		public const string CONNECTION_LOST = "connectionLost";      // reason: string ("manual" after Disconnect, else "unknown")
		public const string PING_PONG = "pingPong";                  // lagValue: int, round trip in ms
		public const string LOGIN = "login";                         // (none)
		public const string LOGIN_ERROR = "loginError";              // errorCode: int, errorMessage: string
		public const string LOGOUT = "logout";                       // (none)
		public const string ROOM_JOIN = "roomJoin";                  // room: Room
		public const string ROOM_JOIN_ERROR = "roomJoinError";       // errorMessage: string
		public const string USER_VARIABLES_UPDATE = "userVariablesUpdate"; // user: SFSUser
		public const string EXTENSION_RESPONSE = "extensionResponse"; // cmd: string, params: SFSObject
		public const string USER_EXIT_ROOM = "userExitRoom";         // room: Room, user: SFSUser
	}
}
