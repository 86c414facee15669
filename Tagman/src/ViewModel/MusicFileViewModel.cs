using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using AbSettings;
using Mp3Lib;
using Tagman.JalneLinWrapper;
using Tagman.Model;

namespace Tagman.ViewModel
{
	/// <summary>
	/// One listed song: its tags read through Mp3Lib, status, releases and cover. The cover is held as
	/// object, and only the members marked WPF touch image types, so reading, recognizing, editing and
	/// saving without a cover create no WPF object.
	/// </summary>
	public class MusicFileViewModel : INotifyPropertyChanged
	{
		private static readonly HttpClient Http = new HttpClient();
		private static readonly char[] InvalidNameChars = { '\\', '/', ':', '*', '?', '"', '<', '>', '|' };

		private Mp3FileTagLib _mp3;
		private WavFile _wav;
		private string _path;
		private string _artist;
		private string _title;
		private string _album;
		private string _genre;
		private short? _year;
		private short? _trackNo;
		private Status _status;
		private bool _selected;
		private bool _changed;
		private bool _imageChanged;
		private bool _coverLoaded;
		private object _cover;
		private string _coverPath;
		private ImageType _imageType;
		private List<Release> _releases;
		private RelayCommand _changeReleaseCommand;
		private RelayCommand _changeReleaseImageCommand;
		private RelayCommand _changeVerificationCommand;

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The music service for release covers; DataViewModel sets it.
		/// </summary>
		internal static JalneLinService Service { get; set; }

		public MusicFileViewModel(string path)
		{
			_path = path;
			if (!File.Exists(path))
			{
				_status = Status.FileNotExist;
				return;
			}
			try
			{
				Open();
				ReadTags();
			}
			catch (Exception ex)
			{
				G.log(ex);
				_status = Status.Error;
			}
		}

		/// <summary>
		/// Restores a row of stored progress.
		/// </summary>
		internal MusicFileViewModel(MusicFileSerializationInfo info) : this(info.Path)
		{
			_artist = info.Artist;
			_title = info.Title;
			_album = info.Album;
			_genre = info.Genre;
			_year = info.Year;
			_trackNo = info.TrackNo;
			_changed = info.Changed;
			if (_status != Status.FileNotExist) _status = info.Status;
			// A changed cover that only lived in memory is not restored; the file keeps its own.
			if (info.ImageChanged && (info.ImageType == ImageType.Deleted || info.ImagePath != null))
			{
				_imageChanged = true;
				_imageType = info.ImageType;
				_coverPath = info.ImagePath;
				_coverLoaded = info.ImagePath == null;
			}
		}

		#region Properties
		public string Path
		{
			get { return _path; }
		}

		public string FileName
		{
			get { return System.IO.Path.GetFileName(_path); }
		}

		public string FolderPath
		{
			get { return System.IO.Path.GetDirectoryName(_path); }
		}

		public string Artist
		{
			get { return _artist; }
			set { SetText(ref _artist, value, "Artist"); }
		}

		public string Title
		{
			get { return _title; }
			set { SetText(ref _title, value, "Title"); }
		}

		public string Album
		{
			get { return _album; }
			set { SetText(ref _album, value, "Album"); }
		}

		public string Genre
		{
			get { return _genre; }
			set { SetText(ref _genre, value, "Genre"); }
		}

		public short? Year
		{
			get { return _year; }
			set
			{
				if (_year == value) return;
				_year = value;
				Edited("Year");
			}
		}

		public short? TrackNo
		{
			get { return _trackNo; }
			set
			{
				if (_trackNo == value) return;
				_trackNo = value;
				Edited("TrackNo");
			}
		}

		public Status Status
		{
			get { return _status; }
			private set
			{
				_status = value;
				OnPropertyChanged("Status");
			}
		}

		public bool Selected
		{
			get { return _selected; }
			set
			{
				if (_selected == value) return;
				_selected = value;
				OnPropertyChanged("Selected");
			}
		}

		/// <summary>
		/// The releases of the last recognition, for the album box.
		/// </summary>
		public List<Release> Releases
		{
			get { return _releases; }
			private set
			{
				_releases = value;
				OnPropertyChanged("Releases");
			}
		}

		/// <summary>
		/// The cover, loaded from the file on first use (WPF).
		/// </summary>
		public BitmapImage BitmapImage
		{
			get
			{
				EnsureCover();
				return (BitmapImage)_cover;
			}
		}

		public ImageType ImageType
		{
			get
			{
				EnsureCover();
				return _imageType;
			}
		}

		/// <summary>
		/// True while the row holds changes that are not saved.
		/// </summary>
		internal bool HasChanges
		{
			get { return _changed; }
		}
		#endregion

		#region Commands
		/// <summary>
		/// Album, year, track and cover of the given release.
		/// </summary>
		public ICommand ChangeReleaseCommand
		{
			get
			{
				return _changeReleaseCommand ?? (_changeReleaseCommand = new RelayCommand(o =>
				{
					var release = o as Release;
					if (release == null) return;
					ApplyRelease(release);
					Status = Status.EditedManually;
				}));
			}
		}

		/// <summary>
		/// A new cover, or none for null; the cover the song already holds is left as it is.
		/// </summary>
		public ICommand ChangeReleaseImageCommand
		{
			get
			{
				return _changeReleaseImageCommand ?? (_changeReleaseImageCommand = new RelayCommand(o =>
				{
					EnsureCover();
					if (o == null && _cover != null) ChangeCover(null, ImageType.Deleted, null);
					else if (o != null && o != _cover) SetImage(o);
					_changed = true;
					Status = Status.EditedManually;
				}));
			}
		}

		public ICommand ChangeVerificationCommand
		{
			get
			{
				return _changeVerificationCommand ?? (_changeVerificationCommand = new RelayCommand(o =>
				{
					_changed = true;
					Status = Status.Verified;
				}));
			}
		}
		#endregion

		/// <summary>
		/// Case-insensitive search over the shown fields and the file name.
		/// </summary>
		public bool Contains(string text)
		{
			return new[] { _artist, _title, _album, _genre, _year?.ToString(), _trackNo?.ToString(), FileName }
				.Any(v => v != null && v.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0);
		}

		#region Reading and clearing
		private void Open()
		{
			if (string.Equals(System.IO.Path.GetExtension(_path), ".wav", StringComparison.OrdinalIgnoreCase))
			{
				_wav = new WavFile(_path);
				_wav.Changed += (s, e) => ReadTags();
			}
			else
			{
				_mp3 = new Mp3FileTagLib(_path);
				_mp3.Changed += (s, e) => ReadTags();
			}
		}

		private void ReadTags()
		{
			_artist = _mp3 != null ? _mp3.Artist : _wav.Artist;
			_title = _mp3 != null ? _mp3.Title : _wav.Title;
			_album = _mp3 != null ? _mp3.Album : _wav.Album;
			_genre = _mp3 != null ? _mp3.Genre : _wav.Genre;
			_year = _mp3 != null ? _mp3.Year : _wav.Year;
			_trackNo = _mp3 != null ? _mp3.TrackNum : _wav.TrackNum;
			foreach (var name in new[] { "Artist", "Title", "Album", "Genre", "Year", "TrackNo" }) OnPropertyChanged(name);
		}

		/// <summary>
		/// Clears every tag and the cover in memory; the next save writes them.
		/// </summary>
		internal void ClearTags()
		{
			if (_mp3 != null) _mp3.Clear();
			else if (_wav != null) _wav.Clear();
			else return;
			ChangeCover(null, ImageType.Deleted, null);
			_changed = true;
			Status = Status.EditedManually;
		}
		#endregion

		#region Recognition
		/// <summary>
		/// True when the service knew the song.
		/// </summary>
		internal bool Recognize(JalneLinService service)
		{
			if (!File.Exists(_path))
			{
				Status = Status.FileNotExist;
				return false;
			}
			Dictionary<string, List<Track>> result;
			try
			{
				result = service.RecognizeMp3FileByArtists(_path);
			}
			catch (Exception ex) when (ex is HttpRequestException || ex is WebException || ex is TaskCanceledException)
			{
				G.log(ex);
				Status = Status.ConnectionError;
				return false;
			}
			catch (Exception ex)
			{
				G.log(ex);
				Status = Status.Error;
				return false;
			}

			var track = result.Values.SelectMany(t => t).FirstOrDefault();
			if (track == null)
			{
				Status = Status.NotFound;
				return false;
			}
			_artist = track.ArtistName;
			_title = track.Name;
			OnPropertyChanged("Artist");
			OnPropertyChanged("Title");
			Releases = track.Releases;
			ApplyRelease(track.Releases.FirstOrDefault());
			_changed = true;
			Status = Status.Recognized;
			return true;
		}

		private void ApplyRelease(Release release)
		{
			if (release == null) return;
			_album = release.Name;
			if (release.DateYear != null) _year = release.DateYear;
			if (release.Position != null) _trackNo = release.Position;
			OnPropertyChanged("Album");
			OnPropertyChanged("Year");
			OnPropertyChanged("TrackNo");
			_changed = true;
			try
			{
				LoadReleaseCover(release);
			}
			catch (Exception ex)
			{
				G.log(ex);
			}
		}

		/// <summary>
		/// WPF: the release's cover (kept in DownloadedImagePath), else the first hit of a cover search.
		/// </summary>
		private void LoadReleaseCover(Release release)
		{
			if (release.DownloadedImagePath == null && Service != null)
			{
				var image = Service.GetCover(release);
				if (image != null) release.DownloadedImagePath = image.UriSource;
				else
				{
					var item = Service.SearchForCover(release).FirstOrDefault(c => !string.IsNullOrEmpty(c.Url));
					if (item != null) release.DownloadedImagePath = new Uri(DownloadCover(item.Url));
				}
			}
			if (release.DownloadedImagePath != null)
			{
				ChangeCover(LoadImage(release.DownloadedImagePath.LocalPath), ImageType.Release, release.DownloadedImagePath.LocalPath);
			}
		}

		private static string DownloadCover(string url)
		{
			var file = System.IO.Path.Combine(SettingsViewModel.GetTempCoverFolderPath(), Guid.NewGuid() + ".jpg");
			File.WriteAllBytes(file, Http.GetByteArrayAsync(url).GetAwaiter().GetResult());
			return file;
		}
		#endregion

		#region Cover
		private void EnsureCover()
		{
			if (_coverLoaded) return;
			_coverLoaded = true;
			try
			{
				_cover = _coverPath != null ? LoadImage(_coverPath) : LoadFileCover();
			}
			catch (Exception ex)
			{
				G.log(ex);
			}
			if (_coverPath == null) _imageType = _cover != null ? ImageType.Mp3File : ImageType.Deleted;
		}

		/// <summary>
		/// WPF: the cover stored in the file.
		/// </summary>
		private object LoadFileCover()
		{
			var image = (_mp3 != null ? _mp3.Image : _wav?.Image) as BitmapImage;
			if (image != null && !image.IsFrozen && image.CanFreeze) image.Freeze();
			return image;
		}

		/// <summary>
		/// WPF: an image file, read at once and frozen so any thread may use it.
		/// </summary>
		private static object LoadImage(string path)
		{
			var image = new BitmapImage();
			image.BeginInit();
			image.CacheOption = BitmapCacheOption.OnLoad;
			image.UriSource = new Uri(path);
			image.EndInit();
			image.Freeze();
			return image;
		}

		/// <summary>
		/// WPF: a cover chosen by the user; one without a file behind it counts as downloaded.
		/// </summary>
		private void SetImage(object source)
		{
			var image = source as BitmapImage;
			if (image == null) return;
			if (!image.IsFrozen && image.CanFreeze) image.Freeze();
			var file = image.UriSource != null && image.UriSource.IsAbsoluteUri && image.UriSource.IsFile ? image.UriSource.LocalPath : null;
			ChangeCover(image, file != null ? ImageType.LocalFile : ImageType.DownloadedFile, file);
		}

		private void ChangeCover(object cover, ImageType type, string path)
		{
			_cover = cover;
			_coverPath = path;
			_imageType = cover == null ? ImageType.Deleted : type;
			_imageChanged = true;
			_coverLoaded = true;
			OnPropertyChanged("BitmapImage");
			OnPropertyChanged("ImageType");
		}

		/// <summary>
		/// WPF and GDI+: the changed cover for saving.
		/// </summary>
		private Bitmap CreateBitmap()
		{
			return ((BitmapImage)_cover).ToBitmap();
		}
		#endregion

		#region Saving
		/// <summary>
		/// Writes the tags (and the cover when it changed), then renames by the schema when one is given.
		/// Failures end in the matching status.
		/// </summary>
		internal void Save(bool clearOtherTags, bool writeTagV1, NameSchema renameSchema)
		{
			if (!File.Exists(_path))
			{
				Status = Status.FileNotExist;
				return;
			}
			if (_mp3 == null && _wav == null)
			{
				Status = Status.Error;
				return;
			}
			if ((File.GetAttributes(_path) & FileAttributes.ReadOnly) != 0)
			{
				Status = Status.FileReadOnly;
				return;
			}
			var flac = string.Equals(System.IO.Path.GetExtension(_path), ".flac", StringComparison.OrdinalIgnoreCase);
			if (writeTagV1 && _mp3 != null && !flac)
			{
				var id3V1Status = CheckId3V1();
				if (id3V1Status != null)
				{
					Status = id3V1Status.Value;
					return;
				}
			}

			Bitmap cover = null;
			if (_imageChanged && _cover != null)
			{
				try
				{
					cover = CreateBitmap();
				}
				catch (Exception ex)
				{
					G.log(ex);
					Status = Status.ImageError;
					return;
				}
			}
			try
			{
				if (_wav != null) _wav.Save(_artist, _title, _album, _genre, _trackNo, _year, cover, _imageChanged, clearOtherTags, writeTagV1);
				else if (flac) _mp3.SaveFlac(_artist, _title, _album, _genre, _trackNo, _year, cover, _imageChanged, clearOtherTags);
				else _mp3.Save(_artist, _title, _album, _genre, _trackNo, _year, cover, _imageChanged, clearOtherTags, writeTagV1);
			}
			catch (UnauthorizedAccessException)
			{
				Status = Status.FileReadOnly;
				return;
			}
			catch (IOException ex) when (ex is FileNotFoundException || ex is DirectoryNotFoundException)
			{
				Status = Status.FileNotExist;
				return;
			}
			catch (IOException)
			{
				Status = Status.FileLockedByOtherProcess;
				return;
			}
			catch (Exception ex) when (ex is AccessViolationException || ex is InvalidOperationException)
			{
				// Mp3Lib writes the text tags and then reports the cover that could not be stored.
				G.log(ex);
				Status = Status.ImageError;
				return;
			}
			catch (Exception ex)
			{
				G.log(ex);
				Status = Status.Error;
				return;
			}
			finally
			{
				if (cover != null) cover.Dispose();
			}
			_imageChanged = false;

			if (renameSchema != null)
			{
				try
				{
					Rename(renameSchema.Pattern);
				}
				catch (RenameException)
				{
					Status = Status.RenameErrorMissingTags;
					return;
				}
				catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
				{
					G.log(ex);
					Status = Status.RenameError;
					return;
				}
			}
			_changed = false;
			Status = Status.NoChanges;
		}

		/// <summary>
		/// The first field that ID3v1 can't hold: 30 characters for artist, title and album, a genre of
		/// its list, a track number up to 255.
		/// </summary>
		private Status? CheckId3V1()
		{
			if (_artist != null && _artist.Length > 30) return Status.ID3v1ArtistTooLong;
			if (_title != null && _title.Length > 30) return Status.ID3v1TitleTooLong;
			if (_album != null && _album.Length > 30) return Status.ID3v1AlbumTooLong;
			if (!string.IsNullOrEmpty(_genre) && TagLib.Genres.AudioToIndex(_genre) == 255) return Status.ID3v1InvalidGenreString;
			if (_trackNo < 0 || _trackNo > 255) return Status.ID3v1BadTrackNumFormat;
			return null;
		}

		/// <summary>
		/// Renames the file by a file-name pattern ({I} artist, {T} title, {A} album, {G} genre, {N} track,
		/// {Y} year); a field the pattern needs but the song lacks throws RenameException with its name.
		/// </summary>
		private void Rename(string pattern)
		{
			var name = pattern;
			var parts = new[]
			{
				("{I}", _artist, C.L.Artist), ("{T}", _title, C.L.Title), ("{A}", _album, C.L.Album), ("{G}", _genre, C.L.Genre),
				("{N}", _trackNo?.ToString("00"), C.L.TrackNumber), ("{Y}", _year?.ToString(), C.L.Year)
			};
			foreach (var (key, value, field) in parts)
			{
				if (!name.Contains(key)) continue;
				if (string.IsNullOrWhiteSpace(value)) throw new RenameException(field);
				name = name.Replace(key, new string(value.Trim().Select(c => InvalidNameChars.Contains(c) ? '_' : c).ToArray()));
			}
			var newPath = System.IO.Path.Combine(FolderPath, name + System.IO.Path.GetExtension(_path));
			if (newPath == _path) return;
			File.Move(_path, newPath);
			_path = newPath;
			_mp3 = null;
			_wav = null;
			Open();
			OnPropertyChanged("Path");
			OnPropertyChanged("FileName");
			OnPropertyChanged("FolderPath");
		}
		#endregion

		/// <summary>
		/// Path, fields, status and the source of a changed cover.
		/// </summary>
		internal MusicFileSerializationInfo GetSerializationInfo()
		{
			return new MusicFileSerializationInfo
			{
				Path = _path, Artist = _artist, Title = _title, Album = _album, Genre = _genre, Year = _year, TrackNo = _trackNo,
				Status = _status, Changed = _changed, ImageChanged = _imageChanged, ImageType = _imageType, ImagePath = _coverPath
			};
		}

		/// <summary>
		/// A change by the user; null and empty count as the same text.
		/// </summary>
		private void SetText(ref string field, string value, string propertyName)
		{
			if ((field ?? "") == (value ?? "")) return;
			field = value;
			Edited(propertyName);
		}

		private void Edited(string propertyName)
		{
			OnPropertyChanged(propertyName);
			_changed = true;
			Status = Status.EditedManually;
		}

		protected virtual void OnPropertyChanged(string propertyName)
		{
			var handler = PropertyChanged;

			if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
