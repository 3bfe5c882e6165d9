/*
 * Callback signature for Socket.IO acknowledgements, taking the socket, the packet and any number
 * of arguments.
 */
using UnityEngine;
namespace BestHTTP.SocketIO.Events
{
	public delegate void SocketIOAckCallback(Socket socket, Packet packet, params object[] args);
}
