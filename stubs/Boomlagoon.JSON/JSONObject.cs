// Stand-in for the Boomlagoon.JSON package: a JSON object of named values, handing on to
// System.Text.Json.
using System.Collections.Generic;
using System.Text;
using System.Text.Json;

namespace Boomlagoon.JSON
{
    public class JSONObject
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        // Reads the first JSON object in the text; null when there is none.
        public static JSONObject Parse(string text)
        {
            try
            {
                var reader = new Utf8JsonReader(Encoding.UTF8.GetBytes(text));
                var obj = new JSONObject();
                using (JsonDocument doc = JsonDocument.ParseValue(ref reader))
                    foreach (JsonProperty p in doc.RootElement.EnumerateObject()) obj.values[p.Name] = p.Value.Clone();
                return obj;
            }
            catch (JsonException) { return null; }
            catch (System.InvalidOperationException) { return null; }
        }

        public bool GetBoolean(string key) => ((JsonElement)values[key]).GetBoolean();
        public string GetString(string key) => ((JsonElement)values[key]).GetString();
        public void Add(string key, object value) => values[key] = value;
        public void Clear() => values.Clear();
        public override string ToString() => JsonSerializer.Serialize(values);
    }
}
