/*
 * Reads the launch parameters passed to the game: an encoded JSON object taken from the process
 * command line or, in editor mode, from a file. GetEbArgs decodes it from Base64, maps it onto
 * EbArgs and, if ConfigFilePath names an existing file, loads that file into a HostConfig. It then
 * calls EbGameSdk.SetArgsFinish so the SDK can start its heartbeat. Results are cached in static
 * fields: later calls return the first successful parse, and GetHostConfig and GetOriArgs return
 * whatever that parse left.
 */
using System.Security.Cryptography;
using LitJson;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Security.Authentication;
using System.Text;

using quadalia.Util;
using quadalia.HttpClicent;
using quadalia.Log;

namespace Lannerex.Args
{

    internal class EbArgsMgr
    {
        /// <summary>
        /// Non-null only after a successful parse; from then on it short-circuits every GetEbArgs
        /// call.
        /// </summary>
        static EbArgs _ebArgs;
        static HostConfig _hostConfig;
        /// <summary>
        /// The decoded JSON text, kept even if parsing it then fails.
        /// </summary>
        static string _oriArgs;
        internal static string EncodeEbArgs(EbArgs args)
        {
            // LitJson serializes public fields, so the JSON keys match the EbArgs field names that
            // GetEbArgs maps back.
            string argsJson = LitJson.JsonMapper.ToJson(args);
            // The format is "LannerexArgs:" followed by the Base64 of the UTF-8 JSON, which
            // GetEbArgs reverses.
            return "LannerexArgs:" + Base64.Encode(argsJson);
        }

        internal static EbArgs GetEbArgs(bool isEditor = false ,string tempPath = "")
        {
            // Because of this cache, isEditor and tempPath are ignored once parsing has succeeded.
            if (_ebArgs != null)
                 {
                 return _ebArgs;
            }
            string argsJson = string.Empty;
            if (isEditor)
            {
                argsJson =  File.ReadAllText(tempPath, Encoding.UTF8);
                // Stripping the prefix leaves the Base64 text that EncodeEbArgs produced.
                argsJson = argsJson.Replace("LannerexArgs:", "");
                 
            }
            else {
                string[] arg = Environment.GetCommandLineArgs();

                for (var i = 0; i < arg.Length; i++)
                {
                    var item = arg[i];
                    // The first argument containing the marker anywhere in its text is used.
                    if (item.Contains("LannerexArgs"))
                    {
                        var part = item.Split(':');
                        // Base64 text has no ':', so a well-formed "LannerexArgs:<base64>" splits
                        // into exactly two parts; any other shape leaves argsJson empty.
                        if(part.Length != 2) break;
                        argsJson = part[1];
                        break;
                    }
                }
            }


           // If no argument was found, the empty text decodes to an empty string and the parse
           // below throws, so null is returned. Invalid Base64 throws here, outside the try, to
           // the caller.
           var decodedArgs = Base64.Decode(argsJson);
           _oriArgs = decodedArgs;
            try
            {
                JObject args = JObject.Parse(decodedArgs);
                _ebArgs = args.ToObject<EbArgs>();
                if (_ebArgs != null) {
                     var path = _ebArgs.ConfigFilePath;   
                     // A missing path or file leaves _hostConfig null, which makes SetArgsFinish
                     // return early, so no heartbeat starts.
                     if (!string.IsNullOrEmpty(path) && File.Exists(path)) {

                        JsonData configData =  JsonData.ReadFromFile(path);
                        _hostConfig = new HostConfig();
                        _hostConfig.NdrHost = GetConfigValue(configData , "NdrHost" );
                        _hostConfig.CsHost = GetConfigValue(configData , "CsHost" );
                        _hostConfig.UcHost = GetConfigValue(configData , "UcHost" );
                        _hostConfig.BsHost = GetConfigValue(configData , "BsHost" );
                        _hostConfig.BsArea = GetConfigValue(configData , "BsArea" );
                        _hostConfig.BsLanguage = GetConfigValue(configData , "BsLanguage" );
                        _hostConfig.MmoServer = GetConfigValue(configData , "MmoServer" );
                        _hostConfig.MmoPort = GetConfigValue(configData , "MmoPort" );
                        _hostConfig.LobbyArea = GetConfigValue(configData , "LobbyArea" );
                        _hostConfig.LobbyLanguage = GetConfigValue(configData , "LobbyLanguage" );
                     }
                }
                // This call must follow the assignment of _ebArgs: SetArgsFinish calls GetEbArgs
                // again and gets the cached object instead of reparsing. Because the call is
                // inside the try, an exception from it returns null here even though _ebArgs is
                // already cached.
                quadalia.Main.EbGameSdk.Instance.SetArgsFinish();
            }
            catch (Exception e)
            {
                LogMgr.Instance.DebugError("GetEbArgs error , e : " + e);
                return null;   
            }
            return _ebArgs;
        }

        internal static string GetOriArgs()
        {
            return _oriArgs;
        }


          internal static HostConfig GetHostConfig()
        {
            return _hostConfig;
        }

        /// <summary>
        /// A missing key gives an empty string instead of a failed index lookup.
        /// </summary>
        static string GetConfigValue(JsonData jd ,string key) {

            if (jd.ContainsKey(key))
            {
                return jd[key].AsString;
            }else{
                    return "";
            }
        }
    }

    /// <summary>
    /// Filled by name from the decoded JSON. SetArgsFinish parses EbUserId as an unsigned player id
    /// and uses GameId as the product id.
    /// </summary>
    public class EbArgs
    {
        public string EbUserId; // 玩家Id
        public string UserName; // 玩家昵称
        public string AccountId;
        public string AccessToken;
        public string MacKey;
        public double TimeStamp;
        public string GameId; // 游戏Id
        public string Name; // 游戏名称
        public string Version; // 游戏版本
        public string LogoResId;
        public string PackageGuid; // 游戏包guid
        public string PackagePath;
        public string ConfigFilePath;
        public int Access; // 权限
    }
}
