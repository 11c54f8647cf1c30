/*
 * One answer to a question: its text, a mark it may leave, its cost, and the reputation change per
 * faction.
 */
public class Answer
{
	public string Text;

	/// <summary>
	/// LangLibrary key of the mark the answer leaves on the session; empty for none.
	/// </summary>
	public string Mark;

	public int Cost;

	/// <summary>
	/// Reputation change per faction, by faction index.
	/// </summary>
	public int[] Reputation;
}
