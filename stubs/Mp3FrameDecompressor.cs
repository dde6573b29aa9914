// Stand-in for Windows' ACM MP3 codec, which NAudio's Mp3FileReader asks for and no machine here
// has: each MP3 frame that NAudio reads is decoded by NLayer into 16-bit PCM.
using System;
using NAudio.Wave;
using NLayer;

public class Mp3FrameDecompressor : IMp3FrameDecompressor
{
    private readonly MpegFrameDecoder decoder = new MpegFrameDecoder();
    private readonly float[] samples = new float[1152 * 2];

    public WaveFormat OutputFormat { get; }

    public Mp3FrameDecompressor(WaveFormat sourceFormat)
    {
        OutputFormat = new WaveFormat(sourceFormat.SampleRate, 16, sourceFormat.Channels);
    }

    public int DecompressFrame(Mp3Frame frame, byte[] dest, int destOffset)
    {
        int count = decoder.DecodeFrame(new Frame(frame), samples, 0);
        for (int i = 0; i < count; i++)
        {
            short sample = (short)(Math.Clamp(samples[i], -1f, 1f) * short.MaxValue);
            dest[destOffset + 2 * i] = (byte)sample;
            dest[destOffset + 2 * i + 1] = (byte)(sample >> 8);
        }
        return count * 2;
    }

    public void Reset() => decoder.Reset();

    public void Dispose()
    {
    }

    /// <summary>
    /// NAudio's frame as NLayer reads it: the header's fields, then the bits after the header (and
    /// its CRC, when there is one).
    /// </summary>
    private class Frame : IMpegFrame
    {
        private readonly Mp3Frame frame;
        private int bitPosition;

        public Frame(Mp3Frame frame)
        {
            this.frame = frame;
            Reset();
        }

        public int SampleRate => frame.SampleRate;
        public int SampleRateIndex => (frame.RawData[2] >> 2) & 3;
        public int FrameLength => frame.FrameLength;
        public int BitRate => frame.BitRate;
        public NLayer.MpegVersion Version => frame.MpegVersion == NAudio.Wave.MpegVersion.Version1 ? NLayer.MpegVersion.Version1
            : frame.MpegVersion == NAudio.Wave.MpegVersion.Version2 ? NLayer.MpegVersion.Version2 : NLayer.MpegVersion.Version25;
        public NLayer.MpegLayer Layer => (NLayer.MpegLayer)(4 - (int)frame.MpegLayer);
        public MpegChannelMode ChannelMode => (MpegChannelMode)(int)frame.ChannelMode;
        public int ChannelModeExtension => frame.ChannelExtension;
        public int SampleCount => frame.SampleCount;
        public int BitRateIndex => frame.BitRateIndex;
        public bool IsCopyrighted => frame.Copyright;
        public bool HasCrc => frame.CrcPresent;
        /// <summary>
        /// This frame never reports itself corrupted, and no CRC is checked, so a damaged frame is
        /// decoded as it stands.
        /// </summary>
        public bool IsCorrupted => false;

        public void Reset() => bitPosition = (HasCrc ? 6 : 4) * 8;

        public int ReadBits(int bitCount)
        {
            int value = 0;
            for (int i = 0; i < bitCount; i++, bitPosition++)
            {
                int index = bitPosition >> 3;
                // Bits past the end of the frame's raw data read as zeros instead of failing.
                int bit = index < frame.RawData.Length ? (frame.RawData[index] >> (7 - (bitPosition & 7))) & 1 : 0;
                value = (value << 1) | bit;
            }
            return value;
        }
    }
}
