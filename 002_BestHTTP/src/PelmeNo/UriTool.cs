/*
 * Parses a URL query string into a case-insensitive NameValueCollection and URL-decodes each key
 * and value. For each string it picks UTF-8 or GB2312 by checking whether a UTF-8 round trip
 * reproduces the input.
 */
using System;
using System.Text;
using System.Collections.Specialized;
using System.Web;

namespace PelmeNo
{
    public class UriTool
    {
        /// <summary>
        /// Registers the code-page provider so Encoding.GetEncoding("gb2312") can resolve on
        /// runtimes that do not include code pages by default.
        /// </summary>
        static UriTool() => Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        public static NameValueCollection GetQueryString(string queryString)
        {
            return GetQueryString(queryString, null, true);
        }
        static NameValueCollection GetQueryString(string queryString, Encoding encoding, bool isEncoded)
        {
            // Removes every '?' in the string, not just a leading one.
            queryString = queryString.Replace("?", "");
            NameValueCollection result = new NameValueCollection(StringComparer.OrdinalIgnoreCase);
            if (!string.IsNullOrEmpty(queryString))
            {
                int count = queryString.Length;
                // Each pass scans to the next '&' and records only the first '='. The outer i++
                // then steps past that '&'. For example, "a=1=2&b" yields a = "1=2" and b with a
                // null value, which decodes to "".
                for (int i = 0; i < count; i++)
                {
                    int startIndex = i;
                    int index = -1;
                    while (i < count)
                    {
                        char item = queryString[i];
                        if (item == '=')
                        {
                            if (index < 0)
                            {
                                index = i;
                            }
                        }
                        else if (item == '&')
                        {
                            break;
                        }
                        i++;
                    }
                    string key = null;
                    string value = null;
                    if (index >= 0)
                    {
                        key = queryString.Substring(startIndex, index - startIndex);
                        value = queryString.Substring(index + 1, i - index - 1);
                    }
                    else
                    {
                        key = queryString.Substring(startIndex, i - startIndex);
                    }
                    // Empty keys are skipped. A repeated key, compared without regard to case,
                    // overwrites the earlier value, so the last one wins.
                    if (!string.IsNullOrEmpty(key))
                    {
                        if (isEncoded)
                        {
                            result[MyUrlDeCode(key, encoding)] = MyUrlDeCode(value, encoding);
                        }
                        else
                        {
                            result[key] = value;
                        }
                    }
                }
            }
            return result;
        }

        private static string MyUrlDeCode(string str, Encoding encoding)
        {
            // Null or empty input, such as the value of a key with no '=', returns "".
            if (string.IsNullOrEmpty(str))
            {
                return "";
            }
            if (encoding == null)
            {
                // Uppercases the input, decodes it as UTF-8, re-encodes it and uppercases the
                // result. If that matches the uppercased input, the string is treated as UTF-8;
                // otherwise GB2312 is used. Plain ASCII letters such as "abc" round-trip unchanged
                // and choose UTF-8.
                Encoding utf8 = Encoding.UTF8;
                //首先用utf-8进行解码      
                string code = HttpUtility.UrlEncode(HttpUtility.UrlDecode(str.ToUpper(), utf8), utf8).ToUpper();
                //将已经解码的字符再次进行编码with utf-8比较是否相同 
                if (str.ToUpper() == code)
                {
                    encoding = Encoding.UTF8;
                }
                else
                {
                    encoding = Encoding.GetEncoding("gb2312");
                }
            }
            // The final decode uses the original string, not the uppercased one used for the test.
            return HttpUtility.UrlDecode(str, encoding);
        }
    }
}
