/*
 * Describes one drive for the drive selection: its display letter, file system and a selection
 * flag.
 */
using System.IO;

namespace Tagman.ViewModel
{
	/// <summary>
	/// One drive tile of the drive selection.
	/// </summary>
	public class DriveViewModel
	{
		public DriveViewModel(DriveInfo drive)
		{
			Drive = drive;
			// "C:\" becomes "C:"; a name made only of separators, such as "/", is kept whole.
			Letter = drive.Name.TrimEnd('\\', '/');
			if (Letter.Length == 0) Letter = drive.Name;
			try
			{
				// Reading the format of a drive that is not ready throws IOException; FileSystem
				// then stays null.
				FileSystem = drive.DriveFormat;
			}
			catch (IOException)
			{
			}
		}

		public DriveInfo Drive { get; private set; }

		public string Letter { get; private set; }

		public string FileSystem { get; private set; }

		public bool Selected { get; set; }
	}
}
