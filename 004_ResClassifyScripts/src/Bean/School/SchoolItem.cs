/*
 * School entry holding the id and name read from school_id and school_name.
 */
namespace ResClassify.Scripts.Bean.School
{
    using Newtonsoft.Json;
    using UnityEngine;
    //学校comment
    public class SchoolItem
    {
        [JsonProperty("school_id")]
        public string school_id;
        [JsonProperty("school_name")]
        public string school_name;
    }
}
