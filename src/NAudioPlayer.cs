/*
 * Converts MP3 bytes into a Unity AudioClip. NAudio decodes the frames to PCM, and AudioMemStream
 * writes that PCM into an in-memory WAV file. The WAV type then supplies the sample count,
 * frequency and left-channel samples used to build the clip.
 */
using UnityEngine;
using NAudio.Wave;
using System;
using System.IO;

public static class NAudioPlayer
{
    public static AudioClip FromMp3Data( byte[] data )
    {
        var mp3Stream = new MemoryStream( data );
        using Mp3FileReaderBase mp3File = new Mp3FileReaderBase( mp3Stream, wf => new Mp3FrameDecompressor( wf ) );

        using WaveStream pcmStream = WaveFormatConversionStream.CreatePcmStream( mp3File ); 

        WAV wav = new WAV( AudioMemStream( pcmStream ).ToArray() );

        Debug.Log( wav );

        // One channel and no streaming; only the left channel is copied into the clip, at sample
        // offset 0.
        AudioClip audioClip = AudioClip.Create("testSound", wav.SampleCount, 1, wav.Frequency, false);

        audioClip.SetData( wav.LeftChannel, 0 );

        return audioClip;
    }

    /// <summary>
    /// Reads the whole stream after rewinding to position 0, and writes only what was read.
    /// Convert.ToInt32 throws for streams longer than int.MaxValue bytes.
    /// </summary>
    private static MemoryStream AudioMemStream( WaveStream waveStream )
    {
        MemoryStream outputStream = new MemoryStream();
        // The WAV header is completed when the using block disposes the writer, so the caller
        // reads the bytes only after this method returns.
        using ( WaveFileWriter waveStreamWriter = new WaveFileWriter( outputStream, waveStream.WaveFormat ) )
        {
            byte[] bytes = new byte[waveStream.Length];
            waveStream.Position = 0;
            int length = waveStream.ReadAtLeast( bytes, Convert.ToInt32( waveStream.Length ), false );
            waveStreamWriter.Write( bytes, 0, length );
            waveStreamWriter.Flush();
        }
        return outputStream;
    }
}
