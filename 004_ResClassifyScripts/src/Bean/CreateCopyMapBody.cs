/*
 * Request body for creating a copy map, filled through chained setters that each assign one field
 * and return the same instance. A caller can write new
 * CreateCopyMapBody().SetSessionId(s).SetResourceId(r).SetTitle(t) and then serialize the result.
 * A setter that is never called leaves its field null, and Newtonsoft.Json writes it as null
 * unless its settings say otherwise.
 */
namespace ResClassify.Scripts.Bean
{
    using System;
    using Newtonsoft.Json;
    [System.Serializable]
    public class CreateCopyMapBody 
    {

        // Request Body
        [JsonProperty("session_id")]
        public string sessionId;
        /// <summary>
        /// session_id, resource_id and version use the same JSON keys as the matching fields of
        /// UpLoadInfoItem, so an upload-info response can feed these setters directly.
        /// </summary>
        [JsonProperty("resource_id")]
        public string resourceId; 
        [JsonProperty("version")]
        public string version;
        [JsonProperty("title")]
        public string title;
        [JsonProperty("description")]
        public string description;
        /// <summary>
        /// Sent as cover_dentry_id, the same key that CopyMapCoverBody.coverDentryId uses. Callers
        /// set it with SetConverDentryId.
        /// </summary>
        [JsonProperty("cover_dentry_id")]
        public string converDentryId;
        [JsonProperty("cover_type")]
        public string coverType;

        [JsonProperty("resource_dentry_id")]
        public string resourceDentryId;

        [JsonProperty("author")]
        public string author;

        /// <summary>
        /// Each setter overwrites its field, so when the same setter is called twice the later
        /// value is the one sent.
        /// </summary>
        public CreateCopyMapBody SetSessionId(string sessionId)
        {
            this.sessionId = sessionId;
            return this;
        }
        public CreateCopyMapBody SetResourceId(string resourceId)
        {
            this.resourceId = resourceId;
            return this;
        }
        public CreateCopyMapBody SetVersion(string version)
        {
            this.version = version;
            return this;
        }
        public CreateCopyMapBody SetTitle(string title)
        {
            this.title = title;
            return this;
        }
        public CreateCopyMapBody SetDescription(string description)
        {
            this.description = description;
            return this;
        }
        public CreateCopyMapBody SetConverDentryId(string converDentryId)
        {
            this.converDentryId = converDentryId;
            return this;
        }
        public CreateCopyMapBody SetCoverType(string coverType)
        {
            this.coverType = coverType;
            return this;
        }
        public CreateCopyMapBody SetResourceDentryId(string resourceDentryId)
        {
            this.resourceDentryId = resourceDentryId; 
            return this;
        }

        public CreateCopyMapBody SetAuthor(string author)
        {
            this.author = author;
            return this;
        }
    }
}
