/*
 * Groups the JSON models for school resource work as nested classes: school and category lookups,
 * share and submit records, upload setup and the upload request. Each class maps snake_case keys
 * onto shorter field names, such as title to name or id to resId. Callers therefore use the C#
 * names while the server sees the JSON keys. AuthorityUpLoadInfo returns resourceId and sessionId,
 * and AuthorityUpLoadRequestBean sends them back under the same keys along with the school and
 * descriptive fields.
 */
namespace ResClassify.Scripts.Bean.School
{
   using Newtonsoft.Json;

   public class AuthorityRepBean {
       public class SchoolInfo {
           [JsonProperty("school_id")]
           public string id;
           [JsonProperty("school_name")]
           public string name;
       }

       /// <summary>
       /// Reads target_code_path and target_name, the same keys SchoolLibraryCategoriesItem reads;
       /// here they go into code and name.
       /// </summary>
       public class EduCategoryInfo
       {
           [JsonProperty("target_code_path")]
           public string code;
           [JsonProperty("target_name")]
           public string name;
       }

       public class CategoryInfo
       {
           [JsonProperty("id")]
           public string id;
           [JsonProperty("name")]
           public string name;
           [JsonProperty("description")]
           public string description;
           [JsonProperty("icon")]
           public string icon;
       }

       /// <summary>
       /// Its keys school_id, title, description, custom_tags and pattern_path match those of
       /// AuthorityUpLoadRequestBean, but here they are read into schoolId, name, des, tag and
       /// category.
       /// </summary>
       public class ShareResInfo
       {
           [JsonProperty("school_id")]
           public string schoolId;
           [JsonProperty("title")]
           public string name;
           [JsonProperty("description")]
           public string des;
           [JsonProperty("custom_tags")]
           public string tag;
           [JsonProperty("pattern_path")]
           public string category;
       }

       /// <summary>
       /// Summary of a submitted resource; update_time stays a string rather than becoming a
       /// DateTime.
       /// </summary>
       public class SchoolSubmitInfo
       {
           [JsonProperty("id")]
           public string resId;
           [JsonProperty("title")]
           public string name;
           [JsonProperty("format_type")]
           public string formatType;
           [JsonProperty("program_type")]
           public string programType;
           [JsonProperty("cover")]
           public string cover;
           [JsonProperty("update_time")]
           public string updateTime;
       }

       /// <summary>
       /// Resource entry whose creator key is read into creatorId.
       /// </summary>
       public class AuthorityRepResInfo
       {
           [JsonProperty("id")]
           public string resId;
           [JsonProperty("title")]
           public string name;
           [JsonProperty("cover")]
           public string cover;
           [JsonProperty("update_time")]
           public string updateTime;
           [JsonProperty("create_time")]
           public string createTime;
           [JsonProperty("format_type")]
           public string formatType;
           [JsonProperty("program_type")]
           public string programType;
           [JsonProperty("description")]
           public string description;
           [JsonProperty("creator")]
           public string creatorId;
       }

       [System.Serializable]
       public class AuthorityUpLoadInfo
       {

           // Response body 上传前，获取资源的上传地址和sessionid

           [JsonProperty("resource_id")]
           public string resourceId;  // 资源ID
           [JsonProperty("session_id")]
           public string sessionId;   // 获取到的Token, 用于保存资源遇到的第一个方法
           [JsonProperty("upload_host")]
           public string upLoadHost;    // 上传地址
           [JsonProperty("dist_path")]
           public string distPath;

       }

       /// <summary>
       /// Upload request body; customTags and patternPath use the same JSON keys as
       /// ShareResInfo.tag and ShareResInfo.category.
       /// </summary>
       public class AuthorityUpLoadRequestBean
       {
           [JsonProperty("school_id")]
           public string schoolId;

           [JsonProperty("session_id")]
           public string sessionId;

           [JsonProperty("resource_id")]
           public string resourceId;

           [JsonProperty("resource_dentry_id")]
           public string resourceDentryId;

           [JsonProperty("title")]
           public string title;

           [JsonProperty("description")]
           public string description;

           [JsonProperty("custom_tags")]
           public string customTags;

           [JsonProperty("pattern_path")]
           public string patternPath;

           [JsonProperty("format_type")]
           public string formatType;
       }

       /// <summary>
       /// Unlike the other resource classes in this file, it reads the name key instead of title
       /// and adds user_id.
       /// </summary>
       public class AuthorityResResponseBean
       {
           [JsonProperty("id")]
           public string resId;
           [JsonProperty("name")]
           public string name;
           [JsonProperty("format_type")]
           public string formatType;
           [JsonProperty("program_type")]
           public string programType;
           [JsonProperty("description")]
           public string description;
           [JsonProperty("update_time")]
           public string updateTime;
           [JsonProperty("create_time")]
           public string createTime;
           [JsonProperty("user_id")]
           public string userId;
       }

   }
}
