// Stand-in for the game's servers: tournaments (list, register / unregister, detail, leaderboard, tables, level data, join a tournament table).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;
using Sfs2X.Entities.Data;

namespace GameServer
{
    public partial class Tournament
    {
        /// <summary>Tournament chips by user name (the starting stack at registration).</summary>
        public readonly Dictionary<string, decimal> Chips = new Dictionary<string, decimal>();
        public bool Seeded;
        public long Ms(string key) { return long.Parse(this[key]); }
        public JArray Levels { get { return (JArray)Json["TOURNAMENT_LEVEL_INFO"] ?? new JArray(); } }
        public long Length { get { return Levels.Sum(l => long.Parse((string)l["TOURNAMENT_LEVEL_DURATION"])); } }
        public decimal Stack { get { return decimal.Parse(this["TOURNAMENT_STARTING_STACK"] == "" ? "0" : this["TOURNAMENT_STARTING_STACK"], CultureInfo.InvariantCulture); } }
        public bool Full { get { return Registered.Count >= int.Parse(this["TOURNAMENT_MAX_PLAYERS"]); } }

        /// <summary>0 announced, 1 registration, 2 full (and, from the start for an hour, seating: only registered players join), 5 running, 6 complete, 7 cancelled.</summary>
        public string Status(long now)
        {
            if (this["TOURNAMENT_STATUS"] == "7") return "7";
            long start = Ms("TOURNAMENT_DATE_TIME");
            if (now < Ms("TOURNAMENT_REG_START_DATE")) return "0";
            if (now < start) return Full ? "2" : "1";
            if (now < start + 3600000L) return "2";
            return now < start + Length ? "5" : "6";
        }
    }

    public partial class Server
    {
        private static readonly Dictionary<string, string> statusMessages = new Dictionary<string, string>
        {
            { "0", "Registration opens soon." }, { "1", "Registration is open." }, { "2", "Registration is closed." },
            { "5", "Tournament is running." }, { "6", "Tournament is complete." }, { "7", "Tournament is cancelled." },
        };

        private Tournament FindTournament(string id)
        {
            foreach (Tournament t in State.Tournaments.Where(x => !x.Seeded))
            {
                t.Seeded = true;
                foreach (string n in ((JArray)t.Json["registered"] ?? new JArray()).Select(x => (string)x)) { t.Registered.Add(n); t.Chips[n] = t.Stack; }
            }
            return State.Tournaments.FirstOrDefault(x => x["TOURNAMENT_ID"] == id);
        }

        /// <summary>A list / TOURNAMENT_MODEL_DATA row for the user: the data keys, counts, status, levels with start times, prizes.</summary>
        public ISFSObject TournamentRow(Tournament t, string userName)
        {
            long now = Now(), at = t.Ms("TOURNAMENT_DATE_TIME");
            string status = t.Status(now);
            ISFSObject o = Obj("OPCODE", "200", "TOURNAMENT_STATUS", status, "TOURNAMENT_REGISTERED_PLAYER_COUNT", t.Registered.Count.ToString(),
                "IS_REGISTERED_IN_TOURNAMENT", t.Registered.Contains(userName) ? "TRUE" : "FALSE", "TOURNAMENT_STATUS_MSG",
                status == "2" && now >= at ? "Tables are seating: registered players, join now." : statusMessages[status]);
            foreach (KeyValuePair<string, string> kv in t.F) if (kv.Key != "TOURNAMENT_STATUS") o.PutUtfString(kv.Key, kv.Value);
            ISFSArray levels = new SFSArray(), prizes = new SFSArray();
            foreach (JObject l in t.Levels)
            {
                ISFSObject lo = Obj("TOURNAMENT_LEVEL_START_TIME", at.ToString());
                foreach (JProperty p in l.Properties()) lo.PutUtfString(p.Name, (string)p.Value);
                at += long.Parse((string)l["TOURNAMENT_LEVEL_DURATION"]);
                levels.AddSFSObject(lo);
            }
            foreach (JToken p in (JArray)t.Json["TOURNAMENT_PRIZE_INFO"] ?? new JArray()) prizes.AddUtfString((string)p);
            o.PutSFSArray("TOURNAMENT_LEVEL_INFO", levels);
            o.PutSFSArray("TOURNAMENT_PRIZE_INFO", prizes);
            return o;
        }

        /// <summary>Every logged-in session gets the tournament's new row (counts and its own registration).</summary>
        private void PushTournament(Tournament t)
        {
            foreach (Session x in Sessions.Where(x => x.Name != null)) x.Send("TOURNAMENT_MODEL_DATA", TournamentRow(t, x.UserName));
        }

        [Cmd("GET_TOURNAMENT_LIST")]
        void TournamentList(Session s, ISFSObject p)
        {
            FindTournament("");
            ISFSArray a = new SFSArray();
            foreach (Tournament t in State.Tournaments) a.AddSFSObject(TournamentRow(t, s.UserName));
            ISFSObject o = Obj("OPCODE", "200");
            o.PutSFSArray("TOURNAMENT_LIST", a);
            s.Send("GET_TOURNAMENT_LIST", o);
        }

        [Cmd("TOURNAMENT_MODEL_DATA")]
        void TournamentDetail(Session s, ISFSObject p)
        {
            Tournament t = FindTournament(Str(p, "TOURNAMENT_ID"));
            s.Send("TOURNAMENT_MODEL_DATA", t == null ? Obj("OPCODE", "105", "RESULT_MESSAGE", "No such tournament.") : TournamentRow(t, s.UserName));
        }

        /// <summary>Takes the entry fee from the real balance (cash / damaka), adds the player with the starting stack.</summary>
        [Cmd("REGISTER_PLAYER_IN_TOURNAMENT")]
        void RegisterInTournament(Session s, ISFSObject p)
        {
            Tournament t = FindTournament(Str(p, "TOURNAMENT_ID"));
            decimal fee = t == null ? 0 : decimal.Parse(t["TOURNAMENT_ENTRY"], CultureInfo.InvariantCulture);
            string err = s.User == null ? "Please login." : t == null ? "No such tournament." : t.Registered.Contains(s.UserName) ? "You are already registered in this tournament."
                : t.Status(Now()) != "1" ? (t.Full ? "Tournament is full." : "Registration closed of this Tournament.")
                : fee > s.User.realChips ? "Your cash balance of INR " + State.Money(s.User.realChips) + " is not sufficient for the entry fee of INR " + t["TOURNAMENT_ENTRY"] + "." : null;
            if (err == null)
            {
                s.User.realChips -= fee;
                t.Registered.Add(s.UserName);
                t.Chips[s.UserName] = t.Stack;
                PushTournament(t);
                PushUserInfo(s.User);
            }
            s.Send("REGISTER_PLAYER_IN_TOURNAMENT", Obj("OPCODE", err == null ? "200" : "105", "TOURNAMENT_ID", Str(p, "TOURNAMENT_ID"),
                "RESULT_MESSAGE", err ?? "You are registered in " + t["TOURNAMENT_TITLE"] + "."));
        }

        [Cmd("UN_REGISTER_PLAYER_IN_TOURNAMENT")]
        void UnregisterFromTournament(Session s, ISFSObject p) { Unregister(s, p, "UN_REGISTER_PLAYER_IN_TOURNAMENT"); }

        [Cmd("CANCEL_TOURNAMENT_REGISTRATION")]
        void CancelTournamentRegistration(Session s, ISFSObject p) { Unregister(s, p, "CANCEL_TOURNAMENT_REGISTRATION"); }

        /// <summary>Before the start only; the entry fee goes back to the real balance.</summary>
        private void Unregister(Session s, ISFSObject p, string cmd)
        {
            Tournament t = FindTournament(Str(p, "TOURNAMENT_ID"));
            string err = s.User == null ? "Please login." : t == null ? "No such tournament." : !t.Registered.Contains(s.UserName) ? "You are not registered in this tournament."
                : Now() >= t.Ms("TOURNAMENT_DATE_TIME") || t.Status(Now()) == "7" ? "Registration closed of this Tournament." : null;
            if (err == null)
            {
                s.User.realChips += decimal.Parse(t["TOURNAMENT_ENTRY"], CultureInfo.InvariantCulture);
                t.Registered.Remove(s.UserName);
                t.Chips.Remove(s.UserName);
                PushTournament(t);
                PushUserInfo(s.User);
            }
            s.Send(cmd, Obj("OPCODE", err == null ? "200" : "105", "TOURNAMENT_ID", Str(p, "TOURNAMENT_ID"),
                "RESULT_MESSAGE", err ?? "You are unregistered from " + t["TOURNAMENT_TITLE"] + "."));
        }

        /// <summary>Registered players by chips, highest first.</summary>
        private List<string> Ranking(Tournament t)
        {
            foreach (Seat x in TournamentRooms(t["TOURNAMENT_ID"]).SelectMany(r => r.Seats).Where(x => t.Registered.Contains(x.Name))) t.Chips[x.Name] = x.Chips;
            return t.Registered.OrderByDescending(n => t.Chips.TryGetValue(n, out decimal c) ? c : 0).ToList();
        }

        [Cmd("TOURNAMENT_LEADER_BOARD")]
        void TournamentLeaderBoard(Session s, ISFSObject p)
        {
            Tournament t = FindTournament(Str(p, "TOURNAMENT_ID"));
            ISFSArray a = new SFSArray();
            List<string> rank = t == null ? new List<string>() : Ranking(t);
            for (int i = 0; i < rank.Count; i++)
            {
                User u = State.FindUser(rank[i]);
                a.AddSFSObject(Obj("TOURNAMENT_PLAYER_RANK", (i + 1).ToString(), "USER_NAME", rank[i], "USER_FULL_NAME", u == null ? "" : u.fullName,
                    "TOURNAMENT_PLAYER_CHIPS", State.Money(t.Chips[rank[i]])));
            }
            ISFSObject o = Obj("OPCODE", t == null ? "105" : "200", "TOURNAMENT_ID", Str(p, "TOURNAMENT_ID"));
            o.PutSFSArray("TOURNAMENT_LEADER_BOARD_PLAYER_LIST", a);
            s.Send("TOURNAMENT_LEADER_BOARD", o);
        }

        private IEnumerable<Room> TournamentRooms(string id)
        {
            return Rooms.Values.Where(r => r.T["GAME_CATEGORY_TYPE"] == "TOURNAMENT" && r.T["TOURNAMENT_ID"] == id);
        }

        [Cmd("TOURNAMENT_TABLES_INFO")]
        void TournamentTables(Session s, ISFSObject p)
        {
            ISFSArray a = new SFSArray();
            foreach (Room r in TournamentRooms(Str(p, "TOURNAMENT_ID")).Where(r => r.Seats.Count > 0))
                a.AddSFSObject(Obj("GAME_UNIQUE_ID", r.UniqueId, "ROOM_NAME", r.Name, "MIN_PLAYERS", r.Seats.Count.ToString(), "MAX_PLAYERS", r.T["MAX_PLAYERS"],
                    "TOURNAMENT_GAME_HIGH_CHIPS", State.Money(r.Seats.Max(x => x.Chips)), "TOURNAMENT_GAME_LOW_CHIPS", State.Money(r.Seats.Min(x => x.Chips))));
            ISFSObject o = Obj("OPCODE", "200", "TOURNAMENT_ID", Str(p, "TOURNAMENT_ID"));
            o.PutSFSArray("TOURNAMENT_TABLE_GAME_DETAIL_LIST", a);
            s.Send("TOURNAMENT_TABLES_INFO", o);
        }

        /// <summary>
        /// From the start for an hour, a registered player takes a seat (with the tournament chips, none from the balance) at the
        /// tournament's table, a room named after the tournament (the client keys tournament windows and LEAVE_ROOM by TOURNAMENT_ID).
        /// </summary>
        [Cmd("JOIN_TOURNAMENT")]
        void JoinTournament(Session s, ISFSObject p)
        {
            Tournament t = FindTournament(Str(p, "TOURNAMENT_ID"));
            long now = Now();
            Room r = null;
            if (t != null) Rooms.TryGetValue(t["TOURNAMENT_ID"], out r);
            string err = s.User == null ? "Please login." : t == null ? "No such tournament." : !t.Registered.Contains(s.UserName) ? "You are not registered in this tournament."
                : now < t.Ms("TOURNAMENT_DATE_TIME") || t.Status(now) != "2" ? "Tournament tables are not open." : r != null && r.Seats.Count >= r.Max ? "Tournament table is full." : null;
            if (err != null) { s.Send("JOIN_TOURNAMENT", Obj("OPCODE", "105", "TOURNAMENT_ID", Str(p, "TOURNAMENT_ID"), "RESULT_MESSAGE", err)); return; }
            if (r == null)
            {
                JToken l = t.Levels.Count > 0 ? t.Levels[0] : new JObject();
                GameTemplate tpl = new GameTemplate { Json = t.Json, F = new Dictionary<string, string>
                {
                    { "GAME_ID", t["TOURNAMENT_ID"] }, { "GAME_TYPE", "PFC" }, { "GAME_SUB_TYPE", "PRJ" }, { "BET", (string)l["TOURNAMENT_LEVEL_BET"] ?? "1" },
                    { "MIN_PLAYERS", "2" }, { "MAX_PLAYERS", Math.Min(6, int.Parse(t["TOURNAMENT_MAX_PLAYERS"])).ToString() }, { "MIN_BUY_IN", "0" }, { "MAX_BUY_IN", "0" },
                    { "WIN_PRIZE", "0" }, { "TABLE_STATUS", "OPN" }, { "GAME_CATEGORY_TYPE", "TOURNAMENT" }, { "TOURNAMENT_ID", t["TOURNAMENT_ID"] },
                    { "TOURNAMENT_ENTRY", t["TOURNAMENT_ENTRY"] }, { "CASH_PRIZE", t["TOURNAMENT_CASH_PRIZE"] },
                } };
                Rooms[t["TOURNAMENT_ID"]] = r = new Room { Name = t["TOURNAMENT_ID"], GroupId = "GT" + t["TOURNAMENT_ID"], UniqueId = (7000 + State.Tournaments.IndexOf(t)).ToString(), T = tpl };
            }
            Seat seat = r.Seats.FirstOrDefault(x => x.Name == s.UserName);
            if (seat == null) Sit(r, new Seat { S = s, Name = s.UserName, FullName = s.User.fullName, UserId = s.User.id, Pic = s.User.profilePic, Chips = t.Chips[s.UserName] });
            else if (seat.S != s) { seat.S = s; s.Rooms.Add(r.Name); }
            ISFSObject o = r.Tag();
            o.PutSFSArray("GAME_USER_LIST", Players(r, null, null).GetSFSArray("GAME_USER_LIST"));
            foreach (string k in new[] { "STATE_TIMER", "USER_CURRENT_GAME_COUNTER", "TOTAL_GAME_TIMER" }) o.PutUtfString(k, "0");
            s.Send("JOIN_TOURNAMENT", o);
            Log(s.UserName + " joined tournament " + t["TOURNAMENT_ID"] + " table");
            if (seat == null) OnSeated(s, r);
        }

        /// <summary>The level in play (the first before the start): title, bet, rebuy, duration and time into it (ms), the user's rank, chips needed.</summary>
        [Cmd("TOURNAMEMT_LEVEL_DATA_EVENT")]
        void TournamentLevelData(Session s, ISFSObject p)
        {
            Tournament t = FindTournament(Str(p, "TOURNAMENT_ID"));
            if (t == null) { s.Send("TOURNAMEMT_LEVEL_DATA_EVENT", Obj("OPCODE", "105", "RESULT_MESSAGE", "No such tournament.")); return; }
            long into = Math.Max(0, Now() - t.Ms("TOURNAMENT_DATE_TIME"));
            JArray levels = t.Levels;
            int i = 0;
            for (; i < levels.Count - 1 && into >= long.Parse((string)levels[i]["TOURNAMENT_LEVEL_DURATION"]); i++) into -= long.Parse((string)levels[i]["TOURNAMENT_LEVEL_DURATION"]);
            JToken l = levels.Count > 0 ? levels[i] : new JObject();
            int rank = Ranking(t).IndexOf(s.UserName);
            decimal bet = decimal.Parse((string)l["TOURNAMENT_LEVEL_BET"] ?? "0", CultureInfo.InvariantCulture);
            s.Send("TOURNAMEMT_LEVEL_DATA_EVENT", Obj("OPCODE", "200", "TOURNAMENT_ID", t["TOURNAMENT_ID"], "GAME_CATEGORY_TYPE", "TOURNAMENT",
                "ROOM_NAME", Str(p, "ROOM_NAME"), "TOURNAMENT_ENTRY", t["TOURNAMENT_ENTRY"], "TOURNAMENT_LEVEL_TITLE", (string)l["TOURNAMENT_LEVEL_TITLE"],
                "TOURNAMENT_LEVEL_BET", (string)l["TOURNAMENT_LEVEL_BET"], "TOURNAMENT_LEVEL_REBUY", (string)l["TOURNAMENT_LEVEL_REBUY"],
                "TOURNAMENT_LEVEL_DURATION", (string)l["TOURNAMENT_LEVEL_DURATION"], "TOURNAMENT_LEVEL_CURRENT_TIME", Math.Min(into, long.Parse((string)l["TOURNAMENT_LEVEL_DURATION"] ?? "0")).ToString(),
                "TOURNAMENT_PLAYER_RANK", rank < 0 ? "-" : (rank + 1).ToString(), "TOURNAMENT_MIN_CHIPS_FOR_NEXT_GAME", State.Money(bet * 80),
                "TOURNAMENT_MIN_CHIPS_FOR_NEXT_LEVEL", State.Money(bet * 80 * 2)));
        }
    }
}
