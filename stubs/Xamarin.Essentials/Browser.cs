// Stand-in for Xamarin.Essentials.Browser (not the package): there is no browser here, so the
// address is only recorded (the host prints it).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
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

    /// <summary>Records the addresses opened in <see cref="Shown"/> (the host prints them).</summary>
    public static class Browser
    {
        private static readonly List<string> Opened = new List<string>();

        public static IReadOnlyList<string> Shown
        {
            get
            {
                lock (Opened)
                {
                    return Opened.ToList();
                }
            }
        }

        public static Task<bool> OpenAsync(string uri, BrowserLaunchOptions options)
        {
            lock (Opened)
            {
                Opened.Add(uri);
            }
            return Task.FromResult(true);
        }
    }
}
