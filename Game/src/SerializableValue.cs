/*
 * An int kept among a session's state values; in the session save it is one Int32.
 */
using System.IO;

public class SerializableValue
{
	public int Value;

	public SerializableValue(int value)
	{
		Value = value;
	}

	public SerializableValue(BinaryReader reader)
	{
		Value = reader.ReadInt32();
	}

	public void Serialize(BinaryWriter writer)
	{
		writer.Write(Value);
	}

	public static implicit operator SerializableValue(int value)
	{
		return new SerializableValue(value);
	}

	public static explicit operator int(SerializableValue value)
	{
		return value.Value;
	}
}
