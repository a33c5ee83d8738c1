// Stand-in for the game's servers: one client connection to the zone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Sfs2X.Core;
using Sfs2X.Entities.Data;

namespace GameServer
{
    public class Session
    {
        public readonly Server Server;
        /// <summary>The session token (upload sessHashId), fixed per connection.</summary>
        public readonly string Token;
        /// <summary>Zone user name ("Guest#N" or the account's user name); null when not logged in.</summary>
        public string Name;
        /// <summary>The account bound by zone login or the LOGIN/REGISTRATION extension; null for guests.</summary>
        public User User;
        /// <summary>Set by a zone logout: a zone login after it on this connection is the client renaming itself after its LOGIN/REGISTRATION reply (no LOGIN again).</summary>
        public bool LoggedOutBefore;
        public readonly HashSet<string> Rooms = new HashSet<string>();
        /// <summary>Per-session values (LATITUDE, LONGITUDE, guest settings…).</summary>
        public readonly Dictionary<string, string> Vars = new Dictionary<string, string>();

        private readonly TcpClient client;
        private readonly Stream stream;
        private readonly object writeLock = new object();

        internal Session(Server server, TcpClient client, string token)
        {
            Server = server;
            this.client = client;
            client.NoDelay = true;
            stream = client.GetStream();
            Token = token;
        }

        public string UserName { get { return User != null ? User.username : Name; } }

        /// <summary>An EXTENSION_RESPONSE with cmd and params to this client.</summary>
        public void Send(string cmd, ISFSObject p)
        {
            SFSObject m = Msg("ext");
            m.PutUtfString("cmd", cmd);
            m.PutSFSObject("p", p ?? new SFSObject());
            Write(m);
        }

        internal void LoginError(string message, int code)
        {
            SFSObject m = Msg("login");
            m.PutUtfString("error", message);
            m.PutInt("code", code);
            Write(m);
        }

        internal void LoggedIn()
        {
            SFSObject m = Msg("login");
            m.PutUtfString("user", Name);
            m.PutUtfString("zone", Server.Zone);
            m.PutUtfString("token", Token);
            m.PutSFSObject("p", new SFSObject());
            Write(m);
        }

        internal void LoggedOut() { Write(Msg("logout")); }

        public void Close() { try { client.Close(); } catch (Exception) { } }

        internal void Begin() { new Thread(ReadLoop) { IsBackground = true, Name = "zone-session" }.Start(); }

        private void ReadLoop()
        {
            try
            {
                StreamReader reader = new StreamReader(stream, new UTF8Encoding(false));
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Length == 0) continue;
                    SFSObject m = Wire.FromJson(line);
                    switch (m.GetUtfString("t"))
                    {
                        case "ping":
                            SFSObject pong = Msg("pong");
                            pong.PutUtfString("ms", m.GetUtfString("ms"));
                            Write(pong);
                            break;
                        case "login": Server.Run("login", () => Server.ZoneLogin(this, m.GetUtfString("user"), m.GetUtfString("zone"))); break;
                        case "logout": Server.Run("logout", () => Server.ZoneLogout(this)); break;
                        case "ext": Server.Dispatch(this, m.GetUtfString("cmd"), m.GetSFSObject("p") ?? new SFSObject()); break;
                    }
                }
            }
            catch (Exception ex) { if (!(ex is IOException || ex is ObjectDisposedException)) Server.Log("session error: " + ex.Message); }
            Close();
            Server.Closed(this);
        }

        private static SFSObject Msg(string t)
        {
            SFSObject m = new SFSObject();
            m.PutUtfString("t", t);
            return m;
        }

        private void Write(SFSObject m)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(Wire.ToJson(m) + "\n");
            try { lock (writeLock) stream.Write(bytes, 0, bytes.Length); }
            catch (Exception) { }
        }
    }
}
