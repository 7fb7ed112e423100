// Stand-in for the SimpleJSON library: JSONNode and JSON.Parse, handing on to System.Text.Json.
// A missing key or index gives a node that equals null and reads as "" or 0.
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
	public class JSONNode
	{
		readonly JsonNode mNode;

		public JSONNode(JsonNode node) { mNode = node; }

		/// <summary>
		/// The indexer here only reads; in SimpleJSON, assigning through it adds or replaces the
		/// key.
		/// </summary>
		public JSONNode this[string key]
		{
			get { return new JSONNode(mNode is JsonObject && ((JsonObject)mNode).ContainsKey(key) ? mNode[key] : null); }
		}

		public IEnumerable<JSONNode> Childs
		{
			get
			{
				if (mNode is JsonArray)
					foreach (JsonNode n in (JsonArray)mNode)
						yield return new JSONNode(n);
				else if (mNode is JsonObject)
					foreach (KeyValuePair<string, JsonNode> n in (JsonObject)mNode)
						yield return new JSONNode(n.Value);
			}
		}

		/// <summary>
		/// An object's or array's Value here is its JSON text, where SimpleJSON gives an empty
		/// string for those.
		/// </summary>
		public string Value
		{
			get
			{
				if (mNode == null)
					return string.Empty;
				JsonValue v = mNode as JsonValue;
				if (v != null && v.GetValueKind() == JsonValueKind.String)
					return v.GetValue<string>();
				return mNode.ToJsonString();
			}
		}

		public int AsInt
		{
			get
			{
				double d;
				return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0;
			}
		}

		public long AsLong
		{
			get
			{
				long l;
				return long.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out l) ? l : (long)AsDouble;
			}
		}

		public double AsDouble
		{
			get
			{
				double d;
				return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0.0;
			}
		}

		public float AsFloat { get { return (float)AsDouble; } }

		public override string ToString() { return mNode == null ? "null" : mNode.ToJsonString(); }

		public static implicit operator string(JSONNode node) { return ReferenceEquals(node, null) ? null : node.Value; }

		public static bool operator ==(JSONNode a, object b)
		{
			bool an = ReferenceEquals(a, null) || a.mNode == null;
			if (b == null)
				return an;
			return !an && ReferenceEquals(a, b);
		}

		public static bool operator !=(JSONNode a, object b) { return !(a == b); }
		public override bool Equals(object obj) { return this == obj; }
		public override int GetHashCode() { return mNode == null ? 0 : mNode.GetHashCode(); }
	}

	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			return new JSONNode(JsonNode.Parse(aJSON, null, new JsonDocumentOptions { AllowTrailingCommas = true }));
		}
	}
}
