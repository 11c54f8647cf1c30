/*
 * Reads and writes objects as JSON text with a serializer that CreateDefaultSerializer builds for
 * each call. The stream overloads wrap the given stream in a StreamWriter or StreamReader plus a
 * JsonTextWriter or JsonTextReader. The string overloads use a StringWriter or StringReader
 * instead, so no stream is involved.
 */
using System.IO;
using Newtonsoft.Json;

namespace Hive.Serializers
{
    /// <summary>
    /// Plain-text JSON counterpart of NewtonsoftBsonSerializer. The stream and string overloads get
    /// the settings and the colour converter through CreateDefaultSerializer.
    /// </summary>
    public class NewtonsoftJsonSerializer : NewtonsoftJsonSerializerBase, IStreamSerializer, IStringSerializer
    {
        public NewtonsoftJsonSerializer() : base(null)
        {
        }

        public NewtonsoftJsonSerializer(JsonSerializerSettings settings) : base(settings)
        {
        }

        public void Serialize(Stream stream, object value)
        {
            var serializer = CreateDefaultSerializer();
            // Disposing the StreamWriter flushes the text and also closes the caller's stream, so
            // it cannot be written or read again after this call.
            using (var sw = new StreamWriter(stream))
            using (var writer = new JsonTextWriter(sw))
            {
                serializer.Serialize(writer, value);
            }
        }

        public object Deserialize(Stream stream, System.Type type)
        {
            var serializer = CreateDefaultSerializer();
            // The StreamReader likewise closes the caller's stream when the using ends, after
            // Deserialize has produced its result.
            using (var sr = new StreamReader(stream))
            using (var reader = new JsonTextReader(sr))
            {
                return serializer.Deserialize(reader, type);
            }
        }

        public string Serialize(object value)
        {
            using (var sw = new StringWriter())
            {
                // ToString is read before the writer is disposed, once the serializer has written
                // the whole JSON text into it.
                CreateDefaultSerializer().Serialize(sw, value);
                return sw.ToString();
            }
        }

        public object Deserialize(string value, System.Type type)
        {
            using (var sr = new StringReader(value))
            {
                // StringReader throws ArgumentNullException when value is null.
                return CreateDefaultSerializer().Deserialize(sr, type);
            }
        }
    }
}
