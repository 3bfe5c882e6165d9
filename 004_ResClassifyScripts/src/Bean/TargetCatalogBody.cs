/*
 * Request body with one catalog id, sent under the key target_catalog_id.
 */
namespace ResClassify.Scripts.Bean
{
    using System;
    using Newtonsoft.Json;
    [System.Serializable]
    public class TargetCatalogBody
    {
        //reqeust body
        [JsonProperty("target_catalog_id")]
        public string targetCatalogId;
    }
}
