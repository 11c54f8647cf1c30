/*
 * One of the game's achievements: a game-center achievement, reported under its platform id
 * (Achievements.GetAchievementId), that may start again with each session and may count answers
 * to given questions.
 */
using Hive.GameCenter;

public class Achievement : GameCenterAchievement
{
	/// <summary>
	/// True: its progress starts again with each session unless gained.
	/// </summary>
	public readonly bool IsSession;

	/// <summary>
	/// The questions whose answers count towards it; empty when it counts something else.
	/// </summary>
	public readonly int[] QuestionIds;

	public Achievement(string name, int target)
		: this(name, target, false)
	{
	}

	public Achievement(string name, int target, bool isSession)
		: this(name, target, isSession, new int[0])
	{
	}

	public Achievement(string name, int target, bool isSession, int[] questionIds)
		: base(name, target)
	{
		Id = Achievements.GetAchievementId(name) ?? name;
		IsSession = isSession;
		QuestionIds = questionIds;
	}
}
