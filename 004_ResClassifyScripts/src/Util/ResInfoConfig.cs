/*
 * Stores each setting as a plain get/set pair on the one instance that ISingleton shares, so a
 * value set anywhere is what every later getter sees; area and hosts stay null until their setter
 * runs, and nothing checks what is set.
 */
namespace ResClassify.Scripts
{
    /// <summary>
    /// The hosts, area and language the REST clients send to, set from ResClassifyConfig.json. With
    /// isOpenFiddler, requests go through the debugging proxy at LocalHost.
    /// </summary>
    public class ResInfoConfig : ISingleton<ResInfoConfig>
    {
        public static bool isOpenFiddler = false;
        public static string LocalHost = "";

        string _area;
        string _serverHost;
        string _csHost;
        string _lobbyHost;
        /// <summary>
        /// Language is the one setting with a starting value, so GetLanguage gives "zh-CN" before
        /// any SetLanguage.
        /// </summary>
        string _language = "zh-CN";

        public void SetArea(string area)
        {
            _area = area;
        }

        public string GetArea()
        {
            return _area;
        }

        public void SetServerHost(string host)
        {
            _serverHost = host;
        }

        public string GetServerHost()
        {
            return _serverHost;
        }

        public void SetCsHost(string host)
        {
            _csHost = host;
        }

        public string GetCsHost()
        {
            return _csHost;
        }

        public void SetLobbyHost(string host)
        {
            _lobbyHost = host;
        }

        public string GetLobbyHost()
        {
            return _lobbyHost;
        }

        public void SetLanguage(string language)
        {
            _language = language;
        }

        public string GetLanguage()
        {
            return _language;
        }

        /// <summary>
        /// The platform has no setter, so every caller gets "pc".
        /// </summary>
        public string GetPlatform()
        {
            return "pc";
        }
    }
}
