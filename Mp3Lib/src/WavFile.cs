/*
 * Wraps one TagLib file opened from a path and exposes its tag fields, cover art and a change
 * event through IMusicFile, as one part of a partial class. The constructor creates the single
 * _file, and every getter reads from it on each access with nothing cached. Cover art always comes
 * from the first embedded picture, either as a WPF ImageSource or, through LoadBitmap and
 * ImageHelper, as a GDI+ Bitmap. Clear empties the tag and raises Changed.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Media.Imaging;
using TagLib;

namespace Mp3Lib
{
  public partial class WavFile : IMusicFile
  {
    /// <summary>
    /// Set once in the constructor; every property reads through it.
    /// </summary>
    private TagLib.File _file;

    public event EventHandler Changed;
    private void OnChanged()
    {
      // Listeners are optional, so a null event is skipped rather than invoked.
      if (Changed != null)
        Changed(this, new EventArgs());
    }

    public WavFile(string path)
    {
      // An empty string is rejected with the same exception as null.
      if (String.IsNullOrEmpty(path))
        throw new ArgumentNullException(nameof(path));

      _file = TagLib.File.Create(path);
    }

    /// <summary>
    /// Copies the listed Id3v2 fields from oldTag to newTag; fields not listed here are not carried
    /// over.
    /// </summary>
    private static void CopyNonTagmanTags(ref TagLib.Id3v2.Tag newTag, TagLib.Id3v2.Tag oldTag)
    {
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
      newTag.MusicBrainzArtistId = oldTag.MusicBrainzArtistId;
      newTag.MusicBrainzDiscId = oldTag.MusicBrainzDiscId;
      newTag.MusicBrainzReleaseArtistId = oldTag.MusicBrainzReleaseArtistId;
      newTag.MusicBrainzReleaseCountry = oldTag.MusicBrainzReleaseCountry;
      newTag.MusicBrainzReleaseId = oldTag.MusicBrainzReleaseId;
      newTag.MusicBrainzReleaseStatus = oldTag.MusicBrainzReleaseStatus;
      newTag.MusicBrainzReleaseType = oldTag.MusicBrainzReleaseType;
      newTag.MusicBrainzTrackId = oldTag.MusicBrainzTrackId;
      newTag.MusicIpId = oldTag.MusicIpId;
      newTag.Performers = oldTag.Performers;
    }

    /// <summary>
    /// Matches RawFormat against each known format in turn; any format not listed falls through to
    /// Wmf.
    /// </summary>
    private static System.Drawing.Imaging.ImageFormat GetImageFormat(System.Drawing.Image img)
    {
      if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Jpeg))
        return System.Drawing.Imaging.ImageFormat.Jpeg;
      if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Bmp))
        return System.Drawing.Imaging.ImageFormat.Bmp;
      if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Png))
        return System.Drawing.Imaging.ImageFormat.Png;
      if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Emf))
        return System.Drawing.Imaging.ImageFormat.Emf;
      if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Exif))
        return System.Drawing.Imaging.ImageFormat.Exif;
      if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Gif))
        return System.Drawing.Imaging.ImageFormat.Gif;
      if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Icon))
        return System.Drawing.Imaging.ImageFormat.Icon;
      if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.MemoryBmp))
        return System.Drawing.Imaging.ImageFormat.MemoryBmp;
      if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Tiff))
        return System.Drawing.Imaging.ImageFormat.Tiff;
      return System.Drawing.Imaging.ImageFormat.Wmf;
    }

    public void Clear()
    {
      // This only clears the tag held by _file; nothing in this method writes the file back.
      _file.Tag.Clear();
      OnChanged();
    }

    /// <summary>
    /// Reads the first album artist, not the performers.
    /// </summary>
    public string Artist { get { return _file.Tag.FirstAlbumArtist; } }

    public string Album { get { return _file.Tag.Album; } }

    public string Title { get { return _file.Tag.Title; } }

    public string Genre { get { return _file.Tag.FirstGenre; } }

    /// <summary>
    /// A stored track of 0 means unset and gives null; for example, track 7 gives 7.
    /// </summary>
    public short? TrackNum { get { return _file.Tag.Track == 0 ? null : (short?) _file.Tag.Track; } }

    public short? Year { get { return _file.Tag.Year == 0 ? null : (short?) _file.Tag.Year; } }

    public System.Windows.Media.ImageSource Image
    {
      get
      {
        if (_file.Tag.Pictures == null || _file.Tag.Pictures.Length == 0)
          return null;
        // Only the first picture is used.
        using (var mem = new MemoryStream(_file.Tag.Pictures[0].Data.Data))
        {
          var image = new BitmapImage();
          image.BeginInit();
          // OnLoad decodes the image during EndInit, so the stream can be disposed when the using
          // block ends without breaking the returned image.
          image.CacheOption = BitmapCacheOption.OnLoad;
          image.StreamSource = mem;
          image.EndInit();
          return image;
        }
      }
    }

    public Bitmap Picture
    {
      get
      {
        // If LoadBitmap throws one of the four exception types caught below, it is called exactly
        // once more; if that second call throws anything, the getter returns null. Other exception
        // types from the first call propagate.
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
      if (_file.Tag.Pictures != null && _file.Tag.Pictures.Length > 0)
      {
        // Picture data of four bytes or fewer yields null, just like having no picture.
        if (_file.Tag.Pictures[0].Data.Count > 4)
        {
          // This stream is not disposed here, and no CacheOption is set, so the BitmapImage keeps
          // reading from it.
          var ms = new MemoryStream(_file.Tag.Pictures[0].Data.Data);
          ms.Seek(0, SeekOrigin.Begin);
          var image = new BitmapImage();
          image.BeginInit();
          image.StreamSource = ms;
          image.EndInit();
          // Wrapping in new Bitmap returns a separate Bitmap copy of what ImageHelper.ToBitmap
          // produced; that one is disposed.
          using var bitmap = ImageHelper.ToBitmap(image);
          return new Bitmap(bitmap);
        }
      }
      return null;
    }
  }
}
