// Replaces the SmartFox 2X client API: SmartFox client over TCP with the stand-in wire format.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Logging;
using Sfs2X.Requests;

namespace Sfs2X
{
    public class SmartFox
    {
        private readonly Dictionary<string, EventListenerDelegate> listeners = new Dictionary<string, EventListenerDelegate>();
        private readonly Queue<BaseEvent> queue = new Queue<BaseEvent>();
        private readonly object writeLock = new object();
        private readonly List<long> lags = new List<long>();
        private TcpClient client;
        private Stream stream;
        private bool connected, connecting, closing;
        private Timer lagTimer;
        private int lagQueueSize = 10;

        /// <summary>
        /// This flag is never read here, so events are always queued and dispatched only by
        /// ProcessEvents. In the real client, turning it off dispatches events straight from the
        /// socket thread.
        /// </summary>
        public bool ThreadSafeMode { get; set; } = true;
        public bool IsJoining { get; set; }
        public bool IsConnected { get { return connected; } }
        public bool IsConnecting { get { return connecting; } }
        public string CurrentZone { get; private set; }
        public string SessionToken { get; private set; }
        /// <summary>
        /// This stub returns fixed text rather than the real client's API version.
        /// </summary>
        public string Version { get { return "stand-in 1.0"; } }

        public void AddEventListener(string type, EventListenerDelegate listener)
        {
            lock (listeners)
            {
                EventListenerDelegate d;
                listeners.TryGetValue(type, out d);
                listeners[type] = d + listener;
            }
        }

        public void RemoveEventListener(string type, EventListenerDelegate listener)
        {
            lock (listeners)
            {
                EventListenerDelegate d;
                if (listeners.TryGetValue(type, out d)) listeners[type] = d - listener;
            }
        }

        /// <summary>
        /// The body is empty and no log listener is ever kept here, so this removes nothing, unlike
        /// the real client.
        /// </summary>
        public void RemoveLogListener(LogLevel level, EventListenerDelegate listener) { }

        public void Connect(string host, int port)
        {
            if (connected || connecting) return;
            connecting = true;
            closing = false;
            new Thread(() => Run(host, port)) { IsBackground = true, Name = "sfs-socket" }.Start();
        }

        private void Run(string host, int port)
        {
            TcpClient c = new TcpClient();
            try
            {
                c.Connect(host, port);
                c.NoDelay = true;
                client = c;
                stream = c.GetStream();
                connected = true;
            }
            catch (Exception ex)
            {
                connecting = false;
                Enqueue(SFSEvent.CONNECTION, "success", false, "errorMessage", ex.Message);
                return;
            }
            connecting = false;
            Enqueue(SFSEvent.CONNECTION, "success", true);
            try
            {
                StreamReader reader = new StreamReader(stream, new UTF8Encoding(false));
                string line;
                while ((line = reader.ReadLine()) != null)
                    if (line.Length > 0) Receive(Wire.FromJson(line));
            }
            catch (Exception) { }
            bool wasManual = closing;
            Close();
            if (!wasManual) Enqueue(SFSEvent.CONNECTION_LOST, "reason", "unknown");
        }

        private void Receive(SFSObject msg)
        {
            switch (msg.GetUtfString("t"))
            {
                case "login":
                    if (msg.GetUtfString("error") != null)
                    {
                        Enqueue(SFSEvent.LOGIN_ERROR, "errorMessage", msg.GetUtfString("error"), "errorCode", msg.GetInt("code"));
                        break;
                    }
                    CurrentZone = msg.GetUtfString("zone");
                    SessionToken = msg.GetUtfString("token");
                    Enqueue(SFSEvent.LOGIN, "user", new SFSUser(msg.GetUtfString("user")), "data", msg.GetSFSObject("p") ?? new SFSObject());
                    break;
                case "logout":
                    CurrentZone = null;
                    Enqueue(SFSEvent.LOGOUT);
                    break;
                case "ext":
                    Enqueue(SFSEvent.EXTENSION_RESPONSE, "cmd", msg.GetUtfString("cmd"), "params", msg.GetSFSObject("p") ?? new SFSObject());
                    break;
                case "pong":
                    long lag = Environment.TickCount64 - long.Parse(msg.GetUtfString("ms"));
                    int avg;
                    lock (lags)
                    {
                        lags.Add(lag);
                        while (lags.Count > lagQueueSize) lags.RemoveAt(0);
                        long sum = 0;
                        foreach (long l in lags) sum += l;
                        avg = (int)(sum / lags.Count);
                    }
                    Enqueue(SFSEvent.PING_PONG, "lagValue", avg);
                    break;
            }
        }

        private void Enqueue(string type, params object[] kv)
        {
            Hashtable p = new Hashtable();
            for (int i = 0; i + 1 < kv.Length; i += 2) p[kv[i]] = kv[i + 1];
            lock (queue) queue.Enqueue(new BaseEvent(type, p));
        }

        /// <summary>Dispatches the events received since the last call (call once per frame).</summary>
        public void ProcessEvents()
        {
            while (true)
            {
                BaseEvent e;
                lock (queue)
                {
                    if (queue.Count == 0) return;
                    e = queue.Dequeue();
                }
                EventListenerDelegate d;
                lock (listeners) listeners.TryGetValue(e.Type, out d);
                if (d != null) d(e);
            }
        }

        public void Send(IRequest request)
        {
            Write(((IMessage)request).Message);
        }

        private void Write(SFSObject msg)
        {
            Stream s = stream;
            if (!connected || s == null) return;
            byte[] bytes = Encoding.UTF8.GetBytes(Wire.ToJson(msg) + "\n");
            try { lock (writeLock) s.Write(bytes, 0, bytes.Length); }
            catch (Exception) { }
        }

        /// <summary>Sends a ping every interval seconds; PING_PONG reports the mean round trip (ms) of the last queueSize.</summary>
        public void EnableLagMonitor(bool enabled, int interval, int queueSize)
        {
            if (lagTimer != null) lagTimer.Dispose();
            lagTimer = null;
            lagQueueSize = Math.Max(1, queueSize);
            if (!enabled) return;
            lagTimer = new Timer(_ =>
            {
                SFSObject ping = new SFSObject();
                ping.PutUtfString("t", "ping");
                ping.PutUtfString("ms", Environment.TickCount64.ToString());
                Write(ping);
            }, null, interval * 1000, interval * 1000);
        }

        public void Disconnect()
        {
            if (!connected) return;
            closing = true;
            Close();
            Enqueue(SFSEvent.CONNECTION_LOST, "reason", "manual");
        }

        private void Close()
        {
            connected = false;
            CurrentZone = null;
            if (lagTimer != null) lagTimer.Dispose();
            lagTimer = null;
            try { if (client != null) client.Close(); } catch (Exception) { }
            stream = null;
        }
    }
}

namespace Sfs2X.Core
{
    public delegate void EventListenerDelegate(BaseEvent evt);

    public class BaseEvent
    {
        public BaseEvent(string type, IDictionary args) { Type = type; Params = args; }
        public string Type { get; private set; }
        public IDictionary Params { get; set; }
        public override string ToString() { return Type; }
    }

    public class SFSEvent : BaseEvent
    {
        public SFSEvent(string type, IDictionary args) : base(type, args) { }
        public const string CONNECTION = "connection";
        public const string CONNECTION_LOST = "connectionLost";
        public const string CONNECTION_RETRY = "connectionRetry";
        public const string CONNECTION_RESUME = "connectionResume";
        public const string EXTENSION_RESPONSE = "extensionResponse";
        public const string LOGIN = "login";
        public const string LOGIN_ERROR = "loginError";
        public const string LOGOUT = "logout";
        public const string PING_PONG = "pingPong";
        public const string ROOM_JOIN = "roomJoin";
    }
}

namespace Sfs2X.Requests
{
    public interface IRequest { }

    internal interface IMessage { SFSObject Message { get; } }

    public class LoginRequest : IRequest, IMessage
    {
        private readonly SFSObject msg = new SFSObject();
        public LoginRequest(string userName, string password, string zoneName)
        {
            msg.PutUtfString("t", "login");
            msg.PutUtfString("user", userName ?? "");
            msg.PutUtfString("pass", password ?? "");
            msg.PutUtfString("zone", zoneName);
        }
        SFSObject IMessage.Message { get { return msg; } }
    }

    public class LogoutRequest : IRequest, IMessage
    {
        private readonly SFSObject msg = new SFSObject();
        public LogoutRequest() { msg.PutUtfString("t", "logout"); }
        SFSObject IMessage.Message { get { return msg; } }
    }

    public class ExtensionRequest : IRequest, IMessage
    {
        private readonly SFSObject msg = new SFSObject();
        public ExtensionRequest(string extCmd, ISFSObject parameters)
        {
            msg.PutUtfString("t", "ext");
            msg.PutUtfString("cmd", extCmd);
            msg.PutSFSObject("p", parameters ?? new SFSObject());
        }
        SFSObject IMessage.Message { get { return msg; } }
    }
}

namespace Sfs2X.Entities
{
    public interface User
    {
        string Name { get; }
    }

    public class SFSUser : User
    {
        public SFSUser(string name) { Name = name; }
        public string Name { get; private set; }
        public override string ToString() { return "[User: " + Name + "]"; }
    }
}

namespace Sfs2X.Logging
{
    /// <summary>
    /// Only ERROR exists here, while the real enum also has DEBUG, INFO and WARN.
    /// </summary>
    public enum LogLevel { ERROR }
}

// Namespaces that src imports without using any member.
namespace Sfs2X.Util { internal static class Unused { } }
namespace Sfs2X.Exceptions { internal static class Unused { } }
namespace Sfs2X.Entities.Variables { internal static class Unused { } }
