using System;
using System.IO;
using System.Reflection;
using AbGui.Controls.NotifyIcon;
using AbGui.NotifyIcon;
using AbSettings;

namespace Tagman.Model
{
	/// <summary>
	/// Shared application state: texts, settings, the tray icon and the trial period.
	/// </summary>
	internal class Common
	{
		private const string InstallDateKey = "SettingKeyVeryFirstTimeInstallDate";
		private const string TrialMajorVersionKey = "TrialMajorVersion";
		private const int TrialDays = 30;

		public enum NewMajorVersionDefinedBy
		{
			HigherMajorVersionNumber
		}

		public static Language L
		{
			get { return Language.Instance; }
		}

		public static Properties.Settings S
		{
			get { return Properties.Settings.Default; }
		}

		public static NotificationScheduler N
		{
			get { return System.Windows.Application.Current?.TryFindResource("NotifyIcon") as NotificationScheduler; }
		}

		public static Common Instance { get; } = new Common();

		public bool AutomaticUpdatesEnabled
		{
			get { return G.Sk.GetValue("AutomaticUpdatesEnabled", true); }
			set { G.Sk.SetEntry("AutomaticUpdatesEnabled", value); }
		}

		/// <summary>
		/// The manual of the UI language beside the exe, or empty when there is none.
		/// </summary>
		public string ManualPath
		{
			get
			{
				var name = L.GetManualName();
				if (string.IsNullOrEmpty(name)) return string.Empty;
				var path = System.IO.Path.Combine(AppContext.BaseDirectory, name);
				return File.Exists(path) ? path : string.Empty;
			}
		}

		public static string VersionInfo
		{
			get { return "Version " + S.AppVersion; }
		}

		public static void ReportBug(Exception e)
		{
			G.log("Bug report: " + e);
		}

		public static TimeSpan DaysToGo
		{
			get { return G.Sk.GetValue(InstallDateKey, DateTime.Now).AddDays(TrialDays) - DateTime.Now; }
		}

		/// <summary>
		/// A higher major version than the one recorded starts a new trial period.
		/// </summary>
		public static bool Is30DayTrialOverCheck(NewMajorVersionDefinedBy definedBy)
		{
			var major = new Version(S.AppVersion).Major;
			if (major > G.Sk.GetValue(TrialMajorVersionKey, major))
			{
				G.Sk.SetEntry(InstallDateKey, DateTime.Now);
			}
			G.Sk.SetEntry(TrialMajorVersionKey, major);
			return DaysToGo.TotalDays <= 0;
		}

		public static string GetBlackListFilePath()
		{
			return System.IO.Path.Combine(G.GetLocalAppDataPath(), "blacklist.txt");
		}
	}
}
