// Stand-in for the SimpleJSON reader, not SimpleJSON itself: it hands the parsing on to Newtonsoft.Json.
using Newtonsoft.Json.Linq;

namespace SimpleJSON {
	public static class JSON {
		public static JSONNode Parse(string aJSON) { return new JSONNode(JToken.Parse(aJSON)); }
	}

	public class JSONNode {
		readonly JToken token;

		internal JSONNode(JToken token) { this.token = token; }

		// A missing key gives an empty node.
		public JSONNode this[string aKey] { get { return new JSONNode(token is JObject ? token[aKey] : null); } }

		string Value { get { return token == null || token.Type == JTokenType.Null ? null : token.ToString(); } }

		public bool AsBool {
			get {
				bool v;
				return bool.TryParse(Value, out v) ? v : !string.IsNullOrEmpty(Value);
			}
		}

		public int AsInt {
			get {
				int v;
				return int.TryParse(Value, out v) ? v : 0;
			}
		}

		public static explicit operator string(JSONNode d) { return d == null ? null : d.Value; }
	}
}
