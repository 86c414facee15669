/*
 * Plays one song through a WPF MediaPlayer and exposes position, length, volume and file name for
 * binding. The player and a 500 ms timer are created on the first play and reused afterwards. The
 * timer pulls length and position from the player; the Value setter pushes a seek back into it.
 * SetValue updates the bound value without seeking, so timer updates do not cause seeks.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace Tagman.ViewModel
{
	/// <summary>
	/// Plays one song at a time. Value is the position in seconds; it follows the song unless
	/// Changing is set while the slider is dragged.
	/// </summary>
	public class AudioPlayerViewModel : INotifyPropertyChanged
	{
		private MediaPlayer _player;
		private DispatcherTimer _timer;
		private int _value;
		private int _maximum;
		/// <summary>
		/// Kept even without a player, and applied to the player on each play.
		/// </summary>
		private double _volume = 0.5;
		private string _fileName;
		private RelayCommand _playCommand;
		private RelayCommand _stopCommand;

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// While true, timer ticks leave Value alone, so the slider does not jump under a drag.
		/// </summary>
		public bool Changing { get; set; }

		public int Value
		{
			get { return _value; }
			set
			{
				SetValue(value);
				// The setter seeks to the position; timer updates use SetValue so they do not
				// seek.
				if (_player != null) _player.Position = TimeSpan.FromSeconds(value);
			}
		}

		public int Maximum
		{
			get { return _maximum; }
			private set { _maximum = value; OnPropertyChanged("Maximum"); }
		}

		/// <summary>
		/// 0 to 1.
		/// </summary>
		public double Volume
		{
			get { return _volume; }
			set
			{
				_volume = value;
				if (_player != null) _player.Volume = value;
				OnPropertyChanged("Volume");
			}
		}

		public string FileName
		{
			get { return _fileName; }
			private set { _fileName = value; OnPropertyChanged("FileName"); }
		}

		/// <summary>
		/// Plays a MusicFileViewModel or a path.
		/// </summary>
		public ICommand PlayCommand
		{
			get
			{
				return _playCommand ?? (_playCommand = new RelayCommand(o =>
				{
					// A string is taken as the path itself; otherwise the path of a
					// MusicFileViewModel is used. Any other parameter type does nothing.
					var path = o as string ?? (o as MusicFileViewModel)?.Path;
					if (string.IsNullOrEmpty(path)) return;
					if (_player == null) CreatePlayer();
					// The path must be absolute, otherwise the Uri constructor throws.
					_player.Open(new Uri(path, UriKind.Absolute));
					_player.Volume = Volume;
					_player.Play();
					_timer.Start();
					FileName = System.IO.Path.GetFileName(path);
				}));
			}
		}

		public ICommand StopCommand
		{
			get { return _stopCommand ?? (_stopCommand = new RelayCommand(o => Stop())); }
		}

		private void CreatePlayer()
		{
			_player = new MediaPlayer();
			_player.MediaEnded += (s, e) => Stop();
			_timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(500) };
			_timer.Tick += (s, e) =>
			{
				// The length is known only once the media has opened; it is truncated to whole
				// seconds, for example 215.8 s becomes 215.
				if (_player.NaturalDuration.HasTimeSpan) Maximum = (int)_player.NaturalDuration.TimeSpan.TotalSeconds;
				if (!Changing) SetValue((int)_player.Position.TotalSeconds);
			};
		}

		/// <summary>
		/// Runs on the Stop command and at the end of the media. It does nothing before the first
		/// play, and it resets Value without seeking.
		/// </summary>
		private void Stop()
		{
			if (_player == null) return;
			_player.Stop();
			_player.Close();
			_timer.Stop();
			SetValue(0);
		}

		private void SetValue(int value)
		{
			_value = value;
			OnPropertyChanged("Value");
		}

		protected virtual void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
