// Stand-in for Xamarin.Essentials.SecureStorage (not the package): values kept in a file per app,
// apart from Preferences (so Preferences.Clear leaves them), without the device's key store.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        private static readonly FileStore _store = new FileStore("securestorage");

        public static Task<string> GetAsync(string key) => Task.FromResult(_store.Get(key));

        public static Task SetAsync(string key, string value)
        {
            _store.Set(key, value);
            return Task.CompletedTask;
        }

        public static void RemoveAll() => _store.Clear();
    }
}
