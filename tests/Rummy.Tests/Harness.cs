// Test harness: the stand-in servers in-process and the game booted through its own start, one test at a time.
using System;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Rummy.Tests
{
    public sealed class Game : IDisposable
    {
        /// <summary>The loopback address of the servers and the client: RUMMY_HOST, default 127.0.0.1.</summary>
        public static readonly string Host = Environment.GetEnvironmentVariable("RUMMY_HOST") ?? "127.0.0.1";

        public readonly GameServer.Server Server;
        // The previous test's game: a boot that threw before its test held it leaves its servers bound, so a new game stops them first.
        static Game last;

        /// <summary>Starts the servers on fresh data and boots scene 0 with the host's settings (launch intent, location…).</summary>
        public Game(string intentData = null, Action<GameServer.Server> prepare = null)
        {
            last?.Server.Stop();
            Server = new GameServer.Server();
            last = this;
            prepare?.Invoke(Server);
            Server.Open();
            // A fresh start of the app: the project's static model is as a new process has it.
            ApplicationModel.user = null; ApplicationModel.userId = null; ApplicationModel.session = null; ApplicationModel.gameBoards = 0;
            Engine.Settings.Clear();
            Engine.Settings["host"] = Host;
            Engine.Settings["data"] = Directory.CreateTempSubdirectory("rummy-test").FullName;
            if (intentData != null) Engine.Settings["intent.DATA"] = intentData;
            Engine.Settings["latitude"] = "28.61"; Engine.Settings["longitude"] = "77.20";
            Player.Commands.Wait = Wait;
            Engine.Boot(SceneBuilder.Build);
        }

        /// <summary>Lets engine time pass frame by frame, with a little real time per frame for the network.</summary>
        public static void Wait(float seconds)
        {
            for (float t = 0; t < seconds; t += 0.05f) { Thread.Sleep(3); Engine.Tick(0.05f); }
        }

        /// <summary>Runs frames until the condition holds (real network time allowed); fails the test on time-out.</summary>
        public void Until(Func<bool> cond, string what, float seconds = 15)
        {
            Assert.True(Engine.RunUntil(cond, seconds), "timed out waiting for " + what);
        }

        /// <summary>Loads a scene by name, as the game does, and runs until it is built.</summary>
        public void Load(string scene)
        {
            SceneManager.LoadScene(scene);
            Wait(0.2f);
        }

        /// <summary>A player command (screen, set, click, call, key, wait); asserts it succeeded and returns its output.</summary>
        public string Do(string command)
        {
            string output = Player.Commands.Execute(command);
            Assert.True(output.EndsWith("> ok"), command + " failed:\n" + output);
            return output;
        }

        public string Screen(string path = null) => Do(path == null ? "screen" : "screen " + path);

        public static string Text(string path) => Engine.Find(path).GetComponent<Text>().text;
        public static bool Shown(string path) => Engine.Find(path) != null && Engine.Find(path).activeInHierarchy;
        public static string SignIn(string user) => "{\"username\":\"" + user + "\",\"password\":\"" + user + "123\"}";

        public T Get<T>(string path) where T : Component
        {
            GameObject go = Engine.Find(path);
            Assert.True(go != null, "no object at " + path);
            return go.GetComponent<T>();
        }

        public void Dispose()
        {
            Server.Stop();
        }
    }
}
