using System;

namespace Tagman.Exceptions
{
	/// <summary>
	/// A selected drive that is not ready.
	/// </summary>
	public class DriveNotAccessibleException : Exception
	{
		public DriveNotAccessibleException(string drive) : base(drive)
		{
			Drive = drive;
		}

		public string Drive { get; private set; }
	}
}
