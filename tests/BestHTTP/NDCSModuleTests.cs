/*
 * Exercises the shared NDCSModule instance's download and upload queue against a loopback HTTP
 * server, whose handlers can hold responses until a TaskCompletionSource is released so that
 * started transfers keep their slots. Queued transfers start only as Frames runs frames, so each
 * test queues work, steps frames and checks which requests reached the server. The thread limits
 * persist on the instance across tests, which is why tests set them to 50 again.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics;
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
        /// <summary>
        /// Reads a multipart field's value from the body. The name, quoted or not, must end its
        /// line, so chunk does not match chunks or chunkSize. Header lines are then skipped up to
        /// the blank line and the next line is captured, e.g. 20000 for pos. An absent field gives
        /// the empty string, which is the group value of a failed match.
        /// </summary>
        static string Field(LoopbackHttp.Received r, string name)
        {
            return Regex.Match(r.BodyText, "name=\"?" + name + "\"?\r\n(?:[^\r\n]+\r\n)*\r\n([^\r\n]*)").Groups[1].Value;
        }

        /// <summary>
        /// Writes size bytes of the letter u to a new temporary file and returns its path; the
        /// uploads below are checked by length alone.
        /// </summary>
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
            // Every response waits on release for at most ten seconds, so each transfer that
            // starts keeps its slot until the test lets it finish.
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
            // No frame has run yet, so nothing may have reached the server.
            Thread.Sleep(300);
            Assert.Empty(server.Requests);

            // One frame starts one download and one upload, so two requests arrive although five
            // upload slots are free.
            Frames.Run(1);
            Assert.True(SpinWait.SpinUntil(() => server.Requests.Count == 2, 5000));
            Frames.Run(3);
            Assert.True(SpinWait.SpinUntil(() => server.Requests.Count == 3, 5000));
            Thread.Sleep(300);
            // The second upload starts on the next frame; the second download waits for the limit of one.
            Assert.Equal(new[] { "/d1", "/u1", "/u2" }, server.Requests.Select(r => r.Url.AbsolutePath).OrderBy(p => p));

            // Releasing frees d1's slot, so d2 starts on a later frame and is the last request the
            // server sees.
            release.SetResult();
            Assert.True(Frames.RunUntil(() => finished == 4));
            Assert.Equal("/d2", server.Requests.Last().Url.AbsolutePath);
            // Zero and negative limits are rejected.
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

            // The last argument sets 20,000-byte chunks, and the callback before it runs once for
            // each chunk's response.
            NDCSModule.Instance.Upload(new Uri(server.Url + "big"), large, "remote/big.bin", "pub", (req, resp) => last = resp,
                (req, sent, total) => progress.Enqueue((sent, total)), (req, resp) => chunks++, 20_000);
            Assert.True(Frames.RunUntil(() => last != null));

            var requests = server.Requests.ToArray();
            // 50,000 bytes give chunks 0, 1 and 2 at positions 0, 20,000 and 40,000, sized 20,000,
            // 20,000 and 10,000, and sent in that order.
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
                // Quotes are stripped so the name matches whether or not the header quotes it.
                Assert.Contains("filename=" + Path.GetFileName(large), requests[i].BodyText.Replace("\"", ""));
            }
            Assert.Equal(3, chunks);
            Assert.Equal((50_000, 50_000), progress.Last());

            last = null;
            progress.Clear();
            // 5,000 bytes fit in one 20,000-byte chunk, so a single request goes out with no chunk
            // field and no per-chunk callback.
            NDCSModule.Instance.Upload(new Uri(server.Url + "small"), small, "remote/s.bin", "pub", (req, resp) => last = resp,
                (req, sent, total) => progress.Enqueue((sent, total)), null, 20_000);
            Assert.True(Frames.RunUntil(() => last != null));
            var single = server.Requests.Last();
            Assert.Equal("/small", single.Url.AbsolutePath);
            Assert.Equal("", Field(single, "chunk"));
            Assert.Equal("remote/s.bin", Field(single, "filePath"));
            Assert.Equal((5_000, 5_000), progress.Last());
        }

        /// <summary>
        /// Returns a 10-byte file that its owner may only read.
        /// </summary>
        static string ReadOnlyFile()
        {
            string file = TempFile(10);
            File.SetUnixFileMode(file, UnixFileMode.UserRead);
            // The mode does not stop root; the immutable flag does, where the file system has it.
            Chattr("+i", file);
            return file;
        }

        static void Chattr(string flag, string file)
        {
            // Process.Start throws Win32Exception when chattr cannot be started. That is ignored,
            // as is a failing exit, which leaves only the file mode.
            try { Process.Start("chattr", flag + " " + file).WaitForExit(); } catch (Win32Exception) { }
        }

        /// <summary>With a limit of one, only the first of two transfers to held paths starts.</summary>
        static void AssertOneOf(LoopbackHttp server, string prefix)
        {
            // Five more frames and a pause give a second transfer time to arrive before exactly
            // one is required.
            Assert.True(Frames.RunUntil(() => server.Requests.Any(r => r.Url.AbsolutePath.StartsWith(prefix))));
            Frames.Run(5);
            Thread.Sleep(300);
            Assert.Single(server.Requests, r => r.Url.AbsolutePath.StartsWith(prefix));
        }

        [Fact]
        public void Download_FailedOrAbortedGivesItsSlotBack()
        {
            var release = new TaskCompletionSource();
            // Held responses keep the single slot taken by the slow and next downloads while the
            // test aborts them.
            using var server = new LoopbackHttp(async (r, resp) => { await release.Task.WaitAsync(TimeSpan.FromSeconds(10)); await LoopbackHttp.Write(resp, "late"); });
            NDCSModule.Instance.SetDownloadThreadMax(1);
            bool failed = false, finished = false;
            int ended = 0;
            NDHttpRequest aborted = null;

            // An address that does not answer: the callback gets a null response and the slot is freed.
            NDCSModule.Instance.Download(new Uri($"http://127.0.0.1:{LoopbackHttp.FreePort()}/gone"), (req, resp) => failed = resp == null, (r, n, t) => { });
            Assert.True(Frames.RunUntil(() => failed));
            // Aborted while queued, with or without an abort hook: no slot was taken.
            NDCSModule.Instance.Download(new Uri(server.Url + "queued"), (req, resp) => { }, (r, n, t) => { }, req => { }).Abort();
            NDCSModule.Instance.Download(new Uri(server.Url + "queued"), (req, resp) => { }, (r, n, t) => { }).Abort();
            // This one has an abort hook, which receives the request; finished turns true only on
            // a real response, and the test requires that it never does.
            NDCsHttpRequest running = NDCSModule.Instance.Download(new Uri(server.Url + "slow"), (req, resp) => finished = resp != null, (r, n, t) => { }, req => aborted = req);
            // A count of one shows the two queued aborts never reached the server and the failed
            // download freed its slot.
            Assert.True(Frames.RunUntil(() => server.Requests.Count == 1));
            running.Abort();
            // Aborted while running without an abort hook: the finish callback still comes, and the slot is freed once.
            running = NDCSModule.Instance.Download(new Uri(server.Url + "slow"), (req, resp) => ended++, (r, n, t) => { });
            // This request can arrive only if the aborted download gave its slot back.
            Assert.True(Frames.RunUntil(() => server.Requests.Count == 2));
            running.Abort();
            Assert.True(SpinWait.SpinUntil(() => ended == 1, 5000));

            Assert.NotNull(aborted);
            Assert.True(SpinWait.SpinUntil(() => aborted.State == HTTPRequestStates.Aborted, 5000));
            // The slot is free again, once: of the next two downloads one starts.
            NDHttpResponse next = null;
            NDCSModule.Instance.Download(new Uri(server.Url + "next"), (req, resp) => next = resp, (r, n, t) => { }, req => { });
            NDCSModule.Instance.Download(new Uri(server.Url + "next"), (req, resp) => ended++, (r, n, t) => { });
            AssertOneOf(server, "/next");
            release.SetResult();
            // After the release the first next download gets its response, and the second starts
            // in its place and adds the second end.
            Assert.True(Frames.RunUntil(() => next != null && ended == 2));
            Assert.False(finished);
            NDCSModule.Instance.SetDownloadThreadMax(50);
        }

        [Fact]
        public void Upload_FailedOrAbortedGivesItsSlotAndFileBack()
        {
            var release = new TaskCompletionSource();
            // Paths under /hold wait for release; /fail answers 500 and every other path 200.
            using var server = new LoopbackHttp(async (r, resp) =>
            {
                if (r.Url.AbsolutePath.StartsWith("/hold")) await release.Task.WaitAsync(TimeSpan.FromSeconds(10));
                await LoopbackHttp.Write(resp, "ok", r.Url.AbsolutePath == "/fail" ? 500 : 200);
            });
            NDCSModule module = NDCSModule.Instance;
            module.SetUploadThreadMax(1);
            int ended = 0;
            OnNDRequestFinishedDelegate end = (req, resp) => Interlocked.Increment(ref ended);

            // A large file whose first chunk fails is closed again, with or without an abort hook.
            string failing = TempFile(50);
            // With a chunk size of 20, the 50-byte file takes three chunks, and the first gets the
            // 500; the end callback still runs.
            module.Upload(new Uri(server.Url + "fail"), failing, "dst", "scope", end, null, null, 20);
            Assert.True(Frames.RunUntil(() => ended == 1));
            module.Upload(new Uri(server.Url + "fail"), failing, "dst", "scope", end, null, null, req => { }, 20);
            Assert.True(Frames.RunUntil(() => ended == 2));
            // This exclusive open is expected to succeed, which needs the failed uploads to have
            // let go of the file.
            using (new FileStream(failing, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }

            // Aborted while queued, with or without an abort hook: no slot was taken.
            module.Upload(new Uri(server.Url + "hold/queued"), TempFile(10), "dst", "scope", end, null).Abort();
            module.Upload(new Uri(server.Url + "hold/queued"), TempFile(10), "dst", "scope", end, null, null, req => { }).Abort();
            // Aborted while running without an abort hook, in one request or between chunks: the slot is freed once.
            foreach (int size in new[] { 10, 50 })
            {
                // Size 10 fits in one 20-byte request, and size 50 is chunked with its first chunk
                // held. Each request arrives only once the previous slot is free.
                NDCsHttpRequest running = module.Upload(new Uri(server.Url + "hold/run" + size), TempFile(size), "dst", "scope", end, null, null, 20);
                Assert.True(Frames.RunUntil(() => server.Requests.Any(r => r.Url.AbsolutePath == "/hold/run" + size)));
                running.Abort();
            }
            // Two failed uploads and two running aborts make four ends.
            Assert.True(SpinWait.SpinUntil(() => ended == 4, 5000));

            // Read-only files upload through both overloads, one at a time.
            string[] readOnly = { ReadOnlyFile(), ReadOnlyFile() };
            module.Upload(new Uri(server.Url + "hold/ro"), readOnly[0], "dst", "scope", end, null);
            module.Upload(new Uri(server.Url + "hold/ro"), readOnly[1], "dst", "scope", end, null, null, req => { });
            AssertOneOf(server, "/hold/ro");
            release.SetResult();
            // The second read-only upload takes the freed slot, bringing the count to six.
            Assert.True(Frames.RunUntil(() => ended == 6));
            // Clears the immutable flag, since while it is set the file cannot be deleted or
            // changed, even by root.
            Array.ForEach(readOnly, f => Chattr("-i", f));
            module.SetUploadThreadMax(50);
        }
    }
}
