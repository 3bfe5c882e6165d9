/*
 * School library category whose two fields are named exactly after their JSON keys,
 * target_code_path and target_name.
 */
namespace ResClassify.Scripts.Bean.School
{
    using Newtonsoft.Json;
    using UnityEngine;
    public class SchoolLibraryCategoriesItem
    {
        [JsonProperty("target_code_path")]
        public string target_code_path;
        [JsonProperty("target_name")]
        public string target_name;
    }
}
