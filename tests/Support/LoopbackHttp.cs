/*
 * Listens on a free loopback port and accepts requests in a background loop; each request's body
 * is read in full, recorded in Requests, then passed with its response to the handler, and the
 * response is closed afterwards. A handler that throws turns the reply into a 500. Dispose stops
 * the listener, which makes the pending GetContextAsync fail and so ends the loop.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Tests.Support
{
    /// <summary>An HTTP server on 127.0.0.1 for one test: records each request and answers through the handler.</summary>
    public sealed class LoopbackHttp : IDisposable
    {
        public sealed class Received
        {
            public string Method;
            public Uri Url;
            public WebHeaderCollection Headers;
            public byte[] Body;
            public string BodyText => System.Text.Encoding.UTF8.GetString(Body);
        }

        readonly HttpListener listener = new HttpListener();
        /// <summary>
        /// A concurrent queue because worker tasks add to it while the test reads it; entries land
        /// in the order their bodies finish reading.
        /// </summary>
        public readonly ConcurrentQueue<Received> Requests = new ConcurrentQueue<Received>();

        public LoopbackHttp(Func<Received, HttpListenerResponse, Task> handler)
        {
            Port = FreePort();
            Url = $"http://127.0.0.1:{Port}/";
            listener.Prefixes.Add(Url);
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    // Any failure to get a context, including the one Stop causes, ends the accept
                    // loop.
                    try { context = await listener.GetContextAsync(); } catch { return; }
                    // Each request runs on its own task, so a slow handler does not hold up the
                    // next accept.
                    _ = Task.Run(async () =>
                    {
                        MemoryStream body = new MemoryStream();
                        await context.Request.InputStream.CopyToAsync(body);
                        Received r = new Received { Method = context.Request.HttpMethod, Url = context.Request.Url, Headers = (WebHeaderCollection)context.Request.Headers, Body = body.ToArray() };
                        Requests.Enqueue(r);
                        try { await handler(r, context.Response); } catch { context.Response.StatusCode = 500; }
                        context.Response.Close();
                    });
                }
            });
        }

        public int Port { get; }
        public string Url { get; }

        public static int FreePort()
        {
            // Port 0 lets the system pick a free port; the listener is stopped so HttpListener can
            // take it.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public static async Task Write(HttpListenerResponse response, string text, int status = 200)
        {
            byte[] data = System.Text.Encoding.UTF8.GetBytes(text);
            response.StatusCode = status;
            response.ContentLength64 = data.Length;
            await response.OutputStream.WriteAsync(data, 0, data.Length);
        }

        public void Dispose()
        {
            listener.Stop();
            listener.Close();
        }
    }
}
