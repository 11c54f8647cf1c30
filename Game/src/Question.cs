/*
 * One question of the database: its text, the faction that asks it, and the answers for yes and
 * no.
 */
public class Question
{
	public enum Types
	{
		Normal = 0
	}

	public int Id;

	public string Text;

	public int FactionId;

	public Types Type;

	public Answer Positive;

	public Answer Negative;
}
