// Small replacement of an animated GIF library: AnimatedSource sets the Image's Source (no GIF decoding).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace WpfAnimatedGif
{
    public static class ImageBehavior
    {
        public static readonly DependencyProperty AnimatedSourceProperty = DependencyProperty.RegisterAttached(
            "AnimatedSource", typeof(ImageSource), typeof(ImageBehavior),
            new PropertyMetadata(null, (d, e) =>
            {
                if (d is Image image)
                    image.Source = (ImageSource)e.NewValue;
            }));

        public static ImageSource GetAnimatedSource(Image image)
        {
            return (ImageSource)image.GetValue(AnimatedSourceProperty);
        }

        public static void SetAnimatedSource(Image image, ImageSource value)
        {
            image.SetValue(AnimatedSourceProperty, value);
        }
    }
}
