/*
 * Wraps this control's Searching storyboard resource in start and stop calls. AnimationStart sets
 * it to repeat forever and begins it. AnimationStop stops it and removes its clocks, returning the
 * animated properties to their base values.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows;

namespace Tagman.GuiElements
{
    /// <summary>
    /// Interaction logic for LoadingAnimationSmall.xaml
    /// </summary>
    public partial class LoadingAnimationSmall : UserControl
    {
        public LoadingAnimationSmall()
        {
            InitializeComponent();
        }

        private Storyboard Animation
        {
            get
            {
                // Looked up on each access, and FindResource throws if the key is absent.
                return (Storyboard)FindResource("Searching");
            }
        }

        public void AnimationStop()
        {
            Animation.Stop();
            Animation.Remove();
        }

        public void AnimationStart()
        {
            this.Animation.RepeatBehavior = RepeatBehavior.Forever;
            this.Animation.Begin();
        }
    }
}
