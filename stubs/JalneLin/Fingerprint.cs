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
                var bytes = new byte[end - start];
                stream.ReadExactly(bytes);
                return Convert.ToHexString(SHA1.HashData(bytes)).ToLowerInvariant();
            }
        }
    }
}
