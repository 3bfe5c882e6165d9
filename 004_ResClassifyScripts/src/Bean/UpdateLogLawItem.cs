/*
 * Named document entry whose file_download_url key is read into downloadId and whose create_time
 * stays a raw string.
 */
namespace ResClassify.Scripts.Bean
{
    using Newtonsoft.Json;
    using UnityEngine;
    public class UpdateLogLawItem
    {
        [JsonProperty("name")]
        public string   name;

        [JsonProperty("file_download_url")]
        public string  downloadId;   

        [JsonProperty("create_time")]
        public string   time;  
    }
}
