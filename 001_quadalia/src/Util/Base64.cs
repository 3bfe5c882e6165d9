/*
 * Converts text to and from Base64 through its UTF-8 bytes; used to pack and unpack launch
 * arguments. Errors inside the try blocks are logged and give an empty string. Encode with null,
 * or Decode with null or malformed Base64, throws before the try and reaches the caller.
 */
using System;
using System.Text;

using quadalia.Log;

namespace quadalia.Util
{
    public sealed class Base64
    {
        /// <summary>
        /// Encode base64
        /// </summary>
        /// <param name="source">source string</param>
        /// <returns></returns>
        public static string Encode(string source)
        {
            string encodeStr = "";
            // Example: "hi" becomes bytes 0x68 0x69, which encode to "aGk=".
            byte[] bytes = Encoding.UTF8.GetBytes(source);
            try
            {
                encodeStr = Convert.ToBase64String(bytes);
            }
            catch (Exception e)
            {
                LogMgr.Instance.DebugError("Encode error , e : " + e);
            }
            return encodeStr;
        }

        /// <summary>
        /// Decode base64
        /// </summary>
        /// <param name="encodeStr">base64 string</param>
        /// <returns></returns>
        public static string Decode(string encodeStr)
        {
            string decodeStr = "";
            // Reverses Encode: "aGk=" gives bytes 0x68 0x69, which read back as "hi".
            byte[] bytes = Convert.FromBase64String(encodeStr);
            try
            {
                decodeStr = Encoding.UTF8.GetString(bytes);
            }
            catch (Exception e)
            {
                LogMgr.Instance.DebugError("Decode error , e : " + e);
            }
            return decodeStr;
        }
    }
}
