/*
 * Exercises the quadalia config managers by writing JSON to temp files and calling Init, which
 * returns an empty string on success and a message for a missing or unparsable file. The asset and
 * text managers find the first array element holding a key, while the base and logic managers read
 * keys from one named section. The managers are singletons, so each test re-Inits the ones it
 * reads.
 */
using System.IO;
using Newtonsoft.Json.Linq;
using quadalia.Config;
using Xunit;

namespace Tests.quadalia
{
    public class ConfigMgrTests
    {
        static string Write(string json)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, json);
            return path;
        }

        [Fact]
        public void AssetAndTxtReaders_ReadTheFirstElementHoldingTheKey()
        {
            // Two elements hold bg; getting a.png shows the first match wins. One file feeds both
            // readers.
            string path = Write("{\"Assets\":[{\"bg\":1,\"path\":\"a.png\"},{\"bg\":2,\"path\":\"b.png\"},{\"logo\":1,\"path\":\"l.png\"}]," +
                                "\"Txts\":[{\"title\":1,\"text\":\"Hello\"}]}");
            Assert.Equal("", AssetConfigMgr.Instance.Init(path));
            Assert.Equal("", TxtConfigMgr.Instance.Init(path));

            Assert.True(AssetConfigMgr.Instance.GetValue("bg", "path", out string bg));
            Assert.Equal("a.png", bg);
            Assert.True(AssetConfigMgr.Instance.GetValue("logo", "path", out string logo));
            Assert.Equal("l.png", logo);
            Assert.False(AssetConfigMgr.Instance.GetValue("none", "path", out _));
            Assert.True(TxtConfigMgr.Instance.GetValue("title", "text", out string title));
            Assert.Equal("Hello", title);
            // bg lives only in the Assets array, so the text reader does not find it.
            Assert.False(TxtConfigMgr.Instance.GetValue("bg", "path", out _));
        }

        [Fact]
        public void GameBaseConfig_SetsOnlyExistingKeysAndSavesThem()
        {
            string path = Write("{\"AppliactionInfo\":{\"Name\":\"Gomoku\",\"Version\":\"1.0\"}}");
            Assert.Equal("", GameBaseConfigMgr.Instance.Init(path));

            Assert.True(GameBaseConfigMgr.Instance.SetValue("Version", "1.1"));
            // SetValue refuses keys absent from the section, so Author never reaches the saved
            // file.
            Assert.False(GameBaseConfigMgr.Instance.SetValue("Author", "x"));
            // Saves to the path given to Init, which the next line reads back.
            GameBaseConfigMgr.Instance.SaveFile();

            var saved = (JObject)JObject.Parse(File.ReadAllText(path))["AppliactionInfo"];
            Assert.Equal("1.1", (string)saved["Version"]);
            Assert.Null(saved["Author"]);
            Assert.True(GameBaseConfigMgr.Instance.GetValue("Name", out string name));
            Assert.Equal("Gomoku", name);
        }

        [Fact]
        public void GameLogicCConfig_ReadsItsSectionAndInitReportsBadFiles()
        {
            Assert.Equal("", GameLogicCConfigMgr.Instance.Init(Write("{\"GameLogicC\":{\"Depth\":6}}")));
            Assert.True(GameLogicCConfigMgr.Instance.GetValue("Depth", out string depth));
            Assert.Equal("6", depth);
            Assert.False(GameLogicCConfigMgr.Instance.GetValue("Name", out _));

            Assert.NotEqual("", GameLogicCConfigMgr.Instance.Init(Path.Combine(Path.GetTempPath(), "missing-config.json")));
            Assert.NotEqual("", GameBaseConfigMgr.Instance.Init(Write("{ not json")));
        }
    }
}
