/*
 * Tag entry whose tag_dimension_id key is read into tagId, together with a business_key string.
 */
namespace ResClassify.Scripts.Bean
{
    using Newtonsoft.Json;
    public class FrontCategoryTagItem
    {
        [JsonProperty("tag_dimension_id")]
        public string tagId;

        [JsonProperty("business_key")]
        public string businessKey;
    }
}
