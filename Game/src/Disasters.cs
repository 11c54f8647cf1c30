/*
 * The session's disasters: the cataclysm that may strike it, of a kind drawn when the session
 * starts and not under way. In the session save it is the cataclysm's Disaster record.
 */
using System.IO;

public class Disasters
{
	public Disasters()
	{
		Cataclysm = new Disaster { SubType = (Disaster.SubTypes)Help.Random.Next(3) };
	}

	public Disasters(BinaryReader reader)
	{
		Cataclysm = new Disaster(reader);
	}

	public Disaster Cataclysm { get; private set; }

	public void Serialize(BinaryWriter writer)
	{
		Cataclysm.Serialize(writer);
	}
}
