// Stand-in: starts the stand-in application server; usage: AppServer.exe [port], 8090 by default.
using System;
using System.Threading;

namespace AppServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8090;
            AppServerService.Open(port);
            Console.WriteLine("AppServer listening at net.tcp://localhost:" + port + "/IKNmLisfeWCF");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
