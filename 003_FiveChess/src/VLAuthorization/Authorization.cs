using System;

namespace VLAuthorization
{
    /// <summary>
    /// The player's credentials from the launcher, and the server time they were issued at
    /// against the local time then.
    /// </summary>
    public class Authorization
    {
        static Authorization _instance;

        public static Authorization Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new Authorization();
                }
                return _instance;
            }
        }

        public string AccessToken { get; private set; }
        public string MacKey { get; private set; }
        public DateTime ServerTime { get; private set; }
        public DateTime LocalTime { get; private set; }

        public void Init(string accessToken, string macKey, DateTime serverTime, DateTime localTime)
        {
            AccessToken = accessToken;
            MacKey = macKey;
            ServerTime = serverTime;
            LocalTime = localTime;
        }
    }
}
