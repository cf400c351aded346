// Stand-in for SimpleJSON: a read-only JSON tree parsed with System.Text.Json. A missing key or index gives an empty node (0, false, null string).
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON) => JSONNode.Parse(aJSON);
    }

    public class JSONNode
    {
        internal readonly JsonElement? m_Element;

        internal JSONNode(JsonElement? element) { m_Element = element; }

        internal static JSONNode Wrap(JsonElement? element) =>
            element.HasValue && element.Value.ValueKind == JsonValueKind.Array ? new JSONArray(element) : new JSONNode(element);

        public static JSONNode Parse(string aJSON)
        {
            if (string.IsNullOrWhiteSpace(aJSON)) return new JSONNode(null);
            var options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
            using (var doc = JsonDocument.Parse(aJSON, options))
                return Wrap(doc.RootElement.Clone());
        }

        JsonValueKind Kind => m_Element.HasValue ? m_Element.Value.ValueKind : JsonValueKind.Undefined;

        public JSONNode this[string aKey] =>
            Kind == JsonValueKind.Object && m_Element.Value.TryGetProperty(aKey, out var v) ? Wrap(v) : new JSONNode(null);

        public JSONNode this[int aIndex] =>
            Kind == JsonValueKind.Array && aIndex >= 0 && aIndex < m_Element.Value.GetArrayLength() ? Wrap(m_Element.Value[aIndex]) : new JSONNode(null);

        public int Count =>
            Kind == JsonValueKind.Array ? m_Element.Value.GetArrayLength()
            : Kind == JsonValueKind.Object ? System.Linq.Enumerable.Count(m_Element.Value.EnumerateObject()) : 0;

        public string Value
        {
            get
            {
                switch (Kind)
                {
                    case JsonValueKind.String: return m_Element.Value.GetString();
                    // Gives the number as written in the source, so 1.50 stays "1.50", where
                    // SimpleJSON formats the parsed double and would give "1.5".
                    case JsonValueKind.Number: return m_Element.Value.GetRawText();
                    case JsonValueKind.True: return "true";
                    case JsonValueKind.False: return "false";
                    default: return string.Empty;
                }
            }
        }

        public double AsDouble =>
            double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0.0;

        public int AsInt => (int)AsDouble;
        public float AsFloat => (float)AsDouble;

        public bool AsBool
        {
            get
            {
                switch (Kind)
                {
                    case JsonValueKind.True: return true;
                    case JsonValueKind.Number: return AsDouble != 0.0;
                    case JsonValueKind.String: return bool.TryParse(Value, out var b) ? b : Value.Length > 0;
                    default: return false;
                }
            }
        }

        /// <summary>
        /// A node that is not an array gives an empty array here; in SimpleJSON it gives null.
        /// </summary>
        public JSONArray AsArray => this as JSONArray ?? new JSONArray(null);

        /// <summary>
        /// Gives the source text as written, whitespace included, where SimpleJSON writes the node
        /// out anew.
        /// </summary>
        public override string ToString() => m_Element.HasValue ? m_Element.Value.GetRawText() : string.Empty;

        bool IsEmpty => Kind == JsonValueKind.Undefined || Kind == JsonValueKind.Null;

        public static implicit operator string(JSONNode d) => d == null || d.IsEmpty ? null : d.Value;
        public static implicit operator int(JSONNode d) => d == null ? 0 : d.AsInt;
        public static implicit operator float(JSONNode d) => d == null ? 0f : d.AsFloat;
        public static implicit operator bool(JSONNode d) => d != null && d.AsBool;
    }

    public class JSONArray : JSONNode
    {
        internal JSONArray(JsonElement? element) : base(element) { }
    }
}
