/*
 * Declares the calls used to browse the resource library by category. GetFrontCategory walks the
 * category tree one level at a time: it returns the children of parent_tag_id inside a tag
 * dimension, and a child's id can then be passed back as the next parent. Listing and searching
 * calls return a BaseEntry page of FrontCategoryResItem and take int page and size values. Detail,
 * download-info and related-resource calls address a single resource through its {resource_id}
 * path segment.
 */
using System.Collections.Generic;
using ResClassify.Scripts.Bean;
using UniRx;
using Retrofit.Methods;
using Retrofit.Parameters;

namespace ResClassify.Scripts.Api
{
    /// <summary>
    /// GetCategoryCopyList and GetCategoryCopyListNew hit the same path and differ only in the
    /// extra int projectid query value. Resource details come from two paths,
    /// front_end_categories/resources and online_opuses, and download info does too, with both
    /// download calls taking spec_category and spec_platform. GetResSearchDetail uses the
    /// online_opuses query path instead. GetPersonalCategoryList filters by creator_id and
    /// project_id rather than by tag.
    /// </summary>
    public interface IFrontCategoryApi
    {
        //获取资源分类
        [Get("/v1.0/front_end_categories/children")]
        IObservable<List<FrontCategoryItem>> GetFrontCategory([Query("tag_dimension_id")]string dimensionId, [Query("parent_tag_id")]string tagId);

        //查询分类下的资源
        [Get("/v1.0/front_end_categories/resources")]
        IObservable<BaseEntry<FrontCategoryResItem>> GetCategoryCopyList([Query("tag_dimension_id")]string dimensionId, [Query("tag_id")]string tagId, [Query("words")]string words, [Query("page")]int page, [Query("size")]int size, [Query("sorts")] string sorts);

        //资源库搜索
        [Get("/v1.0/front_end_categories/resources")]
        IObservable<BaseEntry<FrontCategoryResItem>> GetCategoryCopyListNew([Query("tag_dimension_id")] string dimensionId, [Query("tag_id")] string tagId, [Query("words")] string words, [Query("page")] int page, [Query("size")] int size, [Query("sorts")] string sorts, [Query("projectid")]int id);

        //获取版本建模的资源类型
        [Get("/v1.0/tag_dimension_id/dynamic/list")]
        IObservable<List<FrontCategoryTagItem>> GetTagDimensionByArea([Query("group_code")] string groupCode, [Query("area")] string area);

        //获取下载地址
        [Get("/v1.0/online_opuses/{resource_id}/download_info")]
        IObservable<FrontCategoryResUrl> GetResDownLoadUrl([Path("resource_id")] string resId, [Query("spec_category")] string category, [Query("spec_platform")] string platform);

        //获取下载地址
        [Get("/v1.0/front_end_categories/resources/{resource_id}/download_info")]
        IObservable<FrontCategoryResUrl> GetFrontCategoryResourcesUrl([Path("resource_id")] string resId, [Query("spec_category")] string category, [Query("spec_platform")] string platform); 

        //获取资源详情
        [Get("/v1.0/front_end_categories/resources/{resource_id}")]
        IObservable<FrontCategoryResItem> GetFrontCategoryResInfo([Path("resource_id")]string resId);

        //获取沙盘配置项
        [Get("/v1.0/sand_table")]
        IObservable<SandboxWordItem> GetSandboxWord([Query("words")]string words);

        //获取资源详情
        [Get("/v1.0/online_opuses/{resource_id}")]
        IObservable<FrontCategoryResItem> GetResDetail([Path("resource_id")]string resId);

        //获取关联资源列表
        [Get("/v1.0/front_end_categories/resources/{resource_id}/relation_resources")]
        IObservable<List<FrontCategoryResItem>> GetRelationList([Path("resource_id")]string resId, [Query("format_type")] string formatType);

        //搜索接口
        [Get("/v1.0/online_opuses/actions/query")]
        IObservable<BaseEntry<FrontCategoryResItem>> GetResSearchDetail([Query("tag_dimension_id")] string dimensionId, [Query("tag_id")] string tagId, [Query("words")]string words, [Query("page")]int page, [Query("size")]int size,[Query("sorts")]string sorts);

        //查询指定项目下的资源
        [Get("/v1.0/front_end_categories/user_resources")]
        IObservable<BaseEntry<FrontCategoryResItem>> GetPersonalCategoryList([Query("creator_id")]string creatorId,[Query("project_id")]string projectId,[Query("page")]int page, [Query("size")] int size);
    }
}
