// Stand-in for Xamarin.Essentials.Connectivity (not the package): the stand-in device is always online.
namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        Internet = 4
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => NetworkAccess.Internet;
    }
}
