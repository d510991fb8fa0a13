// Stand-in for Google Play Games' platform and sign-in: sign-in succeeds as the account named by
// the environment variable PLAY_GAMES_ACCOUNT and fails, as a cancelled sign-in, when it is unset
// or empty. Google's own screens (achievements, leaderboards) print one line naming them.
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

        public static PlayGamesPlatform Instance { get; internal set; }

        /// <summary>
        /// The configuration is ignored here; the library's platform is built from it.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            if (Instance == null) Instance = new PlayGamesPlatform();
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => user;

        public ISavedGameClient SavedGame { get; }

        PlayGamesPlatform()
        {
            SavedGame = new SavedGameClient(user);
        }

        public bool IsAuthenticated() => user.authenticated;

        public void ShowAchievementsUI() => Console.WriteLine("[Play Games] achievements screen");

        public void ShowLeaderboardUI(string leaderboardId) => Console.WriteLine("[Play Games] leaderboard screen: " + leaderboardId);
    }

    class PlayGamesLocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }
        public string userName { get; private set; } = "";

        public void Authenticate(Action<bool> callback)
        {
            string account = Environment.GetEnvironmentVariable("PLAY_GAMES_ACCOUNT");
            authenticated = !string.IsNullOrEmpty(account);
            userName = authenticated ? account : "";
            callback(authenticated);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum DataSource { ReadCacheOrNetwork }

    public enum ConflictResolutionStrategy { UseLongestPlaytime }

    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            /// <summary>
            /// Records nothing here, so saved games work without it; the library needs saved games
            /// enabled in the configuration before they can be used.
            /// </summary>
            public Builder EnableSavedGames() => this;
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}
