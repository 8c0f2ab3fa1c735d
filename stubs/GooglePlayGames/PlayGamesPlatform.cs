// Stand-in for the Google Play Games sign-in plugin: Activate makes the engine's Social API answer
// through it. Signing in succeeds at once unless a test's own call refuses it; a signed-in player's
// completed achievements are kept for the run, and the achievements and leaderboard screens go to
// the player's trace.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static bool DebugLogEnabled;

        // Set only by a test, to see a refused sign-in.
        internal static bool refuseSignIn;
        internal bool signedIn;
        internal readonly List<string> unlocked = new List<string>();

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

        // Progress of 100 completes an achievement; a player who is not signed in gets false.
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (signedIn && progress >= 100 && !unlocked.Contains(achievementID)) unlocked.Add(achievementID);
            callback(signedIn);
        }

        public void ShowAchievementsUI() { Player.Log("gplay: achievements screen: " + string.Join(", ", unlocked)); }
        public void ShowLeaderboardUI() { Player.Log("gplay: leaderboard screen"); }
    }
}
