// Stands in for SmartFox's entities: rooms, users, the user manager and user variables, built by the
// client from what the server announces.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;

namespace Sfs2X.Entities
{
	public class Room
	{
		internal Room(string name, bool isGame) { Name = name; IsGame = isGame; }

		public string Name { get; }
		public bool IsGame { get; }

		internal static Room FromJson(JsonNode json) => new Room((string)json["name"], (bool)json["game"]);
	}

	public class User
	{
		internal User(int id, string name, bool isItMe) { Id = id; Name = name; IsItMe = isItMe; }

		internal int Id { get; }
		public string Name { get; }
		public bool IsItMe { get; }
	}

	public class SFSUser : User
	{
		readonly List<UserVariable> variables = new List<UserVariable>();

		internal SFSUser(int id, string name, bool isItMe) : base(id, name, isItMe) { }

		/// <summary>A copy of the user's variables, in the order they were first set.</summary>
		public List<UserVariable> GetVariables() { lock (variables) return new List<UserVariable>(variables); }

		/// <summary>Sets each variable of the JSON object (name → value), replacing one of the same name.</summary>
		internal void SetVariables(JsonObject vars)
		{
			lock (variables)
				foreach (var kv in vars)
				{
					var v = new UserVariable(kv.Key, Wire.FromNode(kv.Value));
					int at = variables.FindIndex(x => x.Name == kv.Key);
					if (at >= 0) variables[at] = v; else variables.Add(v);
				}
		}
	}

	/// <summary>The users the server announced on this connection (type of SmartFox.UserManager).</summary>
	public class SFSUserManager
	{
		readonly Dictionary<int, SFSUser> users = new Dictionary<int, SFSUser>();

		/// <summary>The user with that id, or null if the server never announced one.</summary>
		public User GetUserById(int id) { lock (users) return users.TryGetValue(id, out var u) ? u : null; }

		/// <summary>The known user for {"id","name"}, added if new.</summary>
		internal SFSUser Get(JsonNode json, bool isItMe = false)
		{
			int id = (int)json["id"];
			lock (users)
			{
				if (!users.TryGetValue(id, out var u)) users[id] = u = new SFSUser(id, (string)json["name"], isItMe);
				return u;
			}
		}

		internal void Clear() { lock (users) users.Clear(); }
	}
}

namespace Sfs2X.Entities.Variables
{
	public class UserVariable
	{
		readonly object value;

		internal UserVariable(string name, object value) { Name = name; this.value = value; }

		public string Name { get; }

		/// <summary>The text value; a variable of another type throws InvalidCastException.</summary>
		public string GetStringValue() => value == null || value is string ? (string)value : throw Wire.Mismatch(Name, value, "text");

		/// <summary>The value as int: any whole number in range (see SFSObject.GetInt), else InvalidCastException.</summary>
		public int GetIntValue() => (int)Wire.Whole(value, Name, int.MinValue, int.MaxValue);
	}
}
