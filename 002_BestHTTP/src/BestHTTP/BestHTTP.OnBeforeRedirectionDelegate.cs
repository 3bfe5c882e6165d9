/*
 * Callback signature consulted before following a redirect, given the original request, the
 * response and the target URI, and returning a bool.
 */
using System;
namespace BestHTTP
{
	public delegate bool OnBeforeRedirectionDelegate(HTTPRequest originalRequest, HTTPResponse response, Uri redirectUri);
}
