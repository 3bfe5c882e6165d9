/*
 * Response holding a single url string read from the key url.
 */
namespace ResClassify.Scripts.Bean
{
    using Newtonsoft.Json;
    public class FrontCategoryResUrl
    {
        [JsonProperty("url")]
        public string url; 
    }
}
