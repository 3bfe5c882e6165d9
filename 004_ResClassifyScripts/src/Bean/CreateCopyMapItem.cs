/*
 * Response returned after a copy map is created. Unlike CopyMapItemInfo, it keeps update_time and
 * create_time as raw strings rather than DateTime, and it adds a url field.
 */
namespace ResClassify.Scripts.Bean
{
    using System;
    using Newtonsoft.Json;
    [System.Serializable]
    public class CreateCopyMapItem
    {
        // Response body

        [JsonProperty("id")]
        public string id;    
        [JsonProperty("name")]
        public string name;
        [JsonProperty("description")]
        public string description;
        [JsonProperty("cover")]
        public string cover;  
        [JsonProperty("url")]
        public string url;  
        [JsonProperty("update_time")]
        public string updateTime; 
        [JsonProperty("create_time")]
        public string createTime; 
        [JsonProperty("user_id")]
        public string userId;     //classify 接口使用 与发货

    }
}
