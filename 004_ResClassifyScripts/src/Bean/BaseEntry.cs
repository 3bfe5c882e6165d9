/*
 * Generic envelope for a paged list response: the page's items plus the limit and counts the
 * server reports with them.
 */
namespace ResClassify.Scripts.Bean
{
    using System.Collections.Generic;
    using Newtonsoft.Json;

    public class BaseEntry<T>
    {
        [JsonProperty("limit")]
        public string limit;
        [JsonProperty("total_count")]
        public int total;
        [JsonProperty("item_count")]
        public int itemCount;
        [JsonProperty("items")]
        public List<T> items;

        /// <summary>
        /// Returns the deserialized list as it is, so it is null when the JSON had no items key.
        /// </summary>
        public List<T> GetItem()
        {
            return items;
        }

    }

}
