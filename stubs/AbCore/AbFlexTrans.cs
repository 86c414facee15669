// Small replacement of the maker's translation library: key=value language files and filling of text properties.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using AbSettings;
using AbSettingsKeeper;

namespace AbFlexTrans
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class GermanAttribute : Attribute
    {
        public GermanAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }

    public class LanguageInfo
    {
        private readonly AbFlexTrans m_file;

        internal LanguageInfo(string cultureName, string path)
        {
            LanguageCultureName = cultureName;
            m_file = AbFlexTrans.LoadFromFile(path);
        }

        public string LanguageCultureName { get; }

        public string GetEntry(string key)
        {
            return m_file.GetEntry(key);
        }
    }

    public static class LanguageFactory
    {
        public static void FillInstance(Type type, object instance, string prefix)
        {
            var language = G.Language;
            foreach (var property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                if (property.PropertyType != typeof(string) || property.GetSetMethod() == null || property.GetIndexParameters().Length > 0) continue;
                var value = language.GetEntry(prefix + property.Name);
                if (string.IsNullOrEmpty(value) && language.LanguageCultureName == "de")
                {
                    value = property.GetCustomAttribute<GermanAttribute>()?.Value;
                }
                if (string.IsNullOrEmpty(value))
                {
                    value = property.GetCustomAttribute<DefaultValueAttribute>()?.Value as string;
                }
                property.SetValue(instance, value, null);
            }
        }
    }

    public class LanguageManager
    {
        public static LanguageManager Instance { get; private set; }

        public static void InitializeLanguageManager(SettingsKeeper settingsKeeper)
        {
            Instance = new LanguageManager();
        }

        public List<string> GetSupportedLanguages()
        {
            var languages = Directory.GetFiles(G.GetLocalAppDataLangPath(), "*.lang")
                .Select(Path.GetFileNameWithoutExtension)
                .Where(name => !name.Equals("default", StringComparison.OrdinalIgnoreCase))
                .ToList();
            if (!languages.Contains("en")) languages.Add("en");
            return languages;
        }
    }

    public class AbFlexTrans
    {
        public Dictionary<string, string> Entries { get; } = new Dictionary<string, string>();

        public string GetEntry(string key)
        {
            return key != null && Entries.TryGetValue(key, out var value) ? value : null;
        }

        public static AbFlexTrans LoadFromFile(string path)
        {
            var result = new AbFlexTrans();
            if (!File.Exists(path)) return result;
            foreach (var line in File.ReadAllLines(path, Encoding.UTF8))
            {
                var index = line.IndexOf('=');
                if (index <= 0) continue;
                result.Entries[line.Substring(0, index)] = Unescape(line.Substring(index + 1));
            }
            return result;
        }

        public static void WriteToFile(AbFlexTrans file, string path)
        {
            File.WriteAllLines(path, file.Entries.Select(e => e.Key + "=" + Escape(e.Value)), Encoding.UTF8);
        }

        private static string Escape(string value)
        {
            return (value ?? "").Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        private static string Unescape(string value)
        {
            var result = new StringBuilder();
            for (var i = 0; i < value.Length; i++)
            {
                if (value[i] == '\\' && i + 1 < value.Length)
                {
                    var next = value[++i];
                    result.Append(next == 'n' ? '\n' : next == 'r' ? '\r' : next);
                }
                else
                {
                    result.Append(value[i]);
                }
            }
            return result.ToString();
        }
    }
}
