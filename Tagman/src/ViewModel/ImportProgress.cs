namespace Tagman.ViewModel
{
	/// <summary>
	/// UserState of DataViewModel.ReadFilesProgressChanged: the drive or folder being searched.
	/// </summary>
	public class ImportProgress
	{
		public bool IsDrive { get; set; }

		public string Path { get; set; }
	}
}
