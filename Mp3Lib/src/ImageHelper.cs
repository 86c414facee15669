using System.Drawing;
using System.IO;
using System.Windows.Media.Imaging;

namespace Mp3Lib
{
    public static class ImageHelper
    {
        /// <summary>
        /// Converts a WPF bitmap to a GDI+ Bitmap. The Bitmap reads from its stream while it lives,
        /// so the stream is left open.
        /// </summary>
        public static Bitmap ToBitmap(this BitmapSource source)
        {
            var stream = new MemoryStream();
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(source));
            encoder.Save(stream);
            return new Bitmap(stream);
        }
    }
}
