/*
 * Categories a GIF block falls into: control, graphic rendering, special purpose or other.
 */
namespace WpfAnimatedGif.Decoding
{
    internal enum GifBlockKind
    {
        Control,
        GraphicRendering,
        SpecialPurpose,
        Other,
    }
}
