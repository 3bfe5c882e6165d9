using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using HTTPClient.Module;
using HTTPModule;
using Tests.Support;
using Xunit;

namespace Tests.BestHTTP
{
    public class NDCSModuleTests
    {
        static string Field(LoopbackHttp.Received r, string name)
        {
            return Regex.Match(r.BodyText, "name=\"?" + name + "\"?\r\n(?:[^\r\n]+\r\n)*\r\n([^\r\n]*)").Groups[1].Value;
        }

        static string TempFile(int size)
        {
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, Enumerable.Repeat((byte)'u', size).ToArray());
            return file;
        }

        [Fact]
        public void Transfers_StartFromUpdateOneAFrameWithinTheLimits()
        {
            var release = new TaskCompletionSource();
            using var server = new LoopbackHttp(async (r, resp) => { await release.Task.WaitAsync(TimeSpan.FromSeconds(10)); await LoopbackHttp.Write(resp, "ok"); });
            NDCSModule module = NDCSModule.Instance;
            module.SetDownloadThreadMax(1);
            module.SetUploadThreadMax(5);
            int finished = 0;
            OnNDRequestFinishedDelegate done = (req, resp) => Interlocked.Increment(ref finished);

            module.Download(new Uri(server.Url + "d1"), done, (r, n, t) => { });
            module.Download(new Uri(server.Url + "d2"), done, (r, n, t) => { });
            module.Upload(new Uri(server.Url + "u1"), TempFile(10), "dst", "scope", done, null);
            module.Upload(new Uri(server.Url + "u2"), TempFile(10), "dst", "scope", done, null);
            Thread.Sleep(300);
            Assert.Empty(server.Requests);

            Frames.Run(1);
            Assert.True(SpinWait.SpinUntil(() => server.Requests.Count == 2, 5000));
            Frames.Run(3);
            Assert.True(SpinWait.SpinUntil(() => server.Requests.Count == 3, 5000));
            Thread.Sleep(300);
            // The second upload starts on the next frame; the second download waits for the limit of one.
            Assert.Equal(new[] { "/d1", "/u1", "/u2" }, server.Requests.Select(r => r.Url.AbsolutePath).OrderBy(p => p));

            release.SetResult();
            Assert.True(Frames.RunUntil(() => finished == 4));
            Assert.Equal("/d2", server.Requests.Last().Url.AbsolutePath);
            Assert.Throws<ArgumentOutOfRangeException>(() => module.SetDownloadThreadMax(0));
            Assert.Throws<ArgumentOutOfRangeException>(() => module.SetUploadThreadMax(-1));
            module.SetDownloadThreadMax(50);
        }

        [Fact]
        public void Upload_SendsLargeFileInNumberedChunksAndSmallFileInOne()
        {
            using var server = new LoopbackHttp((r, resp) => LoopbackHttp.Write(resp, "ok"));
            string large = TempFile(50_000);
            string small = TempFile(5_000);
            var progress = new ConcurrentQueue<(long sent, long total)>();
            int chunks = 0;
            NDHttpResponse last = null;

            NDCSModule.Instance.Upload(new Uri(server.Url + "big"), large, "remote/big.bin", "pub", (req, resp) => last = resp,
                (req, sent, total) => progress.Enqueue((sent, total)), (req, resp) => chunks++, 20_000);
            Assert.True(Frames.RunUntil(() => last != null));

            var requests = server.Requests.ToArray();
            Assert.Equal(3, requests.Length);
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(i.ToString(), Field(requests[i], "chunk"));
                Assert.Equal((i * 20_000).ToString(), Field(requests[i], "pos"));
                Assert.Equal(i < 2 ? "20000" : "10000", Field(requests[i], "chunkSize"));
                Assert.Equal("3", Field(requests[i], "chunks"));
                Assert.Equal("50000", Field(requests[i], "size"));
                Assert.Equal("remote/big.bin", Field(requests[i], "filePath"));
                Assert.Equal("pub", Field(requests[i], "scope"));
                Assert.Contains("filename=" + Path.GetFileName(large), requests[i].BodyText.Replace("\"", ""));
            }
            Assert.Equal(3, chunks);
            Assert.Equal((50_000, 50_000), progress.Last());

            last = null;
            progress.Clear();
            NDCSModule.Instance.Upload(new Uri(server.Url + "small"), small, "remote/s.bin", "pub", (req, resp) => last = resp,
                (req, sent, total) => progress.Enqueue((sent, total)), null, 20_000);
            Assert.True(Frames.RunUntil(() => last != null));
            var single = server.Requests.Last();
            Assert.Equal("/small", single.Url.AbsolutePath);
            Assert.Equal("", Field(single, "chunk"));
            Assert.Equal("remote/s.bin", Field(single, "filePath"));
            Assert.Equal((5_000, 5_000), progress.Last());
        }

        [Fact]
        public void Download_FailedOrAbortedGivesItsSlotBack()
        {
            var release = new TaskCompletionSource();
            using var server = new LoopbackHttp(async (r, resp) => { await release.Task.WaitAsync(TimeSpan.FromSeconds(10)); await LoopbackHttp.Write(resp, "late"); });
            NDCSModule.Instance.SetDownloadThreadMax(1);
            bool failed = false, finished = false;
            NDHttpRequest aborted = null;

            // An address that does not answer: the callback gets a null response and the slot is freed.
            NDCSModule.Instance.Download(new Uri($"http://127.0.0.1:{LoopbackHttp.FreePort()}/gone"), (req, resp) => failed = resp == null, (r, n, t) => { });
            Assert.True(Frames.RunUntil(() => failed));
            NDCsHttpRequest running = NDCSModule.Instance.Download(new Uri(server.Url + "slow"), (req, resp) => finished = resp != null, (r, n, t) => { }, req => aborted = req);
            Assert.True(Frames.RunUntil(() => server.Requests.Count == 1));
            running.Abort();
            release.SetResult();

            Assert.NotNull(aborted);
            Assert.True(SpinWait.SpinUntil(() => aborted.State == HTTPRequestStates.Aborted, 5000));
            // The slot is free again: the next download starts.
            NDHttpResponse next = null;
            NDCSModule.Instance.Download(new Uri(server.Url + "next"), (req, resp) => next = resp, (r, n, t) => { }, req => { });
            Assert.True(Frames.RunUntil(() => next != null));
            Assert.False(finished);
            NDCSModule.Instance.SetDownloadThreadMax(50);
        }
    }
}
