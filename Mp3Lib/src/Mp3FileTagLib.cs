/*
 * Opens one audio file with TagLib and exposes its main tags through IMp3File, reading every value
 * from the file's combined tag. Save (ID3v1/ID3v2) and SaveFlac (FLAC metadata and Xiph) follow
 * the same path: snapshot the current pictures and old tags, remove all tags, create fresh ones,
 * optionally copy the secondary fields back, apply the given values, encode any new cover art as
 * JPEG, write the file, and only then rethrow a picture failure. Clear empties the tags in memory
 * and raises Changed but does not write to disk. The Image and Picture getters decode the first
 * embedded picture, to a WPF image and a GDI+ bitmap respectively.
 */
using System;
using System.Linq;
using TagLib;
using System.Windows.Media.Imaging;
using System.Drawing;
using System.IO;
using System.Windows.Media;
using TagLib.Id3v2;
using Tag = TagLib.Tag;
using File = TagLib.File;
using System.Runtime.ExceptionServices;

namespace Mp3Lib
{
    public class Mp3FileTagLib : IMp3File
    {
        /// <summary>
        /// The single TagLib file created in the constructor; all getters and both save methods go
        /// through its Tag, so edits build up on this object until a save method writes them out.
        /// </summary>
        private File _file;

        public event EventHandler Changed;

        /// <summary>
        /// In this class only Clear raises Changed; neither save method does.
        /// </summary>
        private void OnChanged()
        {
            if (Changed != null)
            {
                Changed(this, new EventArgs());
            }
        }


        public Mp3FileTagLib(string path)
        {
            // Both null and an empty string are rejected with ArgumentNullException.
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException("path");
            }
            try
            {
                // File.Create picks the TagLib file type for the path; any exception other than
                // CorruptFileException propagates unchanged.
                _file = File.Create(path);
            }
            catch (CorruptFileException ex)
            {
                // The message is kept and the original exception is attached as the inner
                // exception.
                throw new ApplicationException(ex.Message, ex);
            }
        }

        /// <summary>Sets all tags at once.
        /// To clear a field, pass null as the parameter.
        /// </summary>
        /// <param name="artist"></param>
        /// <param name="title"></param>
        /// <param name="album"></param>
        /// <param name="genre"></param>
        /// <param name="trackNum"></param>
        /// <param name="year"></param>
        /// <param name="albumart"></param>
        /// <param name="changeAlbum"></param>
        /// <param name="clearOtherTags">Specifies whether to delete all other than famous 8 tags.</param>
        public void SaveFlac(string artist, string title, string album, string genre, short? trackNum, short? year, Bitmap albumart,
            bool changeAlbum, bool clearOtherTags)
        {
            // Taken before RemoveTags so the existing pictures can be put back when changeAlbum is
            // false.
            var oldPictures = this._file.Tag.Pictures;
            var oldFlac = _file.GetTag(TagTypes.FlacMetadata);
            var oldXiph = _file.GetTag(TagTypes.Xiph);

            // From here on the file has only fresh, empty tags, so any field not set below or
            // copied by CopyNonTagmanTags is dropped on save.
            _file.RemoveTags(TagTypes.AllTags);
            Tag newFlacTag = _file.GetTag(TagTypes.FlacMetadata, true);
            Tag newXiphTag = _file.GetTag(TagTypes.Xiph, true);

            // When other tags are kept, both old tags must already exist in the file, because
            // CopyNonTagmanTags needs a non-null source.
            if (!clearOtherTags)
            {
                CopyNonTagmanTags(ref newFlacTag, oldFlac);
                CopyNonTagmanTags(ref newXiphTag, oldXiph);
            }

            // A null or empty artist leaves performers unset on the fresh tag, and
            // CopyNonTagmanTags does not copy performers, so a blank artist removes it.
            if (!string.IsNullOrEmpty(artist))
            {
                _file.Tag.Performers = new string[] { artist };
            }

            // Title and album are assigned even when null, which clears them.
            _file.Tag.Title = title;
            _file.Tag.Album = album;

            if (!string.IsNullOrEmpty(genre))
            {
                _file.Tag.Genres = new string[] { genre };
            }

            // Null leaves the track unset; a value such as 7 is stored as 7, while a negative
            // short wraps to a large unsigned number unless overflow checking is turned on.
            if (trackNum != null)
            {
                _file.Tag.Track = (uint)trackNum;
            }

            if(year != null)
            {
                _file.Tag.Year = (uint)year;
            }

            // Holds a picture failure so it can be rethrown after the text tags are saved.
            Exception ex = null;
            // If changeAlbum is true and albumart is null, nothing is assigned, so the fresh tags
            // carry no picture and the cover is removed.
            if (changeAlbum)
            {
                if (albumart != null)
                {
                    try
                    {
                        using (var ms = new MemoryStream())
                        {
                            // Whatever the source format, the image is re-encoded as JPEG, which
                            // is why the MIME type below is fixed to image/jpeg.
                            albumart.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                            byte[] data = ms.ToArray();

                            TagLib.Flac.Picture coverPictureFrame = new TagLib.Flac.Picture(new TagLib.Picture(new ByteVector(data, data.Length)));
                            coverPictureFrame.MimeType = "image/jpeg";
                            coverPictureFrame.Type = PictureType.FrontCover;

                            _file.Tag.Pictures = new IPicture[] { coverPictureFrame };
                        }
                    }
                    catch (AccessViolationException)
                    {
                        // Retries on a copy made with new Bitmap(albumart); if the copy fails with
                        // the same exception, pictures are cleared and the exception is kept,
                        // while any other exception type escapes before the file is saved.
                        try
                        {
                            using var bmp = new Bitmap(albumart);
                            using (var ms = new MemoryStream())
                            {                                
                                bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                                byte[] data = ms.ToArray();

                                TagLib.Flac.Picture coverPictureFrame = new TagLib.Flac.Picture(new TagLib.Picture(new ByteVector(data, data.Length)));
                                coverPictureFrame.MimeType = "image/jpeg";
                                coverPictureFrame.Type = PictureType.FrontCover;

                                _file.Tag.Pictures = new IPicture[] { coverPictureFrame };
                            }
                        }
                        catch (AccessViolationException ex1)
                        {
                            _file.Tag.Pictures = null;
                            ex = ex1;
                        }
                    }
                    catch (InvalidOperationException)
                    {
                        // Same copy-and-retry as above, for an InvalidOperationException raised by
                        // the first encoding attempt.
                        try
                        {
                            using var bmp = new Bitmap(albumart);

                            using (var ms = new MemoryStream())
                            {                        
                                bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                                byte[] data = ms.ToArray();

                                TagLib.Flac.Picture coverPictureFrame = new TagLib.Flac.Picture(new TagLib.Picture(new ByteVector(data, data.Length)));
                                coverPictureFrame.MimeType = "image/jpeg";
                                coverPictureFrame.Type = PictureType.FrontCover;

                                _file.Tag.Pictures = new IPicture[] { coverPictureFrame };
                            }
                        }
                        catch (InvalidOperationException ex1)
                        {
                            _file.Tag.Pictures = null;
                            ex = ex1;

                        }
                    }
                }
            }
            else
            {
                // Restores the pictures that were captured before the tags were removed.
                _file.Tag.Pictures = oldPictures;
            }
            // Saving comes before the rethrow, so a cover-art failure still leaves the new text
            // tags on disk.
            _file.Save();

            if(ex != null)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sets all tags at once.
        /// To clear a field, pass null as the parameter.
        /// </summary>
        /// <param name="artist"></param>
        /// <param name="title"></param>
        /// <param name="album"></param>
        /// <param name="genre"></param>
        /// <param name="trackNum"></param>
        /// <param name="year"></param>
        /// <param name="albumart"></param>
        /// <param name="changeAlbum"></param>
        /// <param name="clearOtherTags">Specifies whether to delete all other than famous 8 tags.</param>
        /// <param name="setId3TagV1">Specifies whether to set ID3 v 1 tags.</param>
        [HandleProcessCorruptedStateExceptions]
        public void Save(string artist, string title, string album, string genre, short? trackNum, short? year, Bitmap albumart,
            bool changeAlbum, bool clearOtherTags, bool setId3TagV1)
        {
            // The HandleProcessCorruptedStateExceptions attribute on this method lets the
            // AccessViolationException handlers run on .NET Framework, where such exceptions
            // otherwise skip catch blocks.
            var oldPictures = this._file.Tag.Pictures;
            var oldId3v1 = _file.GetTag(TagTypes.Id3v1);
            var oldId3V2 = _file.GetTag(TagTypes.Id3v2);
            
            _file.RemoveTags(TagTypes.AllTags);
            // Stays null when setId3TagV1 is false, so no ID3v1 tag is created and its copy step
            // below is skipped.
            Tag newTagV1 = null;
            if(setId3TagV1)
            {
                newTagV1 = _file.GetTag(TagTypes.Id3v1, true);
            }
            
            // The ID3v2 tag is always created, and the version fix-up below relies on it existing.
            Tag newTagV2 = _file.GetTag(TagTypes.Id3v2, true);

            // With clearOtherTags false, the file must already have had an ID3v2 tag, and an ID3v1
            // tag too when setId3TagV1 is true, because CopyNonTagmanTags needs a non-null source.
            if (!clearOtherTags)
            {
                CopyNonTagmanTags(ref newTagV2, oldId3V2);
                if(newTagV1 != null)
                {
                    CopyNonTagmanTags(ref newTagV1, oldId3v1);   
                }
            }

            // Performers, title, album, genre, track and year follow the same rules as in
            // SaveFlac: null or empty artist and genre are skipped, title and album are always
            // assigned, and null numbers leave the field unset.
            if (!string.IsNullOrEmpty(artist))
            {
                _file.Tag.Performers = new string[] { artist };
            }

            _file.Tag.Title = title;
            _file.Tag.Album = album;

            if (!string.IsNullOrEmpty(genre))
            {
                _file.Tag.Genres = new string[] { genre };
            }

            if (trackNum != null)
            {
                _file.Tag.Track = (uint)trackNum;
            }

            if(year != null)
            {
                _file.Tag.Year = (uint)year;
            }            

            Exception ex = null;
            if (changeAlbum)
            {
                if (albumart != null)
                {
                    try
                    {
                        using (var ms = new MemoryStream())
                        {
                            albumart.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                            byte[] data = ms.ToArray();

                            AttachedPictureFrame coverPictureFrame = new AttachedPictureFrame(new TagLib.Picture(new ByteVector(data, data.Length)));
                            // Latin1 is only the initial encoding; the loop before saving resets
                            // every attached picture frame to UTF8.
                            coverPictureFrame.TextEncoding = StringType.Latin1;
                            coverPictureFrame.MimeType = "image/jpeg";
                            coverPictureFrame.Type = PictureType.FrontCover;

                            _file.Tag.Pictures = new IPicture[] { coverPictureFrame };
                        }
                    }
                    catch (AccessViolationException)
                    {
                        // Retries with a copy of albumart; the same exception on the copy clears
                        // pictures and is kept for rethrow after saving, while other exception
                        // types escape without saving.
                        try
                        {
                            using var bmp = new Bitmap(albumart);
                            using (var ms = new MemoryStream())
                            {                                
                                bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                                byte[] data = ms.ToArray();

                                AttachedPictureFrame coverPictureFrame = new AttachedPictureFrame(new TagLib.Picture(new ByteVector(data, data.Length)));
                                coverPictureFrame.TextEncoding = StringType.Latin1;
                                coverPictureFrame.MimeType = "image/jpeg";
                                coverPictureFrame.Type = PictureType.FrontCover;

                                _file.Tag.Pictures = new IPicture[] { coverPictureFrame };
                            }
                        }
                        catch (AccessViolationException ex1)
                        {
                            _file.Tag.Pictures = null;
                            ex = ex1;
                        }
                    }
                    catch (InvalidOperationException)
                    {
                        // Copy-and-retry for InvalidOperationException. This frame gets no
                        // explicit encoding here; the loop below assigns one.
                        try
                        {
                            using var bmp = new Bitmap(albumart);
                            using (var ms = new MemoryStream())
                            {                                
                                bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                                byte[] data = ms.ToArray();

                                AttachedPictureFrame coverPictureFrame = new AttachedPictureFrame(new TagLib.Picture(new ByteVector(data, data.Length)));
                                coverPictureFrame.MimeType = "image/jpeg";
                                coverPictureFrame.Type = PictureType.FrontCover;

                                _file.Tag.Pictures = new IPicture[] { coverPictureFrame };
                            }
                        }
                        catch (InvalidOperationException ex1)
                        {
                            _file.Tag.Pictures = null;
                            ex = ex1;
                        }
                    }
                }       
            }
            else
            {
                _file.Tag.Pictures = oldPictures;
            }

            // Forces the ID3v2 tag to be written as version 2.3.
            var id3V2Tag = _file.GetTag(TagTypes.Id3v2) as TagLib.Id3v2.Tag;
            if(id3V2Tag != null)
            {
                id3V2Tag.Version = 3;
            }
            
            // Runs over restored as well as new pictures, so every ID3v2 attached picture frame is
            // saved with UTF8 text; pictures of other types are left unchanged.
            foreach (var picture in _file.Tag.Pictures)
            {
                var attachedPictureFrame = picture as TagLib.Id3v2.AttachedPictureFrame;
                if(attachedPictureFrame != null)
                {
                    attachedPictureFrame.TextEncoding = StringType.UTF8;
                }
            }
            
            _file.Save();

            // The kept picture exception is raised only after the file has been written.
            if (ex != null)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Copies the secondary fields that Save and SaveFlac do not set themselves. newTag is
        /// passed by ref although only its members are assigned. oldTag must not be null. TagLib's Xiph
        /// setters of the two MusicBrainz artist ids fail on null, so null is passed as empty.
        /// </summary>
        private static void CopyNonTagmanTags(ref Tag newTag, Tag oldTag)
        {
            // Title, album, performers, genres, track, year and pictures are not copied here,
            // because the callers set those themselves after this copy.
            newTag.AlbumArtists = oldTag.AlbumArtists;
            newTag.AlbumArtistsSort = oldTag.AlbumArtistsSort;
            newTag.AlbumSort = oldTag.AlbumSort;
            newTag.AmazonId = oldTag.AmazonId;
            newTag.BeatsPerMinute = oldTag.BeatsPerMinute;
            newTag.Comment = oldTag.Comment;
            newTag.Composers = oldTag.Composers;
            newTag.ComposersSort = oldTag.ComposersSort;
            newTag.Conductor = oldTag.Conductor;
            newTag.Copyright = oldTag.Copyright;
            newTag.Disc = oldTag.Disc;
            newTag.DiscCount = oldTag.DiscCount;
            newTag.Grouping = oldTag.Grouping;
            newTag.Lyrics = oldTag.Lyrics;
            newTag.MusicBrainzArtistId = oldTag.MusicBrainzArtistId ?? "";
            newTag.MusicBrainzDiscId = oldTag.MusicBrainzDiscId;
            newTag.MusicBrainzReleaseArtistId = oldTag.MusicBrainzReleaseArtistId ?? "";
            newTag.MusicBrainzReleaseCountry = oldTag.MusicBrainzReleaseCountry;
            newTag.MusicBrainzReleaseId = oldTag.MusicBrainzReleaseId;
            newTag.MusicBrainzReleaseStatus = oldTag.MusicBrainzReleaseStatus;
            newTag.MusicBrainzReleaseType = oldTag.MusicBrainzReleaseType;
            newTag.MusicBrainzTrackId = oldTag.MusicBrainzTrackId;
            newTag.MusicIpId = oldTag.MusicIpId;
        }


        /// <summary>
        /// Compares RawFormat with Equals, which for ImageFormat compares the format Guid, against
        /// nine known formats in turn.
        /// </summary>
        private static System.Drawing.Imaging.ImageFormat GetImageFormat(System.Drawing.Image img)
        {
            if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Jpeg))
            {
                return System.Drawing.Imaging.ImageFormat.Jpeg;
            }

            if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Bmp))
            {
                return System.Drawing.Imaging.ImageFormat.Bmp;
            }

            if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Png))
            {
                return System.Drawing.Imaging.ImageFormat.Png;
            }

            if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Emf))
            {
                return System.Drawing.Imaging.ImageFormat.Emf;
            }

            if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Exif))
            {
                return System.Drawing.Imaging.ImageFormat.Exif;
            }

            if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Gif))
            {
                return System.Drawing.Imaging.ImageFormat.Gif;
            }

            if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Icon))
            {
                return System.Drawing.Imaging.ImageFormat.Icon;
            }

            if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.MemoryBmp))
            {
                return System.Drawing.Imaging.ImageFormat.MemoryBmp;
            }

            if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Tiff))
            {
                return System.Drawing.Imaging.ImageFormat.Tiff;
            }
            // Any format not matched above, for example an unrecognized Guid, is reported as Wmf.
            return System.Drawing.Imaging.ImageFormat.Wmf;
        }

        public void Clear()
        {
            // Clears the fields of the combined tag, then clears the Xiph tag separately when the
            // file has one; nothing is written until a save method runs.
            this._file.Tag.Clear();
            _file.GetTag(TagTypes.Xiph)?.Clear();
            OnChanged();
        }

        /// <summary>
        /// Only the first performer is returned; Save writes a one-element array, so a value saved
        /// there reads back unchanged.
        /// </summary>
        public string Artist { get { return _file.Tag.FirstPerformer; } }

        public string Album { get { return _file.Tag.Album; } }

        public string Title { get { return _file.Tag.Title; } }

        /// <summary>
        /// Only the first genre is returned, matching the single-genre array that the save methods
        /// write.
        /// </summary>
        public string Genre { get { return _file.Tag.FirstGenre; } }

        /// <summary>
        /// Zero is taglib's "not set", reported as null. Values above 32767 wrap when cast to
        /// short.
        /// </summary>
        public short? TrackNum
        {
            get
            {
                if (_file.Tag.Track == 0)
                {
                    return null;
                }
                return (short)_file.Tag.Track;
            }
        }

        /// <summary>
        /// Same rule as TrackNum: a stored year of 0 reads as null, and 1999 reads as 1999.
        /// </summary>
        public short? Year
        {
            get
            {
                if (_file.Tag.Year == 0)
                {
                    return null;
                }
                return (short)_file.Tag.Year;
            }
        }

        /// <summary>
        /// Builds a WPF image from the first picture. OnLoad reads all bytes during EndInit, so the
        /// stream can be disposed right after it.
        /// </summary>
        public ImageSource Image
        {
            get
            {
                // Only the first picture is used; with no pictures, or a null array, the result is
                // null.
                if (_file.Tag.Pictures != null && _file.Tag.Pictures.Length > 0)
                {                   
                    using (var memoryStream = new MemoryStream(_file.Tag.Pictures[0].Data.Data))
                    {
                        BitmapImage image = new BitmapImage();
                        image.BeginInit();
                        image.CacheOption = BitmapCacheOption.OnLoad;
                        image.StreamSource = memoryStream;
                        image.EndInit();
                        return image;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        public Bitmap Picture
        {
            get
            {
                // LoadBitmap is called a second time after an ArgumentNullException,
                // NotSupportedException, NullReferenceException or AccessViolationException; if
                // that second call throws anything, null is returned, and any other exception from
                // the first call propagates.
                try
                {
                    return LoadBitmap();
                }
                catch (ArgumentNullException)
                {
                    try
                    {
                        return LoadBitmap();
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }
                catch (NotSupportedException)
                {
                    //File format from this file is not supported
                    try
                    {
                        return LoadBitmap();
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }
                catch (NullReferenceException)
                {
                    try
                    {
                        return LoadBitmap();
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }
                catch (AccessViolationException)
                {
                    try
                    {
                        return LoadBitmap();
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }
            }
        }

        private Bitmap LoadBitmap()
        {
            // The picture data must be longer than four bytes; shorter data is treated as no
            // picture and returns null.
            if (_file.Tag.Pictures != null && _file.Tag.Pictures.Length > 0 && _file.Tag.Pictures[0].Data.Count > 4)
            {
                var memoryStream = new MemoryStream(_file.Tag.Pictures[0].Data.Data);
                memoryStream.Seek(0, SeekOrigin.Begin);
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                image.StreamSource = memoryStream;
                // The image is decoded from the embedded bytes as a WPF BitmapImage before it is
                // converted to a GDI+ Bitmap below.
                image.EndInit();

                // ToBitmap is an extension defined elsewhere. The result is wrapped in a new
                // Bitmap so the returned image does not depend on the intermediate one, which is
                // then disposed.
                using var bitmap = image.ToBitmap();
                return new Bitmap(bitmap);
            }

            return null;
        }
    }
}
