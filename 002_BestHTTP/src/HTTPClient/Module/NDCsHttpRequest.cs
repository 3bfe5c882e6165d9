/*
 * Lets a caller cancel an NDHttpRequest: Abort sets the flag, closes any download cache file,
 * aborts the request, then reports it through the abort callback.
 */
using BestHTTP;
using HTTPModule;
namespace HTTPClient.Module
{
    public class NDCsHttpRequest
    {
        internal bool isAbort;
        internal NDHttpRequest request;
        internal OnNDAbortDelegate abort;
        //
        // 摘要:
        //     Aborts the request.
        public void Abort()
        {
            isAbort = true;

            if (request != null && request.downloadCacheFile != null)
            {
                request.downloadCacheFile.Close();
            }

            if (request!=null)
            {
                request.Abort();
            }

            if (abort != null)
            {
                // The callback receives request even when it is null.
                abort(request);
            }
        }
    }

}
