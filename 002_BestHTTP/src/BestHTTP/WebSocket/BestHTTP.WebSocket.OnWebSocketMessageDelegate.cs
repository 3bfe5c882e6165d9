/*
 * Callback signature that delivers a text WebSocket message as a string.
 */
using BestHTTP.WebSocket;
namespace BestHTTP.WebSocket
{
	public delegate void OnWebSocketMessageDelegate(WebSocket webSocket, string message);
}
