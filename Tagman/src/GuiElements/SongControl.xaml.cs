/*
 * Forwards user actions on a song view to commands of the MusicFileViewModel in DataContext.
 * Clicking the album image opens an ImageChangerControl in a message box, picking an album changes
 * the release, and clicking the status image runs the verification command. The album and status
 * handlers do nothing when DataContext is not a MusicFileViewModel, while the image click then
 * passes null to ImageChangerControl.
 */
using System.Windows;
using System.Windows.Controls;
using AbGui.InternalMessageBox;
using Tagman.JalneLinWrapper;
using Tagman.Controls;
using Tagman.ViewModel;

namespace Tagman.GuiElements
{
    /// <summary>
    /// Interaction logic for SongControl.xaml
    /// </summary>
    public partial class SongControl : UserControl
    {
        public SongControl()
        {
            InitializeComponent();
        }

        private void ImageAlbum_OnMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The image currently shown is read with WpfAnimatedGif's GetAnimatedSource from
            // imageAlbum.
            IMessageBox.Show(new ImageChangerControl(DataContext as MusicFileViewModel, WpfAnimatedGif.ImageBehavior.GetAnimatedSource(imageAlbum)), MessageBoxButton.OKCancel, (result) =>
                {
                    // After OK, the dialog's control is read back from IMessageBox.Control. The
                    // new image is applied only when its view model reports a change, so OK
                    // without edits changes nothing.
                    if (result == MessageBoxResult.OK && IMessageBox.Control != null)
                    {
                        ImageChangerControl control = IMessageBox.Control as ImageChangerControl;
                        if (control != null && control.ViewModel != null && control.ViewModel.Changed)
                        {
                            control.ViewModel.File.ChangeReleaseImageCommand.Execute(control.ViewModel.Image);
                        }
                    }
                });
        }

        private void ChangeableTextblockAlbum_OnSelectionChanged(object o, Release release)
        {
            if (this.DataContext is MusicFileViewModel)
            {
                ((MusicFileViewModel)this.DataContext).ChangeReleaseCommand.Execute(release);
            }
        }

        private void imageStatus_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (this.DataContext is MusicFileViewModel)
            {
                ((MusicFileViewModel) this.DataContext).ChangeVerificationCommand.Execute(null);
            }
        }
    }
}
