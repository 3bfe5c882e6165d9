// Stand-in for BestHTTP library types that the first commit's delegates and interfaces only name
// (WebSocket frames, Socket.IO socket and packet): no behaviour is called on them.
namespace BestHTTP.WebSocket.Frames
{
    public enum WebSocketFrameTypes : byte
    {
        Continuation = 0x0,
        Text = 0x1,
        Binary = 0x2,
        ConnectionClose = 0x8,
        Ping = 0x9,
        Pong = 0xA
    }

    public class WebSocketFrameReader
    {
        public WebSocketFrameTypes Type { get; set; }

        public byte[] Data { get; set; }
    }
}

namespace BestHTTP.SocketIO
{
    public class Socket
    {
    }

    public class Packet
    {
    }
}
