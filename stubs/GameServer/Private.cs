// Stand-in for the game's servers: private tables (create, list, find by id, invite, join with passcode).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Sfs2X.Entities.Data;

namespace GameServer
{
    /// <summary>A private table: T is a copy of the cash template it was made from (its own Players), kept with creator, passcode and times.</summary>
    public class PrivateTable
    {
        public string Name, Creator, Passcode;
        public long Created, Delay;
        public GameTemplate T;
        public readonly List<string> Invited = new List<string>();
        public long Start { get { return Created + Delay; } }
    }

    public partial class State
    {
        public readonly List<PrivateTable> PrivateTables = new List<PrivateTable>();
    }

    public partial class Server
    {
        public static long Now() { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }

        /// <summary>The keys the private list rows carry (start = CREATED_TIME + GAME_START_DELAY_TIME).</summary>
        private ISFSObject PrivateRow(PrivateTable t, ISFSObject o)
        {
            Room r;
            int seated = Rooms.TryGetValue(t.Name, out r) ? r.Seats.Count : 0;
            string status = seated > 0 ? "STG" : "OPN";
            foreach (string k in new[] { "GAME_ID", "GAME_TYPE", "GAME_SUB_TYPE", "BET", "WIN_PRIZE", "MIN_PLAYERS", "MAX_PLAYERS", "MIN_BUY_IN", "MAX_BUY_IN" })
                o.PutUtfString(k, t.T[k]);
            foreach (string[] kv in new[] { new[] { "ROOM_NAME", t.Name }, new[] { "USER_NAME", t.Creator }, new[] { "CREATED_TIME", t.Created.ToString() },
                new[] { "GAME_START_DELAY_TIME", t.Delay.ToString() }, new[] { "TOTAL_PLAYER_COUNT", seated.ToString() }, new[] { "REG_TABLE", seated.ToString() },
                new[] { "GAME_STATUS", status }, new[] { "TABLE_STATUS", status } })
                o.PutUtfString(kv[0], kv[1]);
            return o;
        }

        private void SendPrivateList(Session s, string cmd, IEnumerable<PrivateTable> tables)
        {
            ISFSArray a = new SFSArray();
            foreach (PrivateTable t in tables) a.AddSFSObject(PrivateRow(t, new SFSObject()));
            ISFSObject o = Obj("OPCODE", "200");
            o.PutSFSArray("PRIVATE_TABLE_LIST", a);
            s.Send(cmd, o);
        }

        private PrivateTable FindPrivate(string id)
        {
            return State.PrivateTables.FirstOrDefault(t => string.Equals(t.Name, (id ?? "").Trim(), StringComparison.OrdinalIgnoreCase));
        }

        [Cmd("CREATE_PRIVATE_TABLE")]
        void CreatePrivateTable(Session s, ISFSObject p)
        {
            GameTemplate tpl = State.Table(Str(p, "GAME_ID"), Str(p, "GAME_TYPE"));
            long delay = 0;
            string err = s.User == null ? "Please login." : tpl == null || tpl["GAME_TYPE"] != "PFC" ? "No such cash game."
                : Str(p, "PASSCODE").Length < 4 ? "Passcode must have at least 4 characters."
                : !long.TryParse(Str(p, "GAME_START_DELAY_TIME"), out delay) || delay < 0 ? "Invalid start delay." : null;
            if (err != null) { s.Send("CREATE_PRIVATE_TABLE", Obj("OPCODE", "105", "RESULT_MESSAGE", err)); return; }
            PrivateTable t = new PrivateTable
            {
                Name = "PT" + (101 + State.PrivateTables.Count), Creator = s.User.username, Passcode = Str(p, "PASSCODE"), Created = Now(), Delay = delay,
                T = new GameTemplate { F = new Dictionary<string, string>(tpl.F), Json = tpl.Json },
            };
            State.PrivateTables.Add(t);
            Log("private table " + t.Name + " by " + t.Creator + " starts " + DateTimeOffset.FromUnixTimeMilliseconds(t.Start).ToString("u", CultureInfo.InvariantCulture));
            s.Send("CREATE_PRIVATE_TABLE", PrivateRow(t, Obj("OPCODE", "200", "RESULT_MESSAGE", "Private table " + t.Name + " created.")));
        }

        /// <summary>The tables the user created, was invited to or sits at.</summary>
        [Cmd("GET_PRIVATE_TABLE_LIST")]
        void PrivateTableList(Session s, ISFSObject p)
        {
            string me = s.UserName;
            SendPrivateList(s, "GET_PRIVATE_TABLE_LIST", State.PrivateTables.Where(t => t.Creator == me || t.Invited.Contains(me)
                || (Rooms.ContainsKey(t.Name) && Rooms[t.Name].Seats.Any(x => x.Name == me))));
        }

        [Cmd("FIND_PRIVATE_TABLE_LIST")]
        void FindPrivateTable(Session s, ISFSObject p)
        {
            PrivateTable t = FindPrivate(Str(p, "PRIVATE_TABLE_ID"));
            SendPrivateList(s, "FIND_PRIVATE_TABLE_LIST", t == null ? new PrivateTable[0] : new[] { t });
        }

        /// <summary>INVITED_USERS_IN_PRIVATE_TABLE "id1,id2,<inviter>": ids are user names, e-mails or mobiles of known users.</summary>
        [Cmd("INVITE_USERS_IN_PRIVATE_TABLE")]
        void InviteUsers(Session s, ISFSObject p)
        {
            PrivateTable t = FindPrivate(Str(p, "PRIVATE_TABLE_ID"));
            List<string> ids = Str(p, "INVITED_USERS_IN_PRIVATE_TABLE").Split(',').Select(x => x.Trim()).Where(x => x != "").ToList();
            if (ids.Count > 0) ids.RemoveAt(ids.Count - 1);
            List<User> found = ids.Select(State.FindUser).Where(u => u != null && u.username != s.UserName).Distinct().ToList();
            if (t == null || found.Count == 0)
            {
                s.Send("INVITE_USERS_IN_PRIVATE_TABLE", Obj("OPCODE", "105", "RESULT_MESSAGE", t == null ? "No such private table." : "Player ids are not found."));
                return;
            }
            foreach (User u in found) if (!t.Invited.Contains(u.username)) t.Invited.Add(u.username);
            List<string> unknown = ids.Where(x => State.FindUser(x) == null).ToList();
            s.Send("INVITE_USERS_IN_PRIVATE_TABLE", Obj("OPCODE", "200", "RESULT_MESSAGE", "Invitation sent to " + string.Join(", ", found.Select(u => u.username))
                + " for table " + t.Name + "." + (unknown.Count > 0 ? " Not found: " + string.Join(", ", unknown) + "." : "")));
        }

        /// <summary>Seats the user at the private table's room when the passcode matches, within 6 h after its start, chips permitting.</summary>
        [Cmd("JOIN_PRIVATE_TABLE")]
        void JoinPrivateTable(Session s, ISFSObject p)
        {
            PrivateTable t = FindPrivate(Str(p, "PRIVATE_TABLE_ID"));
            Room r = null;
            if (t != null) Rooms.TryGetValue(t.Name, out r);
            decimal chips;
            if (!decimal.TryParse(Str(p, "TABLE_CHIPS"), NumberStyles.Number, CultureInfo.InvariantCulture, out chips) || chips <= 0)
                chips = t == null ? 0 : decimal.Parse(t.T["BET"], CultureInfo.InvariantCulture);
            long now = Now();
            string err = s.User == null ? "Please login." : t == null ? "No such private table." : Str(p, "PASSCODE") != t.Passcode ? "Wrong passcode."
                : now < t.Start ? "Table open for join at " + DateTimeOffset.FromUnixTimeMilliseconds(t.Start).ToString("u", CultureInfo.InvariantCulture)
                : now > t.Start + 21600000L ? "Table is expired." : r != null && r.Seats.Any(x => x.Name == s.UserName) ? "You are already at this table."
                : r != null && r.Seats.Count >= r.Max ? "Table is full." : chips > s.User.realChips ? "Not enough cash balance to join."
                : t.T["MIN_BUY_IN"] != "0" && (chips < decimal.Parse(t.T["MIN_BUY_IN"], CultureInfo.InvariantCulture) || chips > decimal.Parse(t.T["MAX_BUY_IN"], CultureInfo.InvariantCulture))
                    ? "Buy-in must be between " + t.T["MIN_BUY_IN"] + " and " + t.T["MAX_BUY_IN"] + "." : null;
            if (err != null) { s.Send("JOIN_PRIVATE_TABLE", Obj("OPCODE", "105", "RESULT_MESSAGE", err)); return; }
            if (r == null) Rooms[t.Name] = r = new Room { Name = t.Name, GroupId = "GR" + t.T["GAME_ID"], UniqueId = (5000 + State.PrivateTables.IndexOf(t)).ToString(), T = t.T };
            s.User.realChips -= chips;
            Sit(r, new Seat { S = s, U = s.User, Name = s.User.username, FullName = s.User.fullName, UserId = s.User.id, Pic = s.User.profilePic, Chips = chips });
            ISFSObject o = r.Tag();
            o.PutSFSArray("DROP_ROOM_LIST", new SFSArray());
            s.Send("JOIN_PRIVATE_TABLE", o);
            PushUserInfo(s.User);
            Counters();
            OnSeated(s, r);
        }
    }
}
