// Stands in for SmartFox's requests (Sfs2X.Requests): each becomes one JSON message to the server.
using System.Text.Json.Nodes;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
	/// <summary>What SmartFox.Send accepts.</summary>
	public abstract class BaseRequest
	{
		internal abstract JsonObject ToMessage();

		internal static JsonObject Data(ISFSObject data) => (data as SFSObject)?.ToJson() ?? new JsonObject();
	}

	public class LoginRequest : BaseRequest
	{
		readonly string userName, password, zoneName;
		readonly ISFSObject parameters;

		public LoginRequest(string userName, string password, string zoneName, ISFSObject parameters)
		{
			this.userName = userName; this.password = password; this.zoneName = zoneName; this.parameters = parameters;
		}

		internal override JsonObject ToMessage() => new JsonObject
		{
			["t"] = "login", ["user"] = userName, ["password"] = password, ["zone"] = zoneName, ["params"] = Data(parameters),
		};
	}

	public class LogoutRequest : BaseRequest
	{
		internal override JsonObject ToMessage() => new JsonObject { ["t"] = "logout" };
	}

	public class LeaveRoomRequest : BaseRequest
	{
		readonly Room room;

		/// <summary>A null room leaves the room last joined on the server.</summary>
		public LeaveRoomRequest(Room room) { this.room = room; }

		internal override JsonObject ToMessage() => new JsonObject { ["t"] = "leave", ["room"] = room?.Name };
	}

	public class ExtensionRequest : BaseRequest
	{
		readonly string cmd;
		readonly ISFSObject parameters;
		readonly Room room;

		/// <summary>A null room sends to the zone. There is no UDP: useUDP is ignored.</summary>
		public ExtensionRequest(string extCmd, ISFSObject parameters, Room room, bool useUDP)
		{
			cmd = extCmd; this.parameters = parameters; this.room = room;
		}

		internal override JsonObject ToMessage() => new JsonObject
		{
			["t"] = "ext", ["cmd"] = cmd, ["params"] = Data(parameters), ["room"] = room?.Name,
		};
	}
}
