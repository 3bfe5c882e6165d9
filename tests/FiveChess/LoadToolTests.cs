/*
 * Checks three LoadTool helpers on files from the test data folder: a sprite sized from its
 * decoded image, or null for a missing file; one mono clip decoded from each of three audio
 * formats; and colors parsed from hex text. The audio assertions run right after LoadAudioClip
 * returns, so they rely on the callback having run during the call.
 */
using System.Linq;
using ObsaVia.FiveChess;
using Tests.Support;
using UnityEngine;
using Xunit;

namespace Tests.FiveChess
{
    public class LoadToolTests
    {
        [Fact]
        public void LoadSprite_SizesTheSpriteFromTheImage()
        {
            Sprite sprite = LoadTool.LoadSprite(TestData.File("image.png"));
            Assert.Equal((3f, 2f), (sprite.rect.width, sprite.rect.height));
            Assert.Null(LoadTool.LoadSprite(TestData.File("missing.png")));
        }

        [Theory]
        [InlineData("tone.wav")]
        [InlineData("tone.ogg")]
        [InlineData("tone.mp3")]
        public void LoadAudioClip_DecodesTheSamples(string file)
        {
            AudioClip clip = null;
            LoadTool.LoadAudioClip(TestData.File(file), c => clip = c);

            Assert.Equal(1, clip.channels);
            Assert.Equal(22050, clip.frequency);
            // 2205 samples is 0.1 s at 22050 Hz; the upper bound allows up to two extra
            // 1152-sample frames beyond that.
            Assert.InRange(clip.samples, 2205, 2205 + 2 * 1152);
            float[] samples = new float[clip.samples];
            clip.GetData(samples, 0);
            Assert.InRange(samples.Max(), 0.15f, 0.35f);
        }

        [Fact]
        public void GetColorByString_ReadsHexChannelsWithOptionalAlpha()
        {
            Assert.Equal(new Color(1, 128 / 255f, 0, 1), LoadTool.GetColorByString("#FF8000"));
            Assert.Equal(64 / 255f, LoadTool.GetColorByString("#FF800040").a);
            Assert.Equal(new Color(1, 1, 1, 1), LoadTool.GetColorByString(null));
        }
    }
}
