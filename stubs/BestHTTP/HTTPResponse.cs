// Stand-in for the BestHTTP library's HTTPResponse: status, message, headers and body of a reply
// received by the HTTPRequest stand-in, with the streamed fragments of a streaming request.
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace BestHTTP
{
    public class HTTPResponse
    {
        readonly List<byte[]> fragments = new List<byte[]>();
        internal long streamedLength;

        internal HTTPResponse(HttpResponseMessage reply)
        {
            StatusCode = (int)reply.StatusCode;
            Message = reply.ReasonPhrase;
            Headers = new Dictionary<string, List<string>>(System.StringComparer.OrdinalIgnoreCase);
            foreach (var header in reply.Headers.Concat(reply.Content.Headers))
            {
                Headers[header.Key] = header.Value.ToList();
            }
        }

        public int StatusCode { get; }

        public string Message { get; }

        /// <summary>
        /// Only 2xx codes count as success here, whereas BestHTTP's IsSuccess also accepts 304 Not
        /// Modified.
        /// </summary>
        public bool IsSuccess => StatusCode >= 200 && StatusCode < 300;

        public Dictionary<string, List<string>> Headers { get; }

        public byte[] Data { get; set; }

        public string DataAsText => Data == null ? null : Encoding.UTF8.GetString(Data);

        public bool IsStreamingFinished { get; internal set; }

        public List<string> GetHeaderValues(string name)
        {
            return Headers.TryGetValue(name, out List<string> values) ? values : null;
        }

        public string GetFirstHeaderValue(string name)
        {
            return GetHeaderValues(name)?.FirstOrDefault();
        }

        internal void AddFragment(byte[] fragment)
        {
            lock (fragments)
            {
                fragments.Add(fragment);
                streamedLength += fragment.Length;
            }
        }

        /// <summary>The fragments received since the last call, or null when there are none.</summary>
        public List<byte[]> GetStreamedFragments()
        {
            lock (fragments)
            {
                if (fragments.Count == 0)
                {
                    return null;
                }
                List<byte[]> result = fragments.ToList();
                fragments.Clear();
                return result;
            }
        }
    }
}
