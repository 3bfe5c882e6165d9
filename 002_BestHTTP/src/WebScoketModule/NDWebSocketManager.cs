/*
 * Opens a one-shot WebSocket per call, sends a single text or binary payload once it opens, and
 * routes the server's replies, close and errors to the caller's callbacks.
 */
using System;


namespace WebScoketModule
{
    public class NDWebSocketManager
    {
        private static NDWebSocketManager m_instance;
        /// <summary>
        /// Lazily creates one shared manager on first access; it holds no state between calls.
        /// </summary>
        public static NDWebSocketManager Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new NDWebSocketManager();
                }
                return m_instance;
            }
        }

        /// <summary>
        /// The NDWebSocket is not returned, so callers reach the connection only through the socket
        /// argument their callbacks receive; a null callback is skipped by the NDWebSocket wrapper.
        /// </summary>
        public void SendRequest(Uri uri, string Message,
            OnNDWebSocketMessageDelegate onText, OnNDWebSocketOpenDelegate onOpen,
            OnNDWebSocketClosedDelegate onClose, OnNDWebSocketBinaryDelegate onBinary,
            OnNDWebSocketErrorDelegate onError)
        {
            NDWebSocket webSocket = new NDWebSocket(uri);
            webSocket.Open();
            webSocket.OnOpen = (websocket) =>
            {
                if (onOpen != null)
                {
                    onOpen(websocket);
                }
                // Runs after onOpen, so the callback sees the socket before the payload goes out;
                // websocket here is a new NDWebSocket wrapping the socket the library reports.
                websocket.Send(Message);
            };
            webSocket.OnMessage = onText;
            webSocket.OnClosed = onClose;
            webSocket.OnBinary = onBinary;
            webSocket.OnError = onError;
        }
        /// <summary>
        /// Same flow as the text overload, but the payload is sent as one binary message.
        /// </summary>
        public void SendRequest(Uri uri, byte[] bytes,
            OnNDWebSocketMessageDelegate onText, OnNDWebSocketOpenDelegate onOpen,
            OnNDWebSocketClosedDelegate onClose, OnNDWebSocketBinaryDelegate onBinary,
            OnNDWebSocketErrorDelegate onError)
        {
            NDWebSocket webSocket = new NDWebSocket(uri);
            webSocket.Open();
            webSocket.OnOpen = (websocket) =>
            {
                if (onOpen != null)
                {
                    onOpen(websocket);
                }
                websocket.Send(bytes);
            };
            webSocket.OnMessage = onText;
            webSocket.OnClosed = onClose;
            webSocket.OnBinary = onBinary;
            webSocket.OnError = onError;
        }
        public void SendRequest(Uri uri, byte[] bytes, ulong offset, ulong count,
             OnNDWebSocketMessageDelegate onText, OnNDWebSocketOpenDelegate onOpen,
            OnNDWebSocketClosedDelegate onClose, OnNDWebSocketBinaryDelegate onBinary,
            OnNDWebSocketErrorDelegate onError)
        {
            NDWebSocket webSocket = new NDWebSocket(uri);
            webSocket.Open();
            webSocket.OnOpen = (websocket) =>
            {
                if (onOpen != null)
                {
                    onOpen(websocket);
                }
                // Sends count bytes starting at offset; for example offset 4 and count 10 sends
                // bytes 4 through 13 of bytes.
                websocket.Send(bytes, offset, count);
            };
            webSocket.OnMessage = onText;
            webSocket.OnClosed = onClose;
            webSocket.OnBinary = onBinary;
            webSocket.OnError = onError;
        }
    }
}
