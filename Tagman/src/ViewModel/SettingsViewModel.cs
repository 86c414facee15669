/*
 * Reads and writes the tag and rename settings through G.Sk, so their values persist across
 * instances. Each setter stores the value and raises a change named after the key; the keys
 * therefore match the property names for bindings. The rename schema is chosen from the file-name
 * schemas, and only its Id is stored. It also gives the paths of the progress file and the cover
 * folder.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using AbSettings;

namespace Tagman.ViewModel
{
	/// <summary>
	/// The tag and rename settings, kept in G.Sk. The rename schema is one of the file-name schemas of
	/// the tag extraction.
	/// </summary>
	public class SettingsViewModel : INotifyPropertyChanged
	{
		private FileNameSchema _renameSchema;

		public event PropertyChangedEventHandler PropertyChanged;

		public SettingsViewModel()
		{
			FileNameSchemata = new TagExtractionViewModel().FileNameSchemataList;
			// A missing entry gives Id 1; an Id that matches no schema falls back to the first
			// one, and an empty list would throw here.
			var id = G.Sk.GetValue("RenameSchema", 1);
			_renameSchema = FileNameSchemata.FirstOrDefault(s => s.Id == id) ?? FileNameSchemata.First();
		}

		public bool ClearOtherTags
		{
			get { return G.Sk.GetValue("ClearOtherTags", false); }
			set { Store("ClearOtherTags", value); }
		}

		public bool WriteTagV1
		{
			get { return G.Sk.GetValue("WriteTagV1", false); }
			set { Store("WriteTagV1", value); }
		}

		public bool RenameEnabled
		{
			get { return G.Sk.GetValue("RenameEnabled", false); }
			set { Store("RenameEnabled", value); }
		}

		public ObservableCollection<FileNameSchema> FileNameSchemata { get; private set; }

		public FileNameSchema RenameSchema
		{
			get { return _renameSchema; }
			set
			{
				// Null is ignored, so RenameSchema is never null after construction.
				if (value == null) return;
				_renameSchema = value;
				Store("RenameSchema", value.Id);
			}
		}

		public static string GetProgressFilePath()
		{
			return Path.Combine(G.GetLocalAppDataPath(), "Progress.json");
		}

		/// <summary>
		/// Created when missing.
		/// </summary>
		public static string GetTempCoverFolderPath()
		{
			var path = Path.Combine(G.GetAppDataPath(), "Covers");
			// Does nothing when the folder already exists.
			Directory.CreateDirectory(path);
			return path;
		}

		private void Store(string key, object value)
		{
			G.Sk.SetEntry(key, value);
			OnPropertyChanged(key);
		}

		protected virtual void OnPropertyChanged(string propertyName)
		{
			var handler = PropertyChanged;

			if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
