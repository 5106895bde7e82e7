// Stand-in for the game's backend (not the real server): starts it on 127.0.0.1 at the port given
// on the command line (and, optionally, a seed for the seeded state), until Ctrl+C.
//   dotnet run --project stubs/GameServer -- 5000
using System.Globalization;

namespace GALBERIX.GameServer
{
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            if (args.Length < 1 || !int.TryParse(args[0], NumberStyles.None, CultureInfo.InvariantCulture, out int port))
            {
                Console.Error.WriteLine("usage: GALBERIX.GameServer <port> [seed]");
                return 2;
            }
            int seed = args.Length > 1 ? int.Parse(args[1], CultureInfo.InvariantCulture) : 1;
            var app = GameServerHost.Build(port, seed);
            Console.WriteLine($"Game backend stand-in on http://127.0.0.1:{port}/ (set GALBERIX_BACKEND_URL to it)");
            await app.RunAsync();
            return 0;
        }
    }
}
