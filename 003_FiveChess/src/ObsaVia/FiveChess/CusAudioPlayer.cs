/*
 * Turns in-memory wav, ogg and mp3 data into AudioClips. Wav is parsed by hand: the chunks are
 * walked to read the format, then the data chunk's samples are scaled to floats between -1 and 1.
 * Ogg and mp3 go through NVorbis and NLayer readers, whose sample reads ReadAll drains into one
 * array. Each path ends in Create, which sizes the clip in frames and copies the interleaved
 * samples in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NLayer;
using NVorbis;
using UnityEngine;

namespace ObsaVia.FiveChess
{
    /// <summary>
    /// Decodes wav (PCM), ogg (Vorbis) and mp3 file data into AudioClips holding the samples.
    /// </summary>
    public static class CusAudioPlayer
    {
        public static AudioClip FromWavData(byte[] data)
        {
            int channels = 0;
            int rate = 0;
            int bits = 0;
            // Starts at 12, past the RIFF header. Each chunk is a 4-byte id, a 4-byte length, then
            // its body.
            for (int pos = 12; pos + 8 <= data.Length;)
            {
                string id = System.Text.Encoding.ASCII.GetString(data, pos, 4);
                int length = BitConverter.ToInt32(data, pos + 4);
                if (id == "fmt ")
                {
                    // fmt body offsets: channels at 2, sample rate at 4, bits per sample at 14.
                    channels = BitConverter.ToInt16(data, pos + 10);
                    rate = BitConverter.ToInt32(data, pos + 12);
                    bits = BitConverter.ToInt16(data, pos + 22);
                }
                else if (id == "data")
                {
                    int bytes = bits / 8;
                    // Clamps to the bytes actually present. For example, 1000 bytes of 16-bit data
                    // gives 500 samples, interleaved across channels.
                    int count = Math.Min(length, data.Length - pos - 8) / bytes;
                    float[] samples = new float[count];
                    for (int i = 0; i < count; i++)
                    {
                        int at = pos + 8 + i * bytes;
                        // 8-bit samples are unsigned around 128. 24-bit samples sign-extend
                        // through the sbyte cast. Any other width is read as 32-bit.
                        samples[i] = bits == 8 ? (data[at] - 128) / 128f
                            : bits == 16 ? BitConverter.ToInt16(data, at) / 32768f
                            : bits == 24 ? ((data[at] | (data[at + 1] << 8) | ((sbyte)data[at + 2] << 16)) / 8388608f)
                            : BitConverter.ToInt32(data, at) / 2147483648f;
                    }
                    return Create("wav", samples, channels, rate);
                }
                // Chunks are padded to an even length, so a length of 7 advances 8 + 7 + 1 = 16
                // bytes.
                pos += 8 + length + (length & 1);
            }
            return null;
        }

        public static AudioClip FromOggData(byte[] data)
        {
            using (VorbisReader reader = new VorbisReader(new MemoryStream(data), true))
            {
                return Create("ogg", ReadAll(reader.ReadSamples), reader.Channels, reader.SampleRate);
            }
        }

        public static AudioClip FromMp3Data(byte[] data)
        {
            MpegFile reader = new MpegFile(new MemoryStream(data));
            return Create("mp3", ReadAll(reader.ReadSamples), reader.Channels, reader.SampleRate);
        }

        static float[] ReadAll(Func<float[], int, int, int> read)
        {
            List<float> all = new List<float>();
            float[] buffer = new float[4096];
            int n;
            // A return of 0 from the decoder ends the stream.
            while ((n = read(buffer, 0, buffer.Length)) > 0)
            {
                all.AddRange(new ArraySegment<float>(buffer, 0, n));
            }
            return all.ToArray();
        }

        static AudioClip Create(string name, float[] samples, int channels, int rate)
        {
            // The length is in frames per channel: 4096 stereo floats give 2048.
            AudioClip clip = AudioClip.Create(name, samples.Length / channels, channels, rate, false);
            clip.SetData(samples, 0);
            return clip;
        }
    }
}
