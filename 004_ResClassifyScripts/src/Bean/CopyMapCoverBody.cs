/*
 * Request body that pairs a session with a cover file id and a cover type, all three set only
 * through the constructor.
 */
namespace ResClassify.Scripts.Bean
{
    using System;
    using Newtonsoft.Json;
    [Serializable]
    public class CopyMapCoverBody
    {

        /// <summary>
        /// Cover type strings defined for use as the coverType constructor argument, for example
        /// COVER_TYPE_360 for a 360 cover.
        /// </summary>
        public const string COVER_TYPE_COMMON = "common";
        public const string COVER_TYPE_360 = "360";

        // Request Body
        [JsonProperty("session_id")]
        public string sessionId;
        [JsonProperty("cover_dentry_id")]
        public string coverDentryId;
        [JsonProperty("cover_type")]
        public string coverType; 

        public CopyMapCoverBody(string sessionId, string coverDentryId, string coverType)
        {
            this.sessionId = sessionId;
            this.coverDentryId = coverDentryId;
            this.coverType = coverType;
        }
    }
}
