// Stand-in for the SimpleJSON parser, over System.Text.Json: indexers by key and index, Count, Value "" when absent.
using System.Text.Json;

namespace SimpleJSON {
	public class JSONNode {
		JsonElement element;

		public JSONNode(JsonElement element) {
			this.element = element;
		}

		public JSONNode this[string key] {
			get {
				JsonElement child;
				return new JSONNode(element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out child) ? child : default(JsonElement));
			}
		}

		public JSONNode this[int index] {
			get { return new JSONNode(element.ValueKind == JsonValueKind.Array && index < element.GetArrayLength() ? element[index] : default(JsonElement)); }
		}

		/// <summary>
		/// An object counts 0 here, unlike SimpleJSON, whose object nodes count their members.
		/// </summary>
		public int Count {
			get { return element.ValueKind == JsonValueKind.Array ? element.GetArrayLength() : 0; }
		}

		public string Value {
			get {
				switch (element.ValueKind) {
					case JsonValueKind.String: return element.GetString();
					case JsonValueKind.Undefined:
					case JsonValueKind.Null: return "";
					default: return element.GetRawText();
				}
			}
		}
	}

	public static class JSON {
		public static JSONNode Parse(string json) {
			return new JSONNode(JsonDocument.Parse(json).RootElement);
		}
	}
}
