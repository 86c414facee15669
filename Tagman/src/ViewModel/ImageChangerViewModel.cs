/*
 * Holds one cover while it is being chosen, along with the covers of other listed songs that can
 * be picked instead. Both public constructors go through the private one, which keeps the starting
 * image as the baseline for Changed. Image, SaveImageActive and ClearImageActive raise
 * PropertyChanged on every set, so bound controls follow them.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Tagman.ViewModel
{
	/// <summary>
	/// The cover being chosen for one song (File) or for several; other songs' covers can be taken.
	/// </summary>
	public class ImageChangerViewModel : INotifyPropertyChanged
	{
		private readonly BitmapSource _original;
		private BitmapSource _image;
		private bool _saveImageActive;
		private bool _clearImageActive;

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The listed songs; DataViewModel sets it to its Files.
		/// </summary>
		public static IEnumerable<MusicFileViewModel> ListedFiles { get; set; }

		public ImageChangerViewModel(MusicFileViewModel file, ImageSource source)
			: this(source, ListedFiles)
		{
			File = file;
		}

		/// <summary>
		/// File stays null here, since only the single-song constructor sets it.
		/// </summary>
		public ImageChangerViewModel(List<MusicFileViewModel> files, ImageSource source)
			: this(source, ListedFiles)
		{
		}

		private ImageChangerViewModel(ImageSource source, IEnumerable<MusicFileViewModel> files)
		{
			// A source that is not a BitmapSource gives null, so there is no starting image and
			// both actions start inactive.
			_original = source as BitmapSource;
			Image = _original;
			SaveImageActive = Image != null;
			ClearImageActive = Image != null;
			// A null ListedFiles gives an empty list. Reading BitmapImage for each listed song
			// loads that song's cover.
			Files = (files ?? Enumerable.Empty<MusicFileViewModel>()).Where(f => f.BitmapImage != null).ToList();
		}

		public MusicFileViewModel File { get; }

		/// <summary>
		/// The songs with a cover, offered in FilesSelectionBox.
		/// </summary>
		public List<MusicFileViewModel> Files { get; }

		public MusicFileViewModel SelectedImage { get; set; }

		public bool Changed
		{
			// This compares references, so setting Image back to the starting object counts as
			// unchanged, while an equal copy counts as changed.
			get { return Image != _original; }
		}

		public BitmapSource Image
		{
			get { return _image; }
			set { _image = value; OnPropertyChanged("Image"); }
		}

		public bool SaveImageActive
		{
			get { return _saveImageActive; }
			set { _saveImageActive = value; OnPropertyChanged("SaveImageActive"); }
		}

		public bool ClearImageActive
		{
			get { return _clearImageActive; }
			set { _clearImageActive = value; OnPropertyChanged("ClearImageActive"); }
		}

		protected virtual void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
