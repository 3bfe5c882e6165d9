/*
 * Class entry that reads id, type and name from the org_ keys.
 */
namespace ResClassify.Scripts.Bean.School
{
    using Newtonsoft.Json;
    using UnityEngine;
    //班级comment
    public class OrganizationItem
    {
        /// <summary>
        /// String values defined for comparison with org_type.
        /// </summary>
        public class OrganizationType
        {
            public const string NORMAL = "NORMAL";
            public const string INDEPENDENT = "INDEPENDENT";
            public const string COMMON = "COMMON";
        }
        [JsonProperty("org_id")]
        public string org_id;

        [JsonProperty("org_type")]
        public string  org_type;

        [JsonProperty("org_name")]
        public string org_name;
    }
}
