// Stand-in for the Play Games plug-in: sign-in and leaderboards kept in memory, printed instead of shown.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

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
        // One platform a run of the program; the player clears it when it starts.
        public static PlayGamesPlatform Instance;

        readonly Dictionary<string, long> boards = new Dictionary<string, long>();

        // Set false to sign out.
        public bool authenticated { get; set; }

        public ILocalUser localUser => this;

        public static void InitializeInstance(PlayGamesClientConfiguration config) => Instance ??= new PlayGamesPlatform();

        public static void Activate() => Social.Active = Instance;

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Console.WriteLine("signed in to Play Games");
            callback(true);
        }

        // Keeps the board's higher score.
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            boards[board] = Math.Max(score, boards.GetValueOrDefault(board));
            callback(true);
        }

        public void ShowLeaderboardUI(string board) =>
            Console.WriteLine("leaderboard " + board + ": " + (boards.TryGetValue(board, out long best) ? "best " + best : "no score"));
    }
}
