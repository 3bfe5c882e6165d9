/*
 * Read-only configuration access on a lazily created singleton. Init loads a UTF-8 JSON file once
 * and returns an empty string on success or the exception text on failure. GetValue then reads
 * top-level properties of its "GameLogicC" object as strings, and until Init succeeds it returns
 * false with an empty value.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System.IO;



namespace quadalia.Config
{
    public class GameLogicCConfigMgr
    {
        static GameLogicCConfigMgr _instance;
        public static GameLogicCConfigMgr Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GameLogicCConfigMgr();
                }
                return _instance;
            }
        }

        public string jonsFilePath;
        public JObject fileJObject;
        /// <summary>
        /// 加载资源配置文件
        /// </summary>
        /// <param name="jsonfile">文件名称</param>
        /// <returns>成功失败</returns>
        public string Init(string jsonfile)
        {try
            {
                jonsFilePath = jsonfile;

                string jsonStr = File.ReadAllText(jonsFilePath, System.Text.Encoding.UTF8);
                fileJObject = JObject.Parse(jsonStr);
            }
            catch (Exception e1)
            {
                    return e1.Message;
            }
            return "";
        }

        public bool GetValue(string key ,out string value)
        {
            if (fileJObject == null)
            {
                value = string.Empty;return false;
            }

            // Property names are matched exactly. A nested object or array comes back as its JSON
            // text, and a number such as 3 comes back as "3".
            if (fileJObject.TryGetValue("GameLogicC" , out JToken gameLogicToken) && gameLogicToken.ToObject<JObject>().TryGetValue(key, out JToken valueToken))
            {
                value = valueToken.ToString(); return true;
            }
            value = string.Empty;return false;
        }
    }
}
