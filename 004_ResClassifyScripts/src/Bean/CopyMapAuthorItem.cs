/*
 * Request body carrying only an author name, set through the constructor and sent under the JSON
 * key author.
 */
namespace ResClassify.Scripts.Bean
{
    using System;
    using Newtonsoft.Json;
    [System.Serializable]
    public class CopyMapAuthorItem
    {
        //-----------Request Body--------------
        [JsonProperty("author")]
        public string author;

        public CopyMapAuthorItem(string author)
        {
            this.author = author;
        }
    }
}
