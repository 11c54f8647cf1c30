/*
 * A disaster that can strike the country: its kind and whether it is under way. In the session
 * save it is an Int32 SubType and a Boolean IsActive.
 */
using System.IO;

public class Disaster
{
	public enum SubTypes
	{
		Earthquake,
		Flood,
		Plague
	}

	public SubTypes SubType;

	public bool IsActive;

	public Disaster()
	{
	}

	public Disaster(BinaryReader reader)
	{
		SubType = (SubTypes)reader.ReadInt32();
		IsActive = reader.ReadBoolean();
	}

	public void Serialize(BinaryWriter writer)
	{
		writer.Write((int)SubType);
		writer.Write(IsActive);
	}
}
