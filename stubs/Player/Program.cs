// Stand-in for the host app: its settings (launch intent, location, host) and a device running the game in real time.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Console.OutputEncoding = Encoding.UTF8;
            foreach (var (env, key) in new[] { ("RUMMY_HOST", "host"), ("RUMMY_INTENT_DATA", "intent.DATA"), ("RUMMY_LATITUDE", "latitude"),
                                               ("RUMMY_LONGITUDE", "longitude"), ("RUMMY_DATA", "data") })
                if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable(env))) Engine.Settings[key] = Environment.GetEnvironmentVariable(env);
            foreach (var a in args)
            {
                int i = a.IndexOf('=');
                if (i > 0) Engine.Settings[a.Substring(0, i)] = a.Substring(i + 1);
            }

            // Commands are read on a background thread and run on the main thread between frames; end of input = quit.
            var lines = new BlockingCollection<string>();
            new Thread(() =>
            {
                string l;
                while ((l = Console.ReadLine()) != null) lines.Add(l);
                lines.CompleteAdding();
            }) { IsBackground = true }.Start();

            Engine.Boot(SceneBuilder.Build);
            var clock = Stopwatch.StartNew();
            double last = 0;
            void Frame()
            {
                double now = clock.Elapsed.TotalSeconds;
                Engine.Tick((float)(now - last));
                last = now;
            }
            Commands.Wait = s =>
            {
                double end = clock.Elapsed.TotalSeconds + s;
                while (clock.Elapsed.TotalSeconds < end) { Thread.Sleep(20); Frame(); }
            };
            while (!Commands.Quit)
            {
                if (lines.TryTake(out var line, 20)) Console.WriteLine(Commands.Execute(line));
                else if (lines.IsCompleted) break;
                Frame();
            }
        }
    }
}
