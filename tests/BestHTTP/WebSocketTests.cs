/*
 * Runs the WebSocket manager and NDWebSocket against an in-process echo server built on
 * HttpListener. The server handles each connection on its own task and sends every received frame
 * straight back. It answers a close with the same status and description, so the client's
 * callbacks see exactly what was sent. The tests await those callbacks through
 * TaskCompletionSources with a ten-second limit.
 */
using System;
using System.Net;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using Tests.Support;
using WebScoketModule;
using Xunit;

namespace Tests.BestHTTP
{
    public class WebSocketTests
    {
        static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

        /// <summary>A WebSocket echo server on 127.0.0.1: each message comes back as it came, and a close is answered in kind.</summary>
        static (HttpListener listener, Uri uri) EchoServer()
        {
            int port = LoopbackHttp.FreePort();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    // GetContextAsync throws once the listener is stopped, which happens when the
                    // test disposes it, and the accept loop ends there.
                    try { context = await listener.GetContextAsync(); } catch { return; }
                    _ = Task.Run(async () =>
                    {
                        WebSocket ws = (await context.AcceptWebSocketAsync(null)).WebSocket;
                        byte[] buffer = new byte[4096];
                        while (true)
                        {
                            var result = await ws.ReceiveAsync(buffer, CancellationToken.None);
                            if (result.MessageType == WebSocketMessageType.Close)
                            {
                                await ws.CloseAsync(result.CloseStatus.Value, result.CloseStatusDescription, CancellationToken.None);
                                return;
                            }
                            // Frames are echoed as they arrive, with the same message type and
                            // EndOfMessage flag. A message larger than the 4096-byte buffer
                            // therefore comes back in pieces that still form one message.
                            await ws.SendAsync(new ArraySegment<byte>(buffer, 0, result.Count), result.MessageType, result.EndOfMessage, CancellationToken.None);
                        }
                    });
                }
            });
            // The listener prefix is the root, so any path is accepted; /echo is only the path the
            // client uses.
            return (listener, new Uri($"http://127.0.0.1:{port}/echo"));
        }

        [Fact]
        public async Task SendRequest_SendsOnOpenAndDeliversRepliesInAllThreeForms()
        {
            var (listener, uri) = EchoServer();
            using var _ = listener;
            var opened = new TaskCompletionSource<bool>();
            var text = new TaskCompletionSource<string>();
            var binary = new TaskCompletionSource<byte[]>();
            var range = new TaskCompletionSource<byte[]>();

            // Three requests go to the same server: a text message, a whole byte array and a slice
            // of one. Each reply must reach the callback for its kind.
            NDWebSocketManager.Instance.SendRequest(uri, "hello", (ws, msg) => text.TrySetResult(msg), ws => opened.TrySetResult(ws.isOpen), null, null, null);
            NDWebSocketManager.Instance.SendRequest(uri, new byte[] { 1, 2, 3 }, null, null, null, (ws, data) => binary.TrySetResult(data), null);
            // The 1 and 3 select the middle three bytes of {1,2,3,4,5}, which the echo returns as
            // {2,3,4}.
            NDWebSocketManager.Instance.SendRequest(uri, new byte[] { 1, 2, 3, 4, 5 }, 1, 3, null, null, null, (ws, data) => range.TrySetResult(data), null);

            Assert.True(await opened.Task.WaitAsync(Wait));
            Assert.Equal("hello", await text.Task.WaitAsync(Wait));
            Assert.Equal(new byte[] { 1, 2, 3 }, await binary.Task.WaitAsync(Wait));
            Assert.Equal(new byte[] { 2, 3, 4 }, await range.Task.WaitAsync(Wait));
        }

        [Fact]
        public async Task SendRequest_ToUnreachableAddressReachesOnError()
        {
            var error = new TaskCompletionSource<Exception>();
            NDWebSocketManager.Instance.SendRequest(new Uri($"http://127.0.0.1:{LoopbackHttp.FreePort()}/"), "x", null, null, null, null, (ws, e) => error.TrySetResult(e));
            Assert.NotNull(await error.Task.WaitAsync(Wait));
        }

        [Fact]
        public async Task Close_WithCodeAndMessageRaisesOnClosed()
        {
            var (listener, uri) = EchoServer();
            using var _ = listener;
            var socket = new NDWebSocket(uri);
            var opened = new TaskCompletionSource();
            var closed = new TaskCompletionSource<(ushort, string)>();
            socket.OnOpen = ws => opened.TrySetResult();
            // The code and text delivered here are the ones the echo server sends back in its own
            // close frame, copied from the client's.
            socket.OnClosed = (ws, code, msg) => closed.TrySetResult((code, msg));
            socket.Open();

            await opened.Task.WaitAsync(Wait);
            Assert.True(socket.isOpen);
            socket.Close(4000, "bye");
            Assert.Equal(((ushort)4000, "bye"), await closed.Task.WaitAsync(Wait));
            Assert.False(socket.isOpen);
        }
    }
}
