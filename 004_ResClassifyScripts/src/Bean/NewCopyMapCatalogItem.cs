/*
 * Response holding one string, read from the new_name key into newName.
 */
namespace ResClassify.Scripts.Bean
{
    using System;
    using Newtonsoft.Json;
    [System.Serializable]
    public class NewCopyMapCatalogItem
    {
        //响应body
        [JsonProperty("new_name")]
        public string newName;
    }
}
