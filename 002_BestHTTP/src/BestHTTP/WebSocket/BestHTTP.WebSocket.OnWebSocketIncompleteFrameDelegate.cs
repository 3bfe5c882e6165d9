/*
 * Callback signature that hands over the frame reader for a WebSocket frame that is not yet
 * complete.
 */
using BestHTTP.WebSocket;
using BestHTTP.WebSocket.Frames;
namespace BestHTTP.WebSocket
{
	public delegate void OnWebSocketIncompleteFrameDelegate(WebSocket webSocket, WebSocketFrameReader frame);
}
