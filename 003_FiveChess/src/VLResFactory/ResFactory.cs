using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using BestHTTP;
using UnityEngine;

namespace VLResFactory
{
    public enum LoaderResType
    {
        TEXTURE,
        GameObject,
        AnimationClip,
        FeedbackImageEffect
    }

    /// <summary>
    /// A fetched file: LocalPath where it lies, or Error why there is none.
    /// </summary>
    public class DownloadData
    {
        public string LocalPath;
        public string Error;
    }

    public class ResLoaderData
    {
        readonly UnityEngine.Object _res;

        public ResLoaderData(UnityEngine.Object res)
        {
            _res = res;
        }

        /// <summary>
        /// The loaded resource, null when loading failed.
        /// </summary>
        public UnityEngine.Object Get()
        {
            return _res;
        }
    }

    /// <summary>
    /// Serves resource files from a cache folder: assets by guid, downloads by url, and loaded
    /// textures or bundle objects by path. Every callback comes on a later frame, from Update, as a
    /// download's would, never inside the call.
    /// </summary>
    public class ResFactory : MonoBehaviour
    {
        static ResFactory _instance;

        public static ResFactory Instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject go = new GameObject("ResFactory");
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<ResFactory>();
                }
                return _instance;
            }
        }

        readonly ConcurrentQueue<Action> _finished = new ConcurrentQueue<Action>();
        bool _logEnabled;
        int _timeoutSeconds;

        public string CachePath { get; private set; }

        /// <summary>
        /// The cache folder is cacheFolder under rootPath. logEnabled logs every request;
        /// timeoutSeconds limits a download (0: no limit).
        /// </summary>
        public void Init(string rootPath, bool logEnabled, string cacheFolder, int timeoutSeconds)
        {
            CachePath = Path.Combine(rootPath, cacheFolder);
            Directory.CreateDirectory(CachePath);
            _logEnabled = logEnabled;
            _timeoutSeconds = timeoutSeconds;
        }

        void Update()
        {
            for (int count = _finished.Count; count > 0 && _finished.TryDequeue(out Action done); count--)
            {
                done();
            }
        }

        void Later(Action done)
        {
            _finished.Enqueue(done);
        }

        void Log(string request)
        {
            if (_logEnabled)
            {
                Debug.Log("ResFactory " + request);
            }
        }

        /// <summary>
        /// The asset cached for guid: the first file in the guid's folder of the cache. Assets come
        /// only from the cache here, so neither forceRefresh nor resType changes the answer.
        /// </summary>
        public void GetAssetFile(string guid, Action<DownloadData> callback, Action<float> progress, bool forceRefresh, string resType)
        {
            Log("asset " + guid);
            string folder = Path.Combine(CachePath, guid ?? "");
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault() : null;
            DownloadData data = file != null ? new DownloadData { LocalPath = file } : new DownloadData { Error = "no cached asset for " + guid };
            Later(() =>
            {
                progress?.Invoke(1f);
                callback?.Invoke(data);
            });
        }

        /// <summary>
        /// Downloads url into the cache, or gives the earlier download unless forceRefresh.
        /// </summary>
        public void GetFileByUrl(string url, Action<DownloadData> callback, Action<float> progress, bool forceRefresh)
        {
            Log("url " + url);
            Uri uri = new Uri(url);
            string name = Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(url))) + Path.GetExtension(uri.AbsolutePath);
            string file = Path.Combine(CachePath, "url", name);
            if (!forceRefresh && File.Exists(file))
            {
                Later(() => callback?.Invoke(new DownloadData { LocalPath = file }));
                return;
            }
            HTTPRequest request = new HTTPRequest(uri, (req, resp) =>
            {
                DownloadData data = new DownloadData();
                if (resp != null && resp.IsSuccess)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    File.WriteAllBytes(file, resp.Data);
                    data.LocalPath = file;
                }
                else
                {
                    data.Error = resp == null ? req.Exception?.Message ?? "download failed" : resp.StatusCode + " " + resp.Message;
                }
                Later(() => callback?.Invoke(data));
            });
            if (_timeoutSeconds > 0)
            {
                request.Timeout = TimeSpan.FromSeconds(_timeoutSeconds);
            }
            request.OnProgress = (req, done, total) => progress?.Invoke(total > 0 ? (float)done / total : 0);
            request.Send();
        }

        /// <summary>
        /// Loads the file at path: a TEXTURE as a Texture2D sized from the image, the other types as
        /// the first object of that kind in the asset bundle at path. Nothing is kept between
        /// loads, so every call reads the file, whatever forceRefresh says.
        /// </summary>
        public void LoadResByPath(LoaderResType type, string path, Action<ResLoaderData> callback, Action<float> progress, bool forceRefresh = false)
        {
            Log("load " + type + " " + path);
            UnityEngine.Object res = null;
            if (type == LoaderResType.TEXTURE)
            {
                Texture2D texture = new Texture2D(2, 2);
                if (File.Exists(path) && texture.LoadImage(File.ReadAllBytes(path)))
                {
                    res = texture;
                }
            }
            else
            {
                Type wanted = type == LoaderResType.AnimationClip ? typeof(AnimationClip) : typeof(GameObject);
                res = AssetBundle.LoadFromFile(path)?.LoadAllAssets().FirstOrDefault(wanted.IsInstanceOfType);
            }
            Later(() =>
            {
                progress?.Invoke(1f);
                callback?.Invoke(new ResLoaderData(res));
            });
        }
    }
}
