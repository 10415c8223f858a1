// Stand-in for MonkeyCache and MonkeyCache.SQLite: Barrel.Current keeps each key in a file of its own
// under the app data folder (LocalApplicationData/ApplicationId), so data survives a restart. Values
// are serialised with Newtonsoft.Json; a missing or expired key gives default.
using System;
using System.IO;
using Newtonsoft.Json;

namespace MonkeyCache
{
    public interface IBarrel
    {
        T Get<T>(string key);

        void Add<T>(string key, T data, TimeSpan expireIn);
    }
}

namespace MonkeyCache.SQLite
{
    public class Barrel : IBarrel
    {
        private readonly object _lock = new object();

        public static string ApplicationId { get; set; }

        public static IBarrel Current { get; } = new Barrel();

        private static string Folder
            => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), ApplicationId);

        public T Get<T>(string key)
        {
            lock (_lock)
            {
                var path = Path.Combine(Folder, key);
                if (!File.Exists(path))
                    return default(T);

                var entry = JsonConvert.DeserializeObject<Entry>(File.ReadAllText(path));
                return entry.ExpiresAt < DateTime.UtcNow ? default(T) : JsonConvert.DeserializeObject<T>(entry.Contents);
            }
        }

        public void Add<T>(string key, T data, TimeSpan expireIn)
        {
            lock (_lock)
            {
                Directory.CreateDirectory(Folder);
                var entry = new Entry { ExpiresAt = DateTime.UtcNow.Add(expireIn), Contents = JsonConvert.SerializeObject(data) };
                File.WriteAllText(Path.Combine(Folder, key), JsonConvert.SerializeObject(entry));
            }
        }

        private class Entry
        {
            public DateTime ExpiresAt { get; set; }
            public string Contents { get; set; }
        }
    }
}
