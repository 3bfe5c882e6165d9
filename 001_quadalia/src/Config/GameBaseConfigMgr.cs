/*
 * Holds one JSON configuration file in memory and reads or updates string values inside its
 * "AppliactionInfo" object. Init must run first: it reads the file as UTF-8 and returns an empty
 * string on success or the exception text on failure. SetValue only replaces keys that already
 * exist and changes memory only, so SaveFile must follow to persist the change to the same path.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System.IO;



namespace quadalia.Config
{
    public class GameBaseConfigMgr
    {
        static GameBaseConfigMgr _instance;
        public static GameBaseConfigMgr Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GameBaseConfigMgr();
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

            // Both conditions must hold: the section exists and it contains the key. The value is
            // returned as text, so {"AppliactionInfo":{"Port":8080}} with key "Port" yields
            // "8080", and a nested object or array yields its JSON text.
            if (fileJObject.TryGetValue("AppliactionInfo" , out JToken applicationInfoToken) && applicationInfoToken.ToObject<JObject>().TryGetValue(key, out JToken valueToken))
            {
                value = valueToken.ToString(); return true;
            }
            value = string.Empty;return false;
        }

        internal bool SetValue(string key , string value)
        {
            if (fileJObject == null)
            {
                value = string.Empty;return false;
            }

            // Because of this existence check, an unknown key returns false instead of being
            // added.
            if (fileJObject.TryGetValue("AppliactionInfo" , out JToken applicationInfoToken) && applicationInfoToken.ToObject<JObject>().TryGetValue(key, out JToken valueToken))
                {
                    // Writes through the live document; the new value is stored as a JSON string
                    // even where the old one was a number.
                    fileJObject["AppliactionInfo"][key] = value;
                    return true;
                }
                return false;
        }

        internal void SaveFile()
        {
            try
            {
                // Overwrites the file at the path given to Init, in UTF-8 without a byte order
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
