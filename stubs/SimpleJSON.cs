// Stand-in for the SimpleJSON library: only the members this project calls, handing on to
// System.Text.Json. A missing key or index reads as an empty node; JSONClass writes every value as a
// JSON string.
using System.Text.Json.Nodes;

namespace SimpleJSON
{
	public class JSONNode
	{
		protected readonly JsonNode node;
		public JSONNode(JsonNode node) { this.node = node; }

		public JSONNode this[string key] => new JSONNode((node as JsonObject)?[key]);
		public JSONNode this[int index] => new JSONNode(node is JsonArray a && index >= 0 && index < a.Count ? a[index] : null);
		public int Count => node is JsonArray a ? a.Count : node is JsonObject o ? o.Count : 0;
		public string Value => node is JsonValue v ? (v.TryGetValue(out string s) ? s : v.ToJsonString()) : "";
		public double AsDouble => double.TryParse(Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double d) ? d : 0;
		public void Add(string key, string value) => ((JsonObject)node)[key] = value;
		public override string ToString() => node?.ToJsonString() ?? "";
	}

	public class JSONClass : JSONNode
	{
		public JSONClass() : base(new JsonObject()) { }
	}

	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			JsonNode node = JsonNode.Parse(text);
			return node == null ? null : new JSONNode(node);
		}
	}
}
