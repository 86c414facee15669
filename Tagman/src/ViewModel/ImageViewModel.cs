/*
 * Holds one cover image and raises PropertyChanged for Picture on every set, even when the same
 * image is set again.
 */
using System.ComponentModel;
using System.Windows.Media.Imaging;

namespace Tagman.ViewModel
{
	/// <summary>
	/// The cover shown by the edit menu.
	/// </summary>
	public class ImageViewModel : INotifyPropertyChanged
	{
		private BitmapSource _picture;

		public event PropertyChangedEventHandler PropertyChanged;

		public BitmapSource Picture
		{
			get { return _picture; }
			set
			{
				_picture = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Picture"));
			}
		}
	}
}
