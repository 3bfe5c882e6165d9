using System;

namespace ResClassify.Scripts.HttpEngine
{
    /// <summary>
    /// A failed request: its message and url, and for an error status its code and the parsed
    /// error body.
    /// </summary>
    public class ErrorMsgInfo : Exception
    {
        public string message;
        public string url;
        public string code;
        public ResponseErrorMsgInfo responseErrorMsgInfo;

        public override string Message => message;
    }

    /// <summary>
    /// The error body a server answers with.
    /// </summary>
    public class ResponseErrorMsgInfo
    {
        public string code;
        public string message;
    }
}
