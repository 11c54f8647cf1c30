/*
 * The session's six factions. A faction's id is also its index: the indexer, Answer.Reputation and
 * Question.FactionId all count in the order of the constants below. In the session save the
 * factions are an Int32 count, then per faction Int32 Id and Int32 Reputation.
 */
using System.IO;

public class Factions
{
	public const int ARMY = 0;
	public const int LIBERALS = 1;
	public const int PEOPLE = 2;
	public const int POLICE = 3;
	public const int RICHES = 4;
	public const int CHURCH = 5;

	/// <summary>
	/// The faction ids, in display order.
	/// </summary>
	public static readonly int[] ORDER = { ARMY, LIBERALS, PEOPLE, POLICE, RICHES, CHURCH };

	private readonly Faction[] _factions = new Faction[ORDER.Length];

	/// <summary>
	/// Every faction at the starting reputation.
	/// </summary>
	public Factions()
	{
		for (int id = 0; id < _factions.Length; id++)
		{
			_factions[id] = new Faction(id);
		}
	}

	public Factions(BinaryReader reader)
		: this()
	{
		int count = reader.ReadInt32();
		for (int i = 0; i < count; i++)
		{
			int id = reader.ReadInt32();
			this[id].Reputation = reader.ReadInt32();
		}
	}

	public Faction this[int id]
	{
		get { return _factions[id]; }
	}

	public Faction Riches
	{
		get { return this[RICHES]; }
	}

	public void Serialize(BinaryWriter writer)
	{
		writer.Write(_factions.Length);
		foreach (Faction faction in _factions)
		{
			writer.Write(faction.Id);
			writer.Write(faction.Reputation);
		}
	}
}
