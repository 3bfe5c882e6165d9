/*
 * Holds the JSON request and response models for theme packs as nested classes: creating a pack,
 * listing pack nodes, sticking a pack, adding or collecting resources, changing an icon and
 * checking which resources are already added. Every list field starts as an empty list, so callers
 * can Add ids without creating the list first. A request whose list is never filled is sent as []
 * rather than null.
 */
namespace ResClassify.Scripts.Bean.Theme
{

    using Newtonsoft.Json;
    using System.Collections.Generic;
    public class ThemePackBean
    {
        public class ThemePackCreateRequest
        {
            [JsonProperty("name")]
            public string name;
        }

        public class ThemePackNodeInfo
        {
            [JsonProperty("theme_package_id")]
            public string themePackNodeId;
            [JsonProperty("name")]
            public string name;
            [JsonProperty("sticky")]
            public bool stick;
            [JsonProperty("cover")]
            public string cover;
        }

        /// <summary>
        /// be_stickied carries the requested true or false value; ThemePackNodeInfo.stick reads the
        /// current state back from sticky.
        /// </summary>
        public class ThemePackStickRequest
        {
            [JsonProperty("be_stickied")]
            public bool isStick;
        }

        /// <summary>
        /// Puts several resources into one pack, the reverse of ThemePackCollectResRequest, which
        /// puts one resource into several packs.
        /// </summary>
        public class ThemePackAddResRequest
        {
            [JsonProperty("theme_package_id")]
            public string themePackNodeId;
            [JsonProperty("resource_ids")]
            public List<string> resIds = new List<string>();
        }

        public class ThemePackCollectResRequest
        {
            [JsonProperty("resource_id")]
            public string resId;
            [JsonProperty("theme_package_ids")]
            public List<string> themePackIds = new List<string>();
        }

        public class ThemePackResListResponse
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
        }

        /// <summary>
        /// Pairs one resource with several pack ids and the be_empty flag.
        /// </summary>
        public class ThemePackChangeIconRequest
        {
            [JsonProperty("be_empty")]
            public bool isEmpty;
            [JsonProperty("resource_id")]
            public string resId;
            [JsonProperty("theme_package_ids")]
            public List<string> themePackIds = new List<string>();
        }

        public class ThemePackCheckResRequest
        {
            [JsonProperty("resource_ids")]
            public List<string> resIds = new List<string>();
        }

        /// <summary>
        /// One result for each checked resource, telling whether that resource has already been
        /// added.
        /// </summary>
        public class ThemePackCheckResResponse
        {
            [JsonProperty("resource_id")]
            public string resId;
            [JsonProperty("have_been_added")]
            public bool isAdded;
        }
    }
}
