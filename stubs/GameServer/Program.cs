// Stand-in for the game's servers: `dotnet run --project stubs/GameServer [data.json]` starts all listeners.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Server server = Server.Start(args.Length > 0 ? args[0] : null);
            ManualResetEvent done = new ManualResetEvent(false);
            Console.CancelKeyPress += (o, e) => { e.Cancel = true; done.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (o, e) => done.Set();
            Console.WriteLine("GameServer ready: zone 127.0.0.1:" + server.ZonePort + " (" + Server.Zone + "), web http://127.0.0.1:"
                + server.WebPort + "/, upload http://127.0.0.1:" + server.UploadPort + "/");
            done.WaitOne();
            server.Stop();
        }
    }
}
