/*
 * Loads region, language and host settings from a JSON file under Unity's StreamingAssets and
 * pushes each non-empty value into ResInfoConfig, where CopyMapApiService and GameLobbyApiService
 * read their hosts.
 */
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace ResClassify.Scripts.Util
{
    public class ResClassifyConfig : ISingleton<ResClassifyConfig>
    {
        /// <summary>
        /// Built once from Application.streamingAssetsPath; ReadData always reads this path.
        /// </summary>
        private string path = Application.streamingAssetsPath + "/ResClassify/ResClassifyConfig.json";

        private string Area;
        private string Language;
        private string BsHost;
        private string CsHost;
        private string LobbyHost;

        public void ReadData()
        {
            ReadJsonData(path);
        }

        public void ReadJsonData(string strFileName)
        {
            if (File.Exists(strFileName))
            {
                JObject jsonObj = JObject.Parse(File.ReadAllText(strFileName, System.Text.Encoding.UTF8));
                // All five keys must exist: a missing key gives a null token, ToString then
                // throws, and no setting below is applied.
                Area = jsonObj["Area"].ToString();
                Language = jsonObj["Language"].ToString();
                BsHost = jsonObj["BsHost"].ToString();
                CsHost = jsonObj["CsHost"].ToString();
                LobbyHost = jsonObj["LobbyHost"].ToString();
                // Empty values leave ResInfoConfig unchanged; only an empty CsHost is logged.
                if (false == string.IsNullOrEmpty(Area))
                {
                    ResInfoConfig.Instance.SetArea(Area);
                }

                if (false == string.IsNullOrEmpty(Language))
                {
                    ResInfoConfig.Instance.SetLanguage(Language);
                }

                if (false == string.IsNullOrEmpty(BsHost))
                {
                    ResInfoConfig.Instance.SetServerHost(BsHost);
                }

                if (false == string.IsNullOrEmpty(CsHost))
                {
                    ResInfoConfig.Instance.SetCsHost(CsHost);
                }
                else
                {
                    Debug.LogError("CsHost not exist");
                }
                if (false == string.IsNullOrEmpty(LobbyHost))
                {
                    ResInfoConfig.Instance.SetLobbyHost(LobbyHost);
                }
            }
            else
            {
                // A missing file is only logged, and every ResInfoConfig value stays as it was.
                Debug.LogError(strFileName + " not exist");
            }
        }
    }
}
