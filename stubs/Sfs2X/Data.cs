// Stands in for SmartFox's typed data containers (Sfs2X.Entities.Data): SFSObject/SFSArray keep typed
// values and travel on the wire as plain JSON objects/arrays.
//
// Rules: a value-type getter (GetInt, GetFloat, GetLong, GetBool) throws KeyNotFoundException on a
// missing key; GetText, GetSFSArray and GetSFSObject return null for a missing key (or a JSON null).
// A value of another type throws InvalidCastException. Numbers read from the wire are kept as long
// (integral text) or double and convert to the getter's type: GetFloat takes any number; GetInt and
// GetLong take any whole number in their range (5 and 5.0 alike) and throw on a fraction or overflow.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace Sfs2X.Entities.Data
{
	public interface ISFSObject
	{
		bool ContainsKey(string key);
		int GetInt(string key);
		float GetFloat(string key);
		long GetLong(string key);
		bool GetBool(string key);
		string GetText(string key);
		ISFSArray GetSFSArray(string key);
		ISFSObject GetSFSObject(string key);
		void PutText(string key, string val);
		void PutUtfString(string key, string val);
	}

	/// <summary>foreach yields the elements, which are SFSObject instances.</summary>
	public interface ISFSArray : IEnumerable<ISFSObject>
	{
		int Count { get; }
	}

	public class SFSObject : ISFSObject
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public bool ContainsKey(string key) => values.ContainsKey(key);
		public int GetInt(string key) => (int)Wire.Whole(Need(key), key, int.MinValue, int.MaxValue);
		public long GetLong(string key) => Wire.Whole(Need(key), key, long.MinValue, long.MaxValue);
		public float GetFloat(string key) => (float)Wire.Number(Need(key), key);
		public bool GetBool(string key) => Need(key) is bool b ? b : throw Wire.Mismatch(key, values[key], "a bool");
		public string GetText(string key) => Ref<string>(key, "text");
		public ISFSArray GetSFSArray(string key) => Ref<SFSArray>(key, "an array");
		public ISFSObject GetSFSObject(string key) => Ref<SFSObject>(key, "an object");
		public void PutText(string key, string val) => values[key] = val;
		public void PutUtfString(string key, string val) => values[key] = val;

		object Need(string key) =>
			values.TryGetValue(key, out var v) ? v : throw new KeyNotFoundException("SFSObject has no key '" + key + "'");

		T Ref<T>(string key, string what) where T : class
		{
			if (!values.TryGetValue(key, out var v) || v == null) return null;
			return v as T ?? throw Wire.Mismatch(key, v, what);
		}

		internal static SFSObject FromJson(JsonObject json)
		{
			var o = new SFSObject();
			if (json != null)
				foreach (var kv in json) o.values[kv.Key] = Wire.FromNode(kv.Value);
			return o;
		}

		internal JsonObject ToJson()
		{
			var json = new JsonObject();
			foreach (var kv in values) json[kv.Key] = Wire.ToNode(kv.Value);
			return json;
		}
	}

	public class SFSArray : ISFSArray
	{
		internal readonly List<object> items = new List<object>();

		public int Count => items.Count;

		public IEnumerator<ISFSObject> GetEnumerator()
		{
			foreach (var item in items)
				yield return item as SFSObject ?? throw new InvalidCastException("SFSArray element is " + Wire.Describe(item) + ", not an object");
		}

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	/// <summary>JSON ⇄ typed values, and the numeric conversions of the getters.</summary>
	internal static class Wire
	{
		internal static object FromNode(JsonNode node)
		{
			switch (node)
			{
				case null: return null;
				case JsonObject o: return SFSObject.FromJson(o);
				case JsonArray a:
					var arr = new SFSArray();
					foreach (var e in a) arr.items.Add(FromNode(e));
					return arr;
			}
			var v = node.AsValue();
			switch (v.GetValueKind())
			{
				case System.Text.Json.JsonValueKind.String: return v.GetValue<string>();
				case System.Text.Json.JsonValueKind.True: return true;
				case System.Text.Json.JsonValueKind.False: return false;
				case System.Text.Json.JsonValueKind.Number:
					return v.TryGetValue(out long l) ? (object)l : v.GetValue<double>();
			}
			throw new FormatException("unexpected JSON value " + node.ToJsonString());
		}

		internal static JsonNode ToNode(object value)
		{
			switch (value)
			{
				case null: return null;
				case SFSObject o: return o.ToJson();
				case SFSArray a:
					var arr = new JsonArray();
					foreach (var e in a.items) arr.Add(ToNode(e));
					return arr;
				case string s: return JsonValue.Create(s);
				case bool b: return JsonValue.Create(b);
				case long l: return JsonValue.Create(l);
				case double d: return JsonValue.Create(d);
			}
			throw new InvalidOperationException("cannot serialise " + value.GetType());
		}

		internal static long Whole(object v, string key, long min, long max)
		{
			if (v is long l && l >= min && l <= max) return l;
			// 9.2233720368547758E18 is 2^63: the first double past long.MaxValue.
			if (v is double d && Math.Floor(d) == d && d >= min && d < 9.2233720368547758E18 && (long)d <= max) return (long)d;
			throw Mismatch(key, v, "a whole number in range");
		}

		internal static double Number(object v, string key)
		{
			if (v is long l) return l;
			if (v is double d) return d;
			throw Mismatch(key, v, "a number");
		}

		internal static InvalidCastException Mismatch(string key, object v, string wanted) =>
			new InvalidCastException("'" + key + "' is " + Describe(v) + ", not " + wanted);

		internal static string Describe(object v) =>
			v == null ? "null" : v is string s ? "the text \"" + s + "\"" : v is SFSObject ? "an object" : v is SFSArray ? "an array" : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture).ToLowerInvariant();
	}
}
