/*
 * Request body holding one catalog name, set once through the constructor and sent under the key
 * name.
 */
namespace ResClassify.Scripts.Bean
{
    using System;
    using Newtonsoft.Json;
    [System.Serializable]
    public class CopyMapCatalogBody
    {
       // Request Body
        [JsonProperty("name")]
        public string name;


        public CopyMapCatalogBody(string name)
        {
            this.name = name;
        }
    }
}
