/*
 * Callback signature that delivers a binary WebSocket message as a byte array.
 */
using BestHTTP.WebSocket;
namespace BestHTTP.WebSocket
{
	public delegate void OnWebSocketBinaryDelegate(WebSocket webSocket, byte[] data);
}
