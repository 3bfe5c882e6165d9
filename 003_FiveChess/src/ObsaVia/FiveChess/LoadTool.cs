/*
 * Static helpers that turn files on disk, downloaded URLs and entries of
 * EbConfigTool.assetConfigModel into Unity sprites, audio clips, text styles and colours for UI
 * components. Local images are read whole into a byte array, decoded by Texture2D.LoadImage and
 * wrapped in a sprite that covers the full texture. Audio files are read the same way and handed
 * to a CusAudioPlayer decoder chosen by file extension. Remote images go through ResFactory in two
 * asynchronous steps, a download to a local path and then a texture load, and the sprite is
 * assigned inside the nested callback. Text and colour settings come from the config's texts
 * dictionary, keyed by an enum member's name, and hex colour strings are parsed by
 * GetColorByString.
 */
using ObsaVia.FiveChess.Game.Model;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using VLResFactory;

namespace ObsaVia.FiveChess
{
    public static class LoadTool
    {
        /// <summary>
        /// 读取图片到img
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static Sprite LoadSprite(string path)
        {
            // Returns null without touching the disk when the path is empty or the file is absent,
            // so callers such as UiTool.SetBtn must check the result before using it.
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return null;
            }
            try
            {
                using (FileStream fileStream = File.OpenRead(path))
                {
                    byte[] fileBytes = new byte[fileStream.Length];
                    fileStream.Read(fileBytes, 0, (int)fileStream.Length);
                    // The 100x100 size is only a starting value: LoadImage resizes the texture to
                    // the decoded image, so the sprite rect is built from texture.width and
                    // texture.height read after decoding.
                    Texture2D texture = new Texture2D(100, 100);
                    texture.LoadImage(fileBytes);
                    //创建Texture材质到Image上
                    return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                }
            }
            catch (Exception e)
            {
                // Any exception while reading or decoding is reduced to a warning that names the
                // path, and control falls through to the null return.
                Debug.LogWarning("读取图片 {" + path + "}出错");
            }

            return null;
        }

        #region 加载声音

        /// <summary>
        /// Delivers the clip through the callback instead of a return value; the callback runs
        /// synchronously on every path and receives null for an empty path, a missing file or an
        /// unrecognised extension.
        /// </summary>
        public static void LoadAudioClip(string path, Action<AudioClip> action)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                action(null);
                return;
            }
            // Takes everything after the last dot, so "music/a.mp3" gives "mp3". The switch below
            // is case-sensitive, so "WAV" matches no case and yields null. With no dot at all
            // LastIndexOf returns -1 and the whole path is used as the extension.
            string extension = path.Substring(path.LastIndexOf(".", StringComparison.Ordinal) + 1);

            AudioClip audioClip = null;
            switch (extension)
            {
                case "wav":
                    {
                        audioClip = CusAudioPlayer.FromWavData(GetAudioByte(path));
                    }
                    break;
                case "ogg":
                    {
                        audioClip = CusAudioPlayer.FromOggData(GetAudioByte(path));
                    }
                    break;
                case "mp3":
                    {
                        audioClip = CusAudioPlayer.FromMp3Data(GetAudioByte(path));
                    }
                    break;
            }

            action(audioClip);
        }

        public static void PlayAIBrow(Logic.AiToastType type, Image img)
        {
            FeedbackModel feedback = null;
            // The feedback entry is looked up by the toast type's enum name; when the key is
            // absent TryGetValue leaves feedback null.
            EbConfigTool.assetConfigModel.aiData.feedback.TryGetValue(type.ToString(), out feedback);
            if (feedback != null)
            {
            }
        }

        //获取字节
        private static byte[] GetAudioByte(string audioPath)
        {
            // Reads the whole file into memory for the decoders. FileMode.Open throws if the file
            // has vanished since the File.Exists check, and nothing here catches that exception,
            // so it reaches LoadAudioClip's caller.
            FileStream fs = new FileStream(audioPath, FileMode.Open);
            byte[] bytes = new byte[fs.Length];
            fs.Read(bytes, 0, bytes.Length);
            fs.Close();
            return bytes;
        }

        #endregion

        #region 加载棋手头像

        /// <summary>
        /// 加载棋手头像
        /// </summary>
        /// <param name="image"></param>
        /// <param name="url"></param>
        public static void LoadPlayerLogo(Image image, string url)
        {
            // A null image or an empty URL returns at once and leaves the image's current sprite
            // in place.
            if (image == null || string.IsNullOrEmpty(url))
            {
                return;
            }

            // First step: ResFactory fetches a local copy of the URL. The callback goes on only
            // when it gets data with a local path and an empty error.
            ResFactory.Instance.GetFileByUrl(url,
             (DownloadData info) =>
             {
                 // Second step: the downloaded file is loaded again as a TEXTURE resource from its
                 // local path. The image therefore changes only after both asynchronous steps
                 // finish, possibly frames after this method returns.
                 if (info != null && !string.IsNullOrEmpty(info.LocalPath) && string.IsNullOrEmpty(info.Error))
                 {
                     /************************加载头像*************************/
                     ResFactory.Instance.LoadResByPath(LoaderResType.TEXTURE, info.LocalPath,
                         (ResLoaderData loadData) =>
                         {
                             // Only a loaded Texture2D is used; any other resource type, or a null
                             // result, leaves the image unchanged.
                             if (loadData != null && loadData.Get() != null)
                             {
                                 if (loadData.Get() is Texture2D)
                                 {
                                     Texture2D texture = loadData.Get() as Texture2D;
                                     if (texture != null)
                                     {
                                         //创建Texture材质到Image上
                                         Sprite renderImage = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
                                         // Unlike the local loaders, which use a centre pivot of
                                         // (0.5, 0.5), this sprite uses Vector2.zero, the
                                         // bottom-left corner.
                                         image.sprite = renderImage;
                                     }
                                 }
                             }
                         }, null, false);
                     /***********************加载头像结束***********************/
                 }
             },
             null, false);
        }

        #endregion

        public static void SetTextFont(Text txt, AssetsTextType type)
        {
            // None means "no configured style" and leaves the Text untouched. Because of this,
            // UiTool.SetBtn can pass a null Text together with the default type.
            if (type == AssetsTextType.None) return;
            // Config entries are keyed by the enum member's name; a missing key leaves colour,
            // style, size and content as they were.
            if (EbConfigTool.assetConfigModel.texts.TryGetValue(type.ToString(), out TextItemModel value))
            {
                //设置颜色
                txt.color = GetColorByString(value.fontColor);
                //是否加粗
                if (value.bold)
                {
                    txt.fontStyle = FontStyle.Bold;
                }
                //是否倾斜
                if (value.italic)
                {
                    txt.fontStyle = FontStyle.Italic;
                }
                //倾斜加粗
                if (value.italic && value.bold)
                {
                    // The three checks run in order, so when both flags are set the last
                    // assignment wins and gives BoldAndItalic. When neither flag is set, the
                    // existing fontStyle is kept.
                    txt.fontStyle = FontStyle.BoldAndItalic;
                }
                //字号
                txt.fontSize = value.fontSize;

                // The configured string replaces the component's content as well as its style.
                txt.text = value.text;
            }
        }

        /// <summary>
        /// 设置图片
        /// </summary>
        /// <param name="img"></param>
        /// <param name="type"></param>
        public static void SetImage(Image img, AssetsImageType type)
        {
            // A missing entry, an empty asset path or an absent file hides the Image rather than
            // leaving an old sprite showing.
            ImageItemModel value = EbConfigTool.assetConfigModel.GetImageData(type);

            if (value == null ||
                string.IsNullOrEmpty(value.assetPath) || !File.Exists(value.assetPath))
            {
                img.enabled = false;
                return;
            }
            try
            {
                // The Image is enabled before reading, so if reading throws it stays visible with
                // its previous sprite and only a warning is logged.
                img.enabled = true;
                using (FileStream fileStream = File.OpenRead(value.assetPath))
                {
                    byte[] fileBytes = new byte[fileStream.Length];
                    fileStream.Read(fileBytes, 0, (int)fileStream.Length);
                    Texture2D texture = new Texture2D(100, 100);
                    texture.LoadImage(fileBytes);
                    //创建Texture材质到Image上
                    img.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("读取图片 {" + value.assetPath + "}出错");
            }
        }

        /// <summary>
        /// 如果有url 就加载url的图片，没有使用本地的
        /// </summary>
        /// <param name="img"></param>
        /// <param name="type"></param>
        public static void SetImageByUrlOrGuid(Image img, AssetsImageType type)
        {
            ImageItemModel value = EbConfigTool.assetConfigModel.GetImageData(type);

            // A missing config entry returns without changing visibility, unlike SetImage, which
            // disables the Image in that case.
            if (value == null) return;

            //没有guid 就用url
            if (string.IsNullOrEmpty(value.assetGuid))
            {
                // With no assetGuid the entry is treated as remote. A non-empty url is fetched
                // through LoadPlayerLogo, which assigns the sprite later, asynchronously; an empty
                // url hides the Image.
                if (!string.IsNullOrEmpty(value.url))
                {
                    img.enabled = true;
                    LoadPlayerLogo(img, value.url);
                }
                else
                {
                    img.enabled = false;
                }
            }
            else
            {
                // With an assetGuid the local assetPath is read instead. This read is not wrapped
                // in a try/catch, so an I/O exception propagates to the caller.
                if (string.IsNullOrEmpty(value.assetPath) || !File.Exists(value.assetPath))
                {
                    img.enabled = false;
                    return;
                }
                else
                {
                    img.enabled = true;
                    using (FileStream fileStream = File.OpenRead(value.assetPath))
                    {
                        byte[] fileBytes = new byte[fileStream.Length];
                        fileStream.Read(fileBytes, 0, (int)fileStream.Length);
                        Texture2D texture = new Texture2D(100, 100);
                        texture.LoadImage(fileBytes);
                        //创建Texture材质到Image上
                        img.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                    }
                }
            }
        }

        /// <summary>
        /// 设置部分区域设置logo
        /// </summary>
        public static void SetLogoByUrl(Image img, string path)
        {
            // Treats path as a local file. A missing file returns without changing the sprite, and
            // the Image's enabled state is never touched.
            if (!File.Exists(path)) return;
            using (FileStream fileStream = File.OpenRead(path))
            {
                byte[] fileBytes = new byte[fileStream.Length];
                fileStream.Read(fileBytes, 0, (int)fileStream.Length);
                Texture2D texture = new Texture2D(100, 100);
                texture.LoadImage(fileBytes);
                //创建Texture材质到Image上
                img.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            }
        }

        /// <summary>
        /// 设置颜色
        /// </summary>
        /// <param name="img"></param>
        /// <param name="type"></param>
        public static void SetColor(Image img, AssetsTextType type)
        {
            // The Image is tinted with the colour parsed from the matching text entry; a missing
            // key leaves the colour unchanged.
            if (EbConfigTool.assetConfigModel.texts.TryGetValue(type.ToString(), out TextItemModel value))
            {
                img.color = GetColorByString(value.text);
            }
        }

        /// <summary>
        /// 根据 16进制颜色值 返回 颜色
        /// </summary>
        /// <param name="hex"></param>
        /// <returns></returns>
        public static Color GetColorByString(string hex)
        {
            // A null or empty string yields opaque white.
            if (string.IsNullOrEmpty(hex))
            {
                return new Color(1, 1, 1, 1);
            }
            byte r = 0;
            int len = hex.Length;
            // Expects one leading character, normally '#', followed by RRGGBB or RRGGBBAA. Each
            // channel is read only when the string reaches past it. Example: "#FF8000" has length
            // 7, giving r=255, g=128 and b=0, while a keeps 255. Non-hex characters make
            // byte.Parse throw FormatException, which is not caught here.
            if (len > 2) r = byte.Parse(hex.Substring(1, 2), System.Globalization.NumberStyles.HexNumber);
            byte g = 0;
            if (len > 4) g = byte.Parse(hex.Substring(3, 2), System.Globalization.NumberStyles.HexNumber);
            byte b = 0;
            if (len > 6) b = byte.Parse(hex.Substring(5, 2), System.Globalization.NumberStyles.HexNumber);
            byte a = 255;
            if (len > 8) a = byte.Parse(hex.Substring(7, 2), System.Globalization.NumberStyles.HexNumber);
            // Bytes are scaled to Unity's 0..1 float range, so 128 becomes about 0.502.
            float newR = r / 255f;
            float newG = g / 255f;
            float newB = b / 255f;
            float newA = a / 255f;
            return new Color(newR, newG, newB, newA);
        }
    }
}
