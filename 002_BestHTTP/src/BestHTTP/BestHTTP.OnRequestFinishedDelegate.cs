/*
 * Callback signature receiving a finished request and its response; NDHttpRequest adapts the
 * module's callbacks to it.
 */
namespace BestHTTP
{
	public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);
}
