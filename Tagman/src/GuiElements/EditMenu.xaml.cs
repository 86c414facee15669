/*
 * Code-behind for the edit menu's cover image. A left click opens an ImageChangerControl in a
 * message box, with the selected files from the MainModel data context and the current animated
 * source of ImageAlbum. When the user confirms and the control reports a change, the callback
 * works out a new cover picture from the control's view model and assigns it to
 * EditMenuViewModel.Cover.Picture. In some cases the image is first written to the temp cover
 * folder and reloaded from that file.
 */
using AbGui;
using AbGui.InternalMessageBox;
using System;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Tagman.Controls;
using Tagman.ViewModel;
using WpfAnimatedGif;

namespace Tagman.GuiElements
{
    /// <summary>
    /// Логика взаимодействия для EditMenu.xaml
    /// </summary>
    public partial class EditMenu : UserControl
    {
        public EditMenu()
        {
            InitializeComponent();
        }

        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The dialog result arrives in the callback. Nothing happens unless the result is OK,
            // the hosted control is an ImageChangerControl, and its view model reports Changed.
            IMessageBox.Show(
                new ImageChangerControl
                    (
                        (DataContext as MainModel)
                        .DataViewModel.Files.Where(p => p.Selected).ToList(),
                        ImageBehavior.GetAnimatedSource(ImageAlbum)
                       ),
                System.Windows.MessageBoxButton.OKCancel,
                (result) =>
                {
                    if (result == System.Windows.MessageBoxResult.OK)
                    {
                        if (IMessageBox.Control != null)
                        {
                            ImageChangerControl control = IMessageBox.Control as ImageChangerControl;

                            if (control != null)
                                if (control.ViewModel.Changed)
                                {
                                    MainModel mainModel = DataContext as MainModel;
                                    // Cleared on every confirmed change, including the
                                    // early-return path below.
                                    mainModel.DataViewModel.FolderViewDrawerViewModel.EditMenuViewModel.ImagePath = null;
                                    // With no selected image, the cover falls back to the view
                                    // model's Image.
                                    if (control.ViewModel.SelectedImage != null)
                                    {
                                        BitmapSource newImage = null;
                                        // MP3 covers are encoded as JPEG into a file with a new
                                        // GUID name, and the BitmapImage is reloaded from that
                                        // file's URI. If BitmapImage is null, newImage stays null
                                        // and the cover is cleared.
                                        if (control.ViewModel.SelectedImage.ImageType == ViewModel.ImageType.Mp3File)
                                        {
                                            BitmapSource image = control.ViewModel.SelectedImage.BitmapImage;
                                            if (image != null)
                                            {
                                                string path = System.IO.Path.Combine(ViewModel.SettingsViewModel.GetTempCoverFolderPath(), Guid.NewGuid().ToString() + ".jpg");
                                                using (FileStream fs = new FileStream(path, FileMode.Create))
                                                {
                                                    JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                                                    encoder.Frames.Add(BitmapFrame.Create(image));
                                                    encoder.Save(fs);
                                                }
                                                newImage = new System.Windows.Media.Imaging.BitmapImage(new Uri(path));
                                            }
                                        }
                                        else
                                        {
                                            // Downloaded or release images that have no UriSource
                                            // are saved as PNG and the method returns after
                                            // assigning them. This skips the general assignment
                                            // below.
                                            if ((control.ViewModel.SelectedImage.ImageType == ViewModel.ImageType.DownloadedFile) ||
                                                (control.ViewModel.SelectedImage.ImageType == ViewModel.ImageType.Release))
                                                if (control.ViewModel.SelectedImage.BitmapImage != null && control.ViewModel.SelectedImage.BitmapImage.UriSource == null)
                                                {
                                                    newImage = SaveImage(control.ViewModel.SelectedImage.BitmapImage);
                                                    mainModel.DataViewModel.FolderViewDrawerViewModel.EditMenuViewModel.Cover.Picture = newImage;
                                                    return;
                                                }
                                            // Any other case uses the selected bitmap, or the view
                                            // model's Image when that is null.
                                            newImage = control.ViewModel.SelectedImage.BitmapImage ?? control.ViewModel.Image;
                                        }
                                        mainModel.DataViewModel.FolderViewDrawerViewModel.EditMenuViewModel.Cover.Picture = newImage;
                                    }
                                    else
                                        mainModel.DataViewModel.FolderViewDrawerViewModel.EditMenuViewModel.Cover.Picture = control.ViewModel.Image;
                                }
                        }
                    }
                });
        }

        /// <summary>
        /// Writes the image as PNG into the temp cover folder under a new GUID name and returns a
        /// BitmapImage loaded from that file. An existing file with that name is reused without
        /// rewriting. On an IOException the original image is returned unchanged.
        /// </summary>
        private BitmapImage SaveImage(BitmapImage image)
        {
            string fileName = System.IO.Path.Combine(ViewModel.SettingsViewModel.GetTempCoverFolderPath(),
                Guid.NewGuid().ToString() + ".png");
            try
            {
                if (!File.Exists(fileName))
                {
                    using (FileStream fs = new FileStream(fileName, FileMode.Create))
                    {
                        PngBitmapEncoder encoder = new PngBitmapEncoder();
                        encoder.Frames.Add(BitmapFrame.Create(image));
                        encoder.Save(fs);
                    }
                }
                return new System.Windows.Media.Imaging.BitmapImage(new Uri(fileName));
            }
            catch (IOException)
            {
                return image;
            }
        }
    }
}
