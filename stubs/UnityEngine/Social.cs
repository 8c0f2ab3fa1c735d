// Stand-in for the Unity engine's Social API. It answers through the platform that
// PlayGamesPlatform.Activate sets; before that, nothing happens.
using System;

namespace UnityEngine
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    public static class Social
    {
        /// <summary>
        /// In this stub, Active is null until assigned, unlike Unity, which falls back to a default
        /// local platform.
        /// </summary>
        public static ISocialPlatform Active;

        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (Active != null) Active.ReportProgress(achievementID, progress, callback);
        }

        public static void ShowAchievementsUI() { if (Active != null) Active.ShowAchievementsUI(); }
        public static void ShowLeaderboardUI() { if (Active != null) Active.ShowLeaderboardUI(); }
    }
}
