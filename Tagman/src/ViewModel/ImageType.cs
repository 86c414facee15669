/*
 * Where a file's image came from, or that it was deleted.
 */
namespace Tagman.ViewModel
{
    public enum ImageType
    {
        Deleted,
        LocalFile,
        Mp3File,
        Release,
        DownloadedFile,
    }
}
