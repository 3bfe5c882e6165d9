/*
 * Word entry pairing an id with a tag string, both read from JSON keys of the same name.
 */
namespace ResClassify.Scripts.Bean
{
    using Newtonsoft.Json;
    public  class SandboxWordItem
    {
        [JsonProperty("id")]
        public string id;

        [JsonProperty("tag")]
        public string tag;
    }
}
