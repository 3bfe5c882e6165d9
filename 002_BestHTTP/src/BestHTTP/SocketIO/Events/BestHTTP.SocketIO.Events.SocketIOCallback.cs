/*
 * Callback signature for Socket.IO events, taking the socket, the packet and any number of
 * arguments.
 */
namespace BestHTTP.SocketIO.Events
{
	public delegate void SocketIOCallback(Socket socket, Packet packet, params object[] args);
}
