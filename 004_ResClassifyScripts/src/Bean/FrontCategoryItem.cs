/*
 * Response node for a category dimension. A flat list of these can be rebuilt into a tree by
 * matching each parentId against another item's id.
 */
namespace ResClassify.Scripts.Bean
{
    using Newtonsoft.Json;

    public class FrontCategoryItem
    {
         [JsonProperty("id")]
         public string id; //维度ID

         [JsonProperty("name")]
         public string name; //维度名称

         [JsonProperty("description")]
         public string description; //维度描述

         [JsonProperty("icon")]
         public string iconUrl;   //维度图标URL

         [JsonProperty("parent_id")]
         public string parentId; //维度父ID

         [JsonProperty("dimension_id")]
         public string dimensionId; //维度树ID


    }
}
