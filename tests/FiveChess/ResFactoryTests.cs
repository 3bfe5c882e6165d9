/*
 * Checks that ResFactory.GetAssetFile finds a guid's folder under the cache directory and hands
 * the result to its callback only when a frame runs, not during the call. A fresh temp root on
 * each run keeps files from earlier runs out of the cache.
 */
using System;
using System.IO;
using Tests.Support;
using VLResFactory;
using Xunit;

namespace Tests.FiveChess
{
    public class ResFactoryTests
    {
        [Fact]
        public void GetAssetFile_CallsBackOnALaterFrameWithTheCachedFileOrAnError()
        {
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            ResFactory.Instance.Init(root, false, "Cache", 0);
            Directory.CreateDirectory(Path.Combine(root, "Cache", "guid-1"));
            string file = Path.Combine(root, "Cache", "guid-1", "board.png");
            File.WriteAllText(file, "x");
            DownloadData found = null;
            DownloadData missing = null;

            ResFactory.Instance.GetAssetFile("guid-1", d => found = d, null, false, "SOURCE_FILE");
            ResFactory.Instance.GetAssetFile("guid-2", d => missing = d, null, false, "SOURCE_FILE");
            Assert.Null(found);

            // One frame is enough for both queued callbacks; the missing guid yields a null path
            // with an error text.
            Frames.Run(1);
            Assert.Equal(file, found.LocalPath);
            Assert.Null(missing.LocalPath);
            Assert.False(string.IsNullOrEmpty(missing.Error));
        }
    }
}
