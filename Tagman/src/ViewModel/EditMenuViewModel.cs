/*
 * Backs an edit panel for the tags of whichever files in a shared collection are marked Selected.
 * CheckFields snapshots that selection into _selected and fills the editable fields: one file's
 * values are copied directly, while for several files a field is prefilled only when the files
 * share a single non-blank value, and distinct values are gathered into lists. SaveCommand writes
 * the fields back to the files from the last CheckFields call, so the selection shown is the one
 * saved. For several files, the per-field box flags pick what gets written. Every property setter
 * raises PropertyChanged so bound controls refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using Tagman.Annotations;
using Tagman.Model;
using Tagman.Utils;

namespace Tagman.ViewModel
{
	public class EditMenuViewModel : INotifyPropertyChanged
	{
		private string                       _artist;
		/// <summary>
		/// Distinct non-blank artists of a multi-file selection; null when fewer than two files are
		/// selected or none has an artist.
		/// </summary>
		private List<string>                 _artists;
		private List<string>                 _releases;
		/// <summary>
		/// Distinct years of a multi-file selection, kept as strings.
		/// </summary>
		private List<string>                 _years;
		private string                       _title;
		private string                       _genre;
		private string                       _album;
		/// <summary>
		/// Null only until Cover is first assigned, because the setter turns null into an empty
		/// ImageViewModel.
		/// </summary>
		private ImageViewModel               _cover;
		private short?                       _trackNo;
		private short?                       _year;
		/// <summary>
		/// The caller's collection is kept by reference, so CheckFields sees the current Selected
		/// flags each time it runs.
		/// </summary>
		private ThreadSafeObservableCollection<MusicFileViewModel> _files;

		/// <summary>
		/// True only after CheckFields found more than one selected file.
		/// </summary>
		private bool _showCheckBox;

		/// <summary>
		/// This flag and the other four box flags decide which fields SaveCommand writes when
		/// several files are selected.
		/// </summary>
		private bool _artistBoxSelected;

		private bool _releaseBoxSelected;

		private bool _coverBoxSelected;

		private bool _yearBoxSelected;

		private bool _genreBoxSelected;

		private bool                             _additionalFieldVisibility;
		/// <summary>
		/// Snapshot of the selected files made by CheckFields; null until the first call, and
		/// SaveCommand acts only on it.
		/// </summary>
		private List<MusicFileViewModel>         _selected;

        public event PropertyChangedEventHandler PropertyChanged;

		[NotifyPropertyChangedInvocator]
		protected virtual void OnPropertyChanged(string propertyName)
		{
			// Copying the delegate to a local keeps the null check and the call on the same
			// instance if a handler unsubscribes in between.
			var handler = PropertyChanged;

			if (handler != null) handler(this,new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// No fields are prefilled here; CheckFields must run to load a selection.
		/// </summary>
		public EditMenuViewModel(ThreadSafeObservableCollection<MusicFileViewModel> files)
		{
			_files = files;
		}

		#region Properties
		public string Title
		{
			get { return _title; }
			set
			{
				_title = value;

				OnPropertyChanged("Title");
			}
		}

		public bool ShowCheckBox
		{
			get { return _showCheckBox; }
			set
			{
				_showCheckBox = value;

				OnPropertyChanged("ShowCheckBox");
			}
		}

		/// <summary>
		/// Set true by CheckFields only when exactly one file is selected.
		/// </summary>
		public bool AddtionalFieldVisibility
		{
			get { return _additionalFieldVisibility; }
			set
			{
				_additionalFieldVisibility = value;

				OnPropertyChanged("AddtionalFieldVisibility");
			}
		}

		public bool ArtistBoxSelected
		{
			get { return _artistBoxSelected; }
			set
			{
				_artistBoxSelected = value;

				OnPropertyChanged("ArtistBoxSelected");
			}
		}

		public bool ReleaseBoxSelected
		{
			get { return _releaseBoxSelected; }
			set
			{
				_releaseBoxSelected = value;

				OnPropertyChanged("ReleaseBoxSelected");
			}
		}

		public bool CoverBoxSelected
		{
			get { return _coverBoxSelected; }
			set
			{
				_coverBoxSelected = value;

				OnPropertyChanged("CoverBoxSelected");
			}
		}

		public bool GenreBoxSelected
		{
			get { return _genreBoxSelected; }
			set
			{
				_genreBoxSelected = value;

				OnPropertyChanged("GenreBoxSelected");
			}
		}

		public bool YearBoxSelected
		{
			get { return _yearBoxSelected; }
			set
			{
				_yearBoxSelected = value;

				OnPropertyChanged("YearBoxSelected");
			}
		}

		public List<string> Artists
		{
			get { return _artists; }
			set
			{
				_artists = value;

				OnPropertyChanged("Artists");
			}
		}

		public ImageViewModel Cover
		{
			get { return _cover; }
			set
			{
				// A null value is replaced with an empty ImageViewModel, so SaveCommand can read
				// Cover.Picture without a null check.
				if (value == null)
				{
					_cover = new ImageViewModel();
				}
				else
				{
					_cover = value;
				}

				OnPropertyChanged("Cover");
			}
		}

		public List<string> Releases
		{
			get { return _releases; }
			set
			{
				_releases = value;

				OnPropertyChanged("Releases");
			}
		}

		public List<string> Years
		{
			get { return _years; }
			set
			{
				_years = value;

				OnPropertyChanged("Years");
			}
		}

		public string Artist
		{
			get { return _artist; }
			set
			{
				_artist = value;

				OnPropertyChanged("Artist");
			}
		}

		public string Album
		{
			get { return _album; }
			set
			{
				_album = value;

				OnPropertyChanged("Album");
			}
		}

		public string Genre
		{
			get { return _genre; }
			set
			{
				_genre = value;

				OnPropertyChanged("Genre");
			}
		}

		public short? Year
		{
			get { return _year; }
			set
			{
				_year = value;

				OnPropertyChanged("Year");
			}
		}

		public short? TrackNo
		{
			get { return _trackNo; }
			set
			{
				_trackNo = value;

				OnPropertyChanged("TrackNo");
			}
		}
		#endregion

		public void CheckFields()
		{
			// ToList takes a snapshot, so flags toggled later do not change what SaveCommand
			// writes until CheckFields runs again.
			_selected = _files.Where(p => p.Selected).ToList();

			var count = _selected.Count();

			// Every field is reset first so values from the previous selection never remain when
			// the new one lacks them.
			Artist   = "";
			Title    = "";
			Album    = "";
			Genre    = "";
			TrackNo  = null;
			Year     = null;
			Artists  = null;
			Releases = null;
			Years    = null;
			Cover    = null;

			// With nothing selected, the fields stay empty and all box flags are cleared.
			if(count == 0)
			{
				AddtionalFieldVisibility = false;
				ShowCheckBox             = false;

				ChangeCheckBoxSelection(false);
			}
			else if (count == 1)
			{
				var file = _selected.First();

				Artist = file.Artist;
				Title = file.Title;
				Album = file.Album;
				Genre = file.Genre;
				TrackNo = file.TrackNo;
				Year = file.Year;

				// The file's picture is wrapped in a new ImageViewModel rather than sharing the
				// file's own object.
				Cover = new ImageViewModel {Picture = file.BitmapImage};

				AddtionalFieldVisibility = true;

				// The box flags are set true although the boxes stay hidden. The single-file save
				// path writes every field regardless of them.
				ChangeCheckBoxSelection(true);

				ShowCheckBox = false;
			}
			else if (count > 1)
				{
					// Only distinct values are collected, compared by exact string equality.
					var listArtists = new List<string>();
					var listReleases = new List<string>();
					var listYears = new List<string>();
					var listGenres = new List<string>();

				foreach (var file in _selected)
					{
					// Blank artists are skipped, so a file without an artist does not count as a
					// conflicting value. For example, "A", "A" and "" yield ["A"], and Artist
					// becomes "A".
					if(!String.IsNullOrWhiteSpace(file.Artist))
					{
						if(!listArtists.Contains(file.Artist))
						{
							listArtists.Add(file.Artist);
						}
					}
					if (!String.IsNullOrWhiteSpace(file.Album))
					{
						if (!listReleases.Contains(file.Album))
						{
							listReleases.Add(file.Album);
						}
					}
					// Years are compared by their string form, so 1999 and 1999 collapse to one
					// entry.
					if (file.Year != null)
					{
						if (!listYears.Contains(file.Year.ToString()))
						{
							listYears.Add(file.Year.ToString());
						}
					}
					if (!String.IsNullOrWhiteSpace(file.Genre))
					{
						if (!listGenres.Contains(file.Genre))
						{
							listGenres.Add(file.Genre);
						}
					}
				}
				
					// The list is assigned only when non-empty, so Artists stays null when no
					// selected file has an artist.
					if (listArtists.Count > 0)
					{
						Artists = listArtists;
					}

					if (listArtists.Count == 1)
					{
						Artist = listArtists[0];
					}
				
					// Genre is prefilled only when exactly one distinct non-blank genre exists;
					// the gathered genres are not exposed as a list.
					if (listGenres.Count == 1)
					{
						Genre = listGenres[0];
					}
				
					if (listReleases.Count > 0)
					{
						Releases = listReleases;
					}

					if (listReleases.Count == 1)
					{
						Album = listReleases[0];
					}
				
					if (listYears.Count > 0)
					{
						Years = listYears;
					}

					// The single year is parsed back from its string and kept only if positive and
					// four digits long. "1999" gives Year = 1999, while "99" fails the length
					// check and Year stays null.
					if (listYears.Count == 1)
					{
						short year;
						short.TryParse(listYears[0], out year);

						if (year > 0 && year.ToString().Length == 4)
						{
							Year = year;
						}
					}

					// In multi-selection every box starts unchecked, so a save changes nothing
					// until the user ticks a field.
					AddtionalFieldVisibility = false;

				ChangeCheckBoxSelection(false);

					ShowCheckBox = true;
			}
		}

		/// <summary>
		/// Sets all five box flags to the same value.
		/// </summary>
		private void ChangeCheckBoxSelection(bool selectedBoxes)
		{
			ArtistBoxSelected = selectedBoxes;
			ReleaseBoxSelected = selectedBoxes;
			YearBoxSelected = selectedBoxes;
			GenreBoxSelected = selectedBoxes;
			CoverBoxSelected = selectedBoxes;
		}

        #region Relay commands
        private RelayCommand _revertCommand;
        private RelayCommand _clearCommand;

        public ICommand RevertCommand
        {
            get
            {
                if (_revertCommand == null)
                {
                    // Reverting reruns CheckFields, so edits are discarded and the snapshot is
                    // retaken from the current selection.
                    _revertCommand = new RelayCommand(o =>
                    {
                        CheckFields();
                    });
                }

                return _revertCommand;
            }
        }

        public ICommand ClearCommand
        {
            get
            {
                if (_clearCommand == null)
                {
                    // Only the edit fields are blanked; the files, the value lists and the
                    // snapshot are untouched until a save.
                    _clearCommand = new RelayCommand(o =>
                    {
                        Artist  = "";
                        Title   = "";
                        Album   = "";
                        Genre   = "";
                        TrackNo = null;
                        Year    = null;
                        Cover   = null;
                    });
                }

                return _clearCommand;
            }
        }
        #endregion

	    private Uri _imagePath;

	    /// <summary>
	    /// A plain property that raises no change notification.
	    /// </summary>
	    public Uri ImagePath
	    {
		    get { return _imagePath; }
			set { _imagePath = value; }
	    }

	    private ImageType _imageType;

	    /// <summary>
	    /// Like ImagePath, this property raises no change notification.
	    /// </summary>
	    public ImageType ImageType
	    {
		    get { return _imageType; }
			set { _imageType = value; }
	    }

        private RelayCommand _saveCommand;

        public ICommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    _saveCommand = new RelayCommand(o =>
                    {
                        // Does nothing if CheckFields has never run or found no selected files.
                        if (_selected != null && _selected.Count > 0)
                        {
                            // A single file receives every field as it stands, including empty
                            // strings and null numbers, and the cover goes through the file's own
                            // image command.
                            if (_selected.Count == 1)
                            {
                                var file = _selected[0];
                                file.Artist = Artist;
                                file.Title = Title;
                                file.Genre = Genre;
                                file.Album = Album;
                                file.Year = Year;
                                file.TrackNo = TrackNo;
                                file.ChangeReleaseImageCommand.Execute(Cover.Picture);
                                    }
                                else
                                {
                                // Several files receive only the ticked fields, and only where a
                                // value differs. Title and TrackNo are never written in this
                                // branch.
                                foreach (var file in _selected)
                                    {
                                        if(ArtistBoxSelected && (file.Artist != Artist))
                                    {
                                            file.Artist = Artist;
                                    }
                                    if (ReleaseBoxSelected && (file.Album != Album))
                                    {
                                            file.Album = Album;
                                    }
                                    if (YearBoxSelected){ if (file.Year != Year)
                                    {
                                            file.Year = Year;
                                    }}
                                    if (GenreBoxSelected && (file.Genre != Genre))
                                    {
                                            file.Genre = Genre;
                                    }
                                    // When ticked, the cover is applied to every file without
                                    // comparing pictures.
                                    if (CoverBoxSelected)
                                    {
                                            file.ChangeReleaseImageCommand.Execute(Cover.Picture);
                                    }
                                }
                            }
                        }
                        });
                }

                return _saveCommand;
            }
        }
	}
}
