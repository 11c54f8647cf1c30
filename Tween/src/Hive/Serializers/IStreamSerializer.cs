/*
 * Contract for writing an object to a stream and reading it back as a given type.
 */
using System;
using System.IO;

namespace Hive.Serializers
{
    public interface IStreamSerializer
    {
        void Serialize(Stream stream, object value);
        object Deserialize(Stream stream, Type type);
    }
}
