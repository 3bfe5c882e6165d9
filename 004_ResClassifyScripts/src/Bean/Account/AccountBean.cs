/*
 * Plain data shapes tied to JSON keys by Newtonsoft attributes: a session and path pair, the
 * record describing an uploaded file entry, and a body carrying a nickname.
 */
using System;
using Newtonsoft.Json;
namespace ResClassify.Scripts.Bean.Account
{
    [System.Serializable]
    public class SetAvatarSessionInfo
    {
        [JsonProperty("session")]public string session;
        [JsonProperty("path")]public string path;
    }
    
    [System.Serializable]
    public class UpLoadResponseInfo
    {
        /// <summary>
        /// Field names differ from the snake_case keys; the JsonProperty string is what is matched,
        /// so renaming a field is harmless but editing the attribute text breaks the mapping.
        /// </summary>
        [JsonProperty("dentry_id")]public string dentryId;
        [JsonProperty("service_id")]public string serviceId;
        [JsonProperty("parent_id")]public string parentId;
        [JsonProperty("path")]public string path;
        [JsonProperty("type")]public int type;
        [JsonProperty("inode_id")]public string inodeId;
        [JsonProperty("name")]public string name;
        [JsonProperty("other_name")]public string otherName;
        [JsonProperty("scope")]public int scope;
        /// <summary>
        /// uid and the three timestamps are long, so values beyond the int range still fit.
        /// </summary>
        [JsonProperty("uid")]public long uid;
        [JsonProperty("hits")]public int hits;
        [JsonProperty("create_at")]public long createAt;
        [JsonProperty("update_at")]public long updateAt;
        [JsonProperty("expire_at")]public long expireAt;
        [JsonProperty("flag")]public int flag;
    }
    
    [System.Serializable]
    public class UserInfoBody
    {
        [JsonProperty("nick_name")]public string nickName;
    }
}
