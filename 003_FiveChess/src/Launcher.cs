/*
 * Boots the game: Awake finds the progress dialog and hooks a global handler for unhandled
 * exceptions, then Start initializes the launcher SDK and resource factory, stores the launcher
 * arguments in a shared bundle, sets up authorization and resolves the package path. When the SDK
 * yields no arguments, the path comes from a JSON command-line argument instead. Start then loads
 * the resource and game data configuration and fires finishLaunchEvent, and Update ticks the SDK
 * each frame once the server config was handled. LoadConfigFile fetches a config asset by GUID,
 * renames it to .zip, extracts it into the package folder and reloads the same configuration.
 */
using Lannerex.Args;
using quadalia;
using quadalia.HttpClicent;
using quadalia.Log;
using Eb.GameCore;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json.Linq;
using ObsaVia.FiveChess;
using System;
using System.IO;
using System.Net;
using UnityEngine;
using VLAuthorization;
using VLResFactory;
using NDPluginsKit.Context;
using quadalia.Main;

public class Launcher : MonoBehaviour
{

    /// <summary>  
    /// 完成启动控制杆; 
    /// 如果在此之前,启动器未初始化,则等启动器初始化完毕后,通过此方法通知工程启动器参数已加载 
    /// </summary>  
    public Action finishLaunchEvent;
    private bool _isGameSdk;

    DlgProgress _dlgProgress;
    /// <summary>
    /// 启动器工程启动时的初始化操作
    /// </summary>
    public void Awake()
    {
        // Found by global object name, and GameObject.Find skips inactive objects, so the dialog
        // must exist and be active when this component wakes.
        _dlgProgress = GetComponent<DlgProgress>("FiveChessProgress");
        AppDomain.CurrentDomain.UnhandledException += EbException.CurrentDomain_UnhandledException;
    }


    private T GetComponent<T>(string objectName)
    {
        GameObject found = GameObject.Find(objectName);
        if (found == null)
        {
            return default(T);
        }
        else
        {
            return found.GetComponent<T>();
        }
    }

    /// <summary>
    /// 启动器main即将结束前的流程 
    /// </summary>  
    public void Start()
    {
        LogMgr.Instance.SetLogAction(Debug.Log, null);

        EbArgs args = null;
        string configPath = Application.streamingAssetsPath + @"/EbArgs/Launcher.temp";

        /// 1). 启动器sdk必须在游戏工程的第一步初始化
        /// Editor=> Launcher.temp中含有启动器参数
        try
        {
            EbGameSdk.Instance.Init(Application.isEditor, configPath);
            ResFactory.Instance.Init(Application.persistentDataPath, false, "ResManagerCache", 0);

            args = EbGameSdk.Instance.GetEbArgs();
            // This method puts the bundle into ApplicationContext only in the ServerConfig branch
            // below with non-null args; on other paths the values stored here stay local to Start.
            var bundle = new NDPluginsKit.Context.Bundle();
            if (args != null)
            {
                ///将启动器参数保存起来
                ///便于之后的使用
                bundle.PutValue("Lannerex.PlayerId", args.EbUserId);
                bundle.PutValue("Lannerex.PlayerName", string.IsNullOrEmpty(args.UserName) ? "" : args.UserName);
                bundle.PutValue("Lannerex.UserId", args.AccountId);
                bundle.PutValue("Lannerex.AccessToken", args.AccessToken);
                bundle.PutValue("Lannerex.MacKey", args.MacKey);
                bundle.PutValue("Lannerex.TimeStamp", args.TimeStamp);
                bundle.PutValue("Lannerex.MapId", args.GameId);
                bundle.PutValue("Lannerex.PackageGuid", args.PackageGuid);
                // An empty package path falls back to the process working directory.
                if (string.IsNullOrEmpty(args.PackagePath))
                {
                    bundle.PutValue("Lannerex.PackagePath", Environment.CurrentDirectory);
                }
                else
                {
                    bundle.PutValue("Lannerex.PackagePath", args.PackagePath);
                }


            }

            // Failures here are only logged; the outer catch covers SDK and ResFactory init
            // errors, and in every case Start goes on to resolve args below.
            try
            {
                string serverConfigPath = Application.streamingAssetsPath + @"/Config/ServerConfig.json";
                if (File.Exists(serverConfigPath))
                {
                    string json = File.ReadAllText(serverConfigPath);
                    JObject jb = JObject.Parse(json);

                    if (args != null)
                    {
                        EbConfigTool.userName = args.UserName;
                        HostConfig hostconfig = EbGameSdk.Instance.GetHostConfig();
                        if (hostconfig != null)
                        {
                            Debug.Log("GetHostConfig：" + JsonUtility.ToJson(hostconfig));
                            // The account id appears twice, e.g. host H and id 42 give
                            // H/v0.1/static/cscommon/avatar/42/42.jpg.
                            EbConfigTool.userLogo = string.Format("{0}/v0.1/static/cscommon/avatar/{1}/{1}.jpg", hostconfig.CsHost, args.AccountId);
                            Debug.Log(EbConfigTool.userName + EbConfigTool.userLogo);
                        }
                        
                        // Moves the current time back by TimeStamp milliseconds, e.g. 5000 gives a
                        // time five seconds earlier; that time and now are both passed to
                        // authorization.
                        DateTime time = DateTime.Now.AddMilliseconds(-args.TimeStamp);

                        ApplicationContext.Instance.SetBundle(bundle);
                        VLAuthorization.Authorization.Instance.Init(args.AccessToken, args.MacKey, time, DateTime.Now);
                    }
                    Debug.Log("==========> beatSeconds: 60");
                    // Enables the per-frame SDK Update; it stays false if ServerConfig.json is
                    // missing or any earlier step in this block throws.
                    _isGameSdk = true;
                    

                }
                else
                {
                    Debug.LogError("Not Found ServerConfig !!!");
                }
            }
            catch (Exception e)
            {
                Debug.LogError("LauncherCmdParam Error : " + e);
            }
        } catch (Exception e)
        {
            Debug.LogError(e);
        }
        

        /// 2). 启动器启动游戏工程时,会通过命令行传入游戏数据包的目录地址
        ///     可在Launcher.temp文本文件中编辑此命令行启动路径(没有定制过也通过编辑该文本来指定)
        /// 
        /// 获取游戏包的格式:
        /// 基本路径设定(BasePath) + 资源包目录(/package)
        if (args != null)
        {
            EbConfigTool.AppArgs = args;
        }
        else
        {
            args = new EbArgs();
            string[] s = Environment.GetCommandLineArgs();

            //App.exe xxx/Test            
            if (s.Length >= 2)
            {
                // The first argument after the executable must be JSON such as
                // {"BasePath":"D:/Game"}, giving PackagePath D:/Game/package; a parse error or a
                // missing BasePath is logged and leaves PackagePath unset.
                string str = s[1];
                Debug.Log("str=" + str);
                if (str != null)
                {
                    try
                    {
                        JObject jo = JObject.Parse(str);
                        string basePath = jo["BasePath"].ToString();
                        Debug.Log("basePath=" + basePath);
                        
                            args.PackagePath = string.Format("{0}{1}", basePath, "/package");
                        
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e);
                    }

                }
            }

            EbConfigTool.AppArgs = args;
        }
        // Both branches above set EbConfigTool.AppArgs before this point, so it is in place when
        // the configuration is loaded.
        EbConfigTool.InitResConfig();
        _dlgProgress.LoadGameDataConfig();

        // Handlers must be attached before Start runs; this class never raises the event again.
        if (finishLaunchEvent != null)
        {
            finishLaunchEvent();
        }


        // Only reads PackageGuid, which may be null and then prints empty.
        Debug.Log("20191223配置文件guid：" + EbConfigTool.AppArgs.PackageGuid);

    }

    /// <summary>
    /// 加载配置文件
    /// </summary>
    void LoadConfigFile()
    {
        string guid = GetBundleValue("Lannerex.PackageGuid");
        string localPath = null;
        ResFactory.Instance.GetAssetFile(guid, info =>
        {
            if (info != null && !string.IsNullOrEmpty(info.LocalPath))
            {
                localPath = info.LocalPath;
                Debug.Log("加载游戏配置文件：" + guid + "-----" + localPath);
                // Swaps the last extension for .zip, e.g. C:\cache\abc.dat becomes
                // C:\cache\abc.zip.
                string newPath = localPath.Substring(0, localPath.LastIndexOf('.')) + ".zip";
                RenameFile(localPath, newPath);
                if (File.Exists(newPath))
                {
                    ExtractZipFile(newPath, AppConst.AppArgs.PackagePath);

                }
            }
        }, null, false, "SOURCE_FILE");
    }

    /// <summary>
    /// Returns quietly when the source file is missing or the target path is empty.
    /// </summary>
    void RenameFile(string srcFilePath, string destFilePath)
    {
        if (string.IsNullOrEmpty(srcFilePath) || !File.Exists(srcFilePath))
        {
            return;
        }
        if (string.IsNullOrEmpty(destFilePath))
        {
            return;
        }
        if (File.Exists(destFilePath))
        {
            //如果已存在需要重命名的路径后缀为zip的文件，则先删除已存在的文件
            File.Delete(destFilePath);
        }
        // The two-argument File.Move throws if the target exists, which is why an existing file is
        // deleted first.
        File.Move(srcFilePath, destFilePath);
    }
    /// <summary>
    /// 解压文件
    /// </summary>
    /// <param name="zipPath"></param>
    /// <param name="destDirPath"></param>
    public void ExtractZipFile(string zipPath, string destDirPath)
    {
        if (!File.Exists(zipPath))
        {
            return;
        }
        FastZip fz = new FastZip();
        try
        {
            // Extraction errors are only logged; the configuration reload below runs either way,
            // on whatever files were written.
            fz.ExtractZip(zipPath, destDirPath, null);
        }
        catch (Exception e)
        {
            Debug.LogError("ExtractZip fail, zipFile=" + zipPath + "," + e.Message);
        }

        EbConfigTool.InitResConfig();
        _dlgProgress.LoadGameDataConfig();

    }

    /// <summary>
    /// Same lookup as in AppConst: an empty string when no bundle is set or the key is absent.
    /// </summary>
    private static string GetBundleValue(string key)
    {
        var context = ApplicationContext.Instance;
        var bundle = context.GetBundle();

        if (bundle == null || bundle.GetValue(key) == null)
            return "";

        return bundle.GetValue(key).ToString();
    }
    public void Update()
    {
        if(_isGameSdk)
        EbGameSdk.Instance.Update();
    }
}
