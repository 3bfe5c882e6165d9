// Stand-in for the BestHTTP library's HTTPRequest: the constructors and members the project calls,
// doing real HTTP over System.Net.Http. The finished callback runs once, off the caller's thread,
// with Response null after a transport error or an abort. The request is an IEnumerator that ends
// when the request does, so a coroutine can wait on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Cookie = BestHTTP.Cookies.Cookie;

namespace BestHTTP
{
    public enum HTTPRequestStates
    {
        Initial,
        Queued,
        Processing,
        Finished,
        Error,
        Aborted,
        ConnectionTimedOut,
        TimedOut
    }

    public sealed class HTTPProxy
    {
        public HTTPProxy(Uri address)
        {
            Address = address;
        }

        public Uri Address { get; }
    }

    public sealed class HTTPRequest : IEnumerator
    {
        readonly Dictionary<string, List<string>> headers = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        readonly List<(string field, byte[] content, string fileName, string mimeType)> binaries = new List<(string, byte[], string, string)>();
        readonly CancellationTokenSource abort = new CancellationTokenSource();
        int callbackDone;

        public HTTPRequest(Uri uri) : this(uri, HTTPMethods.Get, true, false, null)
        {
        }

        public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback) : this(uri, HTTPMethods.Get, true, false, callback)
        {
        }

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback) : this(uri, methodType, true, false, callback)
        {
        }

        public HTTPRequest(Uri uri, HTTPMethods methodType, bool isKeepAlive, bool disableCache, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            MethodType = methodType;
            IsKeepAlive = isKeepAlive;
            DisableCache = disableCache;
            Callback = callback;
        }

        public Uri Uri { get; }
        public HTTPMethods MethodType { get; set; }
        public bool IsKeepAlive { get; set; }
        public bool DisableCache { get; set; }
        public OnRequestFinishedDelegate Callback { get; set; }
        public OnDownloadProgressDelegate OnProgress { get; set; }
        public OnUploadProgressDelegate OnUploadProgress { get; set; }
        public HTTPResponse Response { get; private set; }
        public Exception Exception { get; set; }
        public HTTPRequestStates State { get; set; }
        public bool IsRedirected { get; private set; }
        public Uri RedirectUri { get; private set; }
        public Uri CurrentUri => IsRedirected ? RedirectUri : Uri;
        public bool IsCookiesEnabled { get; set; } = true;
        public List<Cookie> Cookies { get; set; } = new List<Cookie>();
        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(60);
        public TimeSpan ConnectTimeout { get; set; } = TimeSpan.FromSeconds(20);
        public HTTPProxy Proxy { get; set; }
        public byte[] RawData { get; set; }
        public Stream UploadStream { get; set; }
        /// <summary>
        /// This stub stores UseAlternateSSL but never reads it, so TLS is done the same way either
        /// way, unlike BestHTTP, where it switches the request to the library's own alternate TLS
        /// handler.
        /// </summary>
        public bool UseAlternateSSL { get; set; }
        public bool UseStreaming { get; set; }
        public int StreamFragmentSize { get; set; } = 4 * 1024;

        public void AddHeader(string name, string value)
        {
            if (!headers.TryGetValue(name, out List<string> values))
            {
                headers[name] = values = new List<string>();
            }
            values.Add(value);
        }

        public void SetHeader(string name, string value)
        {
            headers[name] = new List<string> { value };
        }

        public bool RemoveHeader(string name)
        {
            return headers.Remove(name);
        }

        public bool HasHeader(string name)
        {
            return headers.ContainsKey(name);
        }

        public string GetFirstHeaderValue(string name)
        {
            return headers.TryGetValue(name, out List<string> values) ? values.FirstOrDefault() : null;
        }

        public List<string> GetHeaderValues(string name)
        {
            return headers.TryGetValue(name, out List<string> values) ? values : null;
        }

        /// <summary>Asks for the content from byte firstBytePos on ("Range: bytes=n-").</summary>
        public void SetRangeHeader(int firstBytePos)
        {
            SetHeader("Range", "bytes=" + firstBytePos + "-");
        }

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public void AddField(string fieldName, string value, Encoding e)
        {
            // This stub ignores the encoding and sends the value like any other field, unlike
            // BestHTTP, which uses the given encoding for that field.
            AddField(fieldName, value);
        }

        public void AddBinaryData(string fieldName, byte[] content)
        {
            AddBinaryData(fieldName, content, null, null);
        }

        public void AddBinaryData(string fieldName, byte[] content, string fileName)
        {
            AddBinaryData(fieldName, content, fileName, null);
        }

        public void AddBinaryData(string fieldName, byte[] content, string fileName, string mimeType)
        {
            binaries.Add((fieldName, content, fileName ?? fieldName, mimeType ?? "application/octet-stream"));
        }

        public void SetFields(UnityEngine.WWWForm wwwForm)
        {
            fields.AddRange(wwwForm.fields);
        }

        public void ClearForm()
        {
            fields.Clear();
            binaries.Clear();
        }

        public HTTPRequest Send()
        {
            State = HTTPRequestStates.Queued;
            Task.Run(Run);
            return this;
        }

        public void Abort()
        {
            if (State >= HTTPRequestStates.Finished)
            {
                return;
            }
            State = HTTPRequestStates.Aborted;
            abort.Cancel();
        }

        async Task Run()
        {
            using CancellationTokenSource timeout = CancellationTokenSource.CreateLinkedTokenSource(abort.Token);
            if (Timeout != TimeSpan.MaxValue)
            {
                timeout.CancelAfter(Timeout);
            }
            SocketsHttpHandler handler = new SocketsHttpHandler { UseCookies = false, AllowAutoRedirect = true };
            if (ConnectTimeout > TimeSpan.Zero && ConnectTimeout != TimeSpan.MaxValue)
            {
                handler.ConnectTimeout = ConnectTimeout;
            }
            if (Proxy != null)
            {
                handler.Proxy = new WebProxy(Proxy.Address);
                handler.UseProxy = true;
            }
            using HttpClient client = new HttpClient(handler) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
            try
            {
                if (abort.IsCancellationRequested)
                {
                    throw new OperationCanceledException();
                }
                State = HTTPRequestStates.Processing;
                using HttpRequestMessage message = BuildMessage();
                using HttpResponseMessage reply = await client.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, timeout.Token);
                IsRedirected = reply.RequestMessage?.RequestUri != null && reply.RequestMessage.RequestUri != Uri;
                RedirectUri = IsRedirected ? reply.RequestMessage.RequestUri : null;
                HTTPResponse response = new HTTPResponse(reply);
                await ReadBody(reply, response, timeout.Token);
                Response = response;
                State = HTTPRequestStates.Finished;
                Finish();
            }
            catch (Exception e)
            {
                Response = null;
                if (abort.IsCancellationRequested)
                {
                    State = HTTPRequestStates.Aborted;
                }
                else
                {
                    // In this stub any cancel that is not an abort is reported as TimedOut, a
                    // connect timeout included, and ConnectionTimedOut is never set, unlike
                    // BestHTTP, which reports a connection not made within ConnectTimeout as
                    // ConnectionTimedOut.
                    bool timedOut = e is OperationCanceledException;
                    State = timedOut ? HTTPRequestStates.TimedOut : HTTPRequestStates.Error;
                    Exception = timedOut ? new TimeoutException("The request timed out.", e) : e;
                }
                Finish();
            }
        }

        void Finish()
        {
            if (Interlocked.Exchange(ref callbackDone, 1) == 0)
            {
                Callback?.Invoke(this, Response);
            }
        }

        HttpRequestMessage BuildMessage()
        {
            HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(MethodType.ToString().ToUpperInvariant()), Uri);
            message.Content = BuildContent();
            if (!IsKeepAlive)
            {
                message.Headers.ConnectionClose = true;
            }
            if (DisableCache)
            {
                message.Headers.CacheControl = new CacheControlHeaderValue { NoCache = true };
            }
            if (IsCookiesEnabled && Cookies != null && Cookies.Count > 0)
            {
                // This stub sends only the request's own Cookies list, whatever their path and
                // domain, and keeps no cookie from a reply, unlike BestHTTP, whose cookie jar
                // stores received cookies and adds the matching ones to later requests.
                message.Headers.TryAddWithoutValidation("Cookie", string.Join("; ", Cookies.Select(c => c.Name + "=" + c.Value)));
            }
            foreach (KeyValuePair<string, List<string>> header in headers)
            {
                if (header.Key.Equals("Content-Length", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
                {
                    message.Content.Headers.Remove(header.Key);
                    message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            return message;
        }

        HttpContent BuildContent()
        {
            HttpContent content;
            if (RawData != null)
            {
                content = new ByteArrayContent(RawData);
            }
            else if (UploadStream != null)
            {
                content = new StreamContent(UploadStream);
            }
            else if (binaries.Count > 0)
            {
                MultipartFormDataContent multipart = new MultipartFormDataContent();
                foreach (KeyValuePair<string, string> field in fields)
                {
                    multipart.Add(new StringContent(field.Value ?? ""), field.Key);
                }
                foreach (var binary in binaries)
                {
                    ByteArrayContent part = new ByteArrayContent(binary.content);
                    part.Headers.ContentType = MediaTypeHeaderValue.Parse(binary.mimeType);
                    multipart.Add(part, binary.field, binary.fileName);
                }
                content = multipart;
            }
            else if (fields.Count > 0)
            {
                content = new FormUrlEncodedContent(fields);
            }
            else
            {
                return null;
            }
            return new ProgressContent(content, this);
        }

        async Task ReadBody(HttpResponseMessage reply, HTTPResponse response, CancellationToken token)
        {
            int length = (int)(reply.Content.Headers.ContentLength ?? -1);
            using Stream body = await reply.Content.ReadAsStreamAsync(token);
            MemoryStream all = new MemoryStream();
            MemoryStream fragment = new MemoryStream();
            byte[] buffer = new byte[16 * 1024];
            int read;
            while ((read = await body.ReadAsync(buffer, 0, buffer.Length, token)) > 0)
            {
                if (UseStreaming)
                {
                    fragment.Write(buffer, 0, read);
                    if (fragment.Length >= StreamFragmentSize)
                    {
                        response.AddFragment(fragment.ToArray());
                        fragment.SetLength(0);
                        Response = response;
                        Callback?.Invoke(this, response);
                    }
                }
                else
                {
                    all.Write(buffer, 0, read);
                }
                OnProgress?.Invoke(this, (int)(all.Length + response.streamedLength + fragment.Length), length);
            }
            response.Data = all.ToArray();
            if (UseStreaming)
            {
                if (fragment.Length > 0)
                {
                    response.AddFragment(fragment.ToArray());
                }
                response.IsStreamingFinished = true;
            }
        }

        public object Current => null;

        public bool MoveNext()
        {
            return State < HTTPRequestStates.Finished || Volatile.Read(ref callbackDone) == 0;
        }

        public void Reset()
        {
        }

        /// <summary>Sends the wrapped body in pieces and reports the bytes sent through OnUploadProgress.</summary>
        sealed class ProgressContent : HttpContent
        {
            readonly HttpContent inner;
            readonly HTTPRequest request;

            public ProgressContent(HttpContent inner, HTTPRequest request)
            {
                this.inner = inner;
                this.request = request;
                foreach (KeyValuePair<string, IEnumerable<string>> header in inner.Headers)
                {
                    Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }

            protected override async Task SerializeToStreamAsync(Stream stream, TransportContext context)
            {
                byte[] data = await inner.ReadAsByteArrayAsync();
                int chunk = 8 * 1024;
                for (int sent = 0; sent < data.Length;)
                {
                    int n = Math.Min(chunk, data.Length - sent);
                    await stream.WriteAsync(data, sent, n);
                    sent += n;
                    request.OnUploadProgress?.Invoke(request, sent, data.Length);
                }
            }

            protected override bool TryComputeLength(out long length)
            {
                length = inner.Headers.ContentLength ?? -1;
                return length >= 0;
            }
        }
    }
}
