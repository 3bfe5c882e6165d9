/*
 * Response holding one string read from the JSON key share_code.
 */
namespace ResClassify.Scripts.Bean
{
    using System;
    using Newtonsoft.Json;
    [System.Serializable]
    public class CopyMapShareItem
    {
        [JsonProperty("share_code")]
        public string shareCode;
    }
}
