/*
 * Lets the user choose an image for one music file or a list of them: load one from disk, take one
 * from a listed file, save it, or clear it. Each constructor builds an ImageChangerViewModel and
 * sets it as DataContext. The click handlers read it back through ViewModel and change Image,
 * SelectedImage, SaveImageActive and ClearImageActive together. Both flags are set true whenever
 * an image is set and false when it is cleared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using AbGui.InternalMessageBox;
using Microsoft.Win32;
using Tagman.ViewModel;

namespace Tagman.Controls
{
	/// <summary>
	/// Interaction logic for ImageChangerControl.xaml
	/// </summary>
	public partial class ImageChangerControl
	{
		/// <summary>
		/// Returns null if DataContext holds anything other than an ImageChangerViewModel, so the
		/// handlers below rely on it staying set.
		/// </summary>
		public ImageChangerViewModel ViewModel { get { return DataContext as ImageChangerViewModel; } }

		public ImageChangerControl(MusicFileViewModel file, ImageSource source)
		{
			InitializeComponent();
			
			DataContext = new ImageChangerViewModel(file, source);
		}

		public ImageChangerControl(List<MusicFileViewModel> files, ImageSource source)
		{
			InitializeComponent();

			DataContext = new ImageChangerViewModel(files, source);
		}
		
		private void Hyperlink_Click(object sender, RoutedEventArgs e)
		{
			var fileDialog = new OpenFileDialog
			{
				Filter = $"{C.L.ImageFiles}|*.bmp;*.jpg;*.jpeg;*.png",
            };

			var result = fileDialog.ShowDialog();
			if (result == true)
			{
				var viewModel = ViewModel;
				var bitmap = new BitmapImage();
				bitmap.BeginInit();
				bitmap.UriSource = new System.Uri(fileDialog.FileName, UriKind.Absolute);
				// OnLoad makes EndInit read the whole file into memory, so the chosen file is not
				// held open after loading.
				bitmap.CacheOption = BitmapCacheOption.OnLoad;
				try
				{
					bitmap.EndInit();
				}
				catch (Exception ex)
				{
					// A damaged or unsupported image keeps the current picture.
					IMessageBox.Show(string.Format(C.L.Exception, ex.Message), IMessageBoxImage.Error, MessageBoxButton.OK, null);
					// Returning here also skips the ClearFocus call at the end of the handler.
					return;
				}

				ViewModel.Image = bitmap;

				// An image loaded from disk belongs to no listed file, so the file selection is
				// cleared.
				viewModel.SelectedImage = null;
				viewModel.SaveImageActive = true;
				viewModel.ClearImageActive = true;
			}
			
			Keyboard.ClearFocus();
		}

		private void Link2_OnClick(object sender, RoutedEventArgs e)
		{
			var viewModel = ViewModel;
			var fileDialog = new SaveFileDialog
			{
				DefaultExt = ".jpg",
				Filter = "JPEG-Images|*.jpg|PNG-Images|*.png"
			};

			// When the file has an album name, it becomes the suggested file name.
			if (ViewModel.File != null && !string.IsNullOrEmpty(viewModel.File.Album))
			{
				fileDialog.FileName = ViewModel.File.Album;
			}

			var result = fileDialog.ShowDialog();
			if (result == true)
			{
				string filename = fileDialog.FileName;
				try
				{
					// FileMode.Create overwrites an existing file with the same name.
					using (var fileOutputStream = new FileStream(filename, FileMode.Create))
					{
					    BitmapEncoder enc;
                        var extension = Path.GetExtension(filename);
                        // Only a .png extension, in any letter case, selects PNG; every other
                        // name, for example "cover.bmp", gets JPEG data.
                        if (extension != null && extension.Equals(@".png", StringComparison.CurrentCultureIgnoreCase))
					    {
					        enc = new PngBitmapEncoder();
					    }
                        else
					    {
					        enc = new JpegBitmapEncoder();
					    }
                        
						enc.Frames.Add(BitmapFrame.Create(ViewModel.Image));
						enc.Save(fileOutputStream);
					}
				}
				catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
				{
					// Only I/O and access errors are caught here, and any other exception
					// propagates. Choosing Yes calls this handler again, which reopens the save
					// dialog.
					IMessageBox.Show(
						C.L.FileCouldNotBeSaved,
						IMessageBoxImage.Error,
						MessageBoxButton.YesNo,
						C.L.Yes,
						C.L.No,
						C.L.No,
						b =>
						{
							if (b == MessageBoxResult.Yes)
							{
								Link2_OnClick(sender, e);
							}
						});
				}
			}
			Keyboard.ClearFocus();
		}

		private void Link3_OnClick(object sender, RoutedEventArgs e)
		{
			var viewModel = ViewModel;
			viewModel.Image = null;
			viewModel.SelectedImage = null;

			viewModel.SaveImageActive = false;
			viewModel.ClearImageActive = false;

            Keyboard.ClearFocus();
		}

		private void Link0_OnClick(object sender, RoutedEventArgs e)
		{
			// Nothing happens when no entry is selected or the entry is not a MusicFileViewModel.
			// Otherwise the selected file's own image is shown and that file is stored as
			// SelectedImage.
			var file = FilesSelectionBox.SelectedItem as MusicFileViewModel;
			if (file != null)
			{
				var viewModel = ViewModel;
				viewModel.SelectedImage = file;
				viewModel.Image = file.BitmapImage;

				viewModel.SaveImageActive = true;
				viewModel.ClearImageActive = true;

			}
        }
    }
}
