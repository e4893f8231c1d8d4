// Stand-in for the Play Games plug-in (GooglePlayGames, GooglePlayGames.BasicApi): no sign-in service
// is reached. Sign-in succeeds; the achievements reported and each leaderboard's best score are kept
// here, and the Play Games screens print them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static PlayGamesPlatform Instance { get; private set; }
        private readonly List<string> achievements = new List<string>();
        private readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => Instance = new PlayGamesPlatform();
        public static void Activate() => Social.Active = Instance;

        public ILocalUser localUser => this;

        /// <summary>
        /// Sign-in always succeeds at once in this stub; the real plug-in asks the Play Games
        /// service and can call back with false.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            Console.WriteLine("Play Games: signed in");
            callback(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (progress >= 100.0 && !achievements.Contains(achievementID))
            {
                achievements.Add(achievementID);
                Console.WriteLine("Play Games: achievement unlocked " + achievementID);
            }
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Console.WriteLine("Play Games: score " + score + " posted to " + board);
            bestScores[board] = Math.Max(score, bestScores.GetValueOrDefault(board));
            callback(true);
        }

        public void ShowAchievementsUI() => Console.WriteLine("Play Games achievements: " + string.Join(", ", achievements));
        public void ShowLeaderboardUI(string leaderboardId) => Console.WriteLine("Play Games leaderboard " + leaderboardId + ": best " + bestScores.GetValueOrDefault(leaderboardId));
    }
}
