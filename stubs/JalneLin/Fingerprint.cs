// Stand-in for the maker's music service client: the audio fingerprint that client and stand-in server share.
using System;
using System.IO;
using System.Security.Cryptography;

namespace JalneLin
{
    public static class Fingerprint
    {
        /// <summary>
        /// SHA-1 (hex) of the bytes between TagLib's invariant start and end positions: the audio without its tags.
        /// TagLib counts a FLAC file's metadata blocks in, so they are skipped here.
        /// </summary>
        public static string Of(string path)
        {
            long start, end;
            using (var file = TagLib.File.Create(path))
            {
                start = file.InvariantStartPosition;
                end = file.InvariantEndPosition;
            }
            using (var stream = File.OpenRead(path))
            {
                stream.Position = start;
                start = SkipFlacMetadata(stream);
                stream.Position = start;
                var bytes = new byte[end - start];
                stream.ReadExactly(bytes);
                return Convert.ToHexString(SHA1.HashData(bytes)).ToLowerInvariant();
            }
        }

        /// <summary>
        /// After "fLaC", blocks of a 4-byte header (last-block flag, type, 24-bit length) and their data;
        /// returns the position of the audio frames, or the given position when no "fLaC" stands there.
        /// </summary>
        private static long SkipFlacMetadata(Stream stream)
        {
            var start = stream.Position;
            var header = new byte[4];
            if (stream.Read(header, 0, 4) < 4 || header[0] != 'f' || header[1] != 'L' || header[2] != 'a' || header[3] != 'C')
                return start;
            do
            {
                stream.ReadExactly(header);
                stream.Position += header[1] << 16 | header[2] << 8 | header[3];
            }
            while ((header[0] & 0x80) == 0);
            return stream.Position;
        }
    }
}
