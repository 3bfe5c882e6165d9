/*
 * Lifecycle states of a Socket.IO transport, running from connecting through open to closed or
 * paused.
 */
namespace BestHTTP.SocketIO.Transports
{
	public enum TransportStates
	{
		Connecting,
		Opening,
		Open,
		Closed,
		Paused
	}
}
