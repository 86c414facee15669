// Small replacement of the maker's GUI utilities: an underlined text link.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace GuiUtils
{
    public class Link : ContentControl
    {
        public Link()
        {
            Cursor = Cursors.Hand;
            var text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new Binding());
            text.SetValue(TextBlock.TextDecorationsProperty, TextDecorations.Underline);
            Resources.Add(new DataTemplateKey(typeof(string)), new DataTemplate(typeof(string)) { VisualTree = text });
        }

        public event MouseButtonEventHandler Click;

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            Click?.Invoke(this, e);
        }
    }
}
