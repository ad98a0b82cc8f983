/*
 * Turns JSON text into a tree of JSONNode objects by walking a System.Text.Json document
 * recursively: Parse builds the document and Node maps each element by its kind.
 */
using System.Text.Json;
namespace SimpleJSON
{
    public static class JSON
    {
        /// <summary>
        /// Objects become JSONClass, arrays JSONArray, every other value JSONData.
        /// </summary>
        public static JSONNode Parse(string aJSON)
        {
            // Invalid text throws a JsonException here; the document is disposed once the tree,
            // which holds only copied strings, is built.
            using (JsonDocument document = JsonDocument.Parse(aJSON))
            {
                return Node(document.RootElement);
            }
        }

        private static JSONNode Node(JsonElement aElement)
        {
            JSONNode node;
            switch (aElement.ValueKind)
            {
                case JsonValueKind.Object:
                    node = new JSONClass();
                    foreach (JsonProperty property in aElement.EnumerateObject())
                    {
                        // A repeated key keeps its last value, because JSONClass.Add overwrites.
                        node.Add(property.Name, Node(property.Value));
                    }
                    return node;
                case JsonValueKind.Array:
                    node = new JSONArray();
                    foreach (JsonElement item in aElement.EnumerateArray())
                    {
                        node.Add(null, Node(item));
                    }
                    return node;
                case JsonValueKind.String:
                    return new JSONData(aElement.GetString());
                default:
                    // Numbers, true, false and null keep their raw text unquoted: 1.50 stays
                    // "1.50", and a JSON null gets the Value "null", not a C# null.
                    return new JSONData(aElement.GetRawText(), false);
            }
        }
    }
}
