/*
 * Declares the calls for a user's private store: catalog folders under /v1.0/user_store_catalogs
 * and the resources in them under /v1.0/user_store_resources. The static import brings the request
 * and response types nested in PersonalRepBean into scope without qualification. Beyond plain
 * folder and resource create, read, update and delete, the calls cover upload and download info,
 * applying a resource to a project, collecting resources, and polling a resource's conversion
 * status under /v1.0/vr_translating.
 */
using System.Collections.Generic;
using ResClassify.Scripts.Bean;
using UniRx;
using Retrofit.Methods;
using Retrofit.Parameters;
using static ResClassify.Scripts.Bean.Personal.PersonalRepBean;

namespace ResClassify.Scripts.Api
{
    /// <summary>
    /// RenamePersonalRepNode sends the same PersonalRepCreateRequest used to create a folder. The
    /// move and delete calls described as batch each address one {resource_id} path segment.
    /// GetPersonalResList takes long page and size values. GetPersonalResUploadInfo needs a
    /// format_type alongside the resource id. CollectPersonalRes names one resource in its path,
    /// while CollectRepPersonalRes sends only the request body and returns raw text.
    /// </summary>
    public interface IPersonalApi
    {
        //---------------个人仓储文件夹----------------
        //创建个人仓储文件夹
        [Post("/v1.0/user_store_catalogs")]
        IObservable<PersonalRepNodeInfo> CreatePersonalRepNode([Body] PersonalRepCreateRequest request);

        //获取全部个人仓储文件夹
        [Get("/v1.0/user_store_catalogs")]
        IObservable<List<PersonalRepNodeInfo>> GetPersonalRepNodeList();

        //重命名个人仓储文件夹
        [Put("/v1.0/user_store_catalogs/{catalog_id}/name")]
        IObservable<string> RenamePersonalRepNode([Path("catalog_id")]string nodeId,[Body]PersonalRepCreateRequest request);

        //删除个人仓储文件夹
        [Delete("/v1.0/user_store_catalogs/{catalog_id}")]
        IObservable<string> DelPersonalRepNode([Path("catalog_id")] string nodeId);



        //---------------个人仓储文件相关接口----------------
        //获取个人仓储的上传文件地址
        [Get("/v1.0/user_store_resources/upload_info")]
        IObservable<PersonalResUploadInfo> GetPersonalResUploadInfo([Query("format_type")]string formatType,[Query("resource_id")]string resId);

        //创建个人仓储资源
        [Post("/v1.0/user_store_catalogs/{catalog_id}/resources")]
        IObservable<PersonalResCreateResponse> CreatePersonalRes([Path("catalog_id")]string nodeId, [Body] PersonalResCreateRequest request);

        //进入个人仓储文件夹后获取对应资料列表
        [Get("/v1.0/user_store_catalogs/{catalog_id}/resources")]
        IObservable<BaseEntry<PersonalResListResponse>> GetPersonalResList([Path("catalog_id")]string nodeId, [Query("page")]long page, [Query("size")]long size,
            [Query("sorts")]string sort);

        //重命名个人仓储资源
        [Put("/v1.0/user_store_resources/{resource_id}/title")]
        IObservable<string> RenamePersonalRes([Path("resource_id")]string resId,[Body] PersonalResRenameRequest request);

        //修改个人仓储资源简介
        [Put("/v1.0/user_store_resources/{resource_id}/info")]
        IObservable<string> UpdatePersonalResInfo([Path("resource_id")]string resId,[Body] PersonalResUpdateInfoRequest request);

        //获取个人仓储资源下载地址
        [Get("/v1.0/user_store_resources/{resource_id}/download_info")]
        IObservable<PersonalResUrlResponse> GetPersonalResUrl([Path("resource_id")]string resId,[Query("uid")]string uid);

        //批量移动私人仓储资源
        [Put("/v1.0/user_store_resources/{resource_id}/catalog")]
        IObservable<string> MovePersonalRes([Path("resource_id")]string resId,[Body] PersonalResMoveRequest request);

        //批量删除私人仓储资源
        [Delete("/v1.0/user_store_resources/{resource_id}")]
        IObservable<string> DelPersonalRes([Path("resource_id")]string resId);


        //---------------私人仓储资源项目相关接口-----------------------
        //将私人仓储资源用于项目
        [Post("/v1.0/user_store_resources/{resource_id}/public_store_resources")]
        IObservable<PersonalResApplyResResponse> ApplyPersonalRes([Path("resource_id")]string resId, [Body]PersonalResApplyResRequest request);


        //---------------以下提供全局支持，属于非个人原型的通用接口-----------------------
        //查询资源的转换状态
        [Get("/v1.0/vr_translating/{resource_id}/status")]
        IObservable<TransUploadResult> GetAbUploadStatus([Path("resource_id")]string resId);



        //---------------个人仓储资源收藏相关接口----------------
        //个人仓储资源单个收藏
        [Post("/v1.0/user_store_resources/collect/resource/{resource_id}")]
        IObservable<PersonalResCollectResponse> CollectPersonalRes([Path("resource_id")]string resId, [Body]PersonalResCollectRequest request);

        //个人仓储资源批量个人收藏
        [Post("/v1.0/user_store_resources/collect/resources")]
        IObservable<string> CollectRepPersonalRes([Body]PersonalResCollectRequest request);
    }
}
