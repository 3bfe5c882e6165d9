using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace Tests.Support
{
    /// <summary>Plays the engine's part: runs frames through the UnityEngine stand-in's frame hook.</summary>
    public static class Frames
    {
        public static void Run(int count, float deltaTime = 0.02f)
        {
            for (int i = 0; i < count; i++)
            {
                Engine.RunFrame(deltaTime);
            }
        }

        /// <summary>Runs frames, 10 ms apart, until the condition holds; false after the timeout.</summary>
        public static bool RunUntil(Func<bool> condition, double seconds = 10, float deltaTime = 0.02f)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed.TotalSeconds > seconds)
                {
                    return false;
                }
                Engine.RunFrame(deltaTime);
                Thread.Sleep(10);
            }
            return true;
        }
    }
}
