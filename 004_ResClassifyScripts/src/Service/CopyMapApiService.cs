/*
 * Maps copy-map and catalog REST operations onto ICopyMapApi: each method packs its arguments, in
 * parameter order, into an object array for the inherited SendRequest and casts the result to the
 * matching observable. Awake publishes the static Instance, runs base initialization, then sets
 * baseUrl from ResInfoConfig's server host and creates the converter. Parameter attributes name
 * the path segment, query key or body that each argument fills.
 */
using System;
using System.Collections.Generic;
using ResClassify.Scripts.Adapter;
using ResClassify.Scripts.Api;
using ResClassify.Scripts.Bean;
using Retrofit;
using Retrofit.Converter;
using Retrofit.Parameters;
using UniRx;

namespace ResClassify.Scripts.Service
{
    /// <summary>
    /// Derives from ApiRestAdapter and overrides GetInterfaceType and SetBaseUrl to bind it to
    /// ICopyMapApi and the server host.
    /// </summary>
    public class CopyMapApiService : ApiRestAdapter, ICopyMapApi
    {
        /// <summary>
        /// Overwritten by each Awake; stays null until one has run.
        /// </summary>
        public static CopyMapApiService Instance;

        /// <summary>
        /// Replaced with a new DefalutConvert each time SetBaseUrl runs.
        /// </summary>
        public Converter convert;

        private void Awake()
        {
            Instance = this;
            base.Awake();
            // Called after base.Awake, so baseUrl holds the server host ResInfoConfig returns at
            // this moment; a host set later, for example by ResClassifyConfig.ReadJsonData from
            // BsHost, reaches it only if SetBaseUrl runs again.
            SetBaseUrl();
        }

        protected override Type GetInterfaceType()
        {
            // Reports ICopyMapApi as this adapter's interface type.
            return typeof(ICopyMapApi);
        }

        protected override void SetBaseUrl()
        {
            baseUrl = ResInfoConfig.Instance.GetServerHost();
            convert = new DefalutConvert();
        }

        public IObservable<CopyMapCategoryItem> CreateCopyMapCatalog([BodyAttribute]CopyMapCatalogBody copyMapCatalogBody)
        {
            return SendRequest<CopyMapCategoryItem>(new object[] { copyMapCatalogBody }) as IObservable<CopyMapCategoryItem>;
        }
        
        public IObservable<string> GetCopyMapCatalogList()
        {
            // Takes no arguments and returns the response as a plain string.
            return SendRequest<string>(new object[] { }) as IObservable<string>;
        }

        public IObservable<BaseEntry<CopyMapCategoryItem>> ModifyCopyMapCatalog([PathAttribute("catalog_id")]string catalogId, [BodyAttribute]CopyMapCatalogBody copyMapCatalogBody)
        {
            // The catalog id fills the catalog_id path segment, the body carries the new catalog
            // data, and the reply is wrapped in BaseEntry.
            return SendRequest<BaseEntry<CopyMapCategoryItem>>(new object[] { catalogId, copyMapCatalogBody }) as IObservable<BaseEntry<CopyMapCategoryItem>>;
        }

        public IObservable<NewCopyMapCatalogItem> GetNewCopyMapCatalogName([PathAttribute("catalog_id")]string catalogId, [QueryAttribute("name")]string copyMapCatalogName)
        {
            // Mixes the catalog_id path value with a name query value.
            return SendRequest<NewCopyMapCatalogItem>(new object[] { catalogId, copyMapCatalogName }) as IObservable<NewCopyMapCatalogItem>;
        }

        public IObservable<BaseEntry<CopyMapCategoryItem>> DelCopyMapCatalog([PathAttribute("catalog_id")]string catalogId)
        {
            return SendRequest<BaseEntry<CopyMapCategoryItem>>(new object[] { catalogId }) as IObservable<BaseEntry<CopyMapCategoryItem>>;
        }

        public IObservable<UpLoadInfoItem> GetCopyMapUpLoadInfo([QueryAttribute("copymap_id")]string copyMapId)
        {
            // Here copymap_id travels as a query value, not as a path segment.
            return SendRequest<UpLoadInfoItem>(new object[] { copyMapId }) as IObservable<UpLoadInfoItem>;
        }
        
        public IObservable<CreateCopyMapItem> CreateCopyMapByCatalogId([PathAttribute("catalog_id")]string copyMapId, [BodyAttribute]CreateCopyMapBody createCopyMapBody)
        {
            // The id passed as copyMapId fills the catalog_id path segment; the body has the same
            // CreateCopyMapBody type that CreateCopyMap and CreateCopyMapNewVersion send.
            return SendRequest<CreateCopyMapItem>(new object[] { copyMapId, createCopyMapBody }) as IObservable<CreateCopyMapItem>;
        }
        
        public IObservable<CreateCopyMapItem> CreateCopyMap([BodyAttribute]CreateCopyMapBody createCopyMapBody)
        {
            return SendRequest<CreateCopyMapItem>(new object[] { createCopyMapBody }) as IObservable<CreateCopyMapItem>;
        }

        public IObservable<BaseEntry<CopyMapItemInfo>> GetCopyMapListByCatalog([PathAttribute("catalog_id")]string catalogId, [QueryAttribute("words")]string words, [QueryAttribute("page")]string page, [QueryAttribute("size")]string size, [QueryAttribute("sorts")]string sorts)
        {
            // All five values, page and size included, are strings, so callers format numbers
            // themselves, e.g. page "1" and size "20".
            return SendRequest<BaseEntry<CopyMapItemInfo>>(new object[] { catalogId, words, page, size, sorts }) as IObservable<BaseEntry<CopyMapItemInfo>>;
        }

        public IObservable<CopyMapItemInfo> GetCopyMapInfo([PathAttribute("catalog_id")]string copyMapId)
        {
            // Like the modify methods below, it sends the copy-map id under the catalog_id path
            // key.
            return SendRequest<CopyMapItemInfo>(new object[] { copyMapId }) as IObservable<CopyMapItemInfo>;
        }

        public IObservable<string> ModifyCopyMapName([PathAttribute("catalog_id")]string copyMapId, [BodyAttribute]CopyMapTitleBody copyMapTitleBody)
        {
            return SendRequest<string>(new object[] { copyMapId, copyMapTitleBody }) as IObservable<string>;
        }

        public IObservable<string> ModifyCopyMapDes([PathAttribute("catalog_id")]string copyMapId, [BodyAttribute]CopymapDesBody copyMapDesBody)
        {
            return SendRequest<string>(new object[] { copyMapId, copyMapDesBody }) as IObservable<string>;
        }

        public IObservable<string> ModifyCopyMapCover([PathAttribute("catalog_id")]string copyMapId, [BodyAttribute]CopyMapCoverBody copyMapCoverBody)
        {
            return SendRequest<string>(new object[] { copyMapId, copyMapCoverBody }) as IObservable<string>;
        }

        public IObservable<string> MoveCopyMapTNewCatalog([QueryAttribute("copymap_ids")]string copyMapIds, [BodyAttribute]TargetCatalogBody targetCatalogBody)
        {
            // Many ids travel as the single copymap_ids query string, with their joining left to
            // the caller; the body names the destination catalog.
            return SendRequest<string>(new object[] { copyMapIds, targetCatalogBody }) as IObservable<string>;
        }

        public IObservable<CreateCopyMapItem> CreateCopyMapNewVersion([PathAttribute("catalog_id")]string copyMapId, [BodyAttribute]CreateCopyMapBody createCopyMapBody)
        {
            return SendRequest<CreateCopyMapItem>(new object[] { copyMapId, createCopyMapBody }) as IObservable<CreateCopyMapItem>;
        }
        
        public IObservable<UrlResponseItem> GetCopyMapDownLoadUrl([PathAttribute("catalog_id")]string copyMapId, [PathAttribute("uid")] string userId)
        {
            // Two path values: the copy-map id under catalog_id and the user id under uid.
            return SendRequest<UrlResponseItem>(new object[] { copyMapId, userId }) as IObservable<UrlResponseItem>;
        }

        public IObservable<string> DelCopyMapIds([QueryAttribute("copymap_ids")]string copyMapIds)
        {
            // Uses the same copymap_ids query key as MoveCopyMapTNewCatalog but sends no body.
            return SendRequest<string>(new object[] { copyMapIds }) as IObservable<string>;
        }

        public IObservable<string> ModifyCopyMapAuthor([PathAttribute("copymap_id")]string copyMapId, [BodyAttribute]CopyMapAuthorItem author)
        {
            // Unlike the neighbouring modify calls, the id goes under the copymap_id path key.
            return SendRequest<string>(new object[] { copyMapId, author }) as IObservable<string>;
        }

        public IObservable<List<string>> GetHotSearchList([QueryAttribute("days_before")]string daysBefore, [QueryAttribute("max_return_number")]string maxReturnNum)
        {
            // Both values are strings under days_before and max_return_number; the reply is a
            // plain string list.
            return SendRequest<List<string>>(new object[] { daysBefore, maxReturnNum }) as IObservable<List<string>>;
        }

        public IObservable<List<string>> GetAssociateContent([QueryAttribute("keyword")]string keyword, [QueryAttribute("max_return_number")]string maxReturnNum)
        {
            return SendRequest<List<string>>(new object[] { keyword, maxReturnNum }) as IObservable<List<string>>;
        }

        public IObservable<CopyMapShareItem> GetCopyMapShareId([PathAttribute("resource_id")]string resourceId, [BodyAttribute]CopyMapShareBody copyMapShareBody)
        {
            // The resource id fills resource_id and the body describes the share.
            return SendRequest<CopyMapShareItem>(new object[] { resourceId, copyMapShareBody }) as IObservable<CopyMapShareItem>;
        }

        public IObservable<KeywordResponse> GetDefaultKeyWord([QueryAttribute("days_before")]string daysBefore, [QueryAttribute("min_cnt")]string minCnt)
        {
            // Shares days_before with GetHotSearchList but passes min_cnt instead of a return
            // count.
            return SendRequest<KeywordResponse>(new object[] { daysBefore, minCnt }) as IObservable<KeywordResponse>;
        }
    }
}
