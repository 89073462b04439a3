// Stands in for SmartFox's connection settings and error texts (Sfs2X.Util), and marks the
// Sfs2X.Logging namespace, which the project imports but whose members it never uses.
using System.Collections.Generic;

namespace Sfs2X.Util
{
	public class ConfigData
	{
		public string Host { get; set; } = "127.0.0.1";
		public int Port { get; set; } = 9990;
		public string Zone { get; set; }
		public bool Debug { get; set; }       // accepted, no effect
		public bool UseBlueBox { get; set; }  // accepted, no effect: always plain TCP
	}

	public static class SFSErrorCodes
	{
		static readonly Dictionary<int, string> messages = new Dictionary<int, string>();

		/// <summary>The text LOGIN_ERROR carries as errorMessage for that server code.</summary>
		public static void SetErrorMessage(int code, string msg) { lock (messages) messages[code] = msg; }

		internal static string GetErrorMessage(int code)
		{
			lock (messages) return messages.TryGetValue(code, out var m) ? m : "Login error " + code;
		}
	}
}

namespace Sfs2X.Logging
{
	// A namespace from a referenced assembly needs a type in it for `using Sfs2X.Logging;` to compile.
	internal static class LoggingNamespace { }
}
