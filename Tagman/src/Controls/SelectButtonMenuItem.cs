/*
 * Defines a menu entry that holds a text and an image, plus a plain list type for a set of such
 * entries.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Tagman.GuiElements;

namespace Tagman.Controls
{
    public class SelectButtonMenuItem : UserControl
    {
        public SelectButtonMenuItem()
        {

        }

        public SelectButtonMenuItem(string text, ImageSource imageSource)
        {
            Text = text;
            ImageSource = imageSource;
        }

        /// <summary>
        /// Text is backed by the TextProperty dependency property, so it can be bound or styled.
        /// ImageSource is a plain property and raises no change notification.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Common")]
        public string Text
        {
            get { return (string)this.GetValue(TextProperty); }
            set { this.SetValue(TextProperty, value); }
        }

        public ImageSource ImageSource { get; set; }

        public static readonly DependencyProperty TextProperty = 
            DependencyProperty.Register("Text", typeof(string), typeof(SelectButtonMenuItem));
    }

    /// <summary>
    /// Gives a list of entries a non-generic type name.
    /// </summary>
    public class SelectButtonMenuItemCollection : List<SelectButtonMenuItem>
    {
        
    }
}
