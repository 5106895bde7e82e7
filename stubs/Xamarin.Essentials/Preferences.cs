// Stand-in for Xamarin.Essentials.Preferences (not the package): values kept in a file per app.
using System;
using System.Globalization;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        private static readonly FileStore _store = new FileStore("preferences");

        public static string Get(string key, string defaultValue) => _store.Get(key) ?? defaultValue;

        public static bool Get(string key, bool defaultValue) => Read(key, defaultValue, bool.Parse);

        public static int Get(string key, int defaultValue) => Read(key, defaultValue, s => int.Parse(s, CultureInfo.InvariantCulture));

        public static DateTime Get(string key, DateTime defaultValue) =>
            Read(key, defaultValue, s => DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind));

        public static void Set(string key, string value) => _store.Set(key, value);

        public static void Set(string key, bool value) => _store.Set(key, value.ToString(CultureInfo.InvariantCulture));

        public static void Set(string key, int value) => _store.Set(key, value.ToString(CultureInfo.InvariantCulture));

        /// <summary>
        /// Stored as round-trip "o" text and read back with RoundtripKind; Xamarin.Essentials
        /// instead stores a DateTime as its ToBinary long.
        /// </summary>
        public static void Set(string key, DateTime value) => _store.Set(key, value.ToString("o", CultureInfo.InvariantCulture));

        public static void Clear() => _store.Clear();

        private static T Read<T>(string key, T defaultValue, Func<string, T> parse)
        {
            string value = _store.Get(key);
            return value == null ? defaultValue : parse(value);
        }
    }
}
