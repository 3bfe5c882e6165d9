/*
 * Exposes account calls as UniRx observables: logout, user-info edits, session fetch and avatar
 * lookup forward their arguments to the inherited SendRequest, while avatar upload and file
 * download wrap synchronous UpLoadFileApi calls in Observable.Create. Awake publishes the
 * component as the static Instance, then runs base initialization. Each wrapped call emits one
 * value and completes, or reports an exception through OnError.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using ResClassify.Scripts.Api;
using ResClassify.Scripts.Bean.Account;
using UniRx;
using UnityEngine;
using Retrofit;
using Retrofit.Converter;
using Retrofit.Parameters;

namespace ResClassify.Scripts.Service
{
    public class AccountApiService : ResClassifyBaseService<IAccountApi>, IAccountApi
    {
        /// <summary>
        /// Reassigned by every Awake, so with several instances the last one to wake wins; null
        /// until the first Awake.
        /// </summary>
        public static AccountApiService Instance;
        private void Awake()
        {
            Instance = this;
            base.Awake();
        }

        public IObservable<string> Logout([PathAttribute("access_token")] string accessToken)
        {
            // The argument array keeps the parameter order; the as cast yields null if SendRequest
            // returns an object of another type.
            return SendRequest<string>(new object[] { accessToken }) as IObservable<string>;
        }
    
        public IObservable<UserInfoBody> ModifyUserInfo([PathAttribute("user_id")]string userId,[BodyAttribute] UserInfoBody userInfoBody)
        {
            return SendRequest<UserInfoBody>(new object[] { userId, userInfoBody }) as IObservable<UserInfoBody>;
        }
    
        public IObservable<SetAvatarSessionInfo> GetCommonSession()
        {
            return SendRequest<SetAvatarSessionInfo>(new object[]{ }) as IObservable<SetAvatarSessionInfo>;
        }
    
        public IObservable<string> GetAvatar([PathAttribute("path")]string path)
        {
            return SendRequest<string>(new object[] { path }) as IObservable<string>;
        }
        
        public IObservable<UpLoadResponseInfo> UploadAvatar(FileInfo fileInfo, string sessionId, string distFilePath, UpLoadFileApi.UploadCallback upLoadCallBack = null)
        {
            // The lambda runs on each subscription, so every subscriber repeats the upload
            // synchronously on its own thread; returning Disposable.Empty means disposing cannot
            // stop it.
            return Observable.Create<UpLoadResponseInfo>((x) =>
            {
                try
                {
                    UpLoadResponseInfo result = null;
                    // Missing input is not an error: a non-null file with an empty sessionId skips
                    // the upload and emits null, then completes.
                    if (fileInfo != null && false == string.IsNullOrEmpty(sessionId) && false == string.IsNullOrEmpty(distFilePath))
                    {
                        string resultStr = UpLoadFileApi.Instance.UploadFile(fileInfo, distFilePath, sessionId, true, upLoadCallBack, null);
                        // An empty reply also yields null rather than an error.
                        if (false == string.IsNullOrEmpty(resultStr))
                        {
                            result = convert.FromBody<UpLoadResponseInfo>(resultStr);
                        }
                    }

                    x.OnNext(result);
                    x.OnCompleted();
                }
                catch (Exception e)
                {
                    // Exceptions from the upload or from FromBody parsing end the sequence with
                    // OnError before the message is logged.
                    x.OnError(e);
                    Debug.LogError(e.Message);
                }

                return Disposable.Empty;
            });
        }
        
        public IObservable<bool> DownloadFile(string url, string filePath)
        {
            return Observable.Create<bool>((x) =>
            {
                try
                {
                    bool result = false;
                    // An empty url or filePath emits false instead of erroring; otherwise the
                    // value is whatever UpLoadFileApi reports.
                    if (false == string.IsNullOrEmpty(url) && false == string.IsNullOrEmpty(filePath))
                    {
                        result = UpLoadFileApi.Instance.DownloadFile(url, filePath);
                    }
                    x.OnNext(result);
                    x.OnCompleted();
                }
                catch (Exception e)
                {
                    x.OnError(e);
                    Debug.LogError(e.Message);
                }

                return Disposable.Empty;
            });
        }
    }
}
