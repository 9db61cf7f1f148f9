// The game-server stand-in's start: `GameServer <port>` listens on 127.0.0.1 until it is stopped.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 7001;
            var server = new Server(port);
            server.Start();
            Console.WriteLine("server: listening on 127.0.0.1:" + server.Port);
            var done = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
            done.WaitOne();
            server.Stop();
            return 0;
        }
    }
}
