/*
 * Wraps the library's HTTPRequest so callers work with the module's own request, response, method,
 * state and cookie types. The constructors create the inner request and adapt the caller's
 * callbacks. Most callbacks build a fresh NDHttpRequest around the library request, and an
 * NDHttpResponse around the response that becomes null if wrapping throws. The download
 * constructor can resume into a cache file named by the URL's MD5, requesting the missing range
 * and appending streamed fragments until streaming finishes. The remaining members forward to the
 * inner request, translating enums through NDHttpManager's tables and copying cookies.
 */
using BestHTTP;
using BestHTTP.Cookies;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace HTTPModule
{
    public class NDHttpRequest:IHttpRequest
    {
        /// <summary>
        /// Set by every constructor. The download constructor's shared ndreq starts with null here,
        /// and its finish callback fills it in.
        /// </summary>
        private HTTPRequest request;
        private NDHttpResponse m_response;
        /// <summary>
        /// Wrapped from the inner request's Response on first read and then cached. If wrapping
        /// throws, the result is null and the next read tries again.
        /// </summary>
        public NDHttpResponse response {
            get {
                if (m_response==null) {
                    try {
                        m_response = new NDHttpResponse(request.Response);
                    } catch (Exception e) {
                        m_response = null;
                    }
                    
                }
                return m_response;
            }
        }
        /// <summary>
        /// The open cache file of a resuming download, set only by the download constructor when
        /// isContinue is true. The finish callback closes it when streaming finishes or when
        /// wrapping the response fails.
        /// </summary>
        internal FileStream downloadCacheFile;
        /// <summary>
        /// The finish callback receives a new wrapper around the library request, plus a response
        /// wrapper or null. callback is invoked without a null check, so it must be set.
        /// </summary>
        public NDHttpRequest(Uri uri, HTTPMethods methodType, bool isKeepAlive, bool disableCache, OnNDRequestFinishedDelegate callback)
        {
            request = new HTTPRequest(uri, NDHttpManager.dicts[methodType], isKeepAlive, disableCache, (HTTPRequest req, HTTPResponse resp) =>
            {
                var r = new NDHttpRequest(req);
                NDHttpResponse rp = null;
                try {
                    rp = new NDHttpResponse(resp);
                } catch (Exception e) {
                    rp = null;
                }
                callback(r, rp);
            });
        }

        /// <summary>
        /// Same as the plain constructor, plus an upload hook that rewraps the library request on
        /// every report. progress is called unchecked, so it must be non-null.
        /// </summary>
        public NDHttpRequest(Uri uri, HTTPMethods methodType, bool isKeepAlive, bool disableCache, OnNDRequestFinishedDelegate callback,OnNDUploadProgressDelegate progress)
        {
            request = new HTTPRequest(uri, NDHttpManager.dicts[methodType], isKeepAlive, disableCache, (HTTPRequest req, HTTPResponse resp) =>
            {
                var r = new NDHttpRequest(req);
                NDHttpResponse rp = null;
                try {
                    rp = new NDHttpResponse(resp);
                } catch (Exception e) {
                    rp = null;
                }
                callback(r, rp);
            });
            request.OnUploadProgress = (HTTPRequest req,long uploaded,long uploadLength) => {
                var r = new NDHttpRequest(req);
                progress(r,uploaded,uploadLength);
            };
        }

        /// <summary>
        /// tempFile, filepath and downloaded are captured by the lambdas and assigned only after
        /// the library request exists. This constructor never sends, so no callback can run before
        /// they are set. With isContinue, the request streams with caching off and a Range header
        /// starting at the cache file's length. Without it, the finish callback passes the wrapped
        /// response straight through.
        /// </summary>
        public NDHttpRequest(Uri uri, HTTPMethods methodType, bool isKeepAlive, bool disableCache, OnNDRequestFinishedDelegate callback,OnNDDownloadProgressDelegate progress, bool isContinue=false, string savepath= "NDHttpTemp\\")
        {
            {
                FileStream tempFile =null;
                string filepath = null;
                int downloaded = 0;
                // One wrapper shared by every finish call of this request, so callback always
                // receives the same object, unlike with the other constructors.
                NDHttpRequest ndreq = new NDHttpRequest((HTTPRequest)null);
                request = new HTTPRequest(uri, NDHttpManager.dicts[methodType], isKeepAlive, disableCache, (HTTPRequest req, HTTPResponse resp) =>
                {
                    ndreq.request = req;
                    NDHttpResponse rp = null;
                    try {
                        rp = new NDHttpResponse(resp);
                        // filepath stays null unless isContinue is set.
                        rp.filePath = filepath;
                    } catch (Exception e) {
                        // A failed wrap closes the cache file and reports a null response at once,
                        // skipping the resume handling.
                        rp = null;
                        if (tempFile != null)
                            tempFile.Close();
                        callback(ndreq, rp);
                        return;
                    }

                    if (isContinue) {
                        // A server that ignores the range sends the whole body, which replaces the
                        // cached part; an error status leaves the cache file as it was.
                        if (resp.StatusCode == 200 && downloaded > 0) {
                            tempFile.SetLength(0);
                            downloaded = 0;
                        }
                        // Each call writes the fragments it is handed, and only when the status is
                        // a success.
                        List<byte[]> fragments = resp.GetStreamedFragments();
                        if (fragments != null && resp.IsSuccess)
                        {
                            foreach (byte[] data in fragments)
                            {
                                tempFile.Write(data, 0, data.Length);
                            }
                        }
                        if (resp.IsStreamingFinished)
                        {
                            // The whole file, not just the last fragments, is loaded into
                            // resp.Data, so callback sees the full body. In this branch callback
                            // is reached only on the call where streaming has finished.
                            tempFile.Flush();
                            tempFile.Close();
                            resp.Data = System.IO.File.ReadAllBytes(filepath);
                            callback(ndreq, rp);
                        }
                        return;

                    }
                    if (!isContinue) {
                        // Non-resuming downloads keep the body in memory and write nothing to
                        // disk.
                        callback(ndreq, rp);
                        return;
                    }

                });
                if (isContinue) {
                    // The file name is the MD5 hex of the full URL, so the same URL resumes into
                    // the same file on a later run. savepath is concatenated as it stands, so it
                    // needs its trailing separator.
                    filepath = savepath + Util.GetMD5String(uri.ToString());
                    if (!Directory.Exists(savepath)) {
                        System.IO.Directory.CreateDirectory(savepath);
                    }
                    // OpenOrCreate keeps any existing bytes, and they count as already downloaded.
                    tempFile = downloadCacheFile = new FileStream(filepath, FileMode.OpenOrCreate);
                    
                    downloaded = (int)tempFile.Length;
                    // Seeking to the end makes the fragment writes append after the cached bytes.
                    tempFile.Seek(0, SeekOrigin.End);
                    // Example: a cache file of 3 MiB asks for the range starting at byte 3145728.
                    // A 206 reply appends the rest, while a 200 reply empties the file first.
                    request.SetRangeHeader(downloaded);
                    request.UseStreaming = true;
                    // Fragments are 1 * 1024 * 1024 = 1,048,576 bytes. DisableCache is forced on,
                    // overriding the disableCache argument.
                    request.StreamFragmentSize = 1 * 1024 * 1024;
                    request.DisableCache = true;
                }

                // Counts are shifted by the bytes already on disk. Example: with 3 MiB cached and
                // a 2 MiB remaining body, 1 MiB received reports 4 MiB of 5 MiB. Without resume,
                // downloaded is 0 and the counts pass through unchanged. progress is called
                // unchecked.
                request.OnProgress = (HTTPRequest req, int loaded, int loadLength) => {
                    var r = new NDHttpRequest(req);
                    progress(r, downloaded + loaded, downloaded+loadLength);
                };
            }
        }
        /// <summary>
        /// Wraps an existing library request without touching its callbacks; the callbacks use it
        /// to hand the library request back as the module's type.
        /// </summary>
        internal NDHttpRequest(HTTPRequest request)
        {
            this.request = request;
        }

        /// <summary>
        /// Creates a request with only the URI; the callback and other settings are assigned
        /// afterwards through the properties.
        /// </summary>
        public NDHttpRequest(Uri url)
        {
            this.request = new HTTPRequest(url);
        }

        public bool IsRedirected {
            get {
                return request.IsRedirected;
            }
        }
        public Uri RedirectUri {
            get {
                return request.RedirectUri;
            }
        }
        public Uri CurrentUri {
            get {
                return request.CurrentUri;
            }
        }

        public bool IsCookiesEnabled { get => request.IsCookiesEnabled; set => request.IsCookiesEnabled = value; }
        public TimeSpan TimeOut { get => request.Timeout; set => request.Timeout = value; }
        public TimeSpan ConnectTimeOut { get => request.ConnectTimeout; set => request.ConnectTimeout = value; }
        /// <summary>
        /// Both directions copy name, value, path and domain into new objects of the other type.
        /// Changing the returned list therefore leaves the request untouched; assign the property
        /// again to apply changes. The setter iterates value, so null throws.
        /// </summary>
        public List<Cookie> Cookies {
            get {
                List<Cookie> cookies = new List<Cookie>();
                foreach (var cookie in request.Cookies)
                {
                    Cookie c = new Cookie(cookie.Name, cookie.Value, cookie.Path, cookie.Domain);
                    cookies.Add(c);
                }
                return cookies;
            }
            set {
                List<BestHTTP.Cookies.Cookie> cookies = new List<BestHTTP.Cookies.Cookie>();
                foreach (var cookie in value)
                {
                    BestHTTP.Cookies.Cookie c = new BestHTTP.Cookies.Cookie(cookie.Name, cookie.Value, cookie.Path, cookie.Domain);
                    cookies.Add(c);
                }
                request.Cookies = cookies;
            }
        }
        public bool IsKeepAlive { get => request.IsKeepAlive; set => request.IsKeepAlive = value; }

        public byte[] RawData { get => request.RawData; set => request.RawData = value; }
        public bool UseAlternateSSL { get => request.UseAlternateSSL; set => request.UseAlternateSSL = value; }
        public Stream UploadStream { get => request.UploadStream; set => request.UploadStream = value; }
        public bool UseStreaming { get => request.UseStreaming; set => request.UseStreaming = value; }
        public HTTPMethods MethodType {
            // The getter finds the module's verb by searching dicts for the library value; First
            // throws if that value is not in the table.
            get => NDHttpManager.dicts.Where(kv => kv.Value == request.MethodType).First().Key; set => request.MethodType = NDHttpManager.dicts[value];
        }
        public HTTPRequestStates State {
            // Read by reverse lookup in NDHttpManager.States. The setter is internal, so only this
            // assembly can change a request's state.
            get => NDHttpManager.States.Where(kv => kv.Value == request.State).First().Key; internal set => request.State = NDHttpManager.States[value];
        }
        public Uri uri {
            get {
                return request.Uri;
            }
        }
        /// <summary>
        /// NDHttpManager calls this only after fields, headers and cookies are in place.
        /// </summary>
        public void Send() {
            request.Send();
        }

        public void SetHeader(string name, string value) {
            request.SetHeader(name, value);
        }

        public void RemoveHeader(string name) {
            request.RemoveHeader(name);
        }

        public bool HasHeader(string name) {
            return request.HasHeader(name);
        }


        public void AddField(string fieldName, string value) {
            request.AddField(fieldName, value);
        }
        public void AddField(string fieldName, string value, System.Text.Encoding e) {
            request.AddField(fieldName, value, e);
        }

        public void AddBinaryData(string fieldName, byte[] content) {
            request.AddBinaryData(fieldName, content);
        }

        public void AddBinaryData(string fieldName, byte[] content, string fileName) {
            request.AddBinaryData(fieldName, content, fileName);
        }

        public void AddBinaryData(string fieldName, byte[] content, string fileName, string mimeType) {
            request.AddBinaryData(fieldName, content, fileName, mimeType);
        }

        public void Abort() {
            request.Abort();
        }

        public void ClearForm() {
            request.ClearForm();
        }

        /// <summary>
        /// Passes a Unity WWWForm to the library's SetFields.
        /// </summary>
        public void setFields(WWWForm wwwForm) {
            request.SetFields(wwwForm);
        }
        public string GetFirstHeaderValue(string name) {
            return request.GetFirstHeaderValue(name);
        }

        public Exception Exception {
            get => request.Exception;
            internal set => request.Exception = value;
        }

        public List<string> GetHeaderValues(string name)
        {
            return request.GetHeaderValues(name);
        }

        /// <summary>
        /// The getter returns a delegate that invokes the library's current OnProgress with the
        /// inner request, ignoring the wrapper it is given. The setter wraps value so every report
        /// gets a new wrapper, and a null value turns reports into no-ops. Setting it on a resuming
        /// download replaces the hook that adds the cached byte count, so reports then start from
        /// zero.
        /// </summary>
        public OnNDDownloadProgressDelegate progress {
            get {
                return (NDHttpRequest request, int loaded, int loadLength)=> {
                    this.request.OnProgress(this.request, loaded, loadLength);
                };
            }set {
                this.request.OnProgress = (HTTPRequest request, int loaded, int loadLength) =>
                {
                    var r = new NDHttpRequest(request);
                    value?.Invoke(r, loaded, loadLength);
                };
            }
        }

        /// <summary>
        /// The same pattern for upload reports, with long counts.
        /// </summary>
        public OnNDUploadProgressDelegate uploadProgress {
            get {
                return (NDHttpRequest request, long uploaded, long uploadLength) =>
                {
                    this.request.OnUploadProgress(this.request, uploaded, uploadLength);
                };
            }
            set {
                this.request.OnUploadProgress = (HTTPRequest request, long loaded, long loadLength) =>
                {
                    var r = new NDHttpRequest(request);
                    value?.Invoke(r, loaded, loadLength);
                };
            }
        }

        /// <summary>
        /// The getter forwards the wrapper's inner library response to the library callback,
        /// ignoring the request argument. The setter replaces the constructor's callback, which on
        /// a resuming download also drops the cache-file writing. A null value makes completion a
        /// no-op.
        /// </summary>
        public OnNDRequestFinishedDelegate callback {
            get {
                return (NDHttpRequest request,NDHttpResponse response)=> {
                    this.request.Callback(this.request, response.response);
                };
            }
            set {
                this.request.Callback = (HTTPRequest request, HTTPResponse response) =>
                {
                    var r = new NDHttpRequest(request);
                    NDHttpResponse rp = null;
                    try {
                        rp = new NDHttpResponse(response);
                    } catch (Exception e) {
                        rp = null;
                    }
                    value?.Invoke(r, rp);
                };
            }
        }
    }
}
