/*
 * Turns a string into the 32-character lowercase hex MD5 of its UTF-8 bytes, which names download
 * cache files.
 */
using System.Security.Cryptography;
using System.Text;

namespace HTTPModule
{
    class Util
    {
        public static string GetMD5String(string str)
        {
            MD5 md5 = MD5.Create();
            byte[] bytes = Encoding.UTF8.GetBytes(str);
            
            return GetbyteToString(md5.ComputeHash(bytes));
        }

        private static string GetbyteToString(byte[] data)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < data.Length; i++)
            {
                // x2 pads each byte to two lowercase hex digits, so 10 becomes 0a.
                sb.Append(data[i].ToString("x2"));
            }
            return sb.ToString();
        }
        
    }
}
