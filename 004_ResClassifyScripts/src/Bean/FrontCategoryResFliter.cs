/*
 * Query filter for listing category resources, built by chaining setters that each assign one
 * property and return the same object. It combines a dimension or tag, a search keyword, paging
 * and a sort order, for example new
 * FrontCategoryResFliter().SetDimensionId(d).SetPage(1).SetSize(20). page and size are ints, so
 * they are 0 when never set, and the string properties are null.
 */
namespace ResClassify.Scripts.Bean
{
    using Newtonsoft.Json;
    public class FrontCategoryResFliter
    {
        public string dimensionId { get; set; } //根据分类筛选

        public string tagId { get; set; } //根据标签筛选

        public string words { get; set; } //搜索的关键词

        public int page { get; set; }  //当前页码

        public int size { get; set; }  //每页条目数目

        public string sorts { get; set; }//排序方式


        public FrontCategoryResFliter SetDimensionId(string dimensionId) //分类
        {
            this.dimensionId = dimensionId;
            return this;
        }

        public FrontCategoryResFliter SettagId(string tagId) //标签
        {
            this.tagId = tagId;
            return this;
        }

        public FrontCategoryResFliter SetWords(string words)//关键词
        {
            this.words = words;
            return this;
        }
        public FrontCategoryResFliter SetPage(int page)//当前页码
        {
            this.page = page;
            return this;
        }

        public FrontCategoryResFliter SetSize(int size)//每页条目数目
        {
            this.size = size;
            return this;
        }

        public FrontCategoryResFliter SetSorts(string sorts)//排序方式
        {
            this.sorts = sorts;
            return this;
        }
    }
}
