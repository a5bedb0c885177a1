// Plain stand-in for the sign-in and leaderboard service's plug-in (the service is not rebuilt):
// a local player signs in at once; once signed in, ReportScore keeps each board's best and answers
// success, and ShowLeaderboardUI prints `leaderboard <id> <score>` per board; before that,
// ReportScore answers failure and keeps nothing, and ShowLeaderboardUI shows nothing.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public sealed class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;
        readonly LocalPlayer player = new LocalPlayer();
        readonly SortedDictionary<string, long> best = new SortedDictionary<string, long>(StringComparer.Ordinal);

        public static PlayGamesPlatform Activate()
        {
            if (instance == null) instance = new PlayGamesPlatform();
            Social.Active = instance;
            return instance;
        }

        internal static void Forget() { instance = null; }

        public ILocalUser localUser { get { return player; } }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!player.authenticated) { callback(false); return; }
            if (!best.TryGetValue(board, out long old) || score > old) best[board] = score;
            callback(true);
        }

        public void ShowLeaderboardUI()
        {
            if (!player.authenticated) return;
            foreach (KeyValuePair<string, long> board in best) Host.Out.WriteLine("leaderboard " + board.Key + " " + board.Value);
        }

        public void SignOut() { player.authenticated = false; }

        sealed class LocalPlayer : ILocalUser
        {
            public bool authenticated { get; set; }
            public string userName { get { return "Player"; } }
            public Texture2D image { get { return null; } }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback(true);
            }
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    /// <summary>The scripts only name this namespace in a using.</summary>
    internal static class Namespace { }
}
