/*
 * Holds the tags shown for one song in the tag extraction. They start as the song's own values,
 * and are redone by Extract each time a setting is handed in. When a schema matches, the extracted
 * values are filled in and the file is marked Edited and selected. When none matches, the song's
 * own values come back and the file is NotFound and deselected. Settings are write-only, and each
 * assignment re-runs the whole extraction, so handing in six settings extracts six times.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Tagman.Helper;
using Tagman.Model;

namespace Tagman.ViewModel
{
	/// <summary>
	/// One file of the tag extraction: the values read from its file and folder names. They are
	/// worked out again each time a setting is handed in, unless IsTagExtractionDisabled is set.
	/// </summary>
	public class AudioFile : INotifyPropertyChanged
	{
		private bool _selected;
		private bool _isTagExtractionDisabled;
		private bool _isFolderNamePriorityEnabled;
		private bool _isFileNameTagExtractionEnabled;
		private bool _isFolderNameTagExtractionEnabled;
		private FileNameSchema _fileNameSchema;
		private FolderNameSchema _folderNameSchema;
		private AudioFileStatusType _status;
		private string _artist, _title, _album, _genre, _trackNo, _year;

		/// <summary>
		/// Static, so a subscriber hears selection changes of every AudioFile instance.
		/// </summary>
		public static event EventHandler SelectionChangedHandler;

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Leaves Reference null: Path is then null, and any extraction ends as NotFound with empty
		/// values.
		/// </summary>
		public AudioFile()
		{
		}

		public AudioFile(MusicFileViewModel file)
		{
			Reference = file;
			ShowFileValues();
		}

		public MusicFileViewModel Reference { get; }

		public string Path
		{
			get { return Reference?.Path; }
		}

		public AudioFileStatusType Status
		{
			get { return _status; }
			private set { _status = value; OnPropertyChanged("Status"); }
		}

		public bool Selected
		{
			get { return _selected; }
			set
			{
				// Unchanged values raise nothing, so SelectionChangedHandler fires only on real
				// changes.
				if (_selected == value) return;
				_selected = value;
				OnPropertyChanged("Selected");
				SelectionChangedHandler?.Invoke(this, EventArgs.Empty);
			}
		}

		public string Artist { get { return _artist; } set { _artist = value; OnPropertyChanged("Artist"); } }

		public string Title { get { return _title; } set { _title = value; OnPropertyChanged("Title"); } }

		public string Album { get { return _album; } set { _album = value; OnPropertyChanged("Album"); } }

		public string Genre { get { return _genre; } set { _genre = value; OnPropertyChanged("Genre"); } }

		public string TrackNo { get { return _trackNo; } set { _trackNo = value; OnPropertyChanged("TrackNo"); } }

		public string Year { get { return _year; } set { _year = value; OnPropertyChanged("Year"); } }

		public bool IsTagExtractionDisabled
		{
			set { _isTagExtractionDisabled = value; Extract(); }
		}

		public bool IsFolderNamePriorityEnabled
		{
			set { _isFolderNamePriorityEnabled = value; Extract(); }
		}

		public bool IsFileNameTagExtractionEnabled
		{
			set { _isFileNameTagExtractionEnabled = value; Extract(); }
		}

		public bool IsFolderNameTagExtractionEnabled
		{
			set { _isFolderNameTagExtractionEnabled = value; Extract(); }
		}

		public FileNameSchema SelectedFileNameSchema
		{
			set { _fileNameSchema = value; Extract(); }
		}

		public FolderNameSchema SelectedFolderNameSchema
		{
			set { _folderNameSchema = value; Extract(); }
		}

		/// <summary>
		/// Copies the song's own tags; a missing TrackNo or Year stays null rather than becoming an
		/// empty string.
		/// </summary>
		private void ShowFileValues()
		{
			Artist = Reference?.Artist;
			Title = Reference?.Title;
			Album = Reference?.Album;
			Genre = Reference?.Genre;
			TrackNo = Reference?.TrackNo?.ToString();
			Year = Reference?.Year?.ToString();
		}

		/// <summary>
		/// Edited and selected when a schema matched, else NotFound with the file's own values.
		/// </summary>
		private void Extract()
		{
			// While disabled, the values, Status and Selected are left exactly as they are.
			if (_isTagExtractionDisabled) return;
			Dictionary<Tag, string> fileNameTags = null;
			Dictionary<Tag, string> folderNameTags = null;
			if (!string.IsNullOrEmpty(Path))
			{
				// A schema counts only when its switch is on and a schema was handed in.
				if (_isFileNameTagExtractionEnabled && _fileNameSchema != null) fileNameTags = _fileNameSchema.GetValues(Path);
				if (_isFolderNameTagExtractionEnabled && _folderNameSchema != null) folderNameTags = _folderNameSchema.GetValues(Path);
			}
			var found = (fileNameTags != null && fileNameTags.Count > 0) || (folderNameTags != null && folderNameTags.Count > 0);
			// One of the two dictionaries may be null; both are passed with the priority flag,
			// which decides between file and folder values.
			if (found) AudioFileFillTagsHelper.FillAudioFile(this, fileNameTags, folderNameTags, _isFolderNamePriorityEnabled);
			else ShowFileValues();
			Status = found ? AudioFileStatusType.Edited : AudioFileStatusType.NotFound;
			// Also deselects on NotFound, which can raise SelectionChangedHandler.
			Selected = found;
		}

		protected virtual void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
