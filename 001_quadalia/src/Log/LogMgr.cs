/*
 * Routes SDK log and error messages to two callbacks that the host supplies through SetLogAction
 * on the lazily created singleton. Until SetLogAction is called, or for a channel given null,
 * DebugLog and DebugError drop messages silently.
 */
using System;
using uPLibrary.Networking.M2Mqtt;
using Newtonsoft.Json;

using quadalia.MQTT;
using quadalia.Config;
using quadalia.Util;
using Newtonsoft.Json.Linq;


using BestHTTP;
using LitJson;

namespace quadalia.Log
{
    public class LogMgr
    {
        Action<string> _logAction;
        Action<string> _errorAction;

        /// <summary>
        /// Each call replaces both callbacks; passing null for one silences just that channel.
        /// </summary>
        public void SetLogAction(Action<string> logAction, Action<string> errorAction)
        {
            _logAction = logAction;
            _errorAction = errorAction;
        }

        static LogMgr _instance;
        public static LogMgr Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new LogMgr();
                }
                return _instance;
            }
        }

        internal void DebugLog(string log)
        {
            if (_logAction != null)
            {
                _logAction(log);
            }
        }

        internal void DebugError(string error)
        {
            if (_errorAction != null)
            {
                _errorAction(error);
            }
        }
    }
}
