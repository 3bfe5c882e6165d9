using System;
using System.IO;

namespace Tests.Support
{
    public static class Repo
    {
        /// <summary>The checkout's root: the folder holding Games.slnx above the test binaries.</summary>
        public static string Root
        {
            get
            {
                string dir = AppContext.BaseDirectory;
                while (!File.Exists(Path.Combine(dir, "Games.slnx")))
                {
                    dir = Path.GetDirectoryName(dir.TrimEnd('/', '\\'));
                }
                return dir;
            }
        }
    }
}
