/*
 * These tests check the Mp3Lib readers and writers against real files. AudioFiles builds each file
 * through TagLib, and TagLib reopens it afterwards to see what reached disk. Mp3FileTagLib covers
 * mp3 and flac, and WavFile covers wav. Reads are compared as the six strings from Fields. The
 * trailing flags of Save are changeAlbum, clearOtherTags and writing ID3v1, as the cases below
 * show. SaveFlac takes no ID3v1 flag.
 */
using System;
using System.IO;
using Mp3Lib;
using TagLib;
using Xunit;

namespace Tagman.Tests
{
    public class Mp3LibTests
    {
        /// <summary>
        /// Fills more fields than Fields reads. Comment and AlbumArtist are the witnesses later
        /// tests use to see whether untouched fields survive a save.
        /// </summary>
        private static void SetTags(TagLib.File f)
        {
            f.Tag.Performers = new[] { "Performer" };
            f.Tag.AlbumArtists = new[] { "AlbumArtist" };
            f.Tag.Title = "Title";
            f.Tag.Album = "Album";
            f.Tag.Genres = new[] { "Rock" };
            f.Tag.Track = 3;
            f.Tag.Year = 1999;
            f.Tag.Comment = "Comment";
        }

        /// <summary>
        /// Any extension other than .mp3 or .flac yields a WAV file. Passing no tags action gives
        /// an untagged file, used as the empty case.
        /// </summary>
        private static string Create(string ext, Action<TagLib.File> tags = null)
        {
            var path = AudioFiles.NewPath(ext);
            return ext == ".mp3" ? AudioFiles.Mp3(path, tags) : ext == ".flac" ? AudioFiles.Flac(path, tags) : AudioFiles.Wav(path, tags);
        }

        /// <summary>
        /// Track and year are nullable and become null strings, so an untagged file compares equal
        /// to new string[6], which is six nulls.
        /// </summary>
        private static string[] Fields(Mp3FileTagLib f) => new[] { f.Artist, f.Title, f.Album, f.Genre, f.TrackNum?.ToString(), f.Year?.ToString() };

        /// <summary>
        /// Same six fields as the other overload, needed because WavFile and Mp3FileTagLib share no
        /// type here.
        /// </summary>
        private static string[] Fields(WavFile f) => new[] { f.Artist, f.Title, f.Album, f.Genre, f.TrackNum?.ToString(), f.Year?.ToString() };

        private static TagLib.File Open(string path) => TagLib.File.Create(path);

        /// <summary>
        /// The expected artist differs by format because WavFile reads the artist from AlbumArtist,
        /// while mp3 and flac read it from Performer.
        /// </summary>
        [Theory]
        [InlineData(".mp3", "Performer")]
        [InlineData(".flac", "Performer")]
        [InlineData(".wav", "AlbumArtist")]
        public void ReadsTags(string ext, string artist)
        {
            var path = Create(ext, SetTags);
            var fields = ext == ".wav" ? Fields(new WavFile(path)) : Fields(new Mp3FileTagLib(path));
            Assert.Equal(new[] { artist, "Title", "Album", "Rock", "3", "1999" }, fields);
            var empty = Create(ext);
            // An untagged file reads as nulls in every field, not as empty strings or zero.
            Assert.Equal(new string[6], ext == ".wav" ? Fields(new WavFile(empty)) : Fields(new Mp3FileTagLib(empty)));
        }

        [Fact]
        public void SaveWritesId3v23AndKeepsOtherFields()
        {
            var path = Create(".mp3", SetTags);
            // The arguments are artist, title, album, genre, track, year, then null, and the three
            // flags all false.
            new Mp3FileTagLib(path).Save("Artist", "T", "Al", "Pop", 5, 2001, null, false, false, false);

            Assert.Equal(new[] { "Artist", "T", "Al", "Pop", "5", "2001" }, Fields(new Mp3FileTagLib(path)));
            using var f = Open(path);
            // With the ID3v1 flag false, the tag types on disk are exactly Id3v2, with no ID3v1
            // tag added.
            Assert.Equal(TagTypes.Id3v2, f.TagTypesOnDisk);
            Assert.Equal(3, ((TagLib.Id3v2.Tag)f.GetTag(TagTypes.Id3v2)).Version);
            // Comment and AlbumArtist were not arguments to Save, so they must come through
            // unchanged.
            Assert.Equal("Comment", f.Tag.Comment);
            Assert.Equal("AlbumArtist", f.Tag.FirstAlbumArtist);
        }

        [Fact]
        public void SaveRules()
        {
            // ID3v1 only with setId3TagV1; clearOtherTags drops the comment.
            var path = Create(".mp3", SetTags);
            // Flags (false, true, true) mean keep the cover, clear other tags, and write ID3v1.
            new Mp3FileTagLib(path).Save("Artist", "T", "Al", "Pop", 5, 2001, null, false, true, true);
            using (var f = Open(path))
            {
                Assert.Equal(TagTypes.Id3v1 | TagTypes.Id3v2, f.TagTypesOnDisk);
                Assert.Equal("T", f.GetTag(TagTypes.Id3v1).Title);
                Assert.Null(f.Tag.Comment);
                Assert.Null(f.Tag.FirstAlbumArtist);
            }

            // Keeping other fields also works when a new ID3v1 tag is written.
            path = Create(".mp3", SetTags);
            new Mp3FileTagLib(path).Save("Artist", "T", "Al", "Pop", 5, 2001, null, false, false, true);
            using (var f = Open(path))
            {
                Assert.Equal("Comment", f.GetTag(TagTypes.Id3v2).Comment);
                Assert.Equal("Comment", f.GetTag(TagTypes.Id3v1).Comment);
            }

            // Null or empty artist and genre are not written, nor null track and year: the rebuilt tag has none.
            // Null title and album are written, so they are cleared.
            path = Create(".mp3", SetTags);
            new Mp3FileTagLib(path).Save("", null, null, null, null, null, null, false, false, false);
            Assert.Equal(new string[6], Fields(new Mp3FileTagLib(path)));
        }

        [Fact]
        public void SaveKeepsCoverUnlessChangeAlbum()
        {
            // An eight-byte picture is enough here; only the count of pictures is checked after
            // the save.
            Action<TagLib.File> cover = f => f.Tag.Pictures = new IPicture[] { new TagLib.Picture(new ByteVector(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 1, 2, 3, 4 })) };
            foreach (var ext in new[] { ".mp3", ".flac", ".wav" })
            {
                // Each of the three formats is run both with and without changeAlbum, and each run
                // uses a fresh file.
                foreach (var changeAlbum in new[] { false, true })
                {
                    var path = Create(ext, cover);
                    if (ext == ".mp3")
                        new Mp3FileTagLib(path).Save("A", "T", null, null, null, null, null, changeAlbum, false, false);
                    else if (ext == ".flac")
                        new Mp3FileTagLib(path).SaveFlac("A", "T", null, null, null, null, null, changeAlbum, false);
                    else
                        new WavFile(path).Save("A", "T", null, null, null, null, null, changeAlbum, false, false);
                    using var f = Open(path);
                    // The cover survives a save unless changeAlbum is true, in which case none is
                    // left.
                    Assert.Equal(changeAlbum ? 0 : 1, f.Tag.Pictures.Length);
                    Assert.Equal("T", f.Tag.Title);
                }
            }
        }

        [Fact]
        public void SaveFlacWritesTagsAndKeepsComment()
        {
            var path = Create(".flac", SetTags);
            // SaveFlac's last two arguments are changeAlbum and clearOtherTags; no ID3v1 applies
            // to FLAC.
            new Mp3FileTagLib(path).SaveFlac("Artist", "T", "Al", "Pop", 5, 2001, null, false, false);

            Assert.Equal(new[] { "Artist", "T", "Al", "Pop", "5", "2001" }, Fields(new Mp3FileTagLib(path)));
            using var f = Open(path);
            Assert.Equal("Comment", f.Tag.Comment);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void WavSaveWritesTagsAndKeepsOthersUnlessCleared(bool changeAlbum)
        {
            var path = Create(".wav", SetTags);
            new WavFile(path).Save("Artist", "T", "Al", "Pop", 5, 2001, null, changeAlbum, false, false);
            Assert.Equal(new[] { "Artist", "T", "Al", "Pop", "5", "2001" }, Fields(new WavFile(path)));
            using (var f = Open(path))
            {
                Assert.Equal("Comment", f.Tag.Comment);
                // Performer still holds the value from SetTags, because WavFile writes the artist
                // into AlbumArtist, as the assertion further down confirms.
                Assert.Equal("Performer", f.Tag.FirstPerformer);
            }

            // A null artist is not written; the artist stays (kept in place, or copied into the new tag).
            new WavFile(path).Save(null, "T2", null, null, null, null, null, changeAlbum, false, false);
            var fields = Fields(new WavFile(path));
            // The album was passed as null, so it is cleared, while the null artist leaves
            // "Artist" in place.
            Assert.Equal(new[] { "Artist", "T2", null }, new[] { fields[0], fields[1], fields[2] });

            // With clearOtherTags true, the comment and performer are gone and only the written
            // artist remains, stored in AlbumArtist.
            new WavFile(path).Save("B", "T", null, null, null, null, null, changeAlbum, true, false);
            using (var f = Open(path))
            {
                Assert.Null(f.Tag.Comment);
                Assert.Null(f.Tag.FirstPerformer);
                Assert.Equal("B", f.Tag.FirstAlbumArtist);
            }
        }

        [Fact]
        public void ClearRaisesChangedAndEmptiesTagsInMemory()
        {
            // Clear is checked on the in-memory properties only; nothing is saved afterwards.
            var mp3 = new Mp3FileTagLib(Create(".mp3", SetTags));
            var wav = new WavFile(Create(".wav", SetTags));
            int raised = 0;
            mp3.Changed += (s, e) => raised++;
            wav.Changed += (s, e) => raised++;
            mp3.Clear();
            wav.Clear();
            // Two handlers share one counter, so 2 means Changed fired exactly once per Clear.
            Assert.Equal(2, raised);
            Assert.Equal(new string[6], Fields(mp3));
            Assert.Equal(new string[6], Fields(wav));
        }

        [Fact]
        public void ConstructorErrors()
        {
            // An empty path raises ArgumentNullException, not ArgumentException.
            Assert.Throws<ArgumentNullException>(() => new Mp3FileTagLib(""));
            Assert.Throws<ArgumentNullException>(() => new WavFile(""));
            var corrupt = AudioFiles.NewPath(".mp3");
            // A hundred zero bytes are not a readable MP3. The constructor wraps TagLib's
            // CorruptFileException in an ApplicationException.
            System.IO.File.WriteAllBytes(corrupt, new byte[100]);
            var ex = Assert.Throws<ApplicationException>(() => new Mp3FileTagLib(corrupt));
            Assert.IsType<CorruptFileException>(ex.InnerException);
        }
    }
}
