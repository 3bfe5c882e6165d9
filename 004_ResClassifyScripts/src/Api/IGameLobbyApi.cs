/*
 * Declares the game-lobby product calls. All of them sit under the unversioned /api/product
 * prefix, unlike the /v1.0 calls elsewhere, and most identify the user with an int playerid. The
 * regions group calls by screen: searching, detail and favourites, tag editing, version history,
 * lobby lists, and template editing. Reads return lobby item types or BaseEntry pages. Writes such
 * as collect, score, tag, rename, record and sold-out post a body object and return the raw
 * response as a string.
 */
using System.Collections.Generic;
using ResClassify.Scripts.Bean;
using ResClassify.Scripts.Bean.Lobby;
using UniRx;
using Retrofit.Methods;
using Retrofit.Parameters;

namespace ResClassify.Scripts.Api
{
    /// <summary>
    /// GetLobbyListOld and GetLobbyList both hit /api/product/search, but they send different query
    /// keys (playerid and text versus projectid and word) and map the reply to different item
    /// types. CollectById and CancelCollectById post the same CollectBody to separate paths.
    /// GetHeatList's playerId argument fills the count query value. SetEduTags posts to a path
    /// ending in a slash, unlike SetGameTags. GetProductResInfo selects a version through version,
    /// access_type and get_type. CheckNameRepetition sends both productid and productname, so a
    /// rename can be checked against the product it belongs to.
    /// </summary>
    public interface IGameLobbyApi
    {
        #region 资源查询接口

        //旧版资源查询
        [Get("/api/product/search")]
        IObservable<BaseEntry<LobbyItem>> GetLobbyListOld([Query("playerid")]int playerId, [Query("text")]string word, [Query("page")]int page, [Query("size")]int size,
           [Query("sorts")]string sorts, [Query("type")]string type);

        //资源库同接口
        [Get("/api/product/search")]
        IObservable<BaseEntry<FrontCategoryResItem>> GetLobbyList([Query("projectid")] int projectId, [Query("word")] string word, [Query("page")]int page, [Query("size")]int size,
           [Query("sorts")]string sorts, [Query("type")]string type);

        #endregion

        #region 购物车/详情界面
        //获取基础原型详情 区分个人原型详情（访问personalproductdetail）  baseproductdetail
        [Get("/api/product/detail/{productid}")]
        IObservable<LobbyDetailItem> GetResDetails([Path("productid")]string resId, [Query("playerid")] int playerId);

        //收藏
        [Post("/api/product/collect")]
        IObservable<string> CollectById([Body]CollectBody collectBody);

        //取消收藏
        [Post("/api/product/cancelcollect")]
        IObservable<string> CancelCollectById([Body]CollectBody collectBody);

        //获取评分数据
        [Get("/api/product/score/{productid}")]
        IObservable<LobbyScoreItem> GetResScoreInformation([Path("productid")]string resId);

        //打分
        [Post("/api/product/score")]
        IObservable<string> SetResScore([Body]SetScoreBody setScoreBody);

        //玩家评分
        [Get("/api/product/playerscore")]
        IObservable<LobbyPlayerScoreItem> GetPlayerScore([Query("productid")]string resId, [Query("playerid")]int playerId, [Query("version")]string version);
        #endregion

        #region 编辑界面
        //获取游戏标签
        [Get("/api/product/gametags/{productid}")]
        IObservable<LobbyTagsItem> GetGameTags([Path("productid")]string resId);

        //修改游戏标签
        [Post("/api/product/gametags")]
        IObservable<string> SetGameTags([Body]SetTagBody setTagBody);

        //获取教育标签
        [Get("/api/product/edutags/{productid}")]
        IObservable<LobbyTagsItem> GetEduTags([Path("productid")]string resId);

        //修改教育标签
        [Post("/api/product/edutags/")]
        IObservable<string> SetEduTags([Body]SetTagBody setTagBody);
        #endregion

        #region 详情界面

        //获取历史版本信息
        [Get("/api/product/introduction")]
        IObservable<List<LobbyUpdateItem>> GetHistoryList([Query("productid")]string resId, [Query("playerid")]int playerId);
        #endregion

        #region 大厅界面
        //获取用户收藏列表
        [Get("/api/product/collectlist")]
        IObservable<BaseEntry<LobbyItem>> GetCollectList([Query("playerid")]int playerId, [Query("page")]int page, [Query("size")]int size);
        //获取玩家最近播放列表
        [Get("/api/product/playrecently")]
        IObservable<BaseEntry<FrontCategoryResItem>> GetPlayerRecordList([Query("playerid")]int playerId);

        //获取推荐列表
        [Get("/api/product/recommand/{productid}")]
        IObservable<LobbyRecommandEntry> GetRecommandList([Path("productid")]string resId);

        //获取个人原型详情
        [Get("/api/product/personalproductdetail")]
        IObservable<LobbyDetailItem> GetPersonalDetail([Query("productid")]string resId, [Query("playerid")]int playerId);

        //获取模板列表
        [Get("/api/product/baseproducts")]
        IObservable<BaseEntry<FrontCategoryResItem>> GetTemplateList([Query("playerid")]int playerId, [Query("page")]int page, [Query("size")]int size, [Query("sorts")]string sorts);

        //获取个人原型列表
        [Get("/api/product/personalproductlist")]
        IObservable<BaseEntry<FrontCategoryResItem>> GetPersonalList([Query("playerid")]int playerId, [Query("page")]int page, [Query("size")]int size, [Query("sorts")]string sorts,[Query("status")]int status);

        //删除个人资源
        [Delete("/api/product/personalproduct")]
        IObservable<string> DelPersonnalProduct([Query("playerid")]int playerId, [Query("productid")]string resId);

        //下架资源
        [Post("/api/product/soldout")]
        IObservable<string> UnshelveProduct([Body]UnshelveBody unshelveBody);

        //原型重命名
        [Post("/api/product/rename")]
        IObservable<string> RenameProduct([Body]LobbyRenameBody lobbyRename);

        //回放记录
        [Post("/api/product/record")]
        IObservable<string> RecordProduct([Body]RecordBody lobbyRecord);

        //获取资源版本信息
        [Get("/api/product/playinfo/{productid}")]
        IObservable<LobbyResItem> GetProductResInfo([Path("productid")]string productId, [Query("playerid")]int playerId, [Query("version")]string version, [Query("access_type")]int accesseType, [Query("get_type")]int getType);

        //获取热门资源列表
        [Get("/api/product/heat")]
        IObservable<BaseEntry<FrontCategoryResItem>> GetHeatList([Query("count")]int playerId);

        //获取个人资源名称重复
        [Get("/api/product/name/duplicate")]
        IObservable<LobbyNameRepeatItem> CheckNameRepetition([Query("productid")] string productId, [Query("release_mode")] int releaseMode, [Query("productname")] string productName, [Query("access_type")] int accessType, [Query("playerid")] int playerId);
        #endregion
        #region 模板编辑界面
        //获取访问模板中的信息
        [Get("/api/product/baseproductdetail")]
        IObservable<LobbyDetailItem> GetTempDetails([Query("productid")]string resId, [Query("playerid")]int playerId, [Query("version")]string version);

        //修改个人原型/创建个人资源
        [Post("/api/product/personal/actions/update")]
        IObservable<LobbyProductIdItem> UpdatePersonalProduct([Body]LobbyUpdateProductBody lobbyUpdateProductBody);

        /// <summary>
        /// Creating posts to /api/product/personal, while UpdatePersonalProduct posts the same
        /// LobbyUpdateProductBody to /personal/actions/update. Both return a LobbyProductIdItem,
        /// which carries the product id the server assigned or updated.
        /// </summary>
        [Post("/api/product/personal")]
        IObservable<LobbyProductIdItem> CreatePersonalProduct([Body]LobbyUpdateProductBody lobbyUpdateProductBody);
        #endregion
    }
}
