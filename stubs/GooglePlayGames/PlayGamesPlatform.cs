// Stand-in for the Google Play Games sign-in plugin: Activate makes the engine's Social API answer
// through it. Signing in succeeds at once unless a test's own call refuses it, and the
// achievements and leaderboard screens go to the player's trace.
using System;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static bool DebugLogEnabled;

        // Set only by a test, to see a refused sign-in.
        internal static bool refuseSignIn;
        internal bool signedIn;

        public static PlayGamesPlatform Activate()
        {
            if (!(Social.Active is PlayGamesPlatform)) Social.Active = new PlayGamesPlatform();
            return (PlayGamesPlatform)Social.Active;
        }

        public ILocalUser localUser { get { return this; } }

        public void Authenticate(Action<bool> callback)
        {
            signedIn = !refuseSignIn;
            callback(signedIn);
        }

        public void ShowAchievementsUI() { Player.Log("gplay: achievements screen"); }
        public void ShowLeaderboardUI() { Player.Log("gplay: leaderboard screen"); }
    }
}
