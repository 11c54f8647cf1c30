/*
 * Contract for turning an object into a string and back into a given type.
 */
using System;

namespace Hive.Serializers
{
    public interface IStringSerializer
    {
        string Serialize(object value);
        object Deserialize(string value, Type type);
    }
}
