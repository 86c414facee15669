// Small replacement of the maker's settings library: paths, log, language and settings of the app.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using AbCommons.Enums;
using AbFlexTrans;
using AbSettingsKeeper;
using AbSettingsKeeper.Managers;

namespace AbSettings
{
    public static class G
    {
        private static readonly object s_lock = new object();
        private static SettingsKeeper s_sk;
        private static LanguageInfo s_language;

        public static Properties.Settings S => Properties.Settings.Default;
        public static IDictionary<string, string> S_OtherSettings { get; } = new Dictionary<string, string>();
        public static LicenseTypeEnum LicenseType { get; set; }
        public static string Affiliate { get; set; }
        public static event EventHandler CurrentLanguageChanged;

        public static SettingsKeeper Sk
        {
            get
            {
                lock (s_lock)
                {
                    return s_sk ??= new SettingsKeeper(ManagerType.Registry, S.AppName, true);
                }
            }
        }

        public static LanguageInfo Language
        {
            get
            {
                lock (s_lock)
                {
                    if (s_language == null)
                    {
                        var culture = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "de" ? "de" : "en";
                        s_language = new LanguageInfo(culture, GetLocalAppDataLangPath() + culture + ".lang");
                    }
                    return s_language;
                }
            }
        }

        public static void log(string message)
        {
            lock (s_lock)
            {
                File.AppendAllText(Path.Combine(GetLocalAppDataPath(), "log.txt"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + message + Environment.NewLine);
            }
        }

        public static void log(Exception e)
        {
            log(e?.ToString());
        }

        public static string GetAppDirectory()
        {
            return AppContext.BaseDirectory;
        }

        public static string GetAppDataPath()
        {
            return Folder(Environment.SpecialFolder.ApplicationData, S.AppName);
        }

        public static string GetLocalAppDataPath()
        {
            return Folder(Environment.SpecialFolder.LocalApplicationData, S.AppName);
        }

        public static string GetLocalAppDataLangPath()
        {
            return Folder(Environment.SpecialFolder.LocalApplicationData, Path.Combine(S.AppName ?? "", "lang")) + Path.DirectorySeparatorChar;
        }

        internal static string Folder(Environment.SpecialFolder folder, string appName)
        {
            var path = Path.Combine(Environment.GetFolderPath(folder, Environment.SpecialFolderOption.Create), appName ?? "");
            Directory.CreateDirectory(path);
            return path;
        }
    }
}

namespace AbSettings.Properties
{
    public class Settings
    {
        public static Settings Default { get; } = new Settings();
        public string AppName { get; set; }
        public string AppVersion { get; set; }
        public string ApplicationTitle { get; set; }
        public string UpdateAppName { get; set; }
        public string ApiEndpoint { get; set; }
    }
}
