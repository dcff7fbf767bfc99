// Stand-in for SimpleJSON, as ProfileData uses it: JSON.Parse, JSONNode (string keys, AsInt, AsArray, strings)
// and JSONArray; a missing key reads as null and is created when assigned. Parsing and writing hand on to
// System.Text.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
	public abstract class JSONNode
	{
		public virtual JSONNode this[string key] { get { return null; } set { } }
		public virtual JSONNode this[int index] { get { return null; } }
		public virtual int Count { get { return 0; } }
		public virtual string Value { get { return string.Empty; } set { } }

		public virtual int AsInt
		{
			get { return int.TryParse(Value, out int v) ? v : (int)AsDouble; }
			set { Value = value.ToString(); }
		}

		public virtual double AsDouble
		{
			get { return double.TryParse(Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double v) ? v : 0; }
		}

		public virtual JSONArray AsArray { get { return this as JSONArray; } }

		internal abstract void Write(Utf8JsonWriter writer);

		public override string ToString()
		{
			using (var stream = new MemoryStream())
			{
				using (var writer = new Utf8JsonWriter(stream)) Write(writer);
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		public static implicit operator string(JSONNode node) { return node == null ? null : node.Value; }
		public static implicit operator JSONNode(string s) { return new JSONString(s); }

		/// <summary>
		/// Here only a real null or a missing-key placeholder equals null, and anything else equals
		/// only the same reference. SimpleJSON also counts a parsed JSONNull as null and compares
		/// through Equals, so there a JSONString equals a string with the same text.
		/// </summary>
		public static bool operator ==(JSONNode a, object b)
		{
			bool aNull = ReferenceEquals(a, null) || a is JSONLazyCreator;
			if (b == null) return aNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(JSONNode a, object b) { return !(a == b); }
		public override bool Equals(object obj) { return this == obj; }
		public override int GetHashCode() { return base.GetHashCode(); }

		internal static JSONNode From(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					var obj = new JSONObject();
					foreach (JsonProperty p in e.EnumerateObject()) obj[p.Name] = From(p.Value);
					return obj;
				case JsonValueKind.Array:
					var array = new JSONArray();
					foreach (JsonElement item in e.EnumerateArray()) array.Add(From(item));
					return array;
				case JsonValueKind.String: return new JSONString(e.GetString());
				case JsonValueKind.Number: return new JSONNumber(e.GetDouble());
				case JsonValueKind.True: return new JSONBool(true);
				case JsonValueKind.False: return new JSONBool(false);
				default: return new JSONNull();
			}
		}
	}

	public static class JSON
	{
		public static JSONNode Parse(string json)
		{
			using (JsonDocument doc = JsonDocument.Parse(json)) return JSONNode.From(doc.RootElement);
		}
	}

	public class JSONObject : JSONNode
	{
		private readonly Dictionary<string, JSONNode> items = new Dictionary<string, JSONNode>();
		private readonly List<string> order = new List<string>();

		public override int Count { get { return items.Count; } }

		public override JSONNode this[string key]
		{
			get { return items.TryGetValue(key, out JSONNode n) ? n : new JSONLazyCreator(v => this[key] = v); }
			set
			{
				if (!items.ContainsKey(key)) order.Add(key);
				items[key] = value ?? new JSONNull();
			}
		}

		internal override void Write(Utf8JsonWriter writer)
		{
			writer.WriteStartObject();
			foreach (string key in order)
			{
				writer.WritePropertyName(key);
				items[key].Write(writer);
			}
			writer.WriteEndObject();
		}
	}

	public class JSONArray : JSONNode
	{
		private readonly List<JSONNode> items = new List<JSONNode>();

		public override int Count { get { return items.Count; } }

		public override JSONNode this[int index]
		{
			get { return index >= 0 && index < items.Count ? items[index] : new JSONLazyCreator(Add); }
		}

		public void Add(JSONNode item) { items.Add(item ?? new JSONNull()); }

		internal override void Write(Utf8JsonWriter writer)
		{
			writer.WriteStartArray();
			foreach (JSONNode item in items) item.Write(writer);
			writer.WriteEndArray();
		}
	}

	public class JSONString : JSONNode
	{
		private string data;
		public JSONString(string data) { this.data = data ?? string.Empty; }
		public override string Value { get { return data; } set { data = value; } }
		internal override void Write(Utf8JsonWriter writer) { writer.WriteStringValue(data); }
	}

	public class JSONNumber : JSONNode
	{
		private double data;
		public JSONNumber(double data) { this.data = data; }
		public override string Value { get { return data.ToString(System.Globalization.CultureInfo.InvariantCulture); } set { data = double.Parse(value, System.Globalization.CultureInfo.InvariantCulture); } }
		public override double AsDouble { get { return data; } }
		public override int AsInt { get { return (int)data; } set { data = value; } }
		internal override void Write(Utf8JsonWriter writer) { writer.WriteNumberValue(data); }
	}

	public class JSONBool : JSONNode
	{
		private bool data;
		public JSONBool(bool data) { this.data = data; }
		public override string Value { get { return data ? "true" : "false"; } set { data = value == "true"; } }
		public override int AsInt { get { return data ? 1 : 0; } set { data = value != 0; } }
		internal override void Write(Utf8JsonWriter writer) { writer.WriteBooleanValue(data); }
	}

	/// <summary>
	/// Value reads as an empty string here; SimpleJSON's JSONNull gives the text null.
	/// </summary>
	public class JSONNull : JSONNode
	{
		internal override void Write(Utf8JsonWriter writer) { writer.WriteNullValue(); }
	}

	/// <summary>What a missing key or index reads as: null, until something is assigned to it.</summary>
	internal class JSONLazyCreator : JSONNode
	{
		private readonly Action<JSONNode> create;
		internal JSONLazyCreator(Action<JSONNode> create) { this.create = create; }

		public override int AsInt
		{
			get { return 0; }
			set { create(new JSONNumber(value)); }
		}

		public override string Value
		{
			get { return string.Empty; }
			set { create(new JSONString(value)); }
		}

		public override JSONArray AsArray
		{
			get
			{
				var array = new JSONArray();
				create(array);
				return array;
			}
		}

		internal override void Write(Utf8JsonWriter writer) { writer.WriteNullValue(); }
	}
}
