/*
 * Sends an HTTP "online" heartbeat to a configured server with BestHTTP and reports the outcome
 * through a callback. Init must supply the server address and port before SendOnlineBeat; until
 * then each call reports failure at once, with no network traffic. Every completed request passes
 * through HttpError, which turns a missing response, a transport exception or a non-success status
 * into a message. An empty message counts as success, and the response body is passed on.
 */
using System;
using System.Text;

using BestHTTP;
using LitJson;

using quadalia.Log;
using System.Runtime.CompilerServices;

namespace quadalia.HttpClicent
{
    public class GameData
    {
        public GameData()
        {

        }
    }

    /// <summary>
    /// Server endpoints and locale values kept as strings and filled from the file named in the
    /// launch arguments; keys missing from that file become empty strings.
    /// </summary>
    public class HostConfig
    {
        public string NdrHost;
        public string CsHost;
        public string UcHost;
        public string BsHost;
        public string BsArea;
        public string BsLanguage;
        public string MmoServer;
        public string MmoPort;
        public string LobbyArea;
        public string LobbyLanguage;
    }

    internal class ServerApi
    {
        static ServerApi _instance;
        public static ServerApi Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ServerApi();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Set only by Init; SendOnlineBeat treats an empty value as "not initialised".
        /// </summary>
        string _mmoServerIp;
        int _mmoServerPort; 

        public void Init(string mmoServerIp, int mmoServerPort)
        {
            _mmoServerIp = mmoServerIp;
            _mmoServerPort = mmoServerPort;
        }

        public void SendOnlineBeat(int playerId,  string productId, Action<bool, string> loadFinished)
        {
            if (string.IsNullOrEmpty(_mmoServerIp))
            {
                // The callback runs synchronously here, before any request is built.
                loadFinished(false, "请先进行初始化");
                return;
            }
            
             // The stored server string goes into the URL authority over plain HTTP: a value such as
             // host:8080 carries its own port, a bare host takes the port given to Init.
             Uri url = new Uri($"http://{(_mmoServerIp.Contains(":") ? _mmoServerIp : _mmoServerIp + ":" + _mmoServerPort)}/api/product/stat/actions/online");
            LogMgr.Instance.DebugLog("----------------------------------- SendOnlineBeat url : " + url.AbsoluteUri);
            // This lambda runs when the request completes, after Send has returned, not during
            // this method.
            HTTPRequest request = new HTTPRequest(url, HTTPMethods.Post, (sentRequest, response) =>
            {
                string errMsg = HttpError(sentRequest);
                if (!string.IsNullOrEmpty(errMsg))
                {
                    loadFinished(false, errMsg);
                    return;
                }
                loadFinished(true, response.DataAsText);
            });

            // The body for playerId 42 and productId "p1" is {"playerid":42,"productid":"p1"}.
            JsonData jd = JsonData.CreateEmptyObj();
            jd.Add("playerid", playerId);
            jd.Add("productid", productId);
            request.RawData = Encoding.UTF8.GetBytes(jd.ToJson());
            LogMgr.Instance.DebugLog("----------------------------------- SendOnlineBeat jd : " + jd.ToJson());
            // The header must be set before Send for the server to treat the raw bytes as JSON.
            request.AddHeader("Content-Type", "application/json");
            request.Send();
        }

        /// <summary>
        /// An empty result means success to callers. A non-success status with an empty body
        /// returns the status.
        /// </summary>
        string HttpError(HTTPRequest request)
        {
            string result = string.Empty;

            // A missing response means the request never produced an HTTP reply, for example a
            // connection failure or timeout.
            if (request.Response == null)
            {
                if (request.Exception != null)
                {
                    result = $"{request.Exception.Message}, url:{request.CurrentUri}";
                }
                else
                {
                    result = $"service error, url:{request.CurrentUri}";
                }
            }
            else
            {
                if (!request.Response.IsSuccess)
                {
                    // When the server sent a body, that body becomes the message instead of the
                    // status code.
                    if (!string.IsNullOrEmpty(request.Response.DataAsText))
                    {
                        result = request.Response.DataAsText;
                    }
                    else
                    {
                        result = $"status {request.Response.StatusCode}, url:{request.CurrentUri}";
                    }
                }
            }

            // Only failures are logged; success stays silent.
            if (!string.IsNullOrEmpty(result))
            {
                LogMgr.Instance.DebugError("HttpError!!! " + ", Msg:" + result);
            }

            return result;
        }
    }
}
