/*
 * Loads the game's JSON data config from a package folder and keeps it in static fields for the
 * rest of the program. InitResConfig reads the file once, takes the first entry of
 * StaticData.Datas as StaticDataConfig and builds assetConfigModel from it. Each getter first
 * calls InitResConfig if StaticDataConfig is still null, then returns one named section, or null
 * if that section is missing or has another JSON type.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using ObsaVia.FiveChess.Game.Model;

namespace ObsaVia.FiveChess
{
    public class EbConfigTool
    {
        public static string userLogo;
        public static string userName;
        /// <summary>
        /// In the editor this resolves under streaming assets; in a build it resolves under the
        /// process's current working directory.
        /// </summary>
        public static string DataPath
        {
            get
            {
                if (Application.isEditor)
                {
                    return string.Format("{0}{1}", Application.streamingAssetsPath, "/GameDatas/package/");
                }
                else
                    return System.Environment.CurrentDirectory + "/package/";
            }
        }
        /// <summary>
        /// Computed once, when the class is first initialized, so a later change of working
        /// directory does not move it.
        /// </summary>
        public static string _gameDataConfigPath = DataPath + "/Config/DatasConfig.json";
        public static Lannerex.Args.EbArgs AppArgs = null;
        private static JObject _gameDataConfig = null;
        public static JObject StaticDataConfig = null;
        public static AssetConfigModel assetConfigModel = null;

        /// <summary>
        /// StaticDataConfig is a node inside this same tree, so edits made through it are written
        /// back too.
        /// </summary>
        public static void SaveGameDataConfig()
        {
            JsonTool.WriteJObject(_gameDataConfigPath, _gameDataConfig);
        }

        /// <summary>
        /// If the file cannot be read, or Datas is missing or empty, this returns leaving
        /// StaticDataConfig null, so the next getter call tries again.
        /// </summary>
        public static void InitResConfig()
        {
            if (_gameDataConfig == null)
            {
                _gameDataConfig = JsonTool.ReadJObject(_gameDataConfigPath);
                if (_gameDataConfig == null)
                    return;
            }
            var staticData = _gameDataConfig["StaticData"] as JObject;
            var datas = staticData?["Datas"] as JArray;
            if (datas == null || datas.Count==0) return;
            StaticDataConfig = datas[0] as JObject;
            assetConfigModel = new AssetConfigModel(StaticDataConfig);
        }

        public static JObject GetRuleDataConfig()
        {
            if (StaticDataConfig == null)
            {
                InitResConfig();
            }
            return StaticDataConfig?["ruleData"] as JObject;
        }

        public static JArray GetChessDataConfig()
        {
            if (StaticDataConfig == null)
            {
                InitResConfig();
            }
            return StaticDataConfig?["chessData"] as JArray;
        }

        public static JObject GetAiDataConfig()
        {
            if (StaticDataConfig == null)
            {
                InitResConfig();
            }
            return StaticDataConfig?["aiData"] as JObject;
        }

        public static JArray GetAiFeedbackConfig()
        {
            // Lazy initialization happens inside GetAiDataConfig, and a missing aiData also yields
            // null here.
            var aiData = GetAiDataConfig();
            return aiData?["feedback"] as JArray;
        }

        public static JArray GetEffectsDataConfig()
        {
            if (StaticDataConfig == null)
            {
                InitResConfig();
            }
            return StaticDataConfig?["effects"] as JArray;
        }

        public static JArray GetImagesDataConfig()
        {
            if (StaticDataConfig == null)
            {
                InitResConfig();
            }
            return StaticDataConfig?["images"] as JArray;
        }

        public static JArray GetAudiosDataConfig()
        {
            if (StaticDataConfig == null)
            {
                InitResConfig();
            }
            return StaticDataConfig?["audios"] as JArray;
        }

        public static JArray GetTextsDataConfig()
        {
            if (StaticDataConfig == null)
            {
                InitResConfig();
            }
            return StaticDataConfig?["txts"] as JArray;
        }
    }
}
