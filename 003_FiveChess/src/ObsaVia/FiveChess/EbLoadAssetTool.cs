/*
 * Looks up entries in the JSON config sections exposed by EbConfigTool and turns them into usable
 * values: strings, text style models, sprites loaded by LoadTool, and prefabs and animation clips
 * loaded asynchronously through ResFactory. Most lookups scan a JArray for the first entry whose
 * name field equals the key, then read that entry's url or text field. The asynchronous loaders
 * hand their result to a callback, and pass null when the path is empty or loading yields nothing
 * of the expected type. Feedback animation frames are read from a folder named after a zip path
 * minus its extension, which is the same folder ExtractZipFile unpacks into. EbTxtModel copies
 * font settings from a text entry and applies them to a UI Text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json.Linq;
using ObsaVia.FiveChess.Logic;
using UnityEngine;
using VLResFactory;

namespace ObsaVia.FiveChess
{
    /// <summary>
    /// Static helpers with no state of their own; every call fetches its section from EbConfigTool
    /// again, so nothing is cached in this class.
    /// </summary>
    public class EbLoadAssetTool
    {
        /// <summary>
        /// Field that holds a text entry's content, either a single value or an array of
        /// alternatives (see GetText and GetTextArray).
        /// </summary>
        private const string TextKey = "Text";

        /// <summary>
        /// Field that holds a resource path inside logo, sound, brow, image, audio, chess and
        /// effect entries.
        /// </summary>
        private const string UrlKey = "url";
        /// <summary>
        /// Key field that is matched against keyName in text, image, audio and effect entries; AI
        /// feedback entries are matched on a lowercase "name" field instead.
        /// </summary>
        private const string NameKey = "Name";

        /// <summary>
        /// 获取配置AI名字
        /// </summary>
        /// <returns></returns>
        public static string GetAiNameText()
        {
            // Returns null when the AI config is missing or has no "basic" object.
            var basicData = EbConfigTool.GetAiDataConfig();
            if (basicData != null && basicData["basic"] is JObject basic)
            {
                return basic["name"].ToString();
            }

            return null;
        }

        /// <summary>
        /// 获取配置AILogo
        /// </summary>
        /// <returns></returns>
        public static Sprite GetAiLogoSprite()
        {
            var basicData = EbConfigTool.GetAiDataConfig();
            if (basicData != null && basicData["basic"] is JObject basic)
            {
                //Logo
                var logo = basic["logo"] as JObject;
                // The logo path comes from logo.url; an empty url yields null rather than a load
                // attempt.
                if (logo != null)
                {
                    var logoPath = logo[UrlKey].ToString();
                    if (!string.IsNullOrEmpty(logoPath))
                    {
                        return LoadTool.LoadSprite(logoPath);
                    }
                }
            }
            return null;
        }
        //获取超时等待时间和反馈时间间隔

        /// <summary>
        /// 获取配置AI超时数据 
        /// </summary>
        /// <param name="shortWaitTime"></param>
        /// <param name="longWaitTime"></param>
        /// <param name="tiredWaitTime"></param>
        /// <param name="intervalTime"></param>
        public static void GetAiFeedbackWaitTime(out int shortWaitTime, out int longWaitTime, out int tiredWaitTime,
            out int intervalTime, out int uncertainTime)
        {
            // Defaults used when the feedback config is missing or has no entry for a type: short
            // 10, long 20, tired 30, interval 10, uncertain 20.
            shortWaitTime = 10;
            intervalTime = 10;
            tiredWaitTime = 30;
            longWaitTime = 20;
            uncertainTime = 20;
            var aiFeedbackData = EbConfigTool.GetAiFeedbackConfig();
            if (aiFeedbackData != null)
            {
                // Every entry is checked and the loop never breaks, so when two entries share a
                // type, the later entry's values win.
                foreach (var jToken in aiFeedbackData)
                {
                    var feedbackData = jToken as JObject;
                    if (feedbackData != null)
                    {
                        var type = feedbackData["name"].ToString();
                        // Entry names are compared case-sensitively with AiToastType member names,
                        // so an entry named "Tired" matches AiToastType.Tired.ToString().
                        if (type.Equals(AiToastType.ShortTime.ToString()))
                        {
                            shortWaitTime = feedbackData["waitTime"].Value<int>();
                        }
                        else if (type.Equals(AiToastType.LongTime.ToString()))
                        {
                            longWaitTime = feedbackData["waitTime"].Value<int>();
                        }
                        else if (type.Equals(AiToastType.Tired.ToString()))
                        {
                            // Only the Tired entry supplies intervalTime, which is read alongside
                            // its waitTime.
                            tiredWaitTime = feedbackData["waitTime"].Value<int>();
                            intervalTime = feedbackData["intervalTime"].Value<int>();
                        }
                        else if (type.Equals(AiToastType.Uncertain.ToString()))
                        {
                            // For Uncertain the value is filled from the "rounds" field rather
                            // than "waitTime".
                            uncertainTime = feedbackData["rounds"].Value<int>();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获取配置AI反馈数据 
        /// </summary>
        /// <param name="keyName"></param>
        /// <param name="feedbackText"></param>
        /// <param name="aiFeedbackAnimLoopTime"></param>
        /// <param name="timeArray"></param>
        /// <param name="animArray"></param>
        /// <param name="audioPath"></param>
        public static void GetAiFeedbackInfo(string keyName, out string feedbackText, out int[] timeArray,
            out Sprite[] animArray, out int aiFeedbackAnimLoopTime, out string audioPath)
        {
            // Outputs start as empty text and audio, null times and frames, and a loop count of 1;
            // they keep these values when keyName is empty or no entry matches.
            feedbackText = "";
            audioPath = "";
            timeArray = null;
            animArray = null;
            aiFeedbackAnimLoopTime = 1;
            if (string.IsNullOrEmpty(keyName))
            {
                return;
            }

            var aiFeedbackData = EbConfigTool.GetAiFeedbackConfig();
            if (aiFeedbackData != null)
            {
                // Only a closed entry breaks the scan; an open match does not, so a later entry
                // with the same name is processed too and overwrites the outputs.
                foreach (var jToken in aiFeedbackData)
                {
                    var feedbackData = jToken as JObject;
                    if (feedbackData != null)
                    {
                        //类型
                        if (feedbackData["name"].ToString().Equals(keyName))
                        {
                            // A closed entry clears text and audio and stops the search, leaving
                            // times and frames null.
                            var isOpen = feedbackData["isOpen"].Value<bool>();
                            if (!isOpen)
                            {
                                feedbackText = "";
                                audioPath = "";
                                break;
                            }

                            //随机选择一句话
                            var count = feedbackData["tips"].Count();
                            // UnityEngine.Random.Range with int arguments excludes the maximum, so
                            // with 3 tips the index is 0, 1 or 2.
                            var random = UnityEngine.Random.Range(0, count);
                            feedbackText = feedbackData["tips"][random].ToString();

                            // Sound fields are numbered from 1 to pair with the tips: tip index 2
                            // uses "sound3", and "sound1" is the fallback when that field is
                            // absent; with neither, audioPath stays empty.
                            var soundToken = feedbackData["sound" + (random + 1)];
                            if (soundToken != null)
                            {
                                audioPath = soundToken[UrlKey].ToString();
                            }
                            else if (feedbackData["sound1"] != null)
                            {
                                audioPath = feedbackData["sound1"][UrlKey].ToString();
                            }

                            Debug.Log($"aiFeedback type={keyName}, audioPath={audioPath}");

                            // The brow url names a zip; an empty url returns at once, with text
                            // and audio set but no times or frames.
                            var animPathZip = feedbackData["brow"][UrlKey].ToString();
                            if (string.IsNullOrEmpty(animPathZip))
                            {
                                Debug.Log($"aiToastType={keyName},animPathZip is empty");
                                return;
                            }

                            // Stripping the extension gives the unpacked folder, e.g.
                            // "res/smile.zip" becomes "res/smile", so the config is read from
                            // "res/smile/package/Config/Config.json".
                            var animDirPath = animPathZip.Substring(0, animPathZip.LastIndexOf("."));
                            var configPath = animDirPath + "/package/Config/Config.json";
                            var config = JsonTool.ReadJObject(configPath);
                            // Times is copied only when it is a non-empty array; otherwise
                            // timeArray stays null and the method returns before loading any
                            // frames.
                            if (config != null && config["Times"] is JArray timesArray && timesArray.Count > 0)
                            {
                                timeArray = new int[timesArray.Count];
                                for (int i = 0; i < timesArray.Count; i++)
                                {
                                    timeArray[i] = timesArray[i].Value<int>();
                                }
                            }

                            if (timeArray == null)
                            {
                                return;
                            }

                            // Frames live in package/Image, beside the Config folder inside the
                            // same unpacked directory.
                            var animRoot = animDirPath + "/package/Image";

                            // Every non-.meta file in Image is loaded as a frame, in name order,
                            // so frames pair with Times. The frame count follows the loadable
                            // files, not the Times length.
                            var files = Directory.GetFiles(animRoot);
                            System.Array.Sort(files, StringComparer.Ordinal);
                            var animArrayList = new List<Sprite>(timeArray.Length);
                            // With an empty Image folder, animArray stays null and the loop count
                            // keeps its default of 1.
                            if (files.Length != 0)
                            {
                                var loop = feedbackData["brow"]["loop"];
                                if (loop != null)
                                {
                                    // A loop value of 0 is turned into -1, other values are kept
                                    // as they are (loop 3 stays 3), and a missing loop field
                                    // leaves the default of 1.
                                    aiFeedbackAnimLoopTime = feedbackData["brow"]["loop"].Value<int>();
                                    if (aiFeedbackAnimLoopTime == 0)
                                    {
                                        aiFeedbackAnimLoopTime = -1;
                                    }
                                }

                                for (var i = 0; i < files.Length; i++)
                                {
                                    var filePath = files[i];
                                    if (filePath.EndsWith(".meta"))
                                    {
                                        continue;
                                    }

                                    Sprite sprite = LoadTool.LoadSprite(files[i]);
                                    if (sprite != null)
                                    {
                                        animArrayList.Add(sprite);
                                    }
                                }

                                animArray = animArrayList.ToArray();
                            }
                        }
                    }
                }
            }

            // Reached after a finished match or after no match at all; the early returns above
            // skip this log.
            Debug.Log($"AiFeedback name={keyName},value={feedbackText}");
        }

        /// <summary>
        /// 获取配置文本数据 
        /// </summary>
        /// <param name="keyName"></param>
        public static EbTxtModel GetTextModel(string keyName)
        {
            if (string.IsNullOrEmpty(keyName))
            {
                return null;
            }

            // Returns a model for the first entry whose Name equals keyName, or null when keyName
            // is empty, the section is missing or nothing matches.
            var textsData = EbConfigTool.GetTextsDataConfig();
            EbTxtModel ebTxtModel = null;

            if (textsData != null)
            {
                foreach (var jToken in textsData)
                {
                    if (jToken is JObject data)
                    {
                        //类型
                        if (data[NameKey].ToString().Equals(keyName))
                        {
                            Debug.Log($"TextModel name={keyName},value={data}");
                            // The whole entry is handed to EbTxtModel, which reads its Style paths
                            // itself.
                            ebTxtModel = new EbTxtModel(data);
                            break;
                        }
                    }
                }
            }

            return ebTxtModel;
        }

        /// <summary>
        /// 获取配置文本数组
        /// </summary>
        /// <param name="keyName"></param>
        public static string[] GetTextArray(string keyName)
        {
            if (string.IsNullOrEmpty(keyName))
            {
                return null;
            }

            var textsData = EbConfigTool.GetTextsDataConfig();
            string[] textArray = null;

            if (textsData != null)
            {
                foreach (var jToken in textsData)
                {
                    if (jToken is JObject data)
                    {
                        //类型
                        if (data[NameKey].ToString().Equals(keyName))
                        {
                            // A matching entry whose Text is not an array still ends the search
                            // but yields null; each array element is turned into its string form.
                            if (data[TextKey] is JArray texts)
                            {
                                textArray = new string[texts.Count];
                                for (int i = 0; i < texts.Count; i++)
                                {
                                    textArray[i] = texts[i].ToString();
                                    Debug.Log($"TextArray name={keyName},value={textArray[i]}");
                                }
                            }

                            break;
                        }
                    }
                }
            }

            return textArray;
        }

        /// <summary>
        /// 获取配置文本 
        /// </summary>
        /// <param name="keyName"></param>
        public static string GetText(string keyName)
        {
            if (string.IsNullOrEmpty(keyName))
            {
                return null;
            }

            var textsData = EbConfigTool.GetTextsDataConfig();
            string text = null;
            if (textsData != null)
            {
                foreach (var jToken in textsData)
                {
                    if (jToken is JObject data)
                    {
                        //类型
                        if (data[NameKey].ToString().Equals(keyName))
                        {
                            if (data[TextKey] is JArray texts)
                            {
                                // An array Text yields one random element per call, e.g. any index
                                // from 0 to 3 with 4 alternatives; a scalar Text is returned in
                                // its string form.
                                text = texts[UnityEngine.Random.Range(0, texts.Count)].ToString();
                            }
                            else
                            {
                                text = data[TextKey].ToString();
                            }

                            break;
                        }
                    }
                }
            }

            Debug.Log($"Text name={keyName},value={text}");

            return text;
        }

        /// <summary>
        /// 通过配置名字获取配置图片 
        /// </summary>
        /// <param name="keyName"></param>
        public static Sprite GetImage(string keyName)
        {
            if (string.IsNullOrEmpty(keyName))
            {
                return null;
            }

            var imgData = EbConfigTool.GetImagesDataConfig();
            string path = null;
            if (imgData != null)
            {
                // Null array items are skipped, and the first entry with a matching Name supplies
                // the url.
                foreach (var image in imgData)
                {
                    if (image == null)
                    {
                        continue;
                    }

                    if (image[NameKey].ToString().Equals(keyName))
                    {
                        path = image[UrlKey].ToString();
                        break;
                    }
                }
            }

            Debug.Log($"Image name={keyName},path={path}");

            Sprite sprite = null;
            // With no match, path stays null and no load is attempted, so the result is null.
            if (path != null)
            {
                sprite = LoadTool.LoadSprite(path);
            }

            return sprite;
        }
        
        /// <summary>
        /// 通过配置名字获取配置音频 
        /// </summary>
        /// <param name="keyName"></param>
        /// <param name="clipAction"></param>
        public static void GetAudioAsync(string keyName, Action<AudioClip> clipAction)
        {
            if (string.IsNullOrEmpty(keyName))
            {
                // An empty key returns without ever invoking clipAction.
                return;
            }

            var audioData = EbConfigTool.GetAudiosDataConfig();
            string path = null;
            if (audioData != null)
            {
                foreach (var audio in audioData)
                {
                    if (audio == null)
                    {
                        continue;
                    }

                    if (audio[NameKey].ToString().Equals(keyName))
                    {
                        path = audio[UrlKey].ToString();
                        break;
                    }
                }
            }
            Debug.Log($"Audio name={keyName},path={path}");
            // LoadTool.LoadAudioClip is called even when no entry matched, with path still null;
            // what the callback then receives is up to LoadTool.
            LoadTool.LoadAudioClip(path, clipAction);
        }

        /// <summary>
        /// 获取棋局场景路径
        /// </summary>
        /// <returns></returns>
        public static string GetGameSceneUrl()
        {
            // The path is walked one segment at a time through the static data config, so a
            // missing segment gives null here.
            return GetValue<string>("ruleData/scene/url");
        }

        /// <summary>
        /// 获取棋局场景
        /// </summary>
        /// <returns></returns>
        public static void GetGameSceneObject(Action<GameObject> action)
        {
            var localPath = GetGameSceneUrl();
            // An empty or missing url makes the callback receive null at once, without a load.
            GetGameObjectFromAb(localPath, action);
        }

        /// <summary>
        /// 获取棋盘路径
        /// </summary>
        /// <returns></returns>
        public static string GetChessBoardUrl()
        {
            return GetValue<string>("ruleData/chessboard/url");
        }

        /// <summary>
        /// 获取棋盘
        /// </summary>
        /// <returns></returns>
        public static void GetChessBoardObject(Action<GameObject> action)
        {
            var localPath = GetChessBoardUrl();
            GetGameObjectFromAb(localPath, action);
        }

        /// <summary>
        /// 获取棋子
        /// </summary>
        /// <param name="isBlack">黑白</param>
        /// <param name="action">返回</param>
        /// <returns></returns>
        public static void GetChessObject(bool isBlack, Action<GameObject> action)
        {
            string localPath = null;
            var chessData = EbConfigTool.GetChessDataConfig();
            // Chess data must hold exactly two entries, index 0 for black and index 1 for white;
            // any other count leaves the path null, so the callback receives null.
            if (chessData != null && chessData.Count == 2)
            {
                localPath = isBlack ? chessData[0][ChessDataType.ChessResource][UrlKey].ToString() : chessData[1][ChessDataType.ChessResource][UrlKey].ToString();
            }

            GetGameObjectFromAb(localPath, action);
        }
        
        
        
        /// <summary>
        /// 获取棋子/特效/棋盘动画
        /// </summary>
        /// <param name="isBlack"></param>
        /// <param name="animationType">动画类型</param>
        /// <param name="action"></param>
        public static void GetChessAnimation(bool isBlack, string animationType, Action<AnimationClip> action)
        {
            var chessData = EbConfigTool.GetChessDataConfig();
            if (chessData != null && chessData.Count == 2)
            {
                // animationType is used directly as the field name inside the chess entry, just as
                // ChessDataType.ChessResource selects the model field in GetChessObject.
                string path = isBlack ? chessData[0][animationType][UrlKey].ToString() : chessData[1][animationType][UrlKey].ToString();
                GetAnimationClipFromAb(path,action);
            }
            else
            {
                // Without exactly two chess entries, the callback receives null synchronously.
                action.Invoke(null);
            }
        }

        #region 获取AB资源
        /// <summary>
        /// Loads a prefab through ResFactory and hands it to the callback; null is passed when the
        /// path is empty, nothing loads, or the loaded object is not a GameObject. A null callback
        /// is tolerated.
        /// </summary>
        private static void GetGameObjectFromAb(string localPath, Action<GameObject> action)
        {
            if (string.IsNullOrEmpty(localPath))
            {
                action?.Invoke(null);
                return;
            }

            VLResFactory.ResFactory.Instance.LoadResByPath(VLResFactory.LoaderResType.GameObject, localPath, (VLResFactory.ResLoaderData loadData) =>
            {
                if (loadData.Get() != null)
                {
                    GameObject go = loadData.Get() as GameObject;
                    action?.Invoke(go);
                }
                else
                {
                    action?.Invoke(null);
                }

            }, null);
        }
        /// <summary>
        /// Follows the same pattern as GetGameObjectFromAb for AnimationClip resources; the as cast
        /// yields null for an object of any other type.
        /// </summary>
        private static void GetAnimationClipFromAb(string localPath, Action<AnimationClip> action)
        {
            if (string.IsNullOrEmpty(localPath))
            {
                action?.Invoke(null);
                return;
            }

            VLResFactory.ResFactory.Instance.LoadResByPath(VLResFactory.LoaderResType.AnimationClip, localPath, (VLResFactory.ResLoaderData loadData) =>
            {
                if (loadData.Get() != null)
                {
                    var go = loadData.Get() as AnimationClip;
                    action?.Invoke(go);
                }
                else
                {
                    action?.Invoke(null);
                }
            }, null);
        }
        /// <summary>
        /// Finds the first effect entry whose Name equals effectName and loads its url as a
        /// FeedbackImageEffect resource; when no entry matches, the callback is never invoked.
        /// </summary>
        public static void GetEffectGameObjectFromAb(string effectName,Action<GameObject> action)
        {
            var data = EbConfigTool.GetEffectsDataConfig();
            foreach (var jToken in data)
            {
                if (jToken[NameKey].ToString().Equals(effectName))
                {
                    var effectPath = jToken[UrlKey].ToString();
                    VLResFactory.ResFactory.Instance.LoadResByPath(VLResFactory.LoaderResType.FeedbackImageEffect, effectPath, (VLResFactory.ResLoaderData loadData) =>
                    {
                        if (loadData.Get() != null)
                        {
                            var go = loadData.Get() as GameObject;
                            action.Invoke(go);
                        }
                        else
                        {
                            action.Invoke(null);
                        }
                    }, null);
                    // Stops the scan after the first match, so only one load is started.
                    break;
                }
            }
        }
        #endregion

        #region Get
        /// <summary>
        /// 获取配置信息 
        /// </summary>
        /// <param name="path"></param>
        /// <typeparam name="T"></typeparam>
        public static T GetValue<T>(string path)
        {
            // Delegates to JsonTool.GetValue on EbConfigTool.StaticDataConfig, so a path such as
            // "ruleData/chessboard/url" returns default(T) when any segment is missing.
            return JsonTool.GetValue<T>(EbConfigTool.StaticDataConfig, path);
        }
        #endregion

        public static void ExtractZipFile(string zipPath)
        {
            // The destination is the zip path minus its last extension, e.g. "res/smile.zip"
            // unpacks into "res/smile", which is the folder GetAiFeedbackInfo reads frames from.
            var destDirPath = zipPath.Substring(0, zipPath.LastIndexOf(".", StringComparison.Ordinal));
            ExtractZipFile(zipPath, destDirPath);
        }

        private static void ExtractZipFile(string zipPath, string destDirPath)
        {
            FastZip fast = new FastZip();
            try
            {
                fast.ExtractZip(zipPath, destDirPath, null);
            }
            catch (Exception e)
            {
                // Extraction errors are logged and swallowed, so callers cannot tell success from
                // failure.
                Debug.LogError("ExtractZip fail, zipFile=" + zipPath + ",destDirPath=" + destDirPath + "," + e.Message);
            }
        }
    }

    /// <summary>
    /// Holds font settings read from a text entry's Style object.
    /// </summary>
    public class EbTxtModel
    {
        //字体类型
        public string FontFamily;
        
        //字体大小
        public int FontSize;
        
        //字体颜色
        public string FontColor;

        //字体粗体
        public bool FontStyleBold;

        //字体斜体
        public bool FontStyleItalic;

        //字体下划线
        public bool FontStyleUnderLine;

        public EbTxtModel(JObject data)
        {
            // A null entry leaves every field at its default: null strings, size 0 and all styles
            // off.
            if (data == null)
            {
                return;
            }

            // Missing paths fall back to default values through JsonTool.GetValue, e.g. a missing
            // fontSize gives 0.
            FontFamily = JsonTool.GetValue<string>(data, "Style/fontFamily/name");

            FontSize = JsonTool.GetValue<int>(data, "Style/fontSize/size");

            FontColor = JsonTool.GetValue<string>(data, "Style/fontColor");

            FontStyleBold = JsonTool.GetValue<bool>(data, "Style/fontStyle/bold");

            FontStyleItalic = JsonTool.GetValue<bool>(data, "Style/fontStyle/italic");

            FontStyleUnderLine = JsonTool.GetValue<bool>(data, "Style/fontStyle/underline");
        }

        public void SetTextStyle(UnityEngine.UI.Text text)
        {
            // The FontColor string is converted into a Color by LoadTool.GetColorByString.
            text.color = LoadTool.GetColorByString(FontColor);
            // Each flag assigns fontStyle in turn, so with both set Italic replaces Bold and the
            // final check makes it BoldAndItalic; with neither set, fontStyle is left unchanged.
            if (FontStyleBold)
            {
                text.fontStyle = FontStyle.Bold;
            }
            if (FontStyleItalic)
            {
                text.fontStyle = FontStyle.Italic;
            }
            if (FontStyleItalic && FontStyleBold)
            {
                text.fontStyle = FontStyle.BoldAndItalic;
            }
            text.fontSize = FontSize;
        }
    }
}
