// Replacement of LitJSON (not served by NuGet): the members that JsonAnalysis calls, parsing handed on to System.Text.Json.
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace LitJson
{
    public static class JsonMapper
    {
        public static JsonData ToObject(string json) { return JsonData.Wrap(JsonNode.Parse(json)); }
    }

    public class JsonData
    {
        static readonly JsonSerializerOptions unescaped = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        readonly JsonNode node;

        JsonData(JsonNode node) { this.node = node; }

        // JSON null, or a key that is not there, gives null.
        internal static JsonData Wrap(JsonNode node) { return node == null ? null : new JsonData(node); }

        public JsonData this[string key] { get { return Wrap(node.AsObject()[key]); } }
        public JsonData this[int index] { get { return Wrap(node.AsArray()[index]); } }

        public int Count { get { return node is JsonArray ? node.AsArray().Count : node.AsObject().Count; } }

        public void Clear()
        {
            if (node is JsonArray) node.AsArray().Clear(); else node.AsObject().Clear();
        }

        public string ToJson() { return node.ToJsonString(unescaped); }

        // A string gives its own text, a number its digits.
        public override string ToString()
        {
            return node.GetValueKind() == JsonValueKind.String ? node.GetValue<string>() : ToJson();
        }
    }
}
