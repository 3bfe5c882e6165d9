using System;
using System.IO;
using System.Reflection;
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
            typeof(EbConfigTool).GetField("_gameDataConfig", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            EbConfigTool._gameDataConfigPath = path;
            EbConfigTool.InitResConfig();
        }

        [Fact]
        public void InitResConfig_FillsTheModelThatTheLoadToolsRead()
        {
            string config = Path.GetTempFileName();
            File.WriteAllText(config, File.ReadAllText(TestData.File("DatasConfig.json")).Replace("{data}", TestData.Dir));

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
            Assert.Contains(EbLoadAssetTool.GetText("TxtLoadingTips"), new[] { "One", "Two", "Three" });
            Assert.Null(EbLoadAssetTool.GetTextArray("TxtMainStart"));
            Assert.Equal("#FF8000", EbLoadAssetTool.GetTextModel("TxtMainStart").FontColor);
            Assert.Equal(3, EbLoadAssetTool.GetImage("ImageMainBg").rect.width);
            Assert.Equal(3, EbLoadAssetTool.GetAiLogoSprite().rect.width);
            Assert.Equal(TestData.Dir + "/scene.bundle", EbLoadAssetTool.GetGameSceneUrl());

            EbLoadAssetTool.GetAiFeedbackInfo("ShortTime", out string text, out _, out _, out _, out string audio);
            Assert.Equal("Hurry", text);
            Assert.Equal(TestData.File("tone.wav").Replace('\\', '/'), audio.Replace('\\', '/'));
        }

        [Fact]
        public void ShippedGameData_StylesTheTextsAndHoldsAnUnpackableBrowPackage()
        {
            string shipped = Path.Combine(Repo.Root, "003_FiveChess", "StreamingAssets");
            Load(Path.Combine(shipped, "GameDatas", "package", "Config", "DatasConfig.json"));
            Text text = new GameObject("Tip").AddComponent<Text>();

            UiTool.SetText(text, "TxtSettlementVictoryTip");

            Assert.Equal(("You beat ${ainame} in ${step} moves!", 24, LoadTool.GetColorByString("#333333")), (text.text, text.fontSize, text.color));
            Assert.All(EbConfigTool.assetConfigModel.aiData.feedback.Values, f => Assert.Equal((true, "blank-brow"), (f.isOpen, f.brow.assetGuid)));
            string package = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(package);
            File.Copy(Path.Combine(shipped, "ResManagerCache", "blank-brow", "blank.gzip"), package + "/blank.gzip");
            EbLoadAssetTool.CompressZipFile(package + "/blank.gzip");
            Assert.NotEmpty(JsonTool.ReadJObject(package + "/blank/package/Config/Config.json")["Times"]);
            Assert.NotNull(LoadTool.LoadSprite(Directory.GetFiles(package + "/blank/package/Image")[0]));
        }
    }
}
