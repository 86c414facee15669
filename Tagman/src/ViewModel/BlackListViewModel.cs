using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace Tagman.ViewModel
{
	/// <summary>
	/// Folders that searches skip, kept in a file one a line.
	/// </summary>
	public class BlackListViewModel
	{
		private readonly string _path;

		public BlackListViewModel(string blackListPath)
		{
			_path = blackListPath;
			Folders = new ObservableCollection<string>(File.Exists(_path)
				? File.ReadAllLines(_path).Where(l => !string.IsNullOrWhiteSpace(l))
				: Enumerable.Empty<string>());
		}

		public ObservableCollection<string> Folders { get; private set; }

		/// <summary>
		/// Throws ApplicationException when the folder is already listed.
		/// </summary>
		public void AddToBlackList(string path)
		{
			if (Folders.Any(f => string.Equals(Trim(f), Trim(path), StringComparison.OrdinalIgnoreCase)))
			{
				throw new ApplicationException(C.L.BlackListItemExists);
			}
			Folders.Add(path);
			Save();
		}

		public void RemoveFromBlackList(string path)
		{
			Folders.Remove(path);
			Save();
		}

		public void ClearBlackList()
		{
			Folders.Clear();
			Save();
		}

		/// <summary>
		/// False for a listed folder and anything below it, compared case-insensitively.
		/// </summary>
		public bool CheckIfNotExistsInBlacklist(string path)
		{
			var p = Trim(path);
			foreach (var folder in Folders.ToArray().Select(Trim))
			{
				if (p.StartsWith(folder, StringComparison.OrdinalIgnoreCase) &&
					(p.Length == folder.Length || p[folder.Length] == '\\' || p[folder.Length] == '/'))
				{
					return false;
				}
			}
			return true;
		}

		private static string Trim(string path)
		{
			return (path ?? "").TrimEnd('\\', '/');
		}

		private void Save()
		{
			File.WriteAllLines(_path, Folders);
		}
	}
}
