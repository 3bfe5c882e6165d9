// Stand-in for the BestHTTP library's WebSocket: the members NDWebSocket calls, doing real
// WebSocket work over System.Net.WebSockets.ClientWebSocket. http and https addresses become ws
// and wss. The handlers are raised from the receive loop, never before Open returns.
using System;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace BestHTTP.WebSocket
{
    public sealed class WebSocket
    {
        readonly ClientWebSocket socket = new ClientWebSocket();
        readonly object sendLock = new object();

        public OnWebSocketOpenDelegate OnOpen;
        public OnWebSocketMessageDelegate OnMessage;
        public OnWebSocketBinaryDelegate OnBinary;
        public OnWebSocketClosedDelegate OnClosed;
        public OnWebSocketErrorDelegate OnError;

        public WebSocket(Uri uri) : this(uri, null, null)
        {
        }

        public WebSocket(Uri uri, string origin, string protocol)
        {
            UriBuilder builder = new UriBuilder(uri);
            builder.Scheme = uri.Scheme == "https" || uri.Scheme == "wss" ? "wss" : "ws";
            Uri = builder.Uri;
            if (!string.IsNullOrEmpty(origin))
            {
                socket.Options.SetRequestHeader("Origin", origin);
            }
            if (!string.IsNullOrEmpty(protocol))
            {
                socket.Options.AddSubProtocol(protocol);
            }
        }

        public Uri Uri { get; }

        public bool IsOpen => socket.State == WebSocketState.Open;

        public void Open()
        {
            // Connecting and receiving run on a thread-pool task, so OnOpen, OnMessage, OnBinary,
            // OnClosed and OnError are raised off the calling thread, whereas BestHTTP raises its
            // WebSocket callbacks on Unity's main thread.
            Task.Run(Run);
        }

        async Task Run()
        {
            try
            {
                await socket.ConnectAsync(Uri, CancellationToken.None);
                OnOpen?.Invoke(this);
                byte[] buffer = new byte[16 * 1024];
                MemoryStream message = new MemoryStream();
                while (true)
                {
                    WebSocketReceiveResult result = await socket.ReceiveAsync(buffer, CancellationToken.None);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        if (socket.State == WebSocketState.CloseReceived)
                        {
                            await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
                        }
                        OnClosed?.Invoke(this, (ushort)(result.CloseStatus ?? WebSocketCloseStatus.NormalClosure), result.CloseStatusDescription ?? "");
                        return;
                    }
                    message.Write(buffer, 0, result.Count);
                    if (!result.EndOfMessage)
                    {
                        continue;
                    }
                    byte[] data = message.ToArray();
                    message.SetLength(0);
                    if (result.MessageType == WebSocketMessageType.Text)
                    {
                        OnMessage?.Invoke(this, Encoding.UTF8.GetString(data));
                    }
                    else
                    {
                        OnBinary?.Invoke(this, data);
                    }
                }
            }
            catch (Exception e)
            {
                OnError?.Invoke(this, e);
            }
        }

        public void Send(string message)
        {
            Send(Encoding.UTF8.GetBytes(message), WebSocketMessageType.Text);
        }

        public void Send(byte[] buffer)
        {
            Send(buffer, WebSocketMessageType.Binary);
        }

        public void Send(byte[] buffer, ulong offset, ulong count)
        {
            Send(new ArraySegment<byte>(buffer, (int)offset, (int)count).ToArray(), WebSocketMessageType.Binary);
        }

        void Send(byte[] data, WebSocketMessageType type)
        {
            // Each send blocks the caller until the frame is written, whereas BestHTTP queues the
            // frame and returns at once.
            lock (sendLock)
            {
                socket.SendAsync(data, type, true, CancellationToken.None).GetAwaiter().GetResult();
            }
        }

        public void Close()
        {
            Close((ushort)WebSocketCloseStatus.NormalClosure, "");
        }

        public void Close(ushort code, string message)
        {
            lock (sendLock)
            {
                socket.CloseOutputAsync((WebSocketCloseStatus)code, message, CancellationToken.None).GetAwaiter().GetResult();
            }
        }
    }
}
