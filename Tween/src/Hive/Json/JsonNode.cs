using Newtonsoft.Json.Linq;

namespace Hive.Json
{
    /// <summary>
    /// A parsed JSON value (read with Newtonsoft.Json); objects come back as JsonObject.
    /// </summary>
    public class JsonNode
    {
        protected readonly JToken _token;

        protected JsonNode(JToken token)
        {
            _token = token;
        }

        public static JsonNode ParseJsonString(string json)
        {
            var token = JToken.Parse(json);
            var obj = token as JObject;
            return obj != null ? new JsonObject(obj) : new JsonNode(token);
        }

        /// <summary>
        /// The member as an int, or defaultValue when this is no object, the key is absent or the
        /// value is not a number.
        /// </summary>
        public int OptInt32(string key, int defaultValue)
        {
            var value = Member(key);
            return value != null && (value.Type == JTokenType.Integer || value.Type == JTokenType.Float) ? (int)value : defaultValue;
        }

        public bool OptBoolean(string key, bool defaultValue)
        {
            var value = Member(key);
            return value != null && value.Type == JTokenType.Boolean ? (bool)value : defaultValue;
        }

        private JToken Member(string key)
        {
            var obj = _token as JObject;
            return obj == null ? null : obj[key];
        }
    }

    public class JsonObject : JsonNode
    {
        public JsonObject(JObject obj) : base(obj)
        {
        }
    }
}
