/*
 * Tag fields of a music file, from artist through track number.
 */
namespace Tagman.Model
{
    public enum Tag
    {
        Artist,
        Title,
        Album,
        Year,
        Genre,
        TrackNo,
    }
}
