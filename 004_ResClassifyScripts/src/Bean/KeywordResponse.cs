/*
 * Response whose only field is read from the default_keyword key into defaultKeyWord.
 */
namespace ResClassify.Scripts.Bean
{
    using System;
    using Newtonsoft.Json;
    [System.Serializable]
    public class KeywordResponse
    {
        //Request body empty

        //Response body
        [JsonProperty("default_keyword")]
        public string defaultKeyWord;
    }
}
