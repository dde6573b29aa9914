using System;

/// <summary>
/// The samples of a 16-bit PCM WAV file, the left channel as floats from -1 to 1.
/// </summary>
public class WAV
{
    public float[] LeftChannel { get; private set; }
    public int ChannelCount { get; private set; }
    public int SampleCount { get; private set; }
    public int Frequency { get; private set; }

    public WAV(byte[] wav)
    {
        ChannelCount = BitConverter.ToInt16(wav, 22);
        Frequency = BitConverter.ToInt32(wav, 24);

        // Chunks follow the 12-byte RIFF header; the samples are in the one named "data".
        int position = 12;
        while (wav[position] != 'd' || wav[position + 1] != 'a' || wav[position + 2] != 't' || wav[position + 3] != 'a')
        {
            position += 8 + BitConverter.ToInt32(wav, position + 4);
        }
        int dataSize = BitConverter.ToInt32(wav, position + 4);
        position += 8;

        SampleCount = dataSize / 2 / ChannelCount;
        LeftChannel = new float[SampleCount];
        for (int i = 0; i < SampleCount; i++)
        {
            LeftChannel[i] = BitConverter.ToInt16(wav, position + i * 2 * ChannelCount) / 32768f;
        }
    }

    public override string ToString()
    {
        return string.Format("[WAV: LeftChannel={0}, ChannelCount={1}, SampleCount={2}, Frequency={3}]", LeftChannel, ChannelCount, SampleCount, Frequency);
    }
}
