using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using HTTPModule;
using Tests.Support;
using Xunit;

namespace Tests.BestHTTP
{
    public class NDHttpManagerTests
    {
        /// <summary>
        /// A callback that never fires fails the test with a TimeoutException after this long
        /// instead of hanging it.
        /// </summary>
        static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

        static Task<(NDHttpRequest req, NDHttpResponse resp)> Send(Uri url, IDictionary param, HTTPMethods method, List<Cookie> cookies)
        {
            var done = new TaskCompletionSource<(NDHttpRequest, NDHttpResponse)>();
            NDHttpManager.Instance.SendRequest(url, param, method, true, false, (req, resp) => done.TrySetResult((req, resp)), cookies);
            return done.Task.WaitAsync(Wait);
        }

        [Fact]
        public async Task SendRequest_PutsGetParamsInQueryAndPostParamsInFormWithCookies()
        {
            using var server = new LoopbackHttp((r, resp) => LoopbackHttp.Write(resp, "ok:" + r.Method, 201));
            var param = new Hashtable { { "a", "1" } };
            var cookies = new List<Cookie> { new Cookie("sid", "42", "/", "127.0.0.1") };

            // Each send is awaited before the next, so the server's Requests hold them in send
            // order: the GET, the encoded GET, then the POST.
            var get = await Send(new Uri(server.Url + "q"), param, HTTPMethods.Get, cookies);
            // Reserved characters are encoded, and an existing query is kept.
            await Send(new Uri(server.Url + "q?x=0"), new Hashtable { { "a b", "1 & b=2" } }, HTTPMethods.Get, cookies);
            var post = await Send(new Uri(server.Url + "f"), param, HTTPMethods.Post, cookies);

            var requests = server.Requests.ToArray();
            Assert.Equal("?a=1", requests[0].Url.Query);
            // The pair follows the existing "x=0" after '&'. Spaces become %20, not '+', and the
            // '&' and '=' inside the value are escaped so it cannot split into a second pair.
            Assert.Equal("?x=0&a%20b=1%20%26%20b%3D2", requests[1].Url.Query);
            Assert.Equal("a=1", requests[2].BodyText);
            Assert.Contains("application/x-www-form-urlencoded", requests[2].Headers["Content-Type"]);
            Assert.All(requests, r => Assert.Equal("sid=42", r.Headers["Cookie"]));
            Assert.Equal(201, get.resp.response.StatusCode);
            Assert.Equal("ok:GET", get.resp.response.DataAsText);
            Assert.Equal("ok:POST", post.resp.response.DataAsText);
        }

        [Fact]
        public async Task SendRequest_ToUnreachableUrlGivesNullResponse()
        {
            // The test relies on nothing listening on this port, so the connection fails; the
            // callback must still fire, with a null response.
            var result = await Send(new Uri($"http://127.0.0.1:{LoopbackHttp.FreePort()}/"), null, HTTPMethods.Get, null);
            Assert.Null(result.resp);
        }

        static byte[] Payload()
        {
            // Byte i is the low eight bits of i * 7, which repeats only every 256 bytes. Bytes
            // resumed at a wrong offset therefore fail the comparisons, unless the offset is off
            // by a multiple of 256.
            return Enumerable.Range(0, 100_000).Select(i => (byte)(i * 7)).ToArray();
        }

        static LoopbackHttp RangeServer(byte[] payload)
        {
            return new LoopbackHttp(async (r, resp) =>
            {
                // For "bytes=40000-", the text after the six characters of "bytes=" is "40000-",
                // and trimming the dash leaves 40000. With no Range header the body starts at 0
                // and the status is 200.
                int from = r.Headers["Range"] is string range ? int.Parse(range.Substring(6).TrimEnd('-')) : 0;
                resp.StatusCode = from > 0 ? 206 : 200;
                resp.ContentLength64 = payload.Length - from;
                await resp.OutputStream.WriteAsync(payload, from, payload.Length - from);
            });
        }

        [Fact]
        public async Task Download_ReportsProgressAndDeliversBody()
        {
            byte[] payload = Payload();
            using var server = RangeServer(payload);
            var progress = new ConcurrentQueue<(int done, int total)>();
            var done = new TaskCompletionSource<NDHttpResponse>();

            NDHttpManager.Instance.Download(new Uri(server.Url + "file.bin?v=1"), new Hashtable { { "name", "a&b" } }, HTTPMethods.Get, true, false,
                (req, resp) => done.TrySetResult(resp), (req, n, total) => progress.Enqueue((n, total)), null);

            NDHttpResponse response = await done.Task.WaitAsync(Wait);
            // Download merges its parameters into the query as SendRequest does, keeping "v=1" and
            // escaping the '&' in "a&b".
            Assert.Equal("?v=1&name=a%26b", server.Requests.Single().Url.Query);
            Assert.Equal(payload, response.response.Data);
            Assert.Equal((payload.Length, payload.Length), progress.Last());
        }

        [Fact]
        public async Task Download_WithIsContinueResumesPartialCacheFile()
        {
            byte[] payload = Payload();
            using var server = RangeServer(payload);
            Uri url = new Uri(server.Url + "resume.bin");
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(dir);
            // The lowercase hex MD5 of the URL's UTF-8 text inside dir is the cache name that the
            // filePath assertion below expects Download to use.
            string CacheFile(Uri u) => dir + Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(u.ToString())));
            string cache = CacheFile(url);
            // A cache holding the first 40,000 bytes, so resuming must ask for bytes=40000- and
            // append the other 60,000.
            File.WriteAllBytes(cache, payload.Take(40_000).ToArray());
            var progress = new ConcurrentQueue<(int done, int total)>();
            var done = new TaskCompletionSource<NDHttpResponse>();

            NDHttpManager.Instance.Download(url, null, HTTPMethods.Get, true, false,
                (req, resp) => done.TrySetResult(resp), (req, n, total) => progress.Enqueue((n, total)), null, true, dir);

            NDHttpResponse response = await done.Task.WaitAsync(Wait);
            Assert.Equal("bytes=40000-", server.Requests.Single().Headers["Range"]);
            Assert.Equal(payload, response.response.Data);
            Assert.Equal(payload, File.ReadAllBytes(cache));
            Assert.Equal(cache, response.filePath);
            Assert.Equal((payload.Length, payload.Length), progress.Last());

            // An address that does not answer: the callback gets a null response and the cache file is closed.
            Uri gone = new Uri($"http://127.0.0.1:{LoopbackHttp.FreePort()}/gone.bin");
            var failed = new TaskCompletionSource<NDHttpResponse>();
            NDHttpManager.Instance.Download(gone, null, HTTPMethods.Get, true, false, (req, resp) => failed.TrySetResult(resp), (req, n, total) => { }, null, true, dir);
            Assert.Null(await failed.Task.WaitAsync(Wait));
            // FileShare.None throws if any other handle on the file is still open, so this fails
            // unless the failed download released the cache file.
            using (new FileStream(CacheFile(gone), FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }

            // A server that ignores the range sends the whole body in place of the cached part; an error leaves the cache as it was.
            using var whole = new LoopbackHttp((r, resp) => r.Url.AbsolutePath == "/whole.bin" ? resp.OutputStream.WriteAsync(payload, 0, payload.Length) : LoopbackHttp.Write(resp, "no", 416));
            foreach (string name in new[] { "whole.bin", "error.bin" })
            {
                Uri ignored = new Uri(whole.Url + name);
                File.WriteAllBytes(CacheFile(ignored), payload.Take(40_000).ToArray());
                var resumed = new TaskCompletionSource<NDHttpResponse>();
                NDHttpManager.Instance.Download(ignored, null, HTTPMethods.Get, true, false, (req, resp) => resumed.TrySetResult(resp), (req, n, total) => { }, null, true, dir);
                await resumed.Task.WaitAsync(Wait);
                // After the 200, the cache must hold the payload once, not the cached part
                // followed by the whole body. After the 416, the 40,000 cached bytes must be
                // unchanged.
                Assert.Equal(payload.Take(name == "whole.bin" ? payload.Length : 40_000), File.ReadAllBytes(CacheFile(ignored)));
            }
        }

        [Fact]
        public async Task Upload_SendsFieldsAndFileAsMultipartWithProgress()
        {
            using var server = new LoopbackHttp((r, resp) => LoopbackHttp.Write(resp, "stored"));
            string file = Path.GetTempFileName();
            File.WriteAllText(file, new string('z', 50_000));
            var progress = new ConcurrentQueue<(long sent, long total)>();
            var done = new TaskCompletionSource<NDHttpResponse>();

            NDHttpManager.Instance.Upload(new Uri(server.Url + "up"), new Hashtable { { "owner", "kim" } }, new FileData { Key = "file", FilePath = file },
                HTTPMethods.Post, true, false, (req, resp) => done.TrySetResult(resp), (req, sent, total) => progress.Enqueue((sent, total)), null);

            NDHttpResponse response = await done.Task.WaitAsync(Wait);
            var request = server.Requests.Single();
            Assert.Contains("multipart/form-data", request.Headers["Content-Type"]);
            // Quotes are stripped so the check works whether or not the names are quoted. The
            // "\r\n" right after owner means that field's part carries no filename.
            Assert.Contains("name=owner\r\n", request.BodyText.Replace("\"", ""));
            Assert.Contains("kim", request.BodyText);
            Assert.Contains("name=file; filename=" + Path.GetFileName(file), request.BodyText.Replace("\"", ""));
            Assert.Contains(new string('z', 50_000), request.BodyText);
            Assert.Equal("stored", response.response.DataAsText);
            // More than one report shows the 50,000-byte file went out in steps, and the last
            // report must show all of it sent.
            Assert.True(progress.Count > 1);
            Assert.Equal(progress.Last().total, progress.Last().sent);
        }
    }
}
