/*
 * Stores integers and strings as Xamarin.Essentials Preferences under the given keys, and a
 * missing key reads as 0 or an empty string.
 */
using GALBERIX.Core;
using Xamarin.Essentials;

namespace GALBERIX.Droid
{
    public class StorageService : IStorageService
    {
        public int GetInt(string key)
        {
            return Preferences.Get(key, 0);
        }

        public string GetValue(string key)
        {
            return Preferences.Get(key, string.Empty);
        }

        /// <summary>
        /// In both SetValue overloads the value comes before the key, the reverse of
        /// Preferences.Set.
        /// </summary>
        public void SetValue(string stringValue, string key)
        {
            Preferences.Set(key, stringValue);
        }

        public void SetValue(int intValue, string key)
        {
            Preferences.Set(key, intValue);
        }

        public void Synchronize()
        {
        }
    }
}
