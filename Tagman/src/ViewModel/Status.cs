/*
 * States a music file can be in: recognition states, file access problems, ID3v1 field problems,
 * and connection, image and rename failures.
 */
using Tagman.GuiElements;

namespace Tagman.ViewModel
{
	/// <summary>
	/// Status
	/// </summary>
    public enum Status
	{
		NoChanges,
		NotFound,
        Recognized,
        EditedManually,

        Verified,
		FileReadOnly,
		FileLockedByOtherProcess,
        ID3v1AlbumTooLong,
        ID3v1ArtistTooLong,
        ID3v1TitleTooLong,
        ID3v1InvalidGenreString,
        ID3v1BadTrackNumFormat,
		Error,
        FileNotExist,
        ConnectionError,
        ImageError,
        RenameError,
        RenameErrorMissingTags,
        MusicFolderNotExist,
    }
}
