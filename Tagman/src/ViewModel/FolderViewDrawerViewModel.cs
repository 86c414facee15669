using Tagman.Utils;

namespace Tagman.ViewModel
{
	/// <summary>
	/// The drawer beside the list; it holds the edit menu over the listed files.
	/// </summary>
	public class FolderViewDrawerViewModel
	{
		public FolderViewDrawerViewModel(ThreadSafeObservableCollection<MusicFileViewModel> files)
		{
			EditMenuViewModel = new EditMenuViewModel(files);
		}

		public EditMenuViewModel EditMenuViewModel { get; }
	}
}
