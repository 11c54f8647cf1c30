/*
 * Holds optional Json.NET settings shared by the JSON and BSON serializers. From them it builds a
 * new JsonSerializer for each call and makes sure the Unity colour converter is registered.
 */
using System.Linq;
using Hive.Serializers.JsonConverters;
using Newtonsoft.Json;

namespace Hive.Serializers
{
    public abstract class NewtonsoftJsonSerializerBase
    {
        public readonly JsonSerializerSettings SerializerSettings = null;

        public NewtonsoftJsonSerializerBase() :this(null)
        {
        }

        public NewtonsoftJsonSerializerBase(JsonSerializerSettings settings) : base()
        {
            SerializerSettings = settings;
        }

        protected virtual JsonSerializer CreateDefaultSerializer(JsonSerializerSettings settings = null)
        {
            // Settings are chosen in this order: the argument, then the stored settings, then new
            // defaults. Passed or stored settings are changed in place, and the Any check keeps
            // later calls from adding a second converter to the same list.
            var innerSettings = settings ?? SerializerSettings ?? new JsonSerializerSettings();
            if (!innerSettings.Converters.Any(c => c is UnityColorConverter))
            {
                innerSettings.Converters.Add(new UnityColorConverter());
            }

            // CreateDefault also applies any JsonConvert.DefaultSettings before the given
            // settings.
            var serializer = innerSettings != null
                            ? JsonSerializer.CreateDefault(innerSettings)
                            : JsonSerializer.CreateDefault();

            return serializer;
        }
    }
}
