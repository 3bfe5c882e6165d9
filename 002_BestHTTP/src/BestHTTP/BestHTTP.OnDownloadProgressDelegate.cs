/*
 * Callback signature reporting download progress as int counts of data received so far and of the
 * expected total.
 */
namespace BestHTTP
{
	public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, int downloaded, int downloadLength);
}
