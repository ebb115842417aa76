// Stand-in for the product's web API server: runs the replacement in LibraryServer.cs as a program.
using System;
using System.Threading;

namespace LibraryServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var portIndex = Array.IndexOf(args, "--port");
            var port = portIndex >= 0 && portIndex + 1 < args.Length ? int.Parse(args[portIndex + 1]) : 0;

            using var server = new Server(port);
            server.Start();
            Console.WriteLine($"Library server listening on {server.BaseUrl}");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
