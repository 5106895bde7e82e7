// Stand-in for the typing website: the command line. Serves the site API on
// http://127.0.0.1:<port>/api/v1 with in-memory state (lost on exit).
namespace TypingSite;

public static class Program
{
    public static void Main(string[] args)
    {
        int i = Array.IndexOf(args, "--port");
        string p = i >= 0 && i + 1 < args.Length ? args[i + 1] : args.FirstOrDefault(a => !a.StartsWith("-")) ?? "5080";
        if (!int.TryParse(p, out int port) || port < 0 || port > 65535)
        {
            Console.Error.WriteLine("usage: TypingSite [--port] <port>");
            Environment.Exit(2);
        }
        var app = Site.Build(port, new Store());
        Console.WriteLine($"Typing website stand-in on http://127.0.0.1:{port}{Site.Base}");
        app.Run();
    }
}
