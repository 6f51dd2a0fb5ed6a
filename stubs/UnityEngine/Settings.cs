// Stand-in for UnityEngine.QualitySettings (two levels, Low and High) and Social (never signed in)
using System;

namespace UnityEngine
{
    public static class QualitySettings
    {
        static int level = 1;
        static QualitySettings() { EngineLoop.onResetWorld += () => level = 1; }
        public static string[] names { get { return new[] { "Low", "High" }; } }
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { level = Mathf.Clamp(index, 0, 1); }
        public static void IncreaseLevel(bool applyExpensiveChanges = false) { SetQualityLevel(level + 1); }
        public static void DecreaseLevel(bool applyExpensiveChanges = false) { SetQualityLevel(level - 1); }
    }

    // the platform's sign-in service: no account here, so every call answers "not signed in"
    public static class Social
    {
        public sealed class LocalUser
        {
            public void Authenticate(Action<bool> callback) { callback?.Invoke(false); }
        }
        public static readonly LocalUser localUser = new LocalUser();
        public static void ReportScore(long score, string board, Action<bool> callback) { callback?.Invoke(false); }
        public static void ShowLeaderboardUI() { Debug.Log("[Social]: not signed in, no leaderboard"); }
    }
}
