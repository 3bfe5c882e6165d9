using System;
using BestHTTP.WebSocket;
namespace WebScoketModule
{
    /// <summary>
    /// Wraps a BestHTTP WebSocket. The event setters adapt library callbacks so handlers receive an
    /// NDWebSocket instead.
    /// </summary>
    public class NDWebSocket:IWebSocket
    {
        private WebSocket webSocket;
        //
        // 摘要:
        //     Returns true if the WebSocket is open and ready to use.
        public bool isOpen { get { return webSocket.IsOpen; } }
        /// <summary>
        /// Wraps an existing socket without opening it or touching its callbacks. The event
        /// adapters use it to pass library sockets to handlers.
        /// </summary>
        public NDWebSocket(BestHTTP.WebSocket.WebSocket socket)
        {
            this.webSocket = socket;
        }
        //
        // 参数:
        //   address:
        //     Address of the server, must be a HTTP or HTTPS address.
        //
        //   origin:
        //     The connection's origin.
        //
        //   protocol:
        //     The asocciated sub-protocol.
        public NDWebSocket(Uri uri, string origin, string protocol)
        {
            this.webSocket = new BestHTTP.WebSocket.WebSocket(uri, origin, protocol);
        }
        //
        // 参数:
        //   uri:
        //     Address of the server, must be a HTTP or HTTPS address.
        //
        public NDWebSocket(Uri uri)
        {
            this.webSocket = new BestHTTP.WebSocket.WebSocket(uri);
        }
        //
        // 摘要:
        //     Open the WebSocket connection to the server. Only call it once!
        public void Open()
        {
            webSocket.Open();
        }
        //
        // 摘要:
        //     Send data to the server as a text message.
        public void Send(string message)
        {
            webSocket.Send(message);
        }
        //
        // 摘要:
        //     Send data to the server as a binary message.
        public void Send(byte[] buffer)
        {
            webSocket.Send(buffer);
        }
        //
        // 摘要:
        //     Send data to the server as a binary message
        public void Send(byte[] buffer, ulong offset, ulong count)
        {
            webSocket.Send(buffer,offset,count);
        }
        //
        // 摘要:
        //     Called when a binary message is received.
        public OnNDWebSocketBinaryDelegate OnBinary
        {
            get
            {
                // This does not return the handler given to the setter. It returns a forwarder to
                // the wrapped socket's current OnBinary, and invoking a null delegate throws.
                return (socket, bytes) =>
                {
                    webSocket.OnBinary(socket.webSocket, bytes);
                };
            }
            set
            {
                // Assignment replaces any earlier handler on the wrapped socket; handlers are
                // never combined.
                webSocket.OnBinary = (socket, bytes) =>
                {
                    // A fresh wrapper is made per callback, so handlers cannot rely on reference
                    // equality with this instance or with earlier wrappers.
                    NDWebSocket cSocket = new NDWebSocket(socket);
                    // value is captured at assignment time. Assigning null installs a no-op
                    // adapter instead of clearing the library callback.
                    if (value != null)
                    {
                        value(cSocket, bytes);
                    }
                };
            }
        }
        //
        // 摘要:
        //     Called just after the connection is closed.
        public OnNDWebSocketClosedDelegate OnClosed
        {
            get
            {
                return (socket, code, msg) =>
                {
                    webSocket.OnClosed(socket.webSocket, code, msg);
                };
            }
            set
            {
                webSocket.OnClosed = (socket, code, msg) =>
                {
                    NDWebSocket cSocket = new NDWebSocket(socket);
                    if (value != null)
                    {
                        value(cSocket, code, msg);
                    }
                };
            }
        }
        //
        // 摘要:
        //     Called when an error occured on client side.
        public OnNDWebSocketErrorDelegate OnError
        {
            get
            {
                // The lambda parameter shadows the field name, hence this.webSocket for the
                // wrapped socket.
                return (webSocket, exp) =>
                {
                    this.webSocket.OnError(webSocket.webSocket, exp);
                };
            }
            set
            {
                this.webSocket.OnError = (socket, exp) =>
                 {
                     NDWebSocket cSocket = new NDWebSocket(socket);
                     if (value != null)
                     {
                         value(cSocket, exp);
                     }
                 };
            }
        }
        //
        // 摘要:
        //     Called when a text message arrives from the server.
        public OnNDWebSocketMessageDelegate OnMessage
        {
            get {
                return (socket, msg) => {
                    webSocket.OnMessage(socket.webSocket, msg);
                };
            }
            set
            {
                webSocket.OnMessage = (socket, msg) =>
                {
                    NDWebSocket cSocket = new NDWebSocket(socket);
                    if(value!=null)
                    {
                        value(cSocket, msg);
                    }
                };
            }
        }
        //
        // 摘要:
        //     Called when the web socket is open, and we are ready to send and receive data
        public OnNDWebSocketOpenDelegate OnOpen
        {
            get
            {
                return (socket) =>
                {
                    webSocket.OnOpen(socket.webSocket);
                };
            }
            set
            {
                webSocket.OnOpen = (socket) =>
                {
                    NDWebSocket cSocket = new NDWebSocket(socket);
                    if (value != null)
                    {
                        value(cSocket);
                    }
                };
            }
        }
        //
        // 摘要:
        //     Closes the connection with the default code(WebSocketStatusCodes.Normal) and
        //     empty message.
        public void Close()
        {
            webSocket.Close();
        }
        //
        // 摘要:
        //     Closes the connection with the specified code and message.
        //
        // 参数:
        //   code:
        //     The WebSocketStatusCodes of the closing.
        //
        //   message:
        //     Optional message about the closing.
        public void Close(ushort code,string message)
        {
            webSocket.Close(code,message);
        }
    }
}
