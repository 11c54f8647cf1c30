// Stand-in for the game-center module (achievements and leaderboards). The platform service is not
// here: achievements and leaderboards are kept locally in memory; a progress change raises
// AchievementChanged with DataSource.Cache, a leaderboard keeps the best score, Synchronize prints.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;

namespace Hive.GameCenter
{
    public enum DataSource
    {
        Cache, Server
    }

    public delegate void AchievementChangedHandler(GameCenterAchievement achievement, DataSource source);

    public class GameCenterAchievement
    {
        public GameCenterAchievement(string name, int target)
        {
            Name = name;
            Id = name;
            Target = target;
        }

        public string Name { get; }

        /// <summary>
        /// The identifier progress is reported under; the name unless the game sets another.
        /// </summary>
        public string Id { get; set; }

        public int Target { get; }

        public int Progress { get; internal set; }

        public bool Gained
        {
            get { return Progress >= Target; }
        }
    }

    public class AchievementsCollection : Collection<GameCenterAchievement>
    {
        internal GameCenterAchievement Find(string idOrName)
        {
            return this.FirstOrDefault(a => a.Id == idOrName) ?? this.FirstOrDefault(a => a.Name == idOrName);
        }
    }

    public class Leaderboard
    {
        public Leaderboard(string name, string id)
        {
            Name = name;
            Id = id;
        }

        public string Name { get; }
        public string Id { get; }

        /// <summary>
        /// The best score set so far, null before the first.
        /// </summary>
        public int? BestScore { get; internal set; }
    }

    public class LeaderboardsCollection : Collection<Leaderboard>
    {
        /// <summary>
        /// The leaderboard keeps the score when it beats its best.
        /// </summary>
        public void SetScore(string leaderboardId, int score)
        {
            Leaderboard leaderboard = this.FirstOrDefault(l => l.Id == leaderboardId);
            if (leaderboard == null)
            {
                Debug.LogWarning("GameCenter: no leaderboard " + leaderboardId);
                return;
            }
            if (!leaderboard.BestScore.HasValue || score > leaderboard.BestScore.Value)
                leaderboard.BestScore = score;
            Debug.Log("GameCenter: leaderboard " + leaderboard.Name + " score " + score + " (best " + leaderboard.BestScore + ")");
        }
    }

    public class GameCenterExtension
    {
        public AchievementsCollection Achievements { get; } = new AchievementsCollection();
        public LeaderboardsCollection Leaderboards { get; } = new LeaderboardsCollection();
    }

    public static class GameCenter
    {
        private static AchievementsCollection _achievements;
        private static LeaderboardsCollection _leaderboards;

        public static event AchievementChangedHandler AchievementChanged;

        public static AchievementsCollection Achievements
        {
            get { return _achievements ?? (_achievements = new AchievementsCollection()); }
        }

        public static LeaderboardsCollection Leaderboards
        {
            get { return _leaderboards ?? (_leaderboards = new LeaderboardsCollection()); }
        }

        /// <summary>
        /// Sets the achievement's progress (found by Id, else by Name). A change raises
        /// AchievementChanged; a gained achievement stays gained and ignores later reports.
        /// </summary>
        public static void ReportProgress(string achievement, int progress)
        {
            GameCenterAchievement found = Achievements.Find(achievement);
            if (found == null)
            {
                Debug.LogWarning("GameCenter: no achievement " + achievement);
                return;
            }
            if (found.Gained || found.Progress == progress)
                return;
            found.Progress = progress;
            Debug.Log("GameCenter: achievement " + found.Name + " " + progress + "/" + found.Target + (found.Gained ? " gained" : ""));
            AchievementChangedHandler handler = AchievementChanged;
            if (handler != null)
                handler(found, DataSource.Cache);
        }

        public static void Synchronize()
        {
            int gained = Achievements.Count(a => a.Gained);
            string scores = string.Join(", ", Leaderboards.Select(l => l.Name + " " + (l.BestScore.HasValue ? l.BestScore.Value.ToString() : "-")));
            Debug.Log("GameCenter: synchronized " + gained + "/" + Achievements.Count + " achievements gained; leaderboards: " + scores);
        }

        internal static void Start(GameCenterExtension settings)
        {
            _achievements = settings.Achievements;
            _leaderboards = settings.Leaderboards;
            Debug.Log("GameCenter: " + _achievements.Count + " achievements, " + _leaderboards.Count + " leaderboards");
        }
    }

    public static class GameCenterHostExtensions
    {
        public static HiveHostBuilder AddGameCenter(this HiveHostBuilder host, Action<GameCenterExtension> configure)
        {
            return host.AddExtension(() =>
            {
                GameCenterExtension settings = new GameCenterExtension();
                if (configure != null)
                    configure(settings);
                GameCenter.Start(settings);
            });
        }
    }
}
