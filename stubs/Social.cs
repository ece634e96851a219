// Stand-in for the sign-in, achievement and leaderboard service behind the engine's Social API
// (UnityEngine.Social): signs in locally and prints what is reported.
using System;

namespace UnityEngine
{
    public class LocalUser
    {
        public void Authenticate(Action<bool> callback) { callback(true); }
    }

    public static class Social
    {
        public static LocalUser localUser { get; } = new LocalUser();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Console.WriteLine("achievement: " + achievementID);
            callback(true);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Console.WriteLine("score: " + board + " " + score);
            callback(true);
        }

        public static void ShowLeaderboardUI() { Console.WriteLine("leaderboard"); }
    }
}
