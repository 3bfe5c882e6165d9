/*
 * Builds, configures and sends requests for the module on top of the library's HTTPRequest. Each
 * entry point turns the caller's parameter dictionary into a query string for Get or into form
 * fields for the other verbs. It then wraps the callbacks in an NDHttpRequest, copies the cookies,
 * and sends the request. The two static tables translate the module's method and state enums to
 * the library's, and NDHttpRequest reads them in both directions. Download goes through
 * inlineDownLoad, which can return the request unsent so the caller can send it later.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using BestHTTP;
using BestHTTP.Cookies;

namespace HTTPModule
{
    /// <summary>
    /// Has no instance fields, so the singleton and any other instance behave the same.
    /// </summary>
    public class NDHttpManager : IHttpManager
    {
        private static NDHttpManager m_instance;



        /// <summary>
        /// Created on first access and reused after that.
        /// </summary>
        public static NDHttpManager Instance {
            get {
                if (m_instance==null) {
                    m_instance = new NDHttpManager();
                }
                return m_instance;
            }
        }

        /// <summary>
        /// Translates the module's verbs to the library's. NDHttpRequest looks entries up forward
        /// in its constructors and searches them backward for MethodType, so every library value
        /// must appear only once.
        /// </summary>
        public static Dictionary<HTTPMethods, BestHTTP.HTTPMethods> dicts = new Dictionary<HTTPMethods, BestHTTP.HTTPMethods>{
                    {HTTPMethods.Get,BestHTTP.HTTPMethods.Get },
                    {HTTPMethods.Post,BestHTTP.HTTPMethods.Post },
                    {HTTPMethods.Patch,BestHTTP.HTTPMethods.Patch },
                    {HTTPMethods.Delete,BestHTTP.HTTPMethods.Delete },
                    {HTTPMethods.Put,BestHTTP.HTTPMethods.Put },
                    {HTTPMethods.Head,BestHTTP.HTTPMethods.Head },
        };

        /// <summary>
        /// The same kind of pairing for request states. NDHttpRequest.State finds keys by value
        /// with First, so a library state missing from this table makes that getter throw.
        /// </summary>
        public static Dictionary<HTTPRequestStates, BestHTTP.HTTPRequestStates> States = new Dictionary<HTTPRequestStates, BestHTTP.HTTPRequestStates> {
            {HTTPRequestStates.Queued,BestHTTP.HTTPRequestStates.Queued },
            {HTTPRequestStates.TimedOut,BestHTTP.HTTPRequestStates.TimedOut },
            {HTTPRequestStates.Processing,BestHTTP.HTTPRequestStates.Processing },
            {HTTPRequestStates.Initial,BestHTTP.HTTPRequestStates.Initial },
            {HTTPRequestStates.Finished,BestHTTP.HTTPRequestStates.Finished },
            {HTTPRequestStates.Error,BestHTTP.HTTPRequestStates.Error },
            {HTTPRequestStates.ConnectionTimedOut,BestHTTP.HTTPRequestStates.ConnectionTimedOut },
            {HTTPRequestStates.Aborted,BestHTTP.HTTPRequestStates.Aborted },
        };


        

        /// <summary>
        /// Builds a request for the verb, attaches copies of the cookies and sends it right away,
        /// so the returned request is already in flight. A null param adds no query or fields, and
        /// a null cookies list leaves the request with an empty cookie list.
        /// </summary>
        public NDHttpRequest SendRequest(Uri url, System.Collections.IDictionary param, HTTPMethods methodType, bool isKeepAlive, bool disableCache, OnNDRequestFinishedDelegate callback, List<Cookie> cookies)
        {
            NDHttpRequest request = null;

            switch (methodType)
            {
                case HTTPMethods.Get:
                    string url_1 = url.ToString();
                    if (param != null)
                    {
                        int index = 0;
                        // Every key must be a string because foreach casts each one, and every
                        // value must be non-null because ToString is called on it.
                        foreach (string key in param.Keys)
                        {
                            // Keys and values are URL-encoded and appended after any query the URL
                            // already has.
                            string split_char = index == 0 && string.IsNullOrEmpty(url.Query) ? "?" : "&";
                            index++;
                            url_1 += split_char + Uri.EscapeDataString(key) + "=" + Uri.EscapeDataString(param[key].ToString());
                        }
                    }
                    request = new NDHttpRequest(new Uri(url_1), methodType, isKeepAlive, disableCache, callback);
                    // A Get carries its data in the URL, so the body length is declared as zero.
                    request.SetHeader("Content-Length", "0");
                    break;
                case HTTPMethods.Head:
                case HTTPMethods.Put:
                case HTTPMethods.Delete:
                case HTTPMethods.Patch:
                case HTTPMethods.Post:
                    // The other verbs, Head included, send param as form fields through AddField
                    // rather than in the URL.
                    request = new NDHttpRequest(url, methodType, isKeepAlive, disableCache, callback);
                    if (param != null)
                    {
                        foreach (string key in param.Keys)
                        {
                            request.AddField(key, param[key].ToString());
                        }
                    }
                    break;
            }

            // Each cookie is rebuilt from its name, value and path into a new list, so the
            // caller's list is not kept by the request.
            List<Cookie> cs = new List<Cookie>();
            if (cookies!=null)
            {
                foreach (var cookie in cookies)
                {
                    cs.Add(new Cookie(cookie.Name, cookie.Value, cookie.Path, cookie.Domain));
                }
            }

            // The Cookies setter converts these to the library's cookie type, and it runs before
            // Send so the request goes out with them.
            request.Cookies = cs;
            request.Send();
            return request;
        }

        /// <summary>
        /// Works like SendRequest, but non-Get verbs also report upload progress. When fileData
        /// names an existing file, the whole file is attached as binary form data under
        /// fileData.Key. A Get ignores both fileData and progress. A missing file is skipped
        /// without an error, so the request goes out with only the fields.
        /// </summary>
        public NDHttpRequest Upload(Uri url,System.Collections.IDictionary param,FileData fileData,  HTTPMethods methodType, bool isKeepAlive, bool disableCache, OnNDRequestFinishedDelegate callback, OnNDUploadProgressDelegate progress, List<Cookie> cookies)
        {
            NDHttpRequest request = null;

            switch (methodType)
            {
                case HTTPMethods.Get:
                    string url_1 = url.ToString();
                    if (param != null)
                    {
                        int index = 0;
                        foreach (string key in param.Keys)
                        {
                            // Same query building as SendRequest; a Get here attaches no file.
                            string split_char = index == 0 && string.IsNullOrEmpty(url.Query) ? "?" : "&";
                            index++;
                            url_1 += split_char + Uri.EscapeDataString(key) + "=" + Uri.EscapeDataString(param[key].ToString());
                        }
                    }
                    request = new NDHttpRequest(new Uri(url_1), methodType, isKeepAlive, disableCache, callback);
                    request.SetHeader("Content-Length", "0");
                    break;
                case HTTPMethods.Head:
                case HTTPMethods.Put:
                case HTTPMethods.Delete:
                case HTTPMethods.Patch:
                case HTTPMethods.Post:
                    // Only the non-Get verbs get the constructor that hooks upload progress.
                    request = new NDHttpRequest(url, methodType, isKeepAlive, disableCache, callback, progress);
                    if (param != null)
                    {
                        foreach (string key in param.Keys)
                        {
                            request.AddField(key, param[key].ToString());
                        }
                    }
                    if (fileData != null && System.IO.File.Exists(fileData.FilePath))
                    {
                        // The whole file is read into one array before it is attached.
                        Stream fs = new FileStream(fileData.FilePath, FileMode.Open, FileAccess.Read);
                        byte[] bytes = new byte[fs.Length];
                        fs.Read(bytes,0,bytes.Length);
                        fs.Close();
                        // Path.GetFileName keeps only the file name, so the directory part of
                        // FilePath is not sent.
                        request.AddBinaryData(fileData.Key,bytes,Path.GetFileName(fileData.FilePath));
                    }
                    break;
            }

            List<Cookie> cs = new List<Cookie>();
            if (cookies!=null)
            {
                foreach (var cookie in cookies)
                {
                    cs.Add(new Cookie(cookie.Name, cookie.Value, cookie.Path, cookie.Domain));
                }
            }

            request.Cookies = cs;
            request.Send();
            return request;
        }

        public NDHttpRequest Download(Uri url, System.Collections.IDictionary param, HTTPMethods methodType, bool isKeepAlive, bool disableCache, OnNDRequestFinishedDelegate callback, OnNDDownloadProgressDelegate progress, List<Cookie> cookies, bool isContinue = false, string savepath = "NDHttpTemp\\")
        {
            {
                // isThreadMode stays false, so the request is sent before Download returns.
                return inlineDownLoad(url, param, methodType, isKeepAlive, disableCache, callback, progress, cookies,isContinue, savepath);
            }
        }

        /// <summary>
        /// Builds every verb through NDHttpRequest's resume-capable constructor with the longest
        /// possible timeout. When isThreadMode is true, the request comes back unsent and the
        /// caller must send it, for example through SendRequest(NDHttpRequest). Being internal,
        /// this method is reachable only from inside this assembly.
        /// </summary>
        internal NDHttpRequest inlineDownLoad(Uri url, System.Collections.IDictionary param, HTTPMethods methodType, bool isKeepAlive, bool disableCache, OnNDRequestFinishedDelegate callback, OnNDDownloadProgressDelegate progress, List<Cookie> cookies, bool isContinue = false, string savepath = "NDHttpTemp\\",bool isThreadMode=false) {
            {
                NDHttpRequest request = null;

                switch (methodType)
                {
                    case HTTPMethods.Get:
                        string url_1 = url.ToString();
                        if (param != null)
                        {
                            int index = 0;
                            foreach (string key in param.Keys)
                            {
                                string split_char = index == 0 && string.IsNullOrEmpty(url.Query) ? "?" : "&";
                                index++;
                                url_1 += split_char + Uri.EscapeDataString(key) + "=" + Uri.EscapeDataString(param[key].ToString());
                            }
                        }
                        request = new NDHttpRequest(new Uri(url_1), methodType, isKeepAlive, disableCache, callback, progress, isContinue, savepath);
                        // TimeSpan.MaxValue keeps the request timer from aborting a long download.
                        request.TimeOut = TimeSpan.MaxValue;
                        request.SetHeader("Content-Length", "0");
                        break;
                    case HTTPMethods.Head:
                    case HTTPMethods.Put:
                    case HTTPMethods.Delete:
                    case HTTPMethods.Patch:
                    case HTTPMethods.Post:
                        // Non-Get downloads send param as form fields and get the same resume and
                        // save-path handling.
                        request = new NDHttpRequest(url, methodType, isKeepAlive, disableCache, callback, progress, isContinue, savepath);
                        request.TimeOut = TimeSpan.MaxValue;
                        if (param != null)
                        {
                            foreach (string key in param.Keys)
                            {
                                request.AddField(key, param[key].ToString());
                            }
                        }
                        break;
                }
                List<Cookie> cs = new List<Cookie>();
                if (cookies != null)
                {
                    foreach (var cookie in cookies)
                    {
                        cs.Add(new Cookie(cookie.Name, cookie.Value, cookie.Path, cookie.Domain));
                    }
                }
                request.Cookies = cs;
                // In thread mode the request is fully configured but left for the caller to send.
                if (!isThreadMode)
                {
                    request.Send();
                }
                return request;
            }
        }
        /// <summary>
        /// Sends a request the caller configured, such as one inlineDownLoad returned unsent, and
        /// returns the same object.
        /// </summary>
        public NDHttpRequest SendRequest(NDHttpRequest httprequest) {
            httprequest.Send();
            return httprequest;
        }


    }
}
