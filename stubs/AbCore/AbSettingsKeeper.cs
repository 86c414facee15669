// Small replacement of the maker's settings-keeper library: a key-value store in a JSON file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using AbSettings;
using AbSettingsKeeper.Managers;

namespace AbSettingsKeeper.Managers
{
    public enum ManagerType
    {
        Registry
    }
}

namespace AbSettingsKeeper
{
    public class SettingsKeeper
    {
        private readonly object m_lock = new object();
        private readonly string m_file;
        private readonly Dictionary<string, string> m_entries;

        public SettingsKeeper(ManagerType managerType, string appName, bool option)
        {
            m_file = Path.Combine(G.Folder(Environment.SpecialFolder.LocalApplicationData, appName), "settings.json");
            m_entries = File.Exists(m_file)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(m_file)) ?? new Dictionary<string, string>()
                : new Dictionary<string, string>();
        }

        public T GetValue<T>(string key, T defaultValue)
        {
            string value;
            lock (m_lock)
            {
                if (!m_entries.TryGetValue(key, out value))
                {
                    return defaultValue;
                }
            }
            try
            {
                var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
                if (value == null) return default(T);
                if (type.IsEnum) return (T)Enum.Parse(type, value);
                if (type == typeof(DateTime)) return (T)(object)DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        public void SetEntry(string key, object value)
        {
            var text = value is DateTime date ? date.ToString("o", CultureInfo.InvariantCulture) : Convert.ToString(value, CultureInfo.InvariantCulture);
            lock (m_lock)
            {
                m_entries[key] = text;
                Save();
            }
        }

        public void RemoveEntry(string key)
        {
            lock (m_lock)
            {
                if (m_entries.Remove(key)) Save();
            }
        }

        public IEnumerable<string> GetEntriesThatStartWith(string prefix)
        {
            lock (m_lock)
            {
                return m_entries.Keys.Where(k => k.StartsWith(prefix, StringComparison.Ordinal)).ToList();
            }
        }

        private void Save()
        {
            File.WriteAllText(m_file, JsonSerializer.Serialize(m_entries));
        }
    }
}
