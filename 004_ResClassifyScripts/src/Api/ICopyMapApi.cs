/*
 * Declares the HTTP calls for case folders and the case files inside them, with one method per
 * endpoint. On each method the verb attribute gives the HTTP method and path. [Path] arguments
 * fill the matching {…} segment, [Query] arguments become query-string pairs, and a [Body]
 * argument forms the request body. Results come back through a UniRx IObservable that the caller
 * subscribes to. Folder calls sit under /v1.0/user_copymap_catalogs and file calls under
 * /v1.0/user_copymaps, while the hot-word and sharing calls use other prefixes. Several calls
 * return IObservable<string>, which leaves the caller to parse the raw response text, as with the
 * whole folder list from GetCopyMapCatalogList.
 */
using ResClassify.Scripts.Bean;
using UniRx;
using Retrofit.Methods;
using Retrofit.Parameters;

namespace ResClassify.Scripts.Api
{
    /// <summary>
    /// Arguments bind by the attribute name, not the C# parameter name. For example, the copyMapId
    /// argument of CreateCopyMapByCatalogId fills {catalog_id}, so it must be given a folder id.
    /// GetCopyMapDownLoadUrl writes uid into the path template itself, so userId is substituted
    /// there as a [Path] value instead of being added as a [Query]. Batch move and batch delete
    /// pass every id in the single copymap_ids query value. Page, size and sorts for
    /// GetCopyMapListByCatalog are strings, so a caller wanting page 1 of 20 items passes "1" and
    /// "20". The three create calls share CreateCopyMapBody and CreateCopyMapItem and differ only
    /// in whether the path holds a folder id, a file id, or neither.
    /// </summary>
    public interface ICopyMapApi
    {
        //---------------病例文件夹相关接口----------------
        //创建病例文件夹
        [Post("/v1.0/user_copymap_catalogs")]
        IObservable<CopyMapCategoryItem> CreateCopyMapCatalog([Body] CopyMapCatalogBody copyMapCatalogBody);

        //获取全部病例文件夹
        [Get("/v1.0/user_copymap_catalogs")]
        IObservable<string> GetCopyMapCatalogList();

        //编辑病例文件夹名称
        [Put("/v1.0/user_copymap_catalogs/{catalog_id}/name")]
        IObservable<BaseEntry<CopyMapCategoryItem>> ModifyCopyMapCatalog([Path("catalog_id")]string catalogId,[Body]CopyMapCatalogBody copyMapCatalogBody);

        //编辑文件夹名称有效性
        [Get("/v1.0/user_copymap_catalogs/{catalog_id}/new_name")]
        IObservable<NewCopyMapCatalogItem> GetNewCopyMapCatalogName([Path("catalog_id")] string catalogId, [Query("name")] string copyMapCatalogName);

        //删除病例文件夹
        [Delete("/v1.0/user_copymap_catalogs/{catalog_id}")]
        IObservable<BaseEntry<CopyMapCategoryItem>> DelCopyMapCatalog([Path("catalog_id")] string catalogId);


        //---------------病例相关接口----------------
        //获取病例文件的上传文件地址
        [Get("/v1.0/user_copymaps/upload_info")]
        IObservable<UpLoadInfoItem> GetCopyMapUpLoadInfo([Query("copymap_id")] string copyMapId);

        //根据id创建病例文件
        [Post("/v1.0/user_copymap_catalogs/{catalog_id}/copymaps")]
        IObservable<CreateCopyMapItem> CreateCopyMapByCatalogId([Path("catalog_id")]string copyMapId, [Body]CreateCopyMapBody createCopyMapBody);

        //直接创建病例文件
        [Post("/v1.0/user_copymaps")]
        IObservable<CreateCopyMapItem> CreateCopyMap([Body]CreateCopyMapBody createCopyMapBody);

        //进入病例文件夹后获取对应病例文件列表
        [Get("/v1.0/user_copymap_catalogs/{catalog_id}/copymaps")]
        IObservable<BaseEntry<CopyMapItemInfo>> GetCopyMapListByCatalog([Path("catalog_id")]string catalogId,[Query("words")]string words,[Query("page")]string page,[Query("size")]string size,[Query("sorts")]string sorts);

        //查看病例文件详细信息
        [Get("/v1.0/user_copymaps/{copymap_id}")]
        IObservable<CopyMapItemInfo> GetCopyMapInfo([Path("copymap_id")]string copyMapId);

        //编辑病例文件名称
        [Put("/v1.0/user_copymaps/{copymap_id}/title")]
        IObservable<string> ModifyCopyMapName([Path("copymap_id")]string copyMapId, [Body]CopyMapTitleBody copyMapTitleBody);

        //编辑病例简介
        [Put("/v1.0/user_copymaps/{copymap_id}/description")]
        IObservable<string> ModifyCopyMapDes([Path("copymap_id")]string copyMapId, [Body]CopymapDesBody copyMapDesBody);

        //编辑病例文件封面
        [Put("/v1.0/user_copymaps/{copymap_id}/cover")]
        IObservable<string> ModifyCopyMapCover([Path("copymap_id")]string copyMapId, [Body]CopyMapCoverBody copyMapCoverBody);

        //批量移动病例文件
        [Put("/v1.0/user_copymaps/change_catalog")]
        IObservable<string> MoveCopyMapTNewCatalog([Query("copymap_ids")]string copyMapIds, [Body]TargetCatalogBody targetCatalogBody);

        //创建病例文件新版本
        [Post("/v1.0/user_copymaps/{copymap_id}/new_version")]
        IObservable<CreateCopyMapItem> CreateCopyMapNewVersion([Path("copymap_id")]string copyMapId, [Body]CreateCopyMapBody createCopyMapBody);

        //下载病例文件
        [Get("/v1.0/user_copymaps/{copymap_id}/download_info?uid={uid}")]
        IObservable<UrlResponseItem> GetCopyMapDownLoadUrl([Path("copymap_id")]string copyMapId, [Path("uid")]string userId);

        //批量删除病例文件
        [Delete("/v1.0/user_copymaps")]
        IObservable<string> DelCopyMapIds([Query("copymap_ids")]string copyMapIds);

        //上传人信息变更
        [Put("/v1.0/user_copymaps/{copymap_id}/author")]
        IObservable<string> ModifyCopyMapAuthor([Path("copymap_id")]string copyMapId, [Body]CopyMapAuthorItem author);

        //获取默认的热词
        [Get("/v1.0/online_opuses/hot_word/default")]
        IObservable<KeywordResponse> GetDefaultKeyWord([Query("days_before")]string daysBefore, [Query("min_cnt")]string minCnt);

        //获取搜索过的热词
        [Get("/v1.0/online_opuses/hot_word/list")]
        IObservable<System.Collections.Generic.List<string>> GetHotSearchList([Query("days_before")]string daysBefore, [Query("max_return_number")]string maxReturnNum); 

        //输入框获得联想词
        [Get("/v1.0/online_opuses/hot_word/match")]
        IObservable<System.Collections.Generic.List<string>> GetAssociateContent([Query("keyword")]string keyword, [Query("max_return_number")]string maxReturnNum);

        //获取分享id
        [Post("/v1.0/resource_sharing/{resource_id}")]
        IObservable<CopyMapShareItem> GetCopyMapShareId([Path("resource_id")] string resourceId, [Body] CopyMapShareBody copyMapShareBody);
    }
}
