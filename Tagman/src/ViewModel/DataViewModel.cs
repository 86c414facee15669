/*
 * Owns the song list and runs five kinds of work on it, each on its own BackgroundWorker: reading,
 * recognition, saving, restoring stored progress, and importing extracted tags. Only one kind may
 * run at a time, because every Start method checks all workers through IsBusy. Each worker's
 * completion is turned into exactly one of error, canceled, limit reached or finished. _paths
 * mirrors the paths in Files for duplicate checks. It is locked because workers add to the list
 * and rename files while other code reads it. Selection changes of the songs feed the select-all
 * state and the edit menu.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using AbSettings;
using Tagman.JalneLinWrapper;
using Tagman.Logic;
using Tagman.Utils;

namespace Tagman.ViewModel
{
	/// <summary>
	/// The song list and the work on it: reading, recognition, saving, progress keeping and the import of
	/// extracted tags. Each runs on its own BackgroundWorker, so its events reach the thread that started it.
	/// </summary>
	public class DataViewModel : INotifyPropertyChanged
	{
		internal const string RecognitionCountKey = "RecognizedSongsCount";
		/// <summary>
		/// Recognitions allowed in total; the count so far is kept through G.Sk under
		/// RecognitionCountKey.
		/// </summary>
		internal const int RecognitionLimit = 500;
		private static readonly string[] Extensions = { ".mp3", ".flac", ".wav" };

		private readonly BlackListViewModel _blackList;
		private readonly SettingsViewModel _settings;
		private readonly ItemSerializationLogic _serialization;
		private readonly JalneLinService _service;
		private readonly SynchronizationContext _context;
		/// <summary>
		/// Case-insensitive, so paths that differ only in case count as one song.
		/// </summary>
		private readonly HashSet<string> _paths = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		private readonly BackgroundWorker _readWorker;
		private readonly BackgroundWorker _recognitionWorker;
		private readonly BackgroundWorker _saveWorker;
		private readonly BackgroundWorker _deserializationWorker;
		private readonly BackgroundWorker _importWorker;
		private bool _selectAllChecked;
		/// <summary>
		/// True while SelectAllChecked sets every song, so per-song change events do not each
		/// recompute the state.
		/// </summary>
		private bool _selectingAll;

		public event PropertyChangedEventHandler PropertyChanged;
		public event TextEventHandler ErrorOccured;
		public event EventHandler ReadFilesStarted;
		public event EventHandler ReadFilesFinished;
		public event EventHandler ReadFilesCanceled;
		public event ProgressChangedEventHandler ReadFilesProgressChanged;
		public event EventHandler RecognitionStarted;
		public event EventHandler RecognitionFinished;
		public event EventHandler RecognitionCanceled;
		public event EventHandler LimitReached;
		public event ProgressChangedEventHandler RecognitionChanged;
		public event EventHandler DeserializationStarted;
		public event EventHandler DeserializationCanceled;
		public event EventHandler DeserializationFinished;
		public event EventHandler SaveProgressStarted;
		public event EventHandler SaveProgressCanceled;
		public event EventHandler SaveProgressFinished;
		public event ProgressChangedEventHandler SaveProgressChanged;
		public event EventHandler ExtractedTagsImportStarted;
		public event EventHandler ExtractedTagsImportCanceled;
		public event EventHandler ExtractedTagsImportFinished;
		public event ProgressChangedEventHandler ExtractTagsProgressChanged;

		public DataViewModel(string progressFilePath, BlackListViewModel blackList, SettingsViewModel settings)
		{
			_blackList = blackList;
			_settings = settings;
			_serialization = new ItemSerializationLogic(progressFilePath);
			// Captured on the constructing thread; it is null off a UI thread, and then
			// RefreshEditMenu does nothing.
			_context = SynchronizationContext.Current;

			Files = new ThreadSafeObservableCollection<MusicFileViewModel>();
			FolderViewDrawerViewModel = new FolderViewDrawerViewModel(Files);
			// A static shared with ImageChangerViewModel; a second DataViewModel replaces the list
			// it sees.
			ImageChangerViewModel.ListedFiles = Files;
			RefreshEditMenu();

			_service = new JalneLinService(new List<global::CoverLoaders.CoverLoader> { new global::JalneLin.CoverLoaders.JalneLinCoverLoader() });
			_service.SetNewTempFolder(SettingsViewModel.GetTempCoverFolderPath());
			// Also static: every MusicFileViewModel uses this service.
			MusicFileViewModel.Service = _service;

			// Events are passed as lambdas so they are read when raised; passing the event fields
			// here would capture the still-empty handlers.
			_readWorker = CreateWorker(ReadFiles, () => ReadFilesProgressChanged, () => ReadFilesFinished, () => ReadFilesCanceled);
			_recognitionWorker = CreateWorker(Recognize, () => RecognitionChanged, () => RecognitionFinished, () => RecognitionCanceled);
			_saveWorker = CreateWorker(SaveFiles, () => SaveProgressChanged, () => SaveProgressFinished, () => SaveProgressCanceled);
			// Restoring never reports progress, so it has no progress event.
			_deserializationWorker = CreateWorker(Deserialize, () => null, () => DeserializationFinished, () => DeserializationCanceled);
			_importWorker = CreateWorker(ImportExtractedTags, () => ExtractTagsProgressChanged, () => ExtractedTagsImportFinished, () => ExtractedTagsImportCanceled);
		}

		#region Properties
		public ThreadSafeObservableCollection<MusicFileViewModel> Files { get; private set; }

		public FolderViewDrawerViewModel FolderViewDrawerViewModel { get; private set; }

		public bool IsRecognitionWorkerBusy
		{
			get { return _recognitionWorker.IsBusy; }
		}

		public bool IsSaveWorkerBusy
		{
			get { return _saveWorker.IsBusy; }
		}

		/// <summary>
		/// Always on: the trial allows a limited number of automatic recognitions.
		/// </summary>
		public bool LimitEnabled
		{
			get { return true; }
		}

		/// <summary>
		/// Automatic recognitions left, never below 0.
		/// </summary>
		public int LimitNumber
		{
			// For example, 480 recognitions so far leave 20; a count of 510 gives 0, not -10.
			get { return Math.Max(0, RecognitionLimit - G.Sk.GetValue(RecognitionCountKey, 0)); }
		}

		public bool CanContinue
		{
			get { return !string.IsNullOrEmpty(_serialization.Path) && File.Exists(_serialization.Path); }
		}

		/// <summary>
		/// True when every listed song is selected; setting it selects or deselects them all.
		/// </summary>
		public bool SelectAllChecked
		{
			get { return _selectAllChecked; }
			set
			{
				// Only the songs are set here; the getter's value comes from CheckSelectAll, so
				// setting true on an empty list still reads false.
				_selectingAll = true;
				foreach (var file in Files) file.Selected = value;
				_selectingAll = false;
				CheckSelectAll();
				RefreshEditMenu();
			}
		}

		private BackgroundWorker[] Workers
		{
			get { return new[] { _readWorker, _recognitionWorker, _saveWorker, _deserializationWorker, _importWorker }; }
		}
		#endregion

		#region Commands
		private RelayCommand _stopCommand;
		private RelayCommand _clearReaderCommand;
		private RelayCommand _storeProgressCommand;
		private RelayCommand _cleanItemsCommand;
		private RelayCommand _recognizeAllCommand;
		private RelayCommand _recognizeSelectedCommand;
		private RelayCommand _saveAllCommand;
		private RelayCommand _saveSelectedCommand;

		/// <summary>
		/// Cancels whichever work runs.
		/// </summary>
		public ICommand StopCommand
		{
			get
			{
				return _stopCommand ?? (_stopCommand = new RelayCommand(o =>
				{
					// CanExecute is true only while some worker is busy, so the command is
					// disabled when nothing runs.
					foreach (var worker in Workers.Where(w => w.IsBusy)) worker.CancelAsync();
				}, o => Workers.Any(w => w.IsBusy)));
			}
		}

		/// <summary>
		/// Empties the list and deletes the stored progress.
		/// </summary>
		public ICommand ClearReaderCommand
		{
			get
			{
				return _clearReaderCommand ?? (_clearReaderCommand = new RelayCommand(o =>
				{
					ClearFiles();
					_serialization.Clean();
				}));
			}
		}

		public ICommand StoreProgressCommand
		{
			get
			{
				return _storeProgressCommand ?? (_storeProgressCommand = new RelayCommand(o =>
				{
					try
					{
						// Failures here go only to G.log, not to ErrorOccured.
						_serialization.Serialize(Files.Select(f => f.GetSerializationInfo()).ToList());
					}
					catch (Exception ex)
					{
						G.log(ex);
					}
				}));
			}
		}

		/// <summary>
		/// Clears the tags of all listed songs in memory; saving writes them.
		/// </summary>
		public ICommand CleanItemsCommand
		{
			get
			{
				return _cleanItemsCommand ?? (_cleanItemsCommand = new RelayCommand(o =>
				{
					// Iterates over a copy of the list.
					foreach (var file in Files.ToList()) file.ClearTags();
					RefreshEditMenu();
				}));
			}
		}

		/// <summary>
		/// Parameter: the songs to recognize (all listed when null).
		/// </summary>
		public ICommand RecognizeAllCommand
		{
			get
			{
				return _recognizeAllCommand ?? (_recognizeAllCommand = new RelayCommand(o => StartRecognition(Given(o))));
			}
		}

		/// <summary>
		/// Parameter: the shown songs; the selected ones among them are recognized.
		/// </summary>
		public ICommand RecognizeSelectedCommand
		{
			get
			{
				return _recognizeSelectedCommand ??
					   (_recognizeSelectedCommand = new RelayCommand(o => StartRecognition(Given(o).Where(f => f.Selected).ToList())));
			}
		}

		public ICommand SaveAllCommand
		{
			get
			{
				return _saveAllCommand ?? (_saveAllCommand = new RelayCommand(o => StartSave(Given(o))));
			}
		}

		public ICommand SaveSelectedCommand
		{
			get
			{
				return _saveSelectedCommand ??
					   (_saveSelectedCommand = new RelayCommand(o => StartSave(Given(o).Where(f => f.Selected).ToList())));
			}
		}
		#endregion

		#region Starting work
		/// <summary>
		/// Searches drives and folders for songs; newSearch empties the list first.
		/// </summary>
		public void StartRead(List<string> paths, bool newSearch)
		{
			if (IsBusy(_readWorker, C.L.FileReaderStillRunning)) return;
			if (newSearch) ClearFiles();
			ReadFilesStarted?.Invoke(this, EventArgs.Empty);
			_readWorker.RunWorkerAsync(paths);
		}

		/// <summary>
		/// Applies the tags extracted from file and folder names.
		/// </summary>
		public void StartExtractedTagsImport(List<AudioFile> files)
		{
			if (IsBusy(_importWorker, C.L.ExtractedTagsImporterStillRunning)) return;
			ExtractedTagsImportStarted?.Invoke(this, EventArgs.Empty);
			_importWorker.RunWorkerAsync(files);
		}

		/// <summary>
		/// Restores the list stored by StoreProgressCommand.
		/// </summary>
		public void StartDeserialization()
		{
			if (IsBusy(_deserializationWorker, C.L.DeserializerStillRunning)) return;
			ClearFiles();
			DeserializationStarted?.Invoke(this, EventArgs.Empty);
			_deserializationWorker.RunWorkerAsync();
		}

		private void StartRecognition(List<MusicFileViewModel> files)
		{
			if (IsBusy(_recognitionWorker, C.L.RecognizerStillRunning)) return;
			if (LimitNumber <= 0)
			{
				LimitReached?.Invoke(this, EventArgs.Empty);
				return;
			}
			RecognitionStarted?.Invoke(this, EventArgs.Empty);
			_recognitionWorker.RunWorkerAsync(files);
		}

		private void StartSave(List<MusicFileViewModel> files)
		{
			if (IsBusy(_saveWorker, C.L.SaveProgressStillRunning)) return;
			SaveProgressStarted?.Invoke(this, EventArgs.Empty);
			_saveWorker.RunWorkerAsync(files);
		}

		/// <summary>
		/// Reports that this work, or another, still runs.
		/// </summary>
		private bool IsBusy(BackgroundWorker worker, string sameWorkMessage)
		{
			// Any busy worker blocks every new start; the message tells whether the same kind of
			// work or another one is running.
			if (!Workers.Any(w => w.IsBusy)) return false;
			OnErrorOccured(worker.IsBusy ? sameWorkMessage : C.L.ProcessStillRunning);
			return true;
		}

		/// <summary>
		/// Any parameter that is not a sequence of songs, null included, means the whole list. The
		/// copy lets the worker iterate without being affected by later list changes.
		/// </summary>
		private List<MusicFileViewModel> Given(object parameter)
		{
			return (parameter as IEnumerable<MusicFileViewModel> ?? Files).ToList();
		}

		private BackgroundWorker CreateWorker(DoWorkEventHandler work, Func<ProgressChangedEventHandler> progress, Func<EventHandler> finished, Func<EventHandler> canceled)
		{
			var worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
			worker.DoWork += work;
			worker.ProgressChanged += (s, e) => progress()?.Invoke(this, e);
			worker.RunWorkerCompleted += (s, e) =>
			{
				// Error is checked first because reading Result after an error or a cancel throws.
				if (e.Error != null)
				{
					G.log(e.Error);
					OnErrorOccured(string.Format(C.L.Exception, e.Error.Message));
				}
				else if (e.Cancelled) canceled()?.Invoke(this, EventArgs.Empty);
				else if (Equals(e.Result, true)) LimitReached?.Invoke(this, EventArgs.Empty);
				else finished()?.Invoke(this, EventArgs.Empty);
				// Raised after every run, so the remaining count shown stays current.
				OnPropertyChanged("LimitNumber");
			};
			return worker;
		}
		#endregion

		#region Work
		private void ReadFiles(object sender, DoWorkEventArgs e)
		{
			var worker = (BackgroundWorker)sender;
			foreach (var path in (List<string>)e.Argument)
			{
				// A path counts as a drive when it equals its own root, ignoring trailing
				// separators: "C:\" trims to "C:" on both sides, while "C:\Music" keeps its root
				// "C:".
				var isDrive = string.Equals(System.IO.Path.GetPathRoot(path)?.TrimEnd('\\', '/'), path.TrimEnd('\\', '/'), StringComparison.OrdinalIgnoreCase);
				if (isDrive) worker.ReportProgress(0, new ImportProgress { IsDrive = true, Path = path });
				// Drives are listed through the MFT; folders are searched recursively with a
				// progress report per folder.
				foreach (var file in isDrive ? ListDrive(path, worker) : SearchFolder(path, worker, true))
				{
					// Canceling leaves the inner loop; the check below then marks the run as
					// canceled.
					if (worker.CancellationPending) break;
					// Extensions are compared in lower case, so ".MP3" is accepted as well.
					if (Extensions.Contains(System.IO.Path.GetExtension(file).ToLowerInvariant()) &&
						_blackList.CheckIfNotExistsInBlacklist(file) && !IsListed(file))
					{
						AddItem(new MusicFileViewModel(file));
					}
				}
				if (worker.CancellationPending)
				{
					e.Cancel = true;
					return;
				}
			}
		}

		/// <summary>
		/// The MFT listing of a drive, or the recursive search when it fails.
		/// </summary>
		private IEnumerable<string> ListDrive(string drive, BackgroundWorker worker)
		{
			try
			{
				return MftIndexerHelper.GetFilesFromMft(drive, null);
			}
			catch (Exception ex)
			{
				G.log(ex);
				// The fallback search reports no folders, since the drive was reported already.
				return SearchFolder(drive, worker, false);
			}
		}

		/// <summary>
		/// The files below a folder; blacklisted and inaccessible folders are skipped.
		/// </summary>
		private IEnumerable<string> SearchFolder(string folder, BackgroundWorker worker, bool report)
		{
			// Setting AttributesToSkip replaces the default that skips hidden and system entries,
			// so only reparse points are left out; junctions and links are not followed.
			var options = new EnumerationOptions { AttributesToSkip = FileAttributes.ReparsePoint };
			var folders = new Stack<string>();
			folders.Push(folder);
			// An iterator: folders are walked as ReadFiles consumes files, and cancellation ends
			// the walk between folders.
			while (folders.Count > 0 && !worker.CancellationPending)
			{
				var dir = folders.Pop();
				// A blacklisted folder is skipped with its whole subtree, because its subfolders
				// are never pushed.
				if (!_blackList.CheckIfNotExistsInBlacklist(dir)) continue;
				if (report) worker.ReportProgress(0, new ImportProgress { Path = dir });
				string[] files;
				try
				{
					files = Directory.GetFiles(dir, "*", options);
					// Subfolders are pushed in reverse so they pop in listed order. A folder whose
					// files or subfolders cannot be read gives no files at all.
					foreach (var sub in Directory.GetDirectories(dir, "*", options).Reverse()) folders.Push(sub);
				}
				catch (Exception ex) when (ex is UnauthorizedAccessException || ex is IOException)
				{
					continue;
				}
				foreach (var file in files) yield return file;
			}
		}

		private void Recognize(object sender, DoWorkEventArgs e)
		{
			var worker = (BackgroundWorker)sender;
			var files = (List<MusicFileViewModel>)e.Argument;
			var start = DateTime.Now;
			for (var i = 0; i < files.Count; i++)
			{
				if (worker.CancellationPending)
				{
					e.Cancel = true;
					return;
				}
				// Checked before each song, so a run stops once the allowance is used up and
				// reports the limit through a true Result.
				if (LimitNumber <= 0)
				{
					e.Result = true;
					return;
				}
				// Only successful recognitions add to the count.
				if (files[i].Recognize(_service)) G.Sk.SetEntry(RecognitionCountKey, G.Sk.GetValue(RecognitionCountKey, 0) + 1);
				// The percentage uses integer division: the 3rd of 8 songs reports 37.
				worker.ReportProgress((i + 1) * 100 / files.Count, Remaining(start, i + 1, files.Count));
			}
		}

		/// <summary>
		/// Saves the given songs that hold changes, with the tag and rename settings.
		/// </summary>
		private void SaveFiles(object sender, DoWorkEventArgs e)
		{
			var worker = (BackgroundWorker)sender;
			// Songs without changes are skipped, and the percentage counts only the songs that are
			// saved.
			var files = ((List<MusicFileViewModel>)e.Argument).Where(f => f.HasChanges).ToList();
			// The settings are read once, so changing them during a run does not affect it.
			var clearOtherTags = _settings.ClearOtherTags;
			var writeTagV1 = _settings.WriteTagV1;
			var renameSchema = _settings.RenameEnabled ? _settings.RenameSchema : null;
			var start = DateTime.Now;
			for (var i = 0; i < files.Count; i++)
			{
				if (worker.CancellationPending)
				{
					e.Cancel = true;
					return;
				}
				var oldPath = files[i].Path;
				files[i].Save(clearOtherTags, writeTagV1, renameSchema);
				// A rename changes the path, so _paths is updated to keep duplicate checks in line
				// with the list.
				if (files[i].Path != oldPath)
				{
					lock (_paths)
					{
						_paths.Remove(oldPath);
						_paths.Add(files[i].Path);
					}
				}
				worker.ReportProgress((i + 1) * 100 / files.Count, Remaining(start, i + 1, files.Count));
			}
		}

		private void Deserialize(object sender, DoWorkEventArgs e)
		{
			var worker = (BackgroundWorker)sender;
			// A null result counts as an empty list; AddItem still drops duplicate paths.
			foreach (var info in _serialization.Deserialize() ?? new List<Model.MusicFileSerializationInfo>())
			{
				if (worker.CancellationPending)
				{
					e.Cancel = true;
					return;
				}
				AddItem(new MusicFileViewModel(info));
			}
		}

		/// <summary>
		/// Only values that were extracted are written; each counts as a change by the user.
		/// </summary>
		private void ImportExtractedTags(object sender, DoWorkEventArgs e)
		{
			var worker = (BackgroundWorker)sender;
			var files = (List<AudioFile>)e.Argument;
			for (var i = 0; i < files.Count; i++)
			{
				if (worker.CancellationPending)
				{
					e.Cancel = true;
					return;
				}
				var source = files[i];
				var file = source.Reference;
				if (file != null)
				{
					short number;
					if (!string.IsNullOrEmpty(source.Artist)) file.Artist = source.Artist;
					if (!string.IsNullOrEmpty(source.Title)) file.Title = source.Title;
					if (!string.IsNullOrEmpty(source.Album)) file.Album = source.Album;
					if (!string.IsNullOrEmpty(source.Genre)) file.Genre = source.Genre;
					// TrackNo and Year must parse as short: "07" gives 7, while "abc" or "70000"
					// leaves the song's value unchanged.
					if (short.TryParse(source.TrackNo, out number)) file.TrackNo = number;
					if (short.TryParse(source.Year, out number)) file.Year = number;
				}
				worker.ReportProgress((i + 1) * 100 / files.Count);
			}
		}

		private static TimeSpan Remaining(DateTime start, int done, int total)
		{
			// The average time per song times the songs left: 10 s for 2 of 10 songs gives 5 s × 8
			// = 40 s.
			return TimeSpan.FromTicks((DateTime.Now - start).Ticks / done * (total - done));
		}
		#endregion

		#region List
		/// <summary>
		/// False when the song is already listed.
		/// </summary>
		public bool AddItem(MusicFileViewModel item)
		{
			lock (_paths)
			{
				// Only the set is locked; the first caller to add a path wins, and later ones
				// return false.
				if (!_paths.Add(item.Path)) return false;
			}
			// Subscribed before the song is listed, so its selection changes update the select-all
			// state.
			item.PropertyChanged += File_PropertyChanged;
			Files.Add(item);
			return true;
		}

		private bool IsListed(string path)
		{
			lock (_paths)
			{
				return _paths.Contains(path);
			}
		}

		private void ClearFiles()
		{
			// Handlers are removed before clearing, so removed songs no longer affect the
			// selection state.
			foreach (var file in Files) file.PropertyChanged -= File_PropertyChanged;
			Files.Clear();
			lock (_paths)
			{
				_paths.Clear();
			}
			CheckSelectAll();
			RefreshEditMenu();
		}

		/// <summary>
		/// Sets the select-all state from the songs' selection.
		/// </summary>
		public void CheckSelectAll()
		{
			// An empty list never counts as all selected.
			_selectAllChecked = Files.Count > 0 && Files.All(f => f.Selected);
			OnPropertyChanged("SelectAllChecked");
		}

		private void File_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName != "Selected" || _selectingAll) return;
			CheckSelectAll();
			RefreshEditMenu();
		}

		/// <summary>
		/// The edit menu shows covers, so it is refreshed only where the list was made on a UI thread.
		/// </summary>
		private void RefreshEditMenu()
		{
			if (_context != null) FolderViewDrawerViewModel.EditMenuViewModel.CheckFields();
		}
		#endregion

		private void OnErrorOccured(string text)
		{
			ErrorOccured?.Invoke(this, text);
		}

		protected virtual void OnPropertyChanged(string propertyName)
		{
			var handler = PropertyChanged;

			if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
