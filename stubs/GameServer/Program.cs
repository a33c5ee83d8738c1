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
            string h = server.Host;
            Console.WriteLine("GameServer ready: zone " + h + ":" + server.ZonePort + " (" + Server.Zone + "), web http://" + h + ":"
                + server.WebPort + "/, upload http://" + h + ":" + server.UploadPort + "/");
            new Thread(() => { string l; while ((l = Console.ReadLine()) != null) server.Run("console", () => server.ConsoleCommand(l)); }) { IsBackground = true }.Start();
            done.WaitOne();
            server.Stop();
        }
    }
}
