using System.Collections.Generic;
using System.IO;
using System.Linq;
using Tagman.Exceptions;

namespace Tagman.ViewModel
{
	/// <summary>
	/// The ready drives offered on the drive selection page.
	/// </summary>
	public class DriveSelectionViewModel
	{
		public DriveSelectionViewModel()
		{
			Drives = DriveInfo.GetDrives().Where(d => d.IsReady).Select(d => new DriveViewModel(d)).ToList();
		}

		public List<DriveViewModel> Drives { get; private set; }

		public bool DriveSelected
		{
			get { return Drives.Any(d => d.Selected); }
		}

		/// <summary>
		/// The roots of the selected drives; a selected drive that is no longer ready throws.
		/// </summary>
		public List<string> SelectedDrives
		{
			get
			{
				var drives = new List<string>();
				foreach (var drive in Drives.Where(d => d.Selected))
				{
					if (!new DriveInfo(drive.Drive.Name).IsReady) throw new DriveNotAccessibleException(drive.Drive.Name);
					drives.Add(drive.Drive.Name);
				}
				return drives;
			}
		}
	}
}
