// Stand-in for Xam.Plugins.Settings: CrossSettings.Current keeps its values in a file under the app
// data folder, as Android keeps shared preferences, so they survive a restart.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    /// <summary>
    /// Only bool and string values can be read or stored here, with no fileName argument, unlike
    /// the plugin's ISettings, which also covers int, long, double, decimal, Guid and DateTime and
    /// can name a preferences file.
    /// </summary>
    public interface ISettings
    {
        bool GetValueOrDefault(string key, bool defaultValue);

        string GetValueOrDefault(string key, string defaultValue);

        bool AddOrUpdateValue(string key, bool value);

        bool AddOrUpdateValue(string key, string value);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new SharedPreferences();

        private class SharedPreferences : ISettings
        {
            private readonly object _lock = new object();

            private static string FilePath
                => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "shared_prefs", "settings.json");

            public bool GetValueOrDefault(string key, bool defaultValue)
                => bool.TryParse(GetValueOrDefault(key, (string)null), out var value) ? value : defaultValue;

            public string GetValueOrDefault(string key, string defaultValue)
            {
                lock (_lock)
                    return Read().TryGetValue(key, out var value) ? value : defaultValue;
            }

            public bool AddOrUpdateValue(string key, bool value) => AddOrUpdateValue(key, value.ToString());

            public bool AddOrUpdateValue(string key, string value)
            {
                lock (_lock)
                {
                    var values = Read();
                    values[key] = value;
                    Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                    File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
                    return true;
                }
            }

            private static Dictionary<string, string> Read()
                => File.Exists(FilePath)
                    ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath))
                    : new Dictionary<string, string>();
        }
    }
}
