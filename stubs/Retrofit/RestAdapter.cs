// Stand-in for the Retrofit REST library's adapter: turns the calling interface method's attributes
// and the call's arguments into a RestMethodInfo and a URL, and sends it through the adapter's HTTP
// implementation when the returned observable is subscribed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Retrofit.HttpImpl;
using Retrofit.Methods;
using Retrofit.Parameters;
using UnityEngine;

namespace Retrofit
{
    public enum Method
    {
        Get,
        Post,
        Put,
        Delete
    }

    /// <summary>A file part of a multipart request.</summary>
    public class RestPart
    {
        public string Field;
        public string FileName;
        public string Mimetype;
        public byte[] Data;

        public byte[] GetBinaryData() => Data;
    }

    public class RestMethodInfo
    {
        public Method Method;
        public Dictionary<string, string> Headers = new Dictionary<string, string>();
        public Dictionary<string, string> HeaderParameterMap = new Dictionary<string, string>();
        public Dictionary<string, object> FieldParameterMap = new Dictionary<string, object>();
        public string bodyString;
        public bool IsMultipart;
        public bool GotPart;
        public RestPart Part;
    }

    public abstract class RestAdapter : MonoBehaviour
    {
        protected string baseUrl;
        protected Converter.Converter convert;
        protected HttpImplement httpImplement;

        protected void Awake()
        {
            convert = new Converter.DefalutConvert();
            SetBaseUrl();
        }

        protected abstract Type GetInterfaceType();

        protected abstract void SetBaseUrl();

        /// <summary>
        /// Binds args by position to the parameters of the interface method named like the calling
        /// method: Path fills {name}, Query appends name=value, Body becomes the body; a missing or
        /// null argument is left out.
        /// </summary>
        protected IObservable<T> SendRequest<T>(object[] args, [CallerMemberName] string caller = null)
        {
            MethodInfo method = GetInterfaceType().GetMethods().Where(m => m.Name == caller)
                .OrderBy(m => m.GetParameters().Length == args.Length ? 0 : 1).First();
            MethodAttribute verb = method.GetCustomAttribute<MethodAttribute>();
            RestMethodInfo info = new RestMethodInfo { Method = verb.Method };
            string path = verb.Path;
            List<string> query = new List<string>();
            ParameterInfo[] parameters = method.GetParameters();
            for (int i = 0; i < parameters.Length && i < args.Length; i++)
            {
                if (args[i] == null)
                {
                    continue;
                }
                if (parameters[i].GetCustomAttribute<PathAttribute>() is PathAttribute p)
                {
                    path = path.Replace("{" + p.Name + "}", Uri.EscapeDataString(args[i].ToString()));
                }
                else if (parameters[i].GetCustomAttribute<QueryAttribute>() is QueryAttribute q)
                {
                    query.Add(Uri.EscapeDataString(q.Name) + "=" + Uri.EscapeDataString(args[i].ToString()));
                }
                else if (parameters[i].GetCustomAttribute<BodyAttribute>() != null)
                {
                    info.bodyString = convert.ToBody(args[i]);
                }
            }
            string url = baseUrl + path + (query.Count > 0 ? (path.Contains("?") ? "&" : "?") + string.Join("&", query) : "");
            RxHttpImplement rx = (RxHttpImplement)httpImplement;
            return UniRx.Observable.Create<T>(observer =>
            {
                object request = rx.RxBuildRequest(observer, convert, info, url);
                rx.RxSendRequest(observer, convert, request);
                return UniRx.Disposable.Empty;
            });
        }
    }
}
