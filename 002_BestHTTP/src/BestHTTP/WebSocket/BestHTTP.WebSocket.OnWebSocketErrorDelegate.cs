/*
 * Callback signature that reports a WebSocket error as an Exception.
 */
using System;
using BestHTTP.WebSocket;
namespace BestHTTP.WebSocket
{
	public delegate void OnWebSocketErrorDelegate(WebSocket webSocket, Exception ex);
}
