using Tagman.ViewModel;

namespace Tagman.Model
{
	/// <summary>
	/// What a row of the list needs to be restored: path, fields, status and the source of a changed cover.
	/// </summary>
	public class MusicFileSerializationInfo
	{
		public string Path { get; set; }
		public string Artist { get; set; }
		public string Title { get; set; }
		public string Album { get; set; }
		public string Genre { get; set; }
		public short? Year { get; set; }
		public short? TrackNo { get; set; }
		public Status Status { get; set; }
		public bool Changed { get; set; }
		public bool ImageChanged { get; set; }
		public ImageType ImageType { get; set; }
		public string ImagePath { get; set; }
	}
}
