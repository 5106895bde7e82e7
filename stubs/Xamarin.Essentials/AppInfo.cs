// Stand-in for Xamarin.Essentials.AppInfo (not the package): the app's name is its entry assembly's.
using System.Reflection;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        public static string PackageName => Assembly.GetEntryAssembly()?.GetName().Name ?? "app";
    }
}
