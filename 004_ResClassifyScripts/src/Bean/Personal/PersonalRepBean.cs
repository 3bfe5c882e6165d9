/*
 * Request and response shapes for a personal resource repository, nested inside one container
 * class and tied to JSON keys by Newtonsoft attributes. They cover creating a catalog, getting
 * upload details, registering an uploaded resource, listing, renaming, updating, moving,
 * publishing and collecting a resource from a source id into a catalog, plus a status reply. The
 * keys session_id, resource_id and resource_dentry_id appear in the upload info as well as in the
 * create and collect requests.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ResClassify.Scripts.Bean.Personal
{
    /// <summary>
    /// Serializable is set on the container only; the nested classes carry no attribute of their
    /// own and are named through the outer class, as in PersonalRepBean.PersonalResListResponse.
    /// </summary>
    [System.Serializable]
    public class PersonalRepBean
    {
        public class PersonalRepCreateRequest
        {
            [JsonProperty("name")] public string name;
        }

        public class PersonalRepNodeInfo
        {
            /// <summary>
            /// catalog_id is read into nodeId; the move request uses the same nodeId name for
            /// target_catalog_id.
            /// </summary>
            [JsonProperty("catalog_id")] public string nodeId;
            [JsonProperty("name")] public string name;
        }

        public class PersonalResUploadInfo
        {
            [JsonProperty("resource_id")] public string resId;
            [JsonProperty("session_id")] public string sessionId;
            [JsonProperty("dist_path")] public string distPath;
            /// <summary>
            /// upload_host is stored in a field called upLoadUrl.
            /// </summary>
            [JsonProperty("upload_host")] public string upLoadUrl;
        }

        public class PersonalResCreateRequest
        { 
            [JsonProperty("title")]public string title;
            [JsonProperty("session_id")]public string sessionId;
            [JsonProperty("resource_id")]public string resId;
            [JsonProperty("resource_dentry_id")]public string resDentryId;
            [JsonProperty("format_type")]public string formatType;
            [JsonProperty("unity_version")]public string unityVersion;
        }

        public class PersonalResCreateResponse
        {
            [JsonProperty("id")] public string resId;
            [JsonProperty("name")] public string name;
            [JsonProperty("format_type")] public string formatType;
            [JsonProperty("program_type")] public string programType;
            [JsonProperty("description")] public string description;
            /// <summary>
            /// Times are strings in this response but DateTime in the list response, so only the
            /// list shape needs dates the serializer can parse.
            /// </summary>
            [JsonProperty("update_time")] public string updateTime;
            [JsonProperty("create_time")] public string createTime;
            [JsonProperty("user_id")] public string userId;
        }

        public class PersonalResListResponse
        {
            [JsonProperty("id")] public string resId;
            [JsonProperty("name")] public string name;
            [JsonProperty("cover")] public string cover;
            [JsonProperty("format_type")] public string formatType;
            [JsonProperty("program_type")] public string programType;
            [JsonProperty("description")] public string description;
            [JsonProperty("update_time")] public DateTime updateTime;
            [JsonProperty("create_time")] public DateTime createTime;
            [JsonProperty("user_id")] public string userId;
            [JsonProperty("tags")] public List<string> tags;
            [JsonProperty("creator_name")] public string creatorName;
            [JsonProperty("publish_status")] public string publishStatus;

            /// <summary>
            /// The initializer keeps allowShare true whenever a reply lacks allow_share, since
            /// Newtonsoft only assigns keys that are present.
            /// </summary>
            [JsonProperty("allow_share")] public bool allowShare = true;
        }

        public class PersonalResRenameRequest
        {
            [JsonProperty("title")] public string title;
        }
        
        public class PersonalResUpdateInfoRequest
        {
            [JsonProperty("title")] public string title;
            [JsonProperty("description")] public string description;
            /// <summary>
            /// custom_tags is one string, in this request and in the publish request alike.
            /// </summary>
            [JsonProperty("custom_tags")] public string custom_tags;
        }

        public class PersonalResUrlResponse
        {
            [JsonProperty("url")]public string url;
        }

        public class PersonalResMoveRequest
        {
            [JsonProperty("target_catalog_id")]public string nodeId;
        }

        public class PersonalResApplyResRequest
        {
            /// <summary>
            /// The title key fills a field called name here.
            /// </summary>
            [JsonProperty("title")] public string name;
            [JsonProperty("description")] public string description;
            [JsonProperty("tag_id")] public string tagId;
            [JsonProperty("custom_tags")] public string customTags;
        }
        
        public class PersonalResApplyResResponse
        {
            [JsonProperty("id")] public string publishResId;
        }

        public class PersonalResCollectResponse
        {
            [JsonProperty("new_resource_id")] public string collectResId;
        }
        public class PersonalResCollectRequest
        {
            /// <summary>
            /// Holds the source id and target catalog alongside the same upload keys as the create
            /// request; the collect response carries the new id.
            /// </summary>
            [JsonProperty("source_resource_id")]public string sourceResId;
            [JsonProperty("catalog_id")]public string catalogId;
            [JsonProperty("session_id")]public string sessionId;
            [JsonProperty("resource_id")]public string resId;
            [JsonProperty("resource_dentry_id")]public string resDentryId;
            [JsonProperty("title")]public  string title;
            [JsonProperty("format_type")]public string formatType;
        }

        public class TransUploadResult
        {
            [JsonProperty("status")]public string Status;
        }
    }
}
