/*
 * Error categories for Socket.IO, ranging from transport and session problems to internal and user
 * errors.
 */
namespace BestHTTP.SocketIO
{
	public enum SocketIOErrors
	{
		UnknownTransport,
		UnknownSid,
		BadHandshakeMethod,
		BadRequest,
		Internal,
		User
	}
}
