using System;
using System.Windows.Media;
using System.Drawing;

namespace Mp3Lib
{
    /// <summary>
    /// Read and write access to the main song fields of one audio file.
    /// </summary>
    public interface IMp3File
    {
        /// <summary>
        /// Sets all tags at once. To clear a field, pass null as the parameter.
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
        void Save(string artist, string title, string album, string genre, short? trackNum, short? year, Bitmap albumart,
            bool changeAlbum, bool clearOtherTags, bool setId3TagV1);

        /// <summary>
        /// Raised after Clear changes the in-memory tags.
        /// </summary>
        event EventHandler Changed;
        void Clear();

        string Artist { get; }

        string Album { get; }

        string Title { get; }

        string Genre { get; }

        /// <summary>
        /// Null means the file stores no track number; zero is not reported.
        /// </summary>
        short? TrackNum { get; }

        short? Year { get; }

        ImageSource Image { get; }

        /// <summary>
        /// The cover as a Bitmap, or null when there is none or it cannot be decoded.
        /// </summary>
        Bitmap Picture { get; }
    }
}
