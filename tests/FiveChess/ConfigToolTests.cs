/*
 * Loads game config through EbConfigTool and reads it back through EbLoadAssetTool, JsonTool,
 * UiTool and AppConst. The config lives in static state, so Load clears the cached copy before
 * pointing the tool at a new file. One test builds a config from test-data templates, one tries
 * the JSON helpers and package copying in a temp folder, and one loads the shipped game data from
 * the repository.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using NDPluginsKit.Context;
using ObsaVia.FiveChess;
using Tests.Support;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.FiveChess
{
    public class ConfigToolTests
    {
        /// <summary>Reads the game data config from path; InitResConfig keeps the first file it read, so that cache is cleared first.</summary>
        static void Load(string path)
        {
            // Clears the private static cache by reflection; setting the path alone would leave
            // the earlier file's model in place.
            typeof(EbConfigTool).GetField("_gameDataConfig", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            EbConfigTool._gameDataConfigPath = path;
            EbConfigTool.InitResConfig();
        }

        [Fact]
        public void InitResConfig_FillsTheModelThatTheLoadToolsRead()
        {
            // A brow of twelve frames, frame i being i + 1 pixels wide.
            string brow = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(brow + "/package/Image");
            Directory.CreateDirectory(brow + "/package/Config");
            File.WriteAllText(brow + "/package/Config/Config.json", "{\"Times\":[" + string.Join(",", Enumerable.Repeat(100, 12)) + "]}");
            byte[] png = File.ReadAllBytes(TestData.File("image.png"));
            for (int i = 0; i < 12; i++)
            {
                // Byte 19 is the last byte of the big-endian width field in a PNG's IHDR header,
                // so frame i gets a width of i + 1. This lets the order the frames are read back
                // in be checked by width.
                png[19] = (byte)(i + 1);
                // Two-digit names keep alphabetical order the same as frame order, frame00 to
                // frame11.
                File.WriteAllBytes(brow + $"/package/Image/frame{i:D2}.png", png);
            }
            string config = Path.GetTempFileName();
            // The template's {data} placeholders point at the test-data folder. The brow entry,
            // whose url is empty in the template, is pointed at the folder built above plus
            // ".zip".
            File.WriteAllText(config, File.ReadAllText(TestData.File("DatasConfig.json")).Replace("{data}", TestData.Dir)
                .Replace("\"brow\":{\"loop\":2,\"url\":\"\"}", "\"brow\":{\"loop\":2,\"url\":\"" + brow + ".zip\"}"));

            Load(config);

            var model = EbConfigTool.assetConfigModel;
            Assert.Equal(45, model.ruleData.countdown);
            Assert.Equal("White", model.chessDatas[1].name);
            Assert.Null(model.effects[2]);
            Assert.Equal("One,Two,Three", model.texts["TxtLoadingTips"].text);
            Assert.True(model.texts["TxtMainStart"].bold);
            Assert.Equal(2, model.aiData.feedback["ShortTime"].animData.loop);
            Assert.False(model.aiData.feedback["Uncertain"].isOpen);
            Assert.Equal("bg-guid", model.GetImageData(AssetsImageType.ImageMainBg).assetGuid);

            EbLoadAssetTool.GetAiFeedbackWaitTime(out int shortWait, out int longWait, out int tiredWait, out int interval, out int uncertain);
            Assert.Equal((12, 20, 40, 7, 9), (shortWait, longWait, tiredWait, interval, uncertain));
            Assert.Equal("Robo", EbLoadAssetTool.GetAiNameText());
            Assert.Equal(new[] { "One", "Two", "Three" }, EbLoadAssetTool.GetTextArray("TxtLoadingTips"));
            // GetText returns one of the comma-separated items, any of the three.
            Assert.Contains(EbLoadAssetTool.GetText("TxtLoadingTips"), new[] { "One", "Two", "Three" });
            // A text that is not a list gives null from GetTextArray.
            Assert.Null(EbLoadAssetTool.GetTextArray("TxtMainStart"));
            Assert.Equal("#FF8000", EbLoadAssetTool.GetTextModel("TxtMainStart").FontColor);
            Assert.Equal(3, EbLoadAssetTool.GetImage("ImageMainBg").rect.width);
            Assert.Equal(3, EbLoadAssetTool.GetAiLogoSprite().rect.width);
            Assert.Equal(TestData.Dir + "/scene.bundle", EbLoadAssetTool.GetGameSceneUrl());

            EbLoadAssetTool.GetAiFeedbackInfo("ShortTime", out string text, out int[] times, out Sprite[] frames, out _, out string audio);
            Assert.Equal("Hurry", text);
            Assert.Equal(12, times.Length);
            // Widths 1 to 12 in order show that all twelve frames were read, each in its own
            // place.
            Assert.Equal(Enumerable.Range(1, 12), frames.Select(f => (int)f.rect.width));
            // Separators are normalised so the comparison holds for Windows and Unix paths alike.
            Assert.Equal(TestData.File("tone.wav").Replace('\\', '/'), audio.Replace('\\', '/'));
        }

        [Fact]
        public void JsonToolAndCopyPackage_KeepWorkingWhereAPathOrFolderIsMissing()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            // The parent folders a/b do not exist yet; the test expects CreateJsonFile to create
            // them.
            JsonTool.CreateJsonFile(dir + "/a/b/c.json");
            JsonTool.WriteJObject(dir + "/a/b/c.json", JObject.Parse("{\"a\":{\"b\":[1,2]}}"));
            JObject json = JsonTool.ReadJObject(dir + "/a/b/c.json");
            Assert.Equal(new[] { 1, 2 }, JsonTool.GetArray<int>(json, "a/b"));
            // Paths are slash-separated keys. A missing step gives the type's default, 0 here, or
            // null for an array.
            Assert.Equal(0, JsonTool.GetValue<int>(json, "a/missing/c"));
            Assert.Null(JsonTool.GetArray<int>(json, "missing/b"));

            // The game data package is kept while there is no temp copy, and replaced by it once there is.
            Bundle launched = ApplicationContext.Instance.GetBundle();
            var bundle = new Bundle();
            bundle.PutValue("Lannerex.PackageTemp", dir + "/temp");
            bundle.PutValue("Lannerex.PackagePath", dir + "/package");
            ApplicationContext.Instance.SetBundle(bundle);
            Directory.CreateDirectory(dir + "/package");
            File.WriteAllText(dir + "/package/old.txt", "old");
            // No temp folder exists yet, so the package must be left as it is.
            new AppConst().CopyPackage();
            Assert.True(File.Exists(dir + "/package/old.txt"));
            Directory.CreateDirectory(dir + "/temp/x");
            File.WriteAllText(dir + "/temp/x/new.txt", "new");
            new AppConst().CopyPackage();
            // Once the temp copy exists, the package is replaced wholesale: old.txt is gone and
            // only the copied x/new.txt remains.
            Assert.Equal(new[] { Path.Combine(dir, "package", "x", "new.txt") }, Directory.GetFiles(dir + "/package", "*", SearchOption.AllDirectories));
            ApplicationContext.Instance.SetBundle(launched);
        }

        [Fact]
        public void ShippedGameData_StylesTheTextsAndHoldsAnUnpackableBrowPackage()
        {
            string shipped = Path.Combine(Repo.Root, "003_FiveChess", "StreamingAssets");
            Load(Path.Combine(shipped, "GameDatas", "package", "Config", "DatasConfig.json"));
            Text text = new GameObject("Tip").AddComponent<Text>();

            UiTool.SetText(text, "TxtSettlementVictoryTip");

            // SetText applies text, font size and colour from the config, and leaves the ${ainame}
            // and ${step} placeholders in the text.
            Assert.Equal(("You beat ${ainame} in ${step} moves!", 24, LoadTool.GetColorByString("#333333")), (text.text, text.fontSize, text.color));
            Assert.All(EbConfigTool.assetConfigModel.aiData.feedback.Values, f => Assert.Equal((true, "blank-brow"), (f.isOpen, f.brow.assetGuid)));
            string package = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(package);
            File.Copy(Path.Combine(shipped, "ResManagerCache", "blank-brow", "blank.gzip"), package + "/blank.gzip");
            // The archive unpacks into a folder named after it without its extension, here blank
            // next to blank.gzip.
            EbLoadAssetTool.ExtractZipFile(package + "/blank.gzip");
            Assert.NotEmpty(JsonTool.ReadJObject(package + "/blank/package/Config/Config.json")["Times"]);
            Assert.NotNull(LoadTool.LoadSprite(Directory.GetFiles(package + "/blank/package/Image")[0]));
        }
    }
}
