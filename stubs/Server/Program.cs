// Stand-in for the game's server: run it alone with `dotnet run -- --port N`.
using System;
using System.Threading;

namespace StubServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int i = Array.IndexOf(args, "--port");
            int port = i >= 0 && i + 1 < args.Length ? int.Parse(args[i + 1]) : 5080;
            Server.Start(port);
            Console.WriteLine("Server stand-in on http://127.0.0.1:" + port + "/, data in " + Server.DataFolder);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
