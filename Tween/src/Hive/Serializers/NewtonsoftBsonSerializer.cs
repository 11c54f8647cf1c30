/*
 * Serializes objects to BSON with a Json.NET serializer that the base class builds for each call.
 * Stream overloads use the stream directly, and string overloads go through Base64. The string
 * overloads wrap the stream overloads in a MemoryStream, so both paths use the same settings and
 * colour converter.
 */
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;

namespace Hive.Serializers
{
    public class NewtonsoftBsonSerializer : NewtonsoftJsonSerializerBase, IStreamSerializer, IStringSerializer
    {
        public NewtonsoftBsonSerializer() : base(null)
        {
        }

        public NewtonsoftBsonSerializer(JsonSerializerSettings settings) : base(settings)
        {
        }

        public void Serialize(Stream stream, object value)
        {
            var serializer = CreateDefaultSerializer();
            // Disposing the BinaryWriter at the end of the using also closes the stream passed in,
            // so the caller's stream cannot be used after one call.
            using (var w = new BinaryWriter(stream))
            using (var writer = new BsonWriter(w))
            {
                serializer.Serialize(writer, value);
            }
        }

        public object Deserialize(Stream stream, System.Type type)
        {
            var serializer = CreateDefaultSerializer();
            using (var r = new BinaryReader(stream))
            using (var reader = new BsonReader(r))
            {
                // The return happens inside the using, so the readers, and with them the caller's
                // stream, are closed only after deserialization has finished.
                return serializer.Deserialize(reader, type);
            }
        }

        public string Serialize(object value)
        {
            byte[] bytes = null;
            using (var ms = new MemoryStream())
            {
                Serialize(ms, value);
                // By this point Serialize has closed the MemoryStream; ToArray still returns its
                // contents on a closed MemoryStream.
                bytes = ms.ToArray();
            }
            return System.Convert.ToBase64String(bytes);
        }

        public object Deserialize(string value, System.Type type)
        {
            // FromBase64String throws FormatException for text that is not Base64, before any BSON
            // is read.
            var bytes = System.Convert.FromBase64String(value);
            using (var ms = new MemoryStream(bytes))
            {
                return Deserialize(ms, type);
            }
        }
    }
}
