// Stand-in for Unity's Debug: every message goes to standard output (the stand-in player's output).
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Host.Out.WriteLine(message);
        public static void LogWarning(object message) => Host.Out.WriteLine("Warning: " + message);
        public static void LogError(object message) => Host.Out.WriteLine("Error: " + message);
        // The exception and the first line of its stack, as the console shows it.
        public static void LogException(Exception e)
        {
            var at = (e.StackTrace ?? "").Split('\n')[0].Trim();
            Host.Out.WriteLine($"Exception: {e.GetType().Name}: {e.Message}" + (at.Length > 0 ? " (" + at + ")" : ""));
        }
    }
}
