// Stand-in for the Play Games plugin (no Google code): signs in the player that PlayerId names, keeps and prints achievements and scores.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public sealed class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        static PlayGamesPlatform instance;

        // The player who signs in; null or empty: sign-in fails.
        public static string PlayerId;
        public static PlayGamesPlatform Instance => instance ?? (instance = new PlayGamesPlatform());
        public readonly Dictionary<string, int> Steps = new Dictionary<string, int>();
        public readonly Dictionary<string, double> Progress = new Dictionary<string, double>();
        public readonly Dictionary<string, long> Scores = new Dictionary<string, long>();

        public ILocalUser localUser => this;
        public string id { get; private set; } = "";
        public string userName => id;
        public bool authenticated { get; private set; }

        public static PlayGamesPlatform Activate() => (PlayGamesPlatform)(Social.Active = Instance);

        internal static void Reset()
        {
            instance = null;
            PlayerId = null;
        }

        /// <summary>
        /// This stub succeeds only when the static PlayerId is non-empty, with no network or
        /// sign-in screen, unlike the plugin.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            authenticated = !string.IsNullOrEmpty(PlayerId);
            id = authenticated ? PlayerId : "";
            Host.Print(authenticated ? "Play Games: signed in as " + id : "Play Games: sign-in failed");
            callback?.Invoke(authenticated);
        }

        public void SignOut()
        {
            authenticated = false;
            id = "";
            Host.Print("Play Games: signed out");
        }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            if (authenticated)
            {
                Steps[achievementID] = Steps.GetValueOrDefault(achievementID) + steps;
                Host.Print("Play Games: achievement " + achievementID + " +" + steps + " = " + Steps[achievementID]);
            }
            callback?.Invoke(authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (authenticated)
            {
                Progress[achievementID] = progress;
                Host.Print("Play Games: achievement " + achievementID + " at " + progress + "%");
            }
            callback?.Invoke(authenticated);
        }

        // The board keeps the best score.
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (authenticated)
            {
                Scores[board] = Math.Max(score, Scores.GetValueOrDefault(board, long.MinValue));
                Host.Print("Play Games: score " + score + " on " + board);
            }
            callback?.Invoke(authenticated);
        }

        /// <summary>
        /// Shows nothing: both UI methods only print a line, whereas the plugin opens its own
        /// screens.
        /// </summary>
        public void ShowAchievementsUI() => Host.Print("Play Games: achievements shown");
        public void ShowLeaderboardUI() => Host.Print("Play Games: leaderboards shown");
    }
}
