/*
 * One gallery entry, mapped field by field from snake_case JSON keys onto the public fields.
 */
namespace ResClassify.Scripts.Bean
{
    using System;
    using Newtonsoft.Json;
    // Response body 个人中心图库的item信息
    [System.Serializable]
    public class CopyMapItemInfo
    {
        [JsonProperty("id")]
        public string id;
        [JsonProperty("name")]
        public string name;
        [JsonProperty("description")]
        public string description;
        [JsonProperty("cover")]
        public string cover;
        [JsonProperty("cover_type")]
        public string coverType;
        /// <summary>
        /// Newtonsoft.Json parses update_time and create_time into DateTime, so these keys must
        /// hold dates it can read; every other field stays a plain string.
        /// </summary>
        [JsonProperty("update_time")]
        public DateTime updateTime;
        [JsonProperty("create_time")]
        public DateTime createTime;
        [JsonProperty("user_id")]
        public string userId;
        [JsonProperty("version")]
        public string version;
        [JsonProperty("file_name")]
        public string fileName;
        /// <summary>
        /// Uses the same catalog_id key as CopyMapCategoryItem.categoryId, which ties the entry to
        /// a folder.
        /// </summary>
        [JsonProperty("catalog_id")]
        public string catalogId;
        [JsonProperty("author")]
        public string author;

    }
}
