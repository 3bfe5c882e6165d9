/*
 * Exposes lobby operations (resource lists, details, ratings, tags, favourites, personal products
 * and templates) as UniRx observables by forwarding each call's arguments to the inherited
 * SendRequest. Awake publishes the static Instance, runs base initialization, then points baseUrl
 * at ResInfoConfig's lobby host, which ResClassifyConfig.ReadJsonData sets from the LobbyHost key.
 * Each object array repeats the method's parameters in order and boxes any int values, and the
 * result is cast back with as to the declared observable type.
 */
using ResClassify.Scripts.Api;
using ResClassify.Scripts.Bean;
using ResClassify.Scripts.Bean.Lobby;
using Retrofit.Converter;
using Retrofit.Parameters;
using System;
using System.Collections.Generic;
using UniRx;

namespace ResClassify.Scripts.Service
{
    public class GameLobbyApiService : ResClassifyBaseService<IGameLobbyApi>, IGameLobbyApi
    {
        /// <summary>
        /// Reassigned in every Awake; null before the first one.
        /// </summary>
        public static GameLobbyApiService Instance;

        /// <summary>
        /// Replaced with a new DefalutConvert on each SetBaseUrl call.
        /// </summary>
        private Converter convert;

        private void Awake()
        {
            Instance = this;
            base.Awake();
            // Runs after base.Awake; baseUrl keeps the lobby host read at this point unless
            // SetBaseUrl runs again.
            SetBaseUrl();
        }

        protected override void SetBaseUrl()
        {
            // Uses the lobby host, whereas CopyMapApiService reads the server host.
            baseUrl = ResInfoConfig.Instance.GetLobbyHost();
            convert = new DefalutConvert();
        }
        
        // GET列表订阅，废弃
        public IObservable<BaseEntry<LobbyItem>> GetLobbyListOld([QueryAttribute("playerid")]int playerId, [QueryAttribute("text")]string word, [QueryAttribute("page")]int page, [QueryAttribute("size")]int size, [QueryAttribute("sorts")]string sorts, [QueryAttribute("type")]string type)
        {
            // Six values in this order: playerid, text, page, size, sorts, type; GetLobbyList
            // below sends a projectid instead and yields FrontCategoryResItem entries.
            return SendRequest<BaseEntry<LobbyItem>>(new object[] { playerId, word, page, size, sorts, type }) as IObservable<BaseEntry<LobbyItem>>;
        }

        // 订阅（收藏）
        public IObservable<string> CollectById([BodyAttribute]CollectBody collectBody)
        {
            // The argument list matches CancelCollectById exactly, so only the member called tells
            // subscribing apart from cancelling.
            return SendRequest<string>(new object[] { collectBody }) as IObservable<string>;
        }

        // 取消订阅
        public IObservable<string> CancelCollectById([BodyAttribute]CollectBody collectBody)
        {
            return SendRequest<string>(new object[] { collectBody }) as IObservable<string>;
        }

        // 资源详情基本数据
        public IObservable<LobbyDetailItem> GetResDetails([PathAttribute("productid")]string resId, int playerId)
        {
            // resId fills the productid path segment; playerId is sent second and carries no
            // attribute in this signature.
            return SendRequest<LobbyDetailItem>(new object[] { resId, playerId }) as IObservable<LobbyDetailItem>;
        }

        // 获取资源评分信息
        public IObservable<LobbyScoreItem> GetResScoreInformation([PathAttribute("productid")]string resId)
        {
            // Needs only the productid path value.
            return SendRequest<LobbyScoreItem>(new object[] { resId }) as IObservable<LobbyScoreItem>;
        }

        // 评分
        public IObservable<string> SetResScore([BodyAttribute]SetScoreBody setScoreBody)
        {
            return SendRequest<string>(new object[] { setScoreBody }) as IObservable<string>;
        }

        // 查看资源关联的游戏标签
        public IObservable<LobbyTagsItem> GetGameTags([PathAttribute("productid")]string resId)
        {
            // Same shape as GetEduTags: one productid path value and a LobbyTagsItem reply.
            return SendRequest<LobbyTagsItem>(new object[] { resId }) as IObservable<LobbyTagsItem>;
        }

        // 关联游戏标签
        public IObservable<string> SetGameTags([BodyAttribute]SetTagBody setTagBody)
        {
            // Shares the SetTagBody type with SetEduTags.
            return SendRequest<string>(new object[] { setTagBody }) as IObservable<string>;
        }

        // 查看资源关联的教学工具标签
        public IObservable<LobbyTagsItem> GetEduTags([PathAttribute("productid")]string resId)
        {
            return SendRequest<LobbyTagsItem>(new object[] { resId }) as IObservable<LobbyTagsItem>;
        }

        // 关联教学工具标签
        public IObservable<string> SetEduTags([BodyAttribute]SetTagBody setTagBody)
        {
            return SendRequest<string>(new object[] { setTagBody }) as IObservable<string>;
        }

        // 查看资源相关的更新历史
        public IObservable<List<LobbyUpdateItem>> GetHistoryList([QueryAttribute("productid")]string resId, int playerId)
        {
            // Here productid is a query value rather than a path segment, and the reply is a bare
            // list instead of a BaseEntry page.
            return SendRequest<List<LobbyUpdateItem>>(new object[] { resId, playerId }) as IObservable<List<LobbyUpdateItem>>;
        }

        // 个人中心-收藏 列表
        public IObservable<BaseEntry<LobbyItem>> GetCollectList([QueryAttribute("playerid")]int playerId, [QueryAttribute("page")]int page, [QueryAttribute("size")]int size)
        {
            // Paged by the int page and size values, which are boxed into the argument array.
            return SendRequest<BaseEntry<LobbyItem>>(new object[] { playerId, page, size }) as IObservable<BaseEntry<LobbyItem>>;
        }

        // 我的评分
        public IObservable<LobbyPlayerScoreItem> GetPlayerScore([PathAttribute("productid")]string resId, [PathAttribute("playerid")]int playerId, [PathAttribute("version")]string version)
        {
            // All three values are path segments: productid, playerid and version.
            return SendRequest<LobbyPlayerScoreItem>(new object[] { resId, playerId, version }) as IObservable<LobbyPlayerScoreItem>;
        }

        // 大厅（详情）类目名接口
        public IObservable<BaseEntry<FrontCategoryResItem>> GetPlayerRecordList([QueryAttribute("playerid")]int playerId)
        {
            // Takes only the playerid query value, yet returns a BaseEntry of FrontCategoryResItem
            // like the list calls.
            return SendRequest<BaseEntry<FrontCategoryResItem>>( new object[] { playerId }) as IObservable<BaseEntry<FrontCategoryResItem>>;
        }

        // GET列表订阅
        public IObservable<BaseEntry<FrontCategoryResItem>> GetLobbyList([QueryAttribute("projectid")]int projectId, [QueryAttribute("word")]string word, [QueryAttribute("page")]int page, [QueryAttribute("size")]int size, [QueryAttribute("sorts")]string sorts, [QueryAttribute("type")]string type)
        {
            return SendRequest<BaseEntry<FrontCategoryResItem>>(new object[] { projectId, word, page, size, sorts, type }) as IObservable<BaseEntry<FrontCategoryResItem>>;
        }

        // 详情——拉取资源推荐列表
        public IObservable<LobbyRecommandEntry> GetRecommandList([PathAttribute("productid")]string resId)
        {
            return SendRequest<LobbyRecommandEntry>(new object[] { resId }) as IObservable<LobbyRecommandEntry>;
        }

        // 个人--详情 GET列表订阅
        public IObservable<LobbyDetailItem> GetPersonalDetail([QueryAttribute("productid")]string resId, [QueryAttribute("playerid")]int playerId)
        {
            // Sends productid and playerid as query values, unlike GetResDetails, which puts
            // productid in the path.
            return SendRequest<LobbyDetailItem>(new object[] { resId, playerId }) as IObservable<LobbyDetailItem>;
        }

        // 个人--资源列表 GET列表订阅
        public IObservable<BaseEntry<FrontCategoryResItem>> GetPersonalList([QueryAttribute("playerid")]int playerId, [QueryAttribute("page")]int page, [QueryAttribute("size")]int size, [QueryAttribute("sorts")]string sorts, int status)
        {
            // status is the fifth value and has no attribute in this signature.
            return SendRequest<BaseEntry<FrontCategoryResItem>>(new object[] { playerId, page, size, sorts, status }) as IObservable<BaseEntry<FrontCategoryResItem>>;
        }
        
        public IObservable<string> DelPersonnalProduct([QueryAttribute("playerid")]int playerId, [QueryAttribute("productid")]string resId)
        {
            // Order is playerId then resId, the reverse of GetPersonalDetail.
            return SendRequest<string>(new object[] { playerId, resId }) as IObservable<string>;
        }

        // 上架、下架资源
        public IObservable<string> UnshelveProduct(UnshelveBody body)
        {
            // The body is passed without a BodyAttribute in this signature.
            return SendRequest<string>(new object[] { body }) as IObservable<string>;
        }

        // 重命名
        public IObservable<string> RenameProduct([BodyAttribute]LobbyRenameBody lobbyRename)
        {
            return SendRequest<string>(new object[] { lobbyRename }) as IObservable<string>;
        }

        // 模板库 GET列表订阅
        public IObservable<BaseEntry<FrontCategoryResItem>> GetTemplateList([QueryAttribute("playerid")]int playerId, [QueryAttribute("page")]int page, [QueryAttribute("size")]int size, [QueryAttribute("sorts")]string sorts)
        {
            // Same paging values as GetPersonalList, without status.
            return SendRequest<BaseEntry<FrontCategoryResItem>>(new object[] { playerId, page, size, sorts }) as IObservable<BaseEntry<FrontCategoryResItem>>;
        }

        // 记录资源成果
        public IObservable<string> RecordProduct([BodyAttribute]RecordBody lobbyRecord)
        {
            return SendRequest<string>(new object[] { lobbyRecord }) as IObservable<string>;
        }

        // 查询资源资源接口
        public IObservable<LobbyResItem> GetProductResInfo([PathAttribute("productid")]string productId, [QueryAttribute("playerid")]int playerId, [QueryAttribute("version")]string version, int access_type, int getType)
        {
            // Five values: the productid path, the playerid and version queries, then access_type
            // and getType without attributes.
            return SendRequest<LobbyResItem>(new object[] { productId, playerId, version, access_type, getType }) as IObservable<LobbyResItem>;
        }
        
        public IObservable<BaseEntry<FrontCategoryResItem>> GetHeatList([QueryAttribute("count")] int playerId)
        {
            // The value named playerId is sent under the count query key.
            return SendRequest<BaseEntry<FrontCategoryResItem>>(new object[] { playerId }) as IObservable<BaseEntry<FrontCategoryResItem>>;
        }

        public IObservable<LobbyNameRepeatItem> CheckNameRepetition([QueryAttribute("productid")]string productId, [QueryAttribute("release_mode")] int releaseMode,[QueryAttribute("productname")] string productName, int accessType, int playerId)
        {
            // productid, release_mode and productname are query values; accessType and playerId
            // follow without attributes.
            return SendRequest<LobbyNameRepeatItem>(new object[] { productId, releaseMode, productName, accessType, playerId }) as IObservable<LobbyNameRepeatItem>;
        }

        public IObservable<LobbyDetailItem> GetTempDetails([QueryAttribute("productid")]string resId, [QueryAttribute("playerid")]int playerId, [QueryAttribute("version")]string version)
        {
            // Same three values as GetPlayerScore, but sent as query values instead of path
            // segments.
            return SendRequest<LobbyDetailItem>(new object[] { resId, playerId, version }) as IObservable<LobbyDetailItem>;
        }

        public IObservable<LobbyProductIdItem> UpdatePersonalProduct([BodyAttribute]LobbyUpdateProductBody lobbyUpdateProductBody)
        {
            // Takes the same body type as CreatePersonalProduct and returns the same
            // LobbyProductIdItem.
            return SendRequest<LobbyProductIdItem>(new object[] { lobbyUpdateProductBody }) as IObservable<LobbyProductIdItem>;
        }

        public IObservable<LobbyProductIdItem> CreatePersonalProduct([BodyAttribute]LobbyUpdateProductBody lobbyUpdateProductBody)
        {
            return SendRequest<LobbyProductIdItem>(new object[] { lobbyUpdateProductBody }) as IObservable<LobbyProductIdItem>;
        }
    }
}
