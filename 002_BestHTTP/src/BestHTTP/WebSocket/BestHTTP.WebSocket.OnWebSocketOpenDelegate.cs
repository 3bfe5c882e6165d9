/*
 * Callback signature invoked with the WebSocket once it has opened.
 */
using BestHTTP.WebSocket;
namespace BestHTTP.WebSocket
{
	public delegate void OnWebSocketOpenDelegate(WebSocket webSocket);
}
