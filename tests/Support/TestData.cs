/*
 * Maps a file name to the data folder beside the test binaries, without checking that it exists.
 */
using System;
using System.IO;

namespace Tests.Support
{
    public static class TestData
    {
        public static readonly string Dir = Path.Combine(AppContext.BaseDirectory, "data");

        public static string File(string name)
        {
            return Path.Combine(Dir, name);
        }
    }
}
