/*
 * Upload setup response. Its sessionId, resourceId and version can be passed to the matching
 * setters of CreateCopyMapBody, and upload_host is read into upLoadUrl.
 */
namespace ResClassify.Scripts.Bean
{
    using System;
    using Newtonsoft.Json;
    [System.Serializable]
    public class UpLoadInfoItem
    {

        // Response body 上传前，获取资源的上传地址和sessionid

        [JsonProperty("resource_id")]
        public string resourceId;  // 资源ID
        [JsonProperty("session_id")]
        public string sessionId;   // 获取到的Token, 用于保存资源遇到的第一个方法
        [JsonProperty("dist_path")]
        public string distPath;    // 资源可以存储的路径
        [JsonProperty("cover_dist_path")]
        public string coverDistPath;  //封面地址
        [JsonProperty("version")]
        public string version;  // 版本号
        [JsonProperty("upload_host")]
        public string upLoadUrl;

    }
}
