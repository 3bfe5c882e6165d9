/*
 * Loads a JSON file into a lazily created singleton and answers two-level lookups against its
 * "Txts" array. GetTxtConfigByKey finds the first element that has TxtKey as a property and
 * returns that whole element as JSON text; GetValue reparses that text and reads another property
 * from it. Init must succeed first; otherwise fileJObject stays null and both lookups return false
 * with empty output.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Linq;

using System.IO;



namespace quadalia.Config
{
    public class TxtConfigMgr
    {
        static TxtConfigMgr _instance;
        public static TxtConfigMgr Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new TxtConfigMgr();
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
        {
            try
            {
                jonsFilePath = jsonfile;
                // No encoding is passed, so File.ReadAllText detects a byte order mark and
                // otherwise reads UTF-8.
                string jsonStr = File.ReadAllText(jonsFilePath);
                fileJObject = JObject.Parse(jsonStr);
            }
            catch (Exception e1)
            {
                return e1.Message;
            }
            return "";
        }

        // 根据给定的 key 获取对应 Json 数据
        internal bool GetTxtConfigByKey(string TxtKey ,out string jsonValue)
        {
            if (fileJObject == null)
            {
                jsonValue = string.Empty ;return false;
            }


            if (fileJObject.TryGetValue("Txts" , out JToken txtsToken))
            {
                    // Order matters: when two elements both hold TxtKey, only the earlier one is
                    // ever returned.
                    foreach (var item in txtsToken.ToArray())
                    {
                        var valueJson = item.ToObject<JObject>();
                        if (valueJson.TryGetValue(TxtKey, out JToken value)) {
                            jsonValue = item.ToString(); return true;
                        }
                    }
            }
            jsonValue = string.Empty;return false;
        }

        public bool GetValue(string TxtKey, string key, out string value) {
            string jsonvalue = string.Empty;
            if (GetTxtConfigByKey(TxtKey ,out jsonvalue)) {
                // Example: with element {"title":"Start","tip":"Go"} found by "title", key "tip"
                // gives "Go" and key "title" gives "Start".
                JObject jObject = JObject.Parse(jsonvalue);
                if (jObject != null && jObject.TryGetValue(key, out JToken value1)) {
                    value = value1.ToString();
                    return true;
                }
            }
            value = string.Empty;return false;
        }
    }
}
