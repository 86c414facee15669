using System;
using System.IO;
using System.Text;

namespace Tagman.Tests
{
    /// <summary>
    /// Builds small audio files for the tests: a few MPEG frames of silence, a minimal FLAC, a minimal WAV.
    /// fill varies the audio bytes (the MP3 stays silent); tags, if given, are then written with TagLib.
    /// </summary>
    public static class AudioFiles
    {
        public static string NewPath(string ext)
        {
            var dir = Path.Combine(Path.GetTempPath(), "Tagman.Tests");
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, Guid.NewGuid().ToString("N") + ext);
        }

        public static string Mp3(string path, Action<TagLib.File> tags = null, byte fill = 0)
        {
            // MPEG-1 Layer III, 128 kbit/s, 44.1 kHz, mono: 417 bytes a frame. Zero side info = no audio data.
            var data = new byte[10 * 417];
            for (int i = 0; i < data.Length; i += 417)
            {
                data[i] = 0xFF; data[i + 1] = 0xFB; data[i + 2] = 0x90; data[i + 3] = 0xC0;
                for (int j = 21; j < 417; j++)
                    data[i + j] = fill;
            }
            return Write(path, data, tags);
        }

        public static string Flac(string path, Action<TagLib.File> tags = null, byte fill = 0)
        {
            var ms = new MemoryStream();
            ms.Write(Encoding.ASCII.GetBytes("fLaC"));
            // Last metadata block: STREAMINFO, 34 bytes. Blocks of 4096, 44.1 kHz, mono, 16 bit, 4096 samples.
            ms.Write(new byte[] { 0x80, 0, 0, 34, 0x10, 0x00, 0x10, 0x00, 0, 0, 0, 0, 0, 0,
                0x0A, 0xC4, 0x40, 0xF0, 0, 0, 0x10, 0x00 });
            ms.Write(new byte[16]);
            var audio = new byte[256];
            Array.Fill(audio, fill);
            ms.Write(audio);
            return Write(path, ms.ToArray(), tags);
        }

        public static string Wav(string path, Action<TagLib.File> tags = null, byte fill = 0)
        {
            // PCM, mono, 8 kHz, 16 bit, 0.1 s.
            const int size = 1600;
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(36 + size); w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(16000); w.Write((short)2); w.Write((short)16);
            w.Write(Encoding.ASCII.GetBytes("data")); w.Write(size);
            for (int i = 0; i < size; i++)
                w.Write(fill);
            return Write(path, ms.ToArray(), tags);
        }

        private static string Write(string path, byte[] data, Action<TagLib.File> tags)
        {
            File.WriteAllBytes(path, data);
            if (tags != null)
            {
                using (var file = TagLib.File.Create(path))
                {
                    tags(file);
                    file.Save();
                }
            }
            return path;
        }
    }
}
