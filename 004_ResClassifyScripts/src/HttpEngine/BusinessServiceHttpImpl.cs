/*
 * Adapts BestHTTP to the Retrofit interfaces RxHttpImplement and HttpImplement. RxBuildRequest
 * creates an HTTPRequest whose finish callback checks the result with IsRequestError and then
 * passes the raw text or a converted object to the UniRx observer; RxSendRequest only starts that
 * request. BuildRequest and SendRequest cover coroutine callers and attach no callback. Both build
 * paths go through ConfigureRESTfulApi, which copies the headers, adds language and platform
 * headers, picks the HTTP method and attaches form fields or a raw UTF-8 body.
 */
namespace ResClassify.Scripts.HttpEngine
{
    using System;
    using BestHTTP;
    using Retrofit.Converter;
    using Retrofit.HttpImpl;
    using Retrofit;
    using UniRx;
    using UnityEngine;
    using BestHTTP.Forms;
    using System.Collections;
    using System.Collections.Generic;
    using Newtonsoft.Json;
    public class BusinessServiceHttpImpl : RxHttpImplement, HttpImplement
    {
        /// <summary>
        /// Only starts the request. The observer and converter go unused here because the callback
        /// from RxBuildRequest already captured them, and any object that is not an HTTPRequest is
        /// ignored.
        /// </summary>
        public void RxSendRequest<T>(UniRx.IObserver<T> o, Converter convert, System.Object request)
        {
            HTTPRequest httpRequest = (request as HTTPRequest);
            if (httpRequest != null)
            {
                httpRequest.Send();
            }
        }

        /// <summary>
        /// build http implement request
        /// </summary>
        /// <param name="o">observer</param>
        /// <param name="convert">converter</param>
        /// <param name="methodInfo">http rest method</param>
        /// <param name="url">service url</param>
        /// <typeparam name="T">response type</typeparam>
        /// <returns>build result</returns>
        public virtual object RxBuildRequest<T>(UniRx.IObserver<T> o, Converter convert, RestMethodInfo methodInfo, string url)
        {
            // BestHTTP runs this callback when the request finishes, whether it succeeded or
            // failed. It is the only place that notifies the observer.
            var httpRequest = new HTTPRequest(new Uri(url), (finishedRequest, response) =>
            {
                ErrorMsgInfo errorMsgInfo;
                // On failure the observer receives OnError with the ErrorMsgInfo and never
                // receives OnNext or OnCompleted.
                if (IsRequestError(finishedRequest, out errorMsgInfo))
                {
                    o.OnError(errorMsgInfo);
                    return;
                }

                var jsonResp = GetSuccessResponse(finishedRequest);
                // When T is string the body text is passed on unconverted. The cast goes through
                // object because a string cannot be cast to an open T directly.
                if (typeof(T) == typeof(string))
                {
                    var item = (T) (object) jsonResp;
                    o.OnNext(item);
                    o.OnCompleted();
                }
                else
                {
                    // The error flag keeps OnNext and OnCompleted from following an OnError. Only
                    // ConversionException is caught here.
                    T item = default(T);
                    var error = false;
                    try
                    {
                        item = convert.FromBody<T>(jsonResp);
                    }
                    catch (ConversionException e)
                    {
                        error = true;
                        o.OnError(new Exception(e.Message));
                    }

                    if (!error)
                    {
                        o.OnNext(item);
                        o.OnCompleted();
                    }
                }
            });
            ConfigureRESTfulApi(methodInfo, httpRequest);
            // When isOpenFiddler is set and LocalHost is not empty, this request is routed through
            // the proxy at LocalHost and a log line records it.
            if (ResInfoConfig.isOpenFiddler && !string.IsNullOrEmpty(ResInfoConfig.LocalHost))
            {
                httpRequest.Proxy = new HTTPProxy(new Uri(ResInfoConfig.LocalHost));
                Debug.Log("fiddler is opened !! local host = " + ResInfoConfig.LocalHost);
            }
            return httpRequest;
        }

        /// <summary>
        /// Virtual so that a subclass can change how headers and bodies are applied.
        /// </summary>
        protected virtual void ConfigureRESTfulApi(RestMethodInfo methodInfo, HTTPRequest request)
        {
            // Static headers go first, then per-call header parameters, then language and
            // platform. BestHTTP's AddHeader adds a value rather than replacing one, so a name
            // given in several places is sent with each value.
            if (methodInfo.Headers.Count > 0)
            {
                foreach (var header in methodInfo.Headers)
                {
                    request.AddHeader(header.Key, header.Value);
                }
            }

            if (methodInfo.HeaderParameterMap.Count > 0)
            {
                foreach (var headParam in methodInfo.HeaderParameterMap)
                {
                    request.AddHeader(headParam.Key, headParam.Value);
                }
            }
            request.AddHeader("language", ResInfoConfig.Instance.GetLanguage());
            request.AddHeader("platform", ResInfoConfig.Instance.GetPlatform());
            // The Retrofit method's name must match an HTTPMethods member exactly, such as Post;
            // otherwise Enum.Parse throws.
            request.MethodType = (HTTPMethods)Enum.Parse(typeof(HTTPMethods), methodInfo.Method.ToString());
            switch (request.MethodType)
            {
                case HTTPMethods.Post:
                    // For a multipart POST, a binary part is attached only when GotPart is set and
                    // Part is not null.
                    if (methodInfo.IsMultipart)
                    {
                        if (methodInfo.GotPart && methodInfo.Part != null)
                        {
                            request.AddBinaryData(methodInfo.Part.Field, methodInfo.Part.GetBinaryData(),
                                methodInfo.Part.FileName, methodInfo.Part.Mimetype);
                        }
                    }

                    // Every POST gets the form fields, each value sent as its ToString text.
                    foreach (var field in methodInfo.FieldParameterMap)
                    {
                        request.AddField(field.Key, field.Value.ToString());
                    }
                    // A non-empty bodyString becomes the raw UTF-8 payload; for example
                    // {"name":"a"} becomes 12 bytes.
                    if (!string.IsNullOrEmpty(methodInfo.bodyString))
                    {
                        request.RawData = System.Text.Encoding.UTF8.GetBytes(methodInfo.bodyString);
                    }
                    break;
                case HTTPMethods.Get:
                case HTTPMethods.Head:
                case HTTPMethods.Put:
                case HTTPMethods.Delete:
                case HTTPMethods.Patch:
                    // These methods carry no form fields; only a non-empty bodyString is attached.
                    if (!string.IsNullOrEmpty(methodInfo.bodyString))
                    {
                        request.RawData = System.Text.Encoding.UTF8.GetBytes(methodInfo.bodyString);
                    }
                    break;
                // Any HTTPMethods value not listed above ends in ArgumentOutOfRangeException.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        /// <summary>
        /// extend
        /// </summary>
        public string GetSuccessResponse(System.Object result)
        {
            // Needs a finished HTTPRequest that has a Response; the callback in RxBuildRequest
            // calls it only after IsRequestError returned false.
            return ((result as HTTPRequest).Response).DataAsText;
        }

        public void Cancel(System.Object request)
        {
            HTTPRequest httpRequest = (request as HTTPRequest);
            if (httpRequest != null)
            {
                httpRequest.Abort();
            }
        }

        ///<summary>
        ///extend
        /// </summary>
        public System.Object BuildRequest(RestMethodInfo methodInfo, string url)
        {
            // Sets no callback or proxy; completion is seen by yielding on the request, as
            // SendRequest does.
            var httpRequest = new HTTPRequest(new Uri(url));
            ConfigureRESTfulApi(methodInfo, httpRequest);
            return httpRequest;
        }

        public IEnumerator SendRequest(MonoBehaviour owner, System.Object request)
        {
            // Starts the request, waits on it as a coroutine run by the owner MonoBehaviour, and
            // then yields the request itself so the caller can read its Response.
            HTTPRequest httpRequest = (request as HTTPRequest);
            if (httpRequest != null)
            {
                httpRequest.Send();
            }

            yield return owner.StartCoroutine(httpRequest);

            yield return request;
        }
        /// <summary>
        /// extend
        /// </summary>
        public bool IsRequestError(System.Object result, out string errorMessage)
        {
            bool isError = true;
            errorMessage = string.Empty;
            HTTPRequest httpRequest = (result as HTTPRequest);
            // With no response, the message is the exception's text when there is one and a
            // generic service error otherwise, each followed by the URL.
            if (httpRequest.Response == null)
            {
                if (httpRequest.Exception != null)
                {
                    errorMessage = httpRequest.Exception.Message + " url:" + httpRequest.CurrentUri;
                }
                else
                {
                    errorMessage = "service error, url:" + httpRequest.CurrentUri;
                }
            }
            else if (!httpRequest.Response.IsSuccess)
            {
                // For example, a 404 produces error code :404 message : followed by the server's
                // message and the URL.
                errorMessage = "error code :" + httpRequest.Response.StatusCode + " message : " +
                               httpRequest.Response.Message + " url:" + httpRequest.CurrentUri;
            }
            else if (httpRequest.Response.IsSuccess)
            {
                isError = false;
            }
            return isError;
        }
        /// <summary>
        /// extend
        /// </summary>
        public bool IsRequestError(System.Object result, out ErrorMsgInfo errorMsgInfo)
        {
            // Makes the same decision as the string overload but fills separate ErrorMsgInfo
            // fields; code is set only when a non-success response was received.
            bool isError = true;
            errorMsgInfo = new ErrorMsgInfo();
            HTTPRequest httpRequest = (result as HTTPRequest);
            if (httpRequest.Response == null)
            {
                if (httpRequest.Exception != null)
                {
                    errorMsgInfo.message = httpRequest.Exception.Message;
                    errorMsgInfo.url = httpRequest.CurrentUri.ToString();
                }
                else
                {
                    errorMsgInfo.message = "service error";
                    errorMsgInfo.url = httpRequest.CurrentUri.ToString();
                }
            }
            else if (!httpRequest.Response.IsSuccess)
            {
                errorMsgInfo.code = httpRequest.Response.StatusCode.ToString();
                errorMsgInfo.message = "error code :" + httpRequest.Response.StatusCode + " message : " +
                               httpRequest.Response.Message + " url:" + httpRequest.CurrentUri;
                errorMsgInfo.url = httpRequest.CurrentUri.ToString();
                // The error body is parsed with Unity's JsonUtility. A parse failure is caught and
                // ignored, so responseErrorMsgInfo keeps the value it had after construction.
                try
                {
                    errorMsgInfo.responseErrorMsgInfo = JsonUtility.FromJson<ResponseErrorMsgInfo>(httpRequest.Response.DataAsText);
                }
                catch
                {

                }
            }
            else if (httpRequest.Response.IsSuccess)
            {
                isError = false;
            }
            return isError;
        }
    }
}
