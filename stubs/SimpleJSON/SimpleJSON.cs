// Stand-in for SimpleJSON: JSON.Parse gives a node to index by key or position, over System.Text.Json.Nodes.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
			return new JSONNode(JsonNode.Parse(aJSON, null, options));
		}
	}

	// A missing key or index gives a node that is null as a string and has Count 0.
	public class JSONNode
	{
		readonly JsonNode node;

		internal JSONNode(JsonNode node)
		{
			this.node = node;
		}

		public JSONNode this[string key]
		{
			get { return new JSONNode(node is JsonObject o && o.TryGetPropertyValue(key, out JsonNode value) ? value : null); }
		}

		public JSONNode this[int index]
		{
			get { return new JSONNode(node is JsonArray a && index >= 0 && index < a.Count ? a[index] : null); }
		}

		public int Count
		{
			get { return node is JsonArray a ? a.Count : node is JsonObject o ? o.Count : 0; }
		}

		public static implicit operator string(JSONNode n)
		{
			if (n == null || n.node == null)
				return null;
			return n.node is JsonValue v && v.TryGetValue(out string s) ? s : n.node.ToJsonString();
		}
	}
}
