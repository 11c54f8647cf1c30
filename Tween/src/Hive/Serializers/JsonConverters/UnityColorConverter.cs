/*
 * Json.NET converter that writes a UnityEngine.Color as an object with float fields "r", "g", "b"
 * and "a", and reads it back from the same shape. NewtonsoftJsonSerializerBase adds it to the
 * settings of every serializer it creates.
 */
using System;
using Newtonsoft.Json;

namespace Hive.Serializers.JsonConverters
{
    public class UnityColorConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) {
            return objectType == typeof(UnityEngine.Color);
        }

        /// <summary>
        /// The whole object is loaded first and each component is then cast to float, so a missing
        /// or non-numeric component makes the read throw instead of defaulting to zero.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
            var jObject = Newtonsoft.Json.Linq.JObject.Load(reader);
            var color = new UnityEngine.Color(
                (float)jObject.GetValue("r"),
                (float)jObject.GetValue("g"),
                (float)jObject.GetValue("b"),
                (float)jObject.GetValue("a")
            );
            return color;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
            // The direct unboxing relies on CanConvert having limited this converter to Color
            // values.
            var color = (UnityEngine.Color)value;
            var jObject = new Newtonsoft.Json.Linq.JObject();
            jObject.Add("r", new Newtonsoft.Json.Linq.JValue(color.r));
            jObject.Add("g", new Newtonsoft.Json.Linq.JValue(color.g));
            jObject.Add("b", new Newtonsoft.Json.Linq.JValue(color.b));
            jObject.Add("a", new Newtonsoft.Json.Linq.JValue(color.a));
            jObject.WriteTo(writer);
        }
    }
}
