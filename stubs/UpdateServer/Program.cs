// Stand-in for the update server FTMUpdater (040) asks. Usage: UpdateServer.exe <folder> [port]
// (port 80 by default: the address the updater's location settings name carries no port).
using System;
using System.Threading;

namespace UpdateServer
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("Usage: UpdateServer.exe <folder> [port]");
                return 1;
            }
            int port = args.Length > 1 ? int.Parse(args[1]) : 80;
            using (var server = new UpdateFileServer(args[0], port) { Log = Console.Out })
            {
                server.Start();
                Console.WriteLine("Serving {0} on http://127.0.0.1:{1}/", args[0], port);
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
