// Stand-in for Xamarin.Essentials (not the package): the file behind Preferences and SecureStorage.
// Each store is one JSON file per app, in the folder named by XAMARIN_ESSENTIALS_DATA_DIR or else
// under the user's local application data.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Xamarin.Essentials
{
    internal class FileStore
    {
        private readonly object _sync = new object();
        private readonly string _storeName;
        private Dictionary<string, string> _values;

        public FileStore(string storeName)
        {
            _storeName = storeName;
        }

        private string FilePath
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("XAMARIN_ESSENTIALS_DATA_DIR");
                if (string.IsNullOrEmpty(folder))
                {
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "xamarin-essentials");
                }
                return Path.Combine(folder, AppInfo.PackageName + "." + _storeName + ".json");
            }
        }

        public string Get(string key)
        {
            lock (_sync)
            {
                return Load().TryGetValue(key, out string value) ? value : null;
            }
        }

        public void Set(string key, string value)
        {
            lock (_sync)
            {
                var values = Load();
                // A null value removes the key. Xamarin.Essentials Preferences.Set does the same,
                // but its SecureStorage.SetAsync throws on a null value, while through this store
                // it removes the key.
                if (value == null)
                    values.Remove(key);
                else
                    values[key] = value;
                Save(values);
            }
        }

        public void Clear()
        {
            lock (_sync)
            {
                var values = Load();
                values.Clear();
                Save(values);
            }
        }

        private Dictionary<string, string> Load()
        {
            if (_values == null)
            {
                string path = FilePath;
                _values = File.Exists(path)
                    ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>()
                    : new Dictionary<string, string>();
            }
            return _values;
        }

        private void Save(Dictionary<string, string> values)
        {
            string path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonSerializer.Serialize(values));
        }
    }
}
