/*
 * One faction of the country and its reputation, which starts at GameConst.STARTING_REPUTATION.
 */
public class Faction
{
	public int Id;

	public int Reputation { get; set; }

	public Faction(int id)
	{
		Id = id;
		Reputation = GameConst.STARTING_REPUTATION;
	}
}
