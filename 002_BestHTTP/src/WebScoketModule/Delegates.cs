/*
 * Callback signatures for one NDWebSocket's events: opening, a text message, binary data, closing
 * with a code and message, and an error.
 */
using System;

namespace WebScoketModule
{
    public delegate void OnNDWebSocketOpenDelegate(NDWebSocket webSocket);

    public delegate void OnNDWebSocketMessageDelegate(NDWebSocket webSocket, string message);

    public delegate void OnNDWebSocketBinaryDelegate(NDWebSocket webSocket, byte[] data);

    public delegate void OnNDWebSocketClosedDelegate(NDWebSocket webSocket, ushort code, string message);

    public delegate void OnNDWebSocketErrorDelegate(NDWebSocket webSocket, Exception ex);
}
