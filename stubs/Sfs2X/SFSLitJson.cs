// Stands in for SFSLitJson, the JSON reader bundled with the SmartFox client: a thin wrapper handing
// on to the LitJson 0.19.0 package.
//
// Indexers return null for a JSON null and for a missing key (so `jd["city"] == null` covers both).
// Casts need the matching JSON type, else InvalidCastException: (int) an integer in int range,
// (long) any integer, (double) any number (a JSON integer too), (string) a string (null stays null),
// (bool) true/false.
using System;

namespace SFSLitJson
{
	public static class JsonMapper
	{
		public static JsonData ToObject(string json) => JsonData.Wrap(LitJson.JsonMapper.ToObject(json));
	}

	public sealed class JsonData
	{
		readonly LitJson.JsonData data;

		JsonData(LitJson.JsonData data) { this.data = data; }

		internal static JsonData Wrap(LitJson.JsonData d) =>
			d == null || d.GetJsonType() == LitJson.JsonType.None ? null : new JsonData(d);

		public JsonData this[string key] => data.IsObject && !data.ContainsKey(key) ? null : Wrap(data[key]);

		public JsonData this[int index] => Wrap(data[index]);

		/// <summary>Elements of an array (or members of an object).</summary>
		public int Count => data.Count;

		public static explicit operator int(JsonData d)
		{
			var v = Need(d, "int");
			if (v.IsInt) return (int)v;
			if (v.IsLong && (long)v >= int.MinValue && (long)v <= int.MaxValue) return (int)(long)v;
			throw Mismatch(v, "int");
		}

		public static explicit operator long(JsonData d)
		{
			var v = Need(d, "long");
			if (v.IsInt) return (int)v;
			if (v.IsLong) return (long)v;
			throw Mismatch(v, "long");
		}

		public static explicit operator double(JsonData d)
		{
			var v = Need(d, "double");
			if (v.IsDouble) return (double)v;
			if (v.IsInt) return (int)v;
			if (v.IsLong) return (long)v;
			throw Mismatch(v, "double");
		}

		public static explicit operator bool(JsonData d)
		{
			var v = Need(d, "bool");
			return v.IsBoolean ? (bool)v : throw Mismatch(v, "bool");
		}

		public static explicit operator string(JsonData d)
		{
			if (d == null) return null;
			return d.data.IsString ? (string)d.data : throw Mismatch(d.data, "string");
		}

		static LitJson.JsonData Need(JsonData d, string type) =>
			d?.data ?? throw new InvalidCastException("JSON null cannot be cast to " + type);

		static InvalidCastException Mismatch(LitJson.JsonData v, string type) =>
			new InvalidCastException("JSON " + v.GetJsonType() + " " + v.ToJson() + " cannot be cast to " + type);
	}
}
