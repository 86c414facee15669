// Small replacement of the maker's GUI utilities: shows one page at a time, sliding it in from a side.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace GuiUtils
{
    public class FormSwitcher : ContentControl
    {
        public enum MoveingTypes
        {
            Left,
            Right
        }

        public FormSwitcher()
        {
            ClipToBounds = true;
        }

        /// <summary>
        /// The page becomes this control's content, so it inherits the window's DataContext.
        /// </summary>
        public void ShowForm(FrameworkElement form, MoveingTypes direction)
        {
            Content = form;
            var move = new TranslateTransform();
            form.RenderTransform = move;
            double distance = ActualWidth > 0 ? ActualWidth : 400;
            move.BeginAnimation(TranslateTransform.XProperty,
                new DoubleAnimation(direction == MoveingTypes.Left ? -distance : distance, 0, TimeSpan.FromMilliseconds(250)) { EasingFunction = new QuadraticEase() });
        }
    }
}
