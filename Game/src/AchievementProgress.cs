/*
 * Counts progress towards the registered achievements (GameCenter.Achievements) and reports it to
 * the game center under each one's platform id; an achievement is gained when its progress
 * reaches its target, and stays gained.
 */
using System;
using System.Linq;
using Hive.GameCenter;

public static class AchievementProgress
{
	/// <summary>
	/// Adds value (which may be negative; progress stays at 0 or above) to the named achievement's
	/// progress. Unknown names are ignored.
	/// </summary>
	public static void IncreaseBy(string name, int value)
	{
		Achievement achievement = GameCenter.Achievements.OfType<Achievement>().FirstOrDefault(a => a.Name == name);
		if (achievement != null)
			GameCenter.ReportProgress(achievement.Id, Math.Max(0, achievement.Progress + value));
	}

	/// <summary>
	/// Sets the progress of the session achievements not gained back to zero.
	/// </summary>
	public static void ResetSessionAchievements()
	{
		foreach (Achievement achievement in GameCenter.Achievements.OfType<Achievement>().Where(a => a.IsSession && !a.Gained).ToArray())
		{
			GameCenter.ReportProgress(achievement.Id, 0);
		}
	}
}
