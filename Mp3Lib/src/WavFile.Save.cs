using System;
using System.Drawing;
using System.IO;
using TagLib;

namespace Mp3Lib
{
  public partial class WavFile
  {
    /// <summary>
    /// With changeAlbum the tags are changed in place, the only way the cover is changed. Otherwise
    /// the tag is re-created as an ID3v2 tag that keeps the old cover. WAV has no ID3v1 tag, so
    /// setId3TagV1 is not used. The artist goes to AlbumArtists, which Artist reads.
    /// </summary>
    public void Save(string artist, string title, string album, string genre, short? trackNum, short? year, Bitmap albumart, bool changeAlbum, bool clearOtherTags, bool setId3TagV1)
    {
      Exception ex = null;
      if (changeAlbum)
      {
        if (clearOtherTags)
          _file.Tag.Clear();
        try
        {
          _file.Tag.Pictures = albumart == null ? new IPicture[0] : new IPicture[] { GetPicture(albumart) };
        }
        catch (Exception e) when (e is AccessViolationException || e is InvalidOperationException)
        {
          // As in Mp3FileTagLib.Save, the cover is cleared and the exception thrown after saving.
          _file.Tag.Pictures = new IPicture[0];
          ex = e;
        }
      }
      else
      {
        var oldPictures = _file.Tag.Pictures;
        var oldTag = (TagLib.Id3v2.Tag) _file.GetTag(TagTypes.Id3v2, true);
        _file.RemoveTags(TagTypes.AllTags);
        var newTag = (TagLib.Id3v2.Tag) _file.GetTag(TagTypes.Id3v2, true);
        if (!clearOtherTags)
          CopyNonTagmanTags(ref newTag, oldTag);
        newTag.Pictures = oldPictures;
      }

      if (!string.IsNullOrEmpty(artist))
        _file.Tag.AlbumArtists = new string[] { artist };
      _file.Tag.Title = title;
      _file.Tag.Album = album;
      if (!string.IsNullOrEmpty(genre))
        _file.Tag.Genres = new string[] { genre };
      if (trackNum != null)
        _file.Tag.Track = (uint) trackNum;
      if (year != null)
        _file.Tag.Year = (uint) year;
      _file.Save();

      if (ex != null)
        throw ex;
    }

    /// <summary>
    /// The cover is stored in the Bitmap's own format; TagLib reads the MIME type from the data.
    /// </summary>
    private static IPicture GetPicture(Bitmap albumart)
    {
      using (var ms = new MemoryStream())
      {
        albumart.Save(ms, GetImageFormat(albumart));
        return new TagLib.Picture(new ByteVector(ms.ToArray())) { Type = PictureType.FrontCover };
      }
    }
  }
}
