/*
 * One folder entry from a catalog list response, paired with a node state that the client sets
 * itself.
 */
namespace ResClassify.Scripts.Bean
{
    using System;
    using Newtonsoft.Json;
    [System.Serializable]
    public class CopyMapCategoryItem
    {
        //  文件夹列表返回的信息
        [JsonProperty("catalog_id")]
        public string categoryId; 
        [JsonProperty("name")]
        public string categoryName;

        public CategoryNodeMode categoryNodeMode; //本地赋值 节点的 状态
    }
}
