// Stand-in for JsonOrg's JsonObject (the JSON object type of the Kii client), kept on System.Text.Json.Nodes.
using System;
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;
using Nodes = System.Text.Json.Nodes;

namespace JsonOrg
{
    /// <summary>
    /// Keeps its content in a System.Text.Json.Nodes object, and Put stores a deep copy of a
    /// JsonObject or node argument. Every getter throws JsonException for a missing key, and the
    /// Boolean and number getters also throw for a value of the wrong kind. Those getters accept
    /// such values written as strings too. GetInt, and GetLong when the text is not a plain
    /// integer, go through double, so 2.9 gives 2. ToString leaves non-ASCII text, such as the
    /// server functions' Chinese messages, unescaped.
    /// </summary>
    public class JsonObject
    {
        private static readonly JsonSerializerOptions WriteOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        internal readonly Nodes.JsonObject Node;

        public JsonObject()
        {
            Node = new Nodes.JsonObject();
        }

        public JsonObject(string json)
        {
            Nodes.JsonNode parsed;
            try
            {
                parsed = Nodes.JsonNode.Parse(json);
            }
            catch (Exception e)
            {
                throw new JsonException("Not JSON text: " + json, e);
            }
            Node = parsed as Nodes.JsonObject;
            if (Node == null)
            {
                throw new JsonException("Not a JSON object: " + json);
            }
        }

        internal JsonObject(Nodes.JsonObject node)
        {
            Node = node;
        }

        public JsonObject Put(string key, object value)
        {
            Node[key] = ToNode(value);
            return this;
        }

        public bool Has(string key)
        {
            return Node.ContainsKey(key);
        }

        public string GetString(string key)
        {
            return AsString(Get(key));
        }

        public bool GetBoolean(string key)
        {
            Nodes.JsonNode node = Get(key);
            if (node is Nodes.JsonValue)
            {
                bool b;
                if (node.GetValueKind() == JsonValueKind.True || node.GetValueKind() == JsonValueKind.False)
                {
                    return node.GetValue<bool>();
                }
                if (node.GetValueKind() == JsonValueKind.String && bool.TryParse(node.GetValue<string>(), out b))
                {
                    return b;
                }
            }
            throw new JsonException("JsonObject[" + key + "] is not a Boolean.");
        }

        public int GetInt(string key)
        {
            return (int)GetDouble(key);
        }

        public long GetLong(string key)
        {
            Nodes.JsonNode node = Get(key);
            long l;
            if (node is Nodes.JsonValue && long.TryParse(AsString(node), NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
            {
                return l;
            }
            return (long)GetDouble(key);
        }

        public double GetDouble(string key)
        {
            double d;
            if (TryNumber(Get(key), out d))
            {
                return d;
            }
            throw new JsonException("JsonObject[" + key + "] is not a number.");
        }

        public override string ToString()
        {
            return Write(Node);
        }

        private Nodes.JsonNode Get(string key)
        {
            Nodes.JsonNode node;
            if (!Node.TryGetPropertyValue(key, out node))
            {
                throw new JsonException("JsonObject[" + key + "] not found.");
            }
            return node;
        }

        // Shared with the Kii stand-in: its objects and users keep their fields as JSON too.

        internal static string Write(Nodes.JsonNode node)
        {
            return node == null ? "null" : node.ToJsonString(WriteOptions);
        }

        internal static string AsString(Nodes.JsonNode node)
        {
            if (node == null)
            {
                return "null";
            }
            if (node.GetValueKind() == JsonValueKind.String)
            {
                return node.GetValue<string>();
            }
            return Write(node);
        }

        internal static bool TryNumber(Nodes.JsonNode node, out double value)
        {
            value = 0;
            if (node == null)
            {
                return false;
            }
            JsonValueKind kind = node.GetValueKind();
            if (kind == JsonValueKind.Number)
            {
                value = double.Parse(Write(node), CultureInfo.InvariantCulture);
                return true;
            }
            return kind == JsonValueKind.String
                && double.TryParse(node.GetValue<string>(), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        internal static Nodes.JsonNode ToNode(object value)
        {
            if (value == null)
            {
                return null;
            }
            if (value is JsonObject)
            {
                return ((JsonObject)value).Node.DeepClone();
            }
            if (value is Nodes.JsonNode)
            {
                return ((Nodes.JsonNode)value).DeepClone();
            }
            if (value is string) return Nodes.JsonValue.Create((string)value);
            if (value is bool) return Nodes.JsonValue.Create((bool)value);
            if (value is int) return Nodes.JsonValue.Create((int)value);
            if (value is long) return Nodes.JsonValue.Create((long)value);
            if (value is float) return Nodes.JsonValue.Create(double.Parse(((float)value).ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture));
            if (value is double) return Nodes.JsonValue.Create((double)value);
            if (value is decimal) return Nodes.JsonValue.Create((decimal)value);
            if (value is IConvertible && !(value is char))
            {
                return Nodes.JsonValue.Create(Convert.ToDouble(value, CultureInfo.InvariantCulture));
            }
            return Nodes.JsonValue.Create(value.ToString());
        }
    }
}
