/*
 * Contract for the module's request entry points: a plain send, a download with progress and
 * optional resume, a file upload with form fields, and sending a request the caller built
 * beforehand. NDHttpManager implements it, and each call returns the request so the caller can
 * inspect or abort it.
 */
using System;
using System.Collections.Generic;

namespace HTTPModule
{
    public interface IHttpManager
    {
        NDHttpRequest SendRequest(Uri url, System.Collections.IDictionary paramDict, HTTPMethods methodType, bool isKeepAlive, bool disableCache, OnNDRequestFinishedDelegate callback, List<Cookie> cookies);

        /// <summary>
        /// savepath names a relative folder for resume files, and isContinue turns on resuming into
        /// it.
        /// </summary>
        NDHttpRequest Download(Uri url, System.Collections.IDictionary param, HTTPMethods methodType, bool isKeepAlive, bool disableCache, OnNDRequestFinishedDelegate callback, OnNDDownloadProgressDelegate progress, List<Cookie> cookies, bool isContinue = false, string savepath = "NDHttpTemp\\");

        NDHttpRequest Upload(Uri url, System.Collections.IDictionary param, FileData fileData, HTTPMethods methodType, bool isKeepAlive, bool disableCache, OnNDRequestFinishedDelegate callback, OnNDUploadProgressDelegate progress, List<Cookie> cookies);

        NDHttpRequest SendRequest(NDHttpRequest httprequest);
    }
}
