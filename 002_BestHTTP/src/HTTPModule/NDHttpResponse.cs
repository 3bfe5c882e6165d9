using System;
using BestHTTP;

namespace HTTPModule
{
    /// <summary>
    /// Wraps the library response; there is no wrapper without one, so a null response throws.
    /// </summary>
    public class NDHttpResponse
    {
        public NDHttpResponse(HTTPResponse response)
        {
            this.response = response ?? throw new ArgumentNullException(nameof(response));
        }

        public HTTPResponse response { get; }

        public bool IsSuccess => response.IsSuccess;

        /// <summary>
        /// The cache file of a resumable download, null otherwise.
        /// </summary>
        public string filePath { get; set; }
    }
}
