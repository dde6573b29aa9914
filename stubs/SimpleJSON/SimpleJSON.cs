// Stand-in for SimpleJSON: read-only nodes over System.Text.Json. A missing key or index gives an
// empty node (Value "", Count 0).
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON) =>
            new JSONNode(JsonDocument.Parse(aJSON, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }).RootElement);
    }

    public class JSONNode
    {
        private readonly JsonElement element;

        internal JSONNode(JsonElement element)
        {
            this.element = element;
        }

        public JSONNode this[string aKey] =>
            element.ValueKind == JsonValueKind.Object && element.TryGetProperty(aKey, out JsonElement child) ? new JSONNode(child) : new JSONNode(default);

        public JSONNode this[int aIndex] =>
            element.ValueKind == JsonValueKind.Array && aIndex >= 0 && aIndex < element.GetArrayLength() ? new JSONNode(element[aIndex]) : new JSONNode(default);

        public int Count => element.ValueKind == JsonValueKind.Array ? element.GetArrayLength()
            : element.ValueKind == JsonValueKind.Object ? element.EnumerateObject().Count() : 0;

        /// <summary>
        /// A JSON null gives an empty Value here, where SimpleJSON's null node gives the text null.
        /// </summary>
        public string Value => element.ValueKind == JsonValueKind.String ? element.GetString()
            : element.ValueKind == JsonValueKind.Number || element.ValueKind == JsonValueKind.True || element.ValueKind == JsonValueKind.False ? element.GetRawText() : "";

        public float AsFloat => float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0;

        public int AsInt => (int)AsFloat;
    }
}
