/*
 * Callback signature reporting upload progress, with long counts where the download signature uses
 * int.
 */
namespace BestHTTP
{
	public delegate void OnUploadProgressDelegate(HTTPRequest originalRequest, long uploaded, long uploadLength);
}
