/*
 * Response holding one url string read from the key url.
 */
namespace ResClassify.Scripts.Bean
{
    using System;
    using Newtonsoft.Json;
    [System.Serializable]
    public class UrlResponseItem
    {
        [JsonProperty("url")]  
        public string url;
    }
}
