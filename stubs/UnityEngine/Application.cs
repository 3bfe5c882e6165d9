// Stand-in for Unity's Application, Time and Debug: paths and isEditor are set by the host,
// Debug writes to the console, Quit sends OnApplicationQuit to live behaviours as the engine does.
using System;

namespace UnityEngine
{
    public static class Application
    {
        public static string streamingAssetsPath { get; set; } = "StreamingAssets";

        public static string persistentDataPath { get; set; } = "PersistentData";

        public static string dataPath { get; set; } = ".";

        public static bool isEditor { get; set; }

        public static void Quit()
        {
            Engine.SendQuit();
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            LogError(string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("Exception: " + exception);
        }
    }
}
