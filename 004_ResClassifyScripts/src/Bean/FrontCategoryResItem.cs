/*
 * Response item for one resource in a category listing. In several places the JSON keys differ
 * from the field names, for example title maps to name, flag to status and statement to failInfo.
 */
namespace ResClassify.Scripts.Bean
{
    using System;
    using ResClassify.Scripts.Bean.Lobby;
    using Newtonsoft.Json;
    public class FrontCategoryResItem
    {
        [JsonProperty("id")]
        public string id; //资源ID

        [JsonProperty("productid")]
        public string productId; //产品ID

        [JsonProperty("title")]
        public string name; //名称

        [JsonProperty("format_type")]
        public string formatType; //资源类型

        [JsonProperty("program_type")]
        public string programType;

        [JsonProperty("cover")]
        public string cover; //缩略图

        [JsonProperty("description")]
        public string description; //描述信息

        /// <summary>
        /// Newtonsoft.Json parses update_time and create_time into DateTime, so both keys must hold
        /// dates it can read.
        /// </summary>
        [JsonProperty("update_time")]
        public DateTime updateTime; //更新时间

        [JsonProperty("create_time")]
        public DateTime createTime; //创建时间

        [JsonProperty("author")]
        public string author; //创建者

        [JsonProperty("online")]
        public int onlineCount; //在线人数

        [JsonProperty("score")]
        public double score;  //评分

        [JsonProperty("type")]
        public int type;

        [JsonProperty("authorid")]
        public int authorId;

        //认真资源状态 0 审核中， 1 审核通过 ，2 审核失败
        [JsonProperty("flag")]
        public int status; //资源当前状态

        [JsonProperty("statement")]
        public string failInfo; //资源失败原因

        [JsonProperty("version")]
        public string version; //发货使用版本号

        /// <summary>
        /// The tags key is read as one nested LobbyTagDetailItem object, not as a list.
        /// </summary>
        [JsonProperty("tags")]
        public LobbyTagDetailItem tagDetailItem;//标签详情,主要是供编辑资源时使用的

    }
}
