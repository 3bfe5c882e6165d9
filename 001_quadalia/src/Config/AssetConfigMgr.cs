/*
 * Loads a JSON file from disk into a shared JObject, then reads and edits entries in its "Assets"
 * array. An entry is found by checking whether it has a given property name. Init must succeed
 * first: until then fileJObject is null and every lookup or setter returns false. GetValue locates
 * the matching element as JSON text through GetAssetByKey, reparses it and reads one property from
 * it. SetValue writes into the live document, and SaveFile writes the whole document back to the
 * path Init stored.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Linq;

using System.IO;



namespace quadalia.Config
{
    public class AssetConfigMgr
    {
        static AssetConfigMgr _instance;
        public static AssetConfigMgr Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new AssetConfigMgr();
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
                // The path is stored before the read, so it stays set even when the read or parse
                // below fails.
                jonsFilePath = jsonfile;
                // With no encoding given, File.ReadAllText detects a byte order mark and otherwise
                // reads UTF-8.
                string jsonStr = File.ReadAllText(jonsFilePath);
                fileJObject = JObject.Parse(jsonStr);
            }
            catch (Exception e1)
            {
                // Failure returns the exception text and success returns an empty string, so
                // callers test for emptiness rather than a bool.
                return e1.Message;
            }
            return "";
        }

        // 根据给定的 key 获取对应 Json 数据
        internal bool GetAssetByKey(string assetsKey ,out string jsonValue)
        {
            if (fileJObject == null)
            {
                jsonValue = string.Empty ;return false;
            }


            // Only the first element that has assetsKey as a property name counts, whatever that
            // property's value is. Each element must be a JSON object for ToObject<JObject> to
            // convert it.
            if (fileJObject.TryGetValue("Assets" , out JToken assetsToken))
            {
                    foreach (var item in assetsToken.ToArray())
                    {
                        var valueJson = item.ToObject<JObject>();
                        if (valueJson.TryGetValue(assetsKey, out JToken value)) {
                            // The whole element is returned, not the value under assetsKey. For
                            // Assets [{"logo":1,"path":"a.png"}] and key "logo", the result is
                            // that full object text, from which GetValue can then read "path".
                            jsonValue = item.ToString(); return true;
                        }
                    }
            }
            jsonValue = string.Empty;return false;
        }

        public bool GetValue(string assetsKey, string key, out string value) {
            string jsonvalue = string.Empty;
            if (GetAssetByKey(assetsKey ,out jsonvalue)) {
                // Reparsing the returned text gives a detached copy, so reads here never touch
                // fileJObject.
                JObject jObject = JObject.Parse(jsonvalue);
                if (jObject != null && jObject.TryGetValue(key, out JToken value1)) {
                    value = value1.ToString();
                    return true;
                }
            }
            value = string.Empty;return false;
        }

        internal bool SetValue(string assetsKey,string key ,string value)
        {
             if (fileJObject == null)
            {
                value = string.Empty;return false;
            }

             if (fileJObject.TryGetValue("Assets" , out JToken assetsToken))
            {
                    
                    var objects = assetsToken.ToArray();

                for (int i = 0; i < objects.Length; i++)
                {
                    var item = objects[i];
                    var valueJson = item.ToObject<JObject>();
                    // valueJson is only a copy used for the test. The index i matches the position
                    // in fileJObject["Assets"], so the write below lands in the live document,
                    // adding the property if it is absent or replacing it otherwise.
                    if (valueJson.ContainsKey(assetsKey))
                    {
                        // The change stays in memory until SaveFile is called.
                        fileJObject["Assets"][i][key] = value;
                        return true;
                    }
                }
            }
            return false;
        }

        internal void SaveFile()
        {
            try
            {
                // StreamWriter with only a path overwrites the file in UTF-8 without a byte order
                // mark.
                using (StreamWriter sw = new StreamWriter(jonsFilePath))
                {
                    string value = fileJObject.ToString();
                    sw.Write(value);
                    sw.Close();
                }
            }
            catch(Exception e1)
            {
                throw e1;
            }
        }

    }
}
