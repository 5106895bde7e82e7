// Stand-in for Xamarin.Essentials.Browser (not the package): there is no browser here, so the
// address is only written to the trace.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode
    {
        SystemPreferred = 0
    }

    public enum BrowserTitleMode
    {
        Show = 1
    }

    public class BrowserLaunchOptions
    {
        public BrowserLaunchMode LaunchMode { get; set; }
        public BrowserTitleMode TitleMode { get; set; }
        public Color? PreferredToolbarColor { get; set; }
        public Color? PreferredControlColor { get; set; }
    }

    public static class Browser
    {
        public static Task<bool> OpenAsync(string uri, BrowserLaunchOptions options)
        {
            Trace.WriteLine("Browser.OpenAsync " + uri);
            return Task.FromResult(true);
        }
    }
}
