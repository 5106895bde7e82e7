// Stand-in host's launcher (not Android): with "--server PORT" it first starts the game's backend
// stand-in on 127.0.0.1:PORT and points the app at it (with a fresh data folder, so no stored login of
// an earlier server is used); then it runs the app under the text host, reading commands from the input.
using System;
using System.IO;
using System.Reflection;
using Android.Host;

namespace GALBERIX.Host
{
    static class Program
    {
        static int Main(string[] args)
        {
            int at = Array.IndexOf(args, "--server");
            if (at >= 0)
            {
                int port = at + 1 < args.Length ? int.Parse(args[at + 1]) : 5000;
                GALBERIX.GameServer.GameServerHost.StartAsync(port).GetAwaiter().GetResult();
                Environment.SetEnvironmentVariable("GALBERIX_BACKEND_URL", $"http://127.0.0.1:{port}/");
                if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("XAMARIN_ESSENTIALS_DATA_DIR")))
                    Environment.SetEnvironmentVariable("XAMARIN_ESSENTIALS_DATA_DIR", Directory.CreateTempSubdirectory("galberix-").FullName);
            }
            Assembly.Load("GALBERIX.Droid");
            using (var host = new TextHost())
                host.Run(Console.In, Console.Out);
            return 0;
        }
    }
}
