// Stand-in for the Google Play Games plug-in: no sign-in service is reached. The local user
// answers true when the platform was given a configuration before it was activated.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder RequestIdToken() => this;
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        static PlayGamesClientConfiguration configuration;
        bool configured;
        public static bool DebugLogEnabled;

        public static void InitializeInstance(PlayGamesClientConfiguration config) { configuration = config; }
        public static void Activate() { Social.Active = new PlayGamesPlatform { configured = configuration != null }; }

        public ILocalUser localUser => this;
        public void Authenticate(Action<bool> callback)
        {
            if (DebugLogEnabled) Console.WriteLine("Play Games: signed in " + configured);
            callback(configured);
        }
    }
}
