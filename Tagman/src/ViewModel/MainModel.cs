/*
 * Root view model that owns the sub view models and drives page navigation. Initialization creates
 * the settings, blacklist, drive selection, data and audio player view models. The commands that
 * use them need it to run first. Every page change goes through SelectedPage, which records the
 * previous page and raises PropertyChanged with event args carrying a slide direction. Commands
 * are created lazily on first access and report problems as text through ErrorOccured. The tag
 * extraction view model is created separately, by ShowTagExtractionViewCommand.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using Tagman.Annotations;
using Tagman.Exceptions;
using AbSettings;
using System.Linq;
using System.Windows.Input;
using GuiUtils;

namespace Tagman.ViewModel
{
	public class MainModel : INotifyPropertyChanged
	{
		private SettingsViewModel    _settingsVM;
		private BlackListViewModel   _blackListVM;
		private DriveSelectionViewModel _driveSelectionVM;
		private DataViewModel        _dataVM;
		private AudioPlayerViewModel _audioPlayer;
		/// <summary>
		/// Not created by Initialization; it stays null until ShowTagExtractionViewCommand or the
		/// CancelTagExtractionCommand path assigns the property.
		/// </summary>
		private TagExtractionViewModel _tagExtractionViewModel;

		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Raised with a message text for the view to show; every raise site checks for subscribers
		/// first.
		/// </summary>
		public event TextEventHandler            ErrorOccured;

		[NotifyPropertyChangedInvocator]
		protected virtual void OnPropertyChanged(string propertyName,FormSwitcher.MoveingTypes direction = FormSwitcher.MoveingTypes.Left)
		{
			var handler = PropertyChanged;

			// The args carry the slide direction as well as the property name; every call passes
			// Left by default.
			if (handler != null) handler(this,new Model.SelectedPagePropertyChangedEventArgs(propertyName,direction));
		}

		public void Initialization(string blackListPath,string filePath)
		{
			_settingsVM      = new SettingsViewModel();
			// The blacklist and settings view models are built before the data view model because
			// it receives both.
			_blackListVM     = new BlackListViewModel(blackListPath);
			_driveSelectionVM= new DriveSelectionViewModel();

			_dataVM          = new DataViewModel(filePath,_blackListVM,_settingsVM);
			_audioPlayer     = new AudioPlayerViewModel();

			SelectedPage = Page.Start;
		}

		Page _selectedPage;
		Page _previousPage;

		public Page SelectedPage
		{
			get { return _selectedPage; }
			set
			{
				// Assigning the current page again raises nothing and leaves both PreviousPage and
				// Direction unchanged.
				if (_selectedPage != value)
				{
					// The page being left is stored first so BackCommand can return to it.
					_previousPage = _selectedPage;
					_selectedPage = value;

					OnPropertyChanged("SelectedPage",Direction);

					// Direction resets after the event, so a Right set by ShowPageBackCommand
					// applies to one transition only.
					Direction = FormSwitcher.MoveingTypes.Left;
				}
			}
		}

		public FormSwitcher.MoveingTypes Direction { get; set; }

        /// <summary>
        /// The setter raises no change notification.
        /// </summary>
        public Page PreviousPage
		{
			get { return _previousPage; }
			set { _previousPage = value; }
		}

		public SettingsViewModel SettingsViewModel
		{
			get { return _settingsVM; }
		}

		public BlackListViewModel BlackListViewModel
		{
			get { return _blackListVM; }
        }

		public DriveSelectionViewModel DriveSelectionViewModel
		{
			get { return _driveSelectionVM; }
		}

		public DataViewModel DataViewModel
		{
			get { return _dataVM; }
		}

		public AudioPlayerViewModel AudioPlayerViewModel
		{
			get { return _audioPlayer; }
		}

		public TagExtractionViewModel TagExtractionViewModel
		{
			get { return _tagExtractionViewModel; }
			// The assigned value is ignored; every set stores a brand new TagExtractionViewModel
			// and raises PropertyChanged.
			private set
			{
				_tagExtractionViewModel = new TagExtractionViewModel();
				OnPropertyChanged("TagExtractionViewModel");
			}
		}

		#region RelayCommands
		private RelayCommand _searchAllCommand;
		private RelayCommand _searchStandardMusicLibrary;
		private RelayCommand _showDataViewCommand;
		private RelayCommand _applyTagExtractionCommand;
		private RelayCommand _cancelTagExtractionCommand;
		private RelayCommandGeneric<Page> _showPageBackCommand;
		private RelayCommand _showTagExtractionViewCommand;
		private RelayCommand _backCommand;
		private RelayCommandGeneric<Page> _changePageCommand;
		private RelayCommand _driveSelectedCommand;
		private RelayCommand _continueCommand;
		private RelayCommand _showAppDataFolderCommand;
		private RelayCommand _showLocalAppDataFolderCommand;

		public ICommand SearchAllCommand
		{
			get
			{
				return _searchAllCommand ??
					   (_searchAllCommand = new RelayCommand(o =>
															 {
																 SelectedPage = Page.DriveSelection;
															 }));
			}
		}

		public ICommand SearchStandardMusicLibrary
		{
			get
			{
				return _searchStandardMusicLibrary ??
					   (_searchStandardMusicLibrary = new RelayCommand(o =>
																	   {
																		   // Reading starts only if the user's music folder
																		   // resolves to a non-blank path that exists;
																		   // otherwise the view gets an error message.
																		   string path =
																			   Environment.GetFolderPath(
																				   Environment.SpecialFolder.MyMusic);
																		   if (!String.IsNullOrWhiteSpace(path) &&
																			   Directory.Exists(path))
																		   {
																			   // The page switches to the data view before reading
																			   // starts.
																			   SelectedPage = Page.DataView;

																			   _dataVM.StartRead(new List<string>
																								 {
																									 path
																								 }, true);
																		   }
																		   else
																	   	   {
																			   if (ErrorOccured != null) ErrorOccured(this, C.L.NoMusicFolder);
																	   	   }
																	   }));
			}
		}

		public ICommand ShowDataViewCommand
		{
			get
			{
				return _showDataViewCommand ??
					   (_showDataViewCommand = new RelayCommand(o =>
																{
																	SelectedPage = Page.DataView;
																}));
			}
		}

		public ICommand ApplyTagExtractionCommand
		{
			get
			{
				if (_applyTagExtractionCommand == null)
				{
					_applyTagExtractionCommand = new RelayCommand(o =>
					{
						// Only the audio files marked Selected in the extraction view are handed
						// to the import.
						this.DataViewModel.StartExtractedTagsImport(this.TagExtractionViewModel.AudioFiles.FindAll(p => p.Selected));
						SelectedPage = Page.DataView;
					});
				}

				return _applyTagExtractionCommand;
			}
		}

		public ICommand CancelTagExtractionCommand
		{
			get
			{
				if (_cancelTagExtractionCommand == null)
				{
					_cancelTagExtractionCommand = new RelayCommand(o =>
					{
						// Extraction is stopped before the property is reassigned, and the setter
						// replaces it with a fresh instance.
						this.TagExtractionViewModel.StopExtraction();
						TagExtractionViewModel = null;
                        SelectedPage = Page.DataView;
					});
				}
				return _cancelTagExtractionCommand;
			}
		}

		public ICommand ShowPageBackCommand
		{
			get
			{
				return _showPageBackCommand ??
					   (_showPageBackCommand = new RelayCommandGeneric<Page>(page =>
																			 {
																				 // Direction is set before the page change so that
																				 // transition is raised with Right.
																				 Direction = FormSwitcher.MoveingTypes.Right;
																				 SelectedPage = page;
																			 }));

			}
		}

		public ICommand ShowTagExtractionViewCommand
		{
			get
			{
				return _showTagExtractionViewCommand ??
					   (_showTagExtractionViewCommand = new RelayCommand(o =>
					                                                     {
																			 // The extraction works on the selected files, or on
																			 // every file when none is selected; with 0 of 10
																			 // selected, all 10 are passed.
																			 var allFiles = DataViewModel.Files.ToList();
																			 List<MusicFileViewModel> selectedFiles =
																				allFiles.FindAll(p => p.Selected == true);

																			 // Because the setter ignores its value, this
																			 // assignment yields the setter's own new instance,
																			 // which Files is then set on.
																			 TagExtractionViewModel = new TagExtractionViewModel();
																			 if (selectedFiles.Count > 0)
																			 {
																				 TagExtractionViewModel.Files = selectedFiles;
																			 }
																			 else
																			 {
																				 TagExtractionViewModel.Files = allFiles;
																			 }
																			 SelectedPage = Page.TagExtraction;

					                                                     }));
			}
		}

		public ICommand BackCommand
		{
			get
			{
				if (_backCommand == null)
				{
					_backCommand = new RelayCommand(o =>
					                                {
																			 // With no recorded previous page, Back falls back to
																			 // the start page.
																			 if (PreviousPage == Page.None)
																			 {
																				 SelectedPage = Page.Start;
																			 }
																			 else
																			 {
																				 SelectedPage = PreviousPage;
																			 }
					                                });
				}
				return _backCommand;
			}
		}
		
		public ICommand ChangePageCommand
		{
			get
			{
				return _changePageCommand ??
					   (_changePageCommand = new RelayCommandGeneric<Page>(page =>
			       {
					   if (page == Page.TagExtractionOverview)
					   {
                           // Entering the overview starts extraction on the view model made by
                           // ShowTagExtractionViewCommand, so that command must have run first.
                           _tagExtractionViewModel.StartExtraction();
					   }
						SelectedPage = page;
					}));
			}
		}

		public ICommand DrivesSelectedCommand
		{
			get
			{
				return _driveSelectedCommand ??
					   (_driveSelectedCommand = new RelayCommand(o =>
					   {
							try
							{
								// The checks run in order: no drive selected, then all selected
								// drives blacklisted, and only then does reading start.
								if (!_driveSelectionVM.DriveSelected)
								{
									if (ErrorOccured != null) ErrorOccured(this, C.L.SelectionSelectOne);
								}
								else if (!checkSelection(_driveSelectionVM.SelectedDrives))
								{
									if (ErrorOccured != null) ErrorOccured(this, C.L.SelectionAllBlackListed);
								}
								else
								{
									SelectedPage = Page.DataView;
									_dataVM.StartRead(_driveSelectionVM.SelectedDrives, true);
								}
							}
							catch(DriveNotAccessibleException ex)
							{
								// Access failures are logged, then reported with the drive name
								// when the exception has one and with a generic message otherwise.
								G.log(ex);

								if(String.IsNullOrEmpty(ex.Drive))
								{
									if(ErrorOccured != null) ErrorOccured(this,C.L.DriveError);
								}
								else
								{
									if (ErrorOccured != null) ErrorOccured(this, string.Format(C.L.SpecificDriveError,ex.Drive));
								}
							}
					   }));
			}
		}
		#endregion

		/// <summary>
		/// Returns true as soon as one path is not blacklisted, and false for a null or empty list.
		/// For C:\ and D:\ with only C:\ blacklisted, it returns true.
		/// </summary>
		private bool checkSelection(List<string> pathes)
		{
			if (pathes != null)
			{
				foreach (var path in pathes)
				{
					if (_blackListVM.CheckIfNotExistsInBlacklist(path)) return true;
				}
			}

			return false;
		}

		public ICommand ContinueCommand
		{
			get
			{
				return _continueCommand ??
					   (_continueCommand = new RelayCommand(ExecuteContinueCommand, CanContinue));
			}
		}

		private void ExecuteContinueCommand(object notUsed)
		{
			// The page switches before deserialization starts, as in the other read commands.
			SelectedPage = Page.DataView;
			_dataVM.StartDeserialization();
		}

		private bool CanContinue(object o)
		{
			return _dataVM.CanContinue;
		}

		public ICommand ShowAppDataFolderCommand
		{
			get
			{
				return _showAppDataFolderCommand ??
					   (_showAppDataFolderCommand = new RelayCommand(o =>
					   {
						   try
						   {
							   // The folder is opened through the shell. Any exception is
							   // swallowed, so a failure shows no error.
							   Process.Start(new ProcessStartInfo(G.GetAppDataPath()) { UseShellExecute = true });
						   }
						   catch(Exception)
						   {
						   }
					   }));
			}
		}

		public ICommand ShowLocalAppDataFolderCommand
		{
			get
			{
				return _showLocalAppDataFolderCommand ??
					   (_showLocalAppDataFolderCommand = new RelayCommand(o =>
																   {
																	   try
																	   {
																		   // Same as ShowAppDataFolderCommand, but for the
																		   // local application data folder.
																		   Process.Start(new ProcessStartInfo(G.GetLocalAppDataPath()) { UseShellExecute = true });
																	   }
																	   catch (Exception)
																	   {
																	   }
																   }));
			}
		}
	}
}
