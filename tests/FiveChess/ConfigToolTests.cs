using System.IO;
using ObsaVia.FiveChess;
using Tests.Support;
using Xunit;

namespace Tests.FiveChess
{
    public class ConfigToolTests
    {
        [Fact]
        public void InitResConfig_FillsTheModelThatTheLoadToolsRead()
        {
            string config = Path.GetTempFileName();
            File.WriteAllText(config, File.ReadAllText(TestData.File("DatasConfig.json")).Replace("{data}", TestData.Dir));
            EbConfigTool._gameDataConfigPath = config;

            EbConfigTool.InitResConfig();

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
    }
}
