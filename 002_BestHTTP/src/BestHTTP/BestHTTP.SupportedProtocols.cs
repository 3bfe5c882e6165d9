/*
 * Internal tag that separates plain HTTP traffic from WebSocket traffic.
 */
namespace BestHTTP
{
	internal enum SupportedProtocols
	{
		HTTP,
		WebSocket
	}
}
