/*
 * Reads, writes and creates JSON files as JObjects, logging read and write failures through Debug
 * instead of throwing, and walks slash-separated paths into a JObject to fetch a typed value or
 * array.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace ObsaVia.FiveChess
{
    public static class JsonTool
    {
        /// <summary>
        /// 返回Json文件 
        /// </summary>
        /// <param name="path"></param>
        public static JObject ReadJObject(string path)
        {
            // Returns null when the file is missing, cannot be read or is not valid JSON; the
            // nested try blocks log read failures and parse failures with different messages.
            if (File.Exists(path))
            {
                try
                {
                    var text = File.ReadAllText(path);
                    try
                    {
                        return JObject.Parse(text); //将string 类型加载到JObject对象中
                    }
                    catch (Exception)
                    {
                        Debug.LogError($"{{{path}}} json文件解析json出错");
                    }
                }
                catch (Exception)
                {
                    Debug.LogError($"{{{path}}} json文件读取字符串出错");
                }
            }
            else
            {
                Debug.LogError($"{{{path}}} json文件不存在");
            }

            return null;
        }

        /// <summary>
        /// 写入json文件  
        /// </summary>
        /// <param name="path"></param>
        public static void WriteJObject(string path, JObject jObject)
        {
            try
            {
                // Overwrites any existing file with the indented text of jObject; any exception is
                // logged under the not-found message.
                File.WriteAllText(path, jObject.ToString());
            }
            catch (Exception)
            {
                Debug.LogError($"{{{path}}} json文件不存在");
            }
        }

        /// <summary>
        /// 创建 
        /// </summary>
        /// <param name="path"></param>
        public static void CreateJsonFile(string path)
        {
            // Every folder of the path is created, so "Data/a/b.json" creates "Data/a".
            // File.Create truncates any existing file, and its handle is disposed at once so the
            // file is not held open.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.Create(path).Dispose();
        }

        /// <summary>
        /// 获取Json文件的值 
        /// </summary>
        /// <param name="jObject"></param>
        /// <param name="path"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T GetValue<T>(JObject jObject, string path)
        {
            // Each segment indexes the current token, e.g. "Style/fontSize/size" reads
            // jObject["Style"]["fontSize"]["size"]; a missing segment logs a warning and returns
            // default(T), such as null, 0 or false.
            JToken token = jObject;
            var split = path.Split('/');
            for (var i = 0; i < split.Length; i++)
            {
                token = token[split[i]];
                if (token == null)
                {
                    Debug.LogWarning("JsonTool.GetValue() path{" + path + "}有误");
                    return default(T);
                }
            }

            return token.ToObject<T>();
        }

        public static T[] GetArray<T>(JObject jObject, string path)
        {
            JToken token = jObject;
            var split = path.Split('/');
            for (var i = 0; i < split.Length; i++)
            {
                token = token[split[i]];
                if (token == null)
                {
                    Debug.LogWarning("JsonTool.GetValue() path{" + path + "}有误");
                    return default(T[]);
                }
            }

            // The final token's children are converted one by one, e.g. [1,2,3] with T as int
            // gives {1,2,3}; a missing path returns null.
            var arrayToken = token.ToArray();
            var arrayT = new T[arrayToken.Length];

            for (var i = 0; i < arrayToken.Length; i++)
            {
                arrayT[i] = arrayToken[i].ToObject<T>();
            }

            return arrayT;
        }
    }
}
