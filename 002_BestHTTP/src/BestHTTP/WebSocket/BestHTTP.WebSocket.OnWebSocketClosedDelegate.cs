/*
 * Callback signature for a closed WebSocket, carrying a ushort close code and a message.
 */
using BestHTTP.WebSocket;
namespace BestHTTP.WebSocket
{
	public delegate void OnWebSocketClosedDelegate(WebSocket webSocket, ushort code, string message);
}
