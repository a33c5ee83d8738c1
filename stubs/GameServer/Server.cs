// Stand-in for the game's servers: the SmartFox zone on TCP, the web API and the file upload on HTTP.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Sfs2X.Entities.Data;

namespace GameServer
{
    /// <summary>Marks a method `void M(Session s, ISFSObject p)` as the handler of an extension command.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class CmdAttribute : Attribute { public readonly string Cmd; public CmdAttribute(string cmd) { Cmd = cmd; } }

    /// <summary>
    /// Handlers live in partial-class files and are found by their [Cmd]/[Web] attributes. All handlers, web routes
    /// and Later() callbacks run under the lock Sync, one at a time.
    /// </summary>
    public partial class Server
    {
        public const string Zone = "FirstRummyZone";
        public readonly object Sync = new object();
        public readonly State State;
        public readonly Dictionary<string, Action<Session, ISFSObject>> Handlers = new Dictionary<string, Action<Session, ISFSObject>>();
        public readonly int ZonePort, WebPort, UploadPort;
        /// <summary>Raised (under Sync) when a logged-in session logs out of the zone or disconnects.</summary>
        public event Action<Session> Left;

        /// <summary>The loopback address the listeners bind to: RUMMY_HOST, default 127.0.0.1.</summary>
        public readonly string Host = Environment.GetEnvironmentVariable("RUMMY_HOST") ?? "127.0.0.1";

        private readonly List<Session> sessions = new List<Session>();
        /// <summary>Users whose connection dropped while at a table: their next zone login gets RECONNECT_USER_GAME_LIST even with no seat left.</summary>
        private readonly HashSet<string> dropped = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private TcpListener zone;
        private HttpListener web, upload;
        private volatile bool stopped;
        private int guests;

        public Server(string dataFile = null, int zonePort = 9933, int webPort = 80, int uploadPort = 8080)
        {
            State = State.Load(dataFile ?? Path.Combine(AppContext.BaseDirectory, "data.json"));
            ZonePort = zonePort; WebPort = webPort; UploadPort = uploadPort;
            foreach (MethodInfo m in GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                foreach (CmdAttribute a in m.GetCustomAttributes<CmdAttribute>())
                    Handlers[a.Cmd] = (Action<Session, ISFSObject>)m.CreateDelegate(typeof(Action<Session, ISFSObject>), this);
                foreach (WebAttribute a in m.GetCustomAttributes<WebAttribute>())
                    WebRoutes[a.Path] = (Func<WebRequest, object>)m.CreateDelegate(typeof(Func<WebRequest, object>), this);
            }
        }

        /// <summary>Loads the data and opens the three listeners on Host.</summary>
        public static Server Start(string dataFile = null, int zonePort = 9933, int webPort = 80, int uploadPort = 8080)
        {
            return new Server(dataFile, zonePort, webPort, uploadPort).Open();
        }

        public Server Open()
        {
            zone = new TcpListener(IPAddress.Parse(Host), ZonePort);
            zone.Start();
            web = Listen(WebPort);
            upload = Listen(UploadPort);
            new Thread(AcceptLoop) { IsBackground = true, Name = "zone-accept" }.Start();
            return this;
        }

        public void Stop()
        {
            stopped = true;
            try { zone.Stop(); } catch (Exception) { }
            foreach (HttpListener l in new[] { web, upload }) try { l.Close(); } catch (Exception) { }
            foreach (Session s in Sessions) s.Close();
        }

        public static void Log(string line) { Console.WriteLine("[server] " + line); }

        public List<Session> Sessions { get { lock (sessions) return sessions.ToList(); } }

        /// <summary>The logged-in sessions of a user (by account user name, or zone name for guests).</summary>
        public List<Session> SessionsOf(string userName)
        {
            return Sessions.Where(s => s.Name != null && string.Equals(s.UserName, userName, StringComparison.OrdinalIgnoreCase)).ToList();
        }

        public void Push(string userName, string cmd, ISFSObject p)
        {
            foreach (Session s in SessionsOf(userName)) s.Send(cmd, p);
        }

        /// <summary>Sends to every session in the room (Session.Rooms), except one.</summary>
        public void PushRoom(string room, string cmd, ISFSObject p, Session except = null)
        {
            foreach (Session s in Sessions) if (s != except && s.Rooms.Contains(room)) s.Send(cmd, p);
        }

        /// <summary>Runs the action under Sync after the delay (game timers, the other seat's moves).</summary>
        public void Later(double seconds, Action action)
        {
            Task.Delay(TimeSpan.FromSeconds(seconds)).ContinueWith(_ => { if (!stopped) Run("later", action); });
        }

        internal void Run(string what, Action action)
        {
            lock (Sync)
            {
                try { action(); }
                catch (Exception ex) { Log(what + " failed: " + ex); }
            }
        }

        private void AcceptLoop()
        {
            while (!stopped)
            {
                TcpClient c;
                try { c = zone.AcceptTcpClient(); }
                catch (Exception) { return; }
                Session s = new Session(this, c, State.NewToken());
                lock (sessions) sessions.Add(s);
                s.Begin();
            }
        }

        internal void Closed(Session s)
        {
            lock (sessions) sessions.Remove(s);
            Run("disconnect", () => { if (s.Name != null) { if (s.Rooms.Count > 0) dropped.Add(s.UserName); Left?.Invoke(s); } s.Name = null; s.User = null; });
        }

        internal void Dispatch(Session s, string cmd, ISFSObject p)
        {
            Action<Session, ISFSObject> h;
            if (!Handlers.TryGetValue(cmd ?? "", out h)) { Log("no handler for " + cmd + " from " + s.Name); return; }
            if (s.Name == null) { Log(cmd + " before zone login, ignored"); return; }
            Run(cmd, () => h(s, p));
        }

        internal void ZoneLogin(Session s, string name, string zoneName)
        {
            if (zoneName != Zone) { s.LoginError("Zone " + zoneName + " does not exist", 1); return; }
            if (s.Name != null) { s.LoginError("User already logged in: " + s.Name, 6); return; }
            User u = null;
            if (string.IsNullOrEmpty(name)) name = "Guest#" + (++guests);
            else
            {
                u = State.FindUser(name);
                if (u == null) { s.LoginError("Login failed, unknown user: " + name, 2); return; }
                name = u.username;
            }
            s.Name = name;
            s.User = u;
            s.LoggedIn();
            Log("zone login " + name);
            if (u != null && !s.LoggedOutBefore) { s.Send("LOGIN", LoginReply(u, "Login successful")); Banner(s); }
            if (u != null) OnZoneLogin(s);
        }

        /// <summary>Filled by the table play: a user's seats kept since a dropped connection come back (RECONNECT_USER_GAME_LIST).</summary>
        partial void OnZoneLogin(Session s);

        internal void ZoneLogout(Session s)
        {
            if (s.Name == null) return;
            Left?.Invoke(s);
            Log("zone logout " + s.Name);
            s.Name = null;
            s.User = null;
            s.Rooms.Clear();
            s.LoggedOutBefore = true;
            s.LoggedOut();
        }
    }
}
