// Stand-in for the game's servers: the requests the lobby sends on its own (ping, location, daily chips, settings, table counts), lists, join and watch.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;
using Sfs2X.Entities.Data;

namespace GameServer
{
    public partial class Server
    {
        [Cmd("PING_PONG")]
        void PingPong(Session s, ISFSObject p) { }

        [Cmd("CURRENT_LOCATION_REQUEST")]
        void CurrentLocation(Session s, ISFSObject p)
        {
            s.Vars["LATITUDE"] = Str(p, "LATITUDE");
            s.Vars["LONGITUDE"] = Str(p, "LONGITUDE");
            Log("location of " + s.UserName + ": " + s.Vars["LATITUDE"] + "," + s.Vars["LONGITUDE"]);
        }

        /// <summary>DAY_DIFF = day 1..7 of the user's daily streak, FUN_STATUS "1" when today's reward was collected.</summary>
        [Cmd("USER_DAILY_FUNCHIPS_REQUEST")]
        void DailyFunChips(Session s, ISFSObject p)
        {
            if (s.User == null) { s.Send("USER_DAILY_FUNCHIPS_REQUEST", Obj("OPCODE", "105", "RESULT_MESSAGE", "Please login.")); return; }
            string day = Math.Min(7, Math.Max(1, s.User.dailyDay)).ToString();
            s.Send("USER_DAILY_FUNCHIPS_REQUEST", Obj("OPCODE", "200", "DAY_DIFF", day, "FUN_STATUS", s.User.dailyCollected ? "1" : "0"));
            Counters();
            JObject b = State.Raw["welcomeBanner"] as JObject;
            if (b == null || s.Vars.ContainsKey("banner")) return;
            s.Vars["banner"] = "1";
            string web = "http://" + Host + ":" + WebPort;
            s.Send("WELCOME_BANNER_EVENT", Obj("BANNER_LINK", web + (string)b["BANNER_LINK"], "BANNER_IMAGE", web + (string)b["BANNER_IMAGE"]));
        }

        [Web("/banners/")]
        object Banner(WebRequest r) { return Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4f4YBAASZAcwPiojEAAAAAElFTkSuQmCC"); }

        /// <summary>TOTAL_USER_AND_TABLE_COUNT (signed-in users online, rooms in play) to every logged-in session.</summary>
        public void Counters()
        {
            List<Session> all = Sessions.Where(x => x.Name != null).ToList();
            string users = all.Where(x => x.User != null).Select(x => x.UserName).Distinct().Count().ToString();
            ISFSObject o = Obj("TOTAL_PLAYER_COUNT", users, "TOTAL_TABLE_COUNT", Rooms.Count.ToString());
            foreach (Session x in all) x.Send("TOTAL_USER_AND_TABLE_COUNT", o);
        }

        private static readonly string[] listKeys = { "GAME_LIST_PRJ", "GAME_LIST_201", "GAME_LIST_101", "GAME_LIST_BEST_OF_X", "GAME_LIST_GUN_SHOT" };

        /// <summary>The templates of a game type in the five lists by sub type.</summary>
        private ISFSObject GameLists(string type)
        {
            ISFSObject o = Obj("OPCODE", "200");
            foreach (string k in listKeys) o.PutSFSArray(k, new SFSArray());
            foreach (GameTemplate t in State.Tables.Where(x => x["GAME_TYPE"] == type))
            {
                string sub = t["GAME_SUB_TYPE"];
                o.GetSFSArray(sub == "PRJ" ? listKeys[0] : sub == "201" ? listKeys[1] : sub == "101" ? listKeys[2] : sub.StartsWith("BT") ? listKeys[3] : listKeys[4]).AddSFSObject(GroupRow(t, "GR" + t["GAME_ID"]));
            }
            return o;
        }

        [Cmd("GET_PLAY_FOR_CASH_LIST")]
        void CashList(Session s, ISFSObject p) { s.Send("GET_PLAY_FOR_CASH_LIST", GameLists("PFC")); }

        [Cmd("GET_PLAY_FOR_FUN_LIST")]
        void FunList(Session s, ISFSObject p) { s.Send("GET_PLAY_FOR_FUN_LIST", GameLists("PFF")); }

        /// <summary>Seats the user in a room of the template, paying TABLE_CHIPS (BET when "0") from the real (PFC) or play (PFF) balance.</summary>
        [Cmd("JOIN_ROOM")]
        void JoinRoom(Session s, ISFSObject p)
        {
            GameTemplate t = State.Table(Str(p, "GAME_ID"), Str(p, "GAME_TYPE"));
            User u = s.User;
            decimal chips, min = decimal.Parse("0" + (t == null ? "" : t["MIN_BUY_IN"]), CultureInfo.InvariantCulture);
            decimal.TryParse(Str(p, "TABLE_CHIPS"), NumberStyles.Float, CultureInfo.InvariantCulture, out chips);
            string error = u == null ? "Please login." : t == null ? "No such game." : null;
            if (error == null && min > 0 && (chips < min || chips > decimal.Parse(t["MAX_BUY_IN"], CultureInfo.InvariantCulture)))
                error = "Buy-in must be between " + t["MIN_BUY_IN"] + " and " + t["MAX_BUY_IN"] + ".";
            decimal need = chips > 0 ? chips : t == null ? 0 : decimal.Parse(t["BET"], CultureInfo.InvariantCulture);
            decimal balance = u == null || t == null ? 0 : t["GAME_TYPE"] == "PFC" ? u.realChips : u.playChips;
            if (error == null && need > balance)
                error = "Insufficient " + (t["GAME_TYPE"] == "PFC" ? "cash" : "play chips") + " balance: " + State.Money(balance) + ", the table needs " + State.Money(need) + ".";
            if (error != null) { s.Send("JOIN_ROOM", Obj("OPCODE", "105", "RESULT_MESSAGE", error)); return; }
            if (t["GAME_TYPE"] == "PFC") u.realChips -= need; else u.playChips -= need;
            Room r = OpenRoom(t, u.username);
            Sit(r, new Seat { S = s, U = u, Name = u.username, FullName = u.fullName, UserId = u.id, Pic = u.profilePic, Chips = need });
            ISFSObject o = r.Tag();
            o.PutSFSArray("DROP_ROOM_LIST", new SFSArray());
            s.Send("JOIN_ROOM", o);
            Log(u.username + " joined " + r.Name + " (game " + t["GAME_ID"] + ", " + State.Money(need) + ")");
            PushUserInfo(u);
            ISFSObject join = GroupRow(t, r.GroupId);
            join.PutUtfString("ROOM_NAME", r.Name);
            foreach (Session x in Sessions) if (x.Name != null) x.Send("USER_JOIN_ROOM", join);
            Counters();
            OnSeated(s, r);
        }

        /// <summary>Puts the session as spectator in a room of the template with players (not one it sits in; again the same one it watches); RESULT "TRUE"/"FALSE", then the seats (GAME_PLAYER_LIST_UPDATED).</summary>
        [Cmd("SPECTATOR_JOIN_ROOM")]
        void WatchRoom(Session s, ISFSObject p)
        {
            GameTemplate t = State.Table(Str(p, "GAME_ID"), Str(p, "GAME_TYPE"));
            Room r = Rooms.Values.FirstOrDefault(x => x.T == t && x.Seats.Count > 0 && !x.Seats.Any(q => q.S == s));
            if (r == null) { s.Send("SPECTATOR_JOIN_ROOM", Obj("OPCODE", "105", "RESULT", "FALSE", "RESULT_MESSAGE", "No running table in this game.")); return; }
            if (!r.Watchers.Contains(s)) r.Watchers.Add(s);
            s.Rooms.Add(r.Name);
            ISFSObject o = r.Tag();
            o.PutUtfString("RESULT", "TRUE");
            o.PutUtfString("CURRENT_GAME_STATE", "0");
            OnWatching(s, r, o);
            s.Send("SPECTATOR_JOIN_ROOM", o);
            s.Send("GAME_PLAYER_LIST_UPDATED", Players(r, null, null));
        }

        private static readonly string[] settingKeys = { "SHOW_DISCARDS_ON_PROFILE", "AUTO_REBUY", "GAME_SOUND" };

        private static Dictionary<string, string> SettingsOf(Session s) { return s.User != null ? s.User.settings : s.Vars; }

        /// <summary>Echoes the table tag and adds the user's SHOW_DISCARDS_ON_PROFILE, AUTO_REBUY, GAME_SOUND ("1"/"0").</summary>
        [Cmd("GET_GAME_SETTINGS")]
        void GetGameSettings(Session s, ISFSObject p)
        {
            ISFSObject o = Obj("OPCODE", "200", "ROOM_NAME", Str(p, "ROOM_NAME"), "USER_ID", Str(p, "USER_ID"), "GAME_TYPE", Str(p, "GAME_TYPE"),
                "GAME_CATEGORY_TYPE", Str(p, "GAME_CATEGORY_TYPE"), "TOURNAMENT_ID", Str(p, "TOURNAMENT_ID"));
            Dictionary<string, string> set = SettingsOf(s);
            foreach (string k in settingKeys)
            {
                string v;
                o.PutUtfString(k, set.TryGetValue(k, out v) ? v : (k == "AUTO_REBUY" ? "0" : "1"));
            }
            s.Send("GET_GAME_SETTINGS", o);
        }

        [Cmd("UPDATE_GAME_SETTINGS")]
        void UpdateGameSettings(Session s, ISFSObject p)
        {
            foreach (string k in settingKeys) if (p.GetUtfString(k) != null) SettingsOf(s)[k] = p.GetUtfString(k);
        }

        /// <summary>A lobby row's live status: TABLE_STATUS, GROUP_PLAYER_COUNT and GROUP_PLAYER_LIST of the template GAME_ID.</summary>
        [Cmd("GET_GROUP_AND_AVAILABLE_ROOM_INFO")]
        void GroupInfo(Session s, ISFSObject p)
        {
            GameTemplate t = State.Table(Str(p, "GAME_ID"), Str(p, "GAME_TYPE"));
            if (t == null) { s.Send("GET_GROUP_AND_AVAILABLE_ROOM_INFO", Obj("OPCODE", "105", "RESULT_MESSAGE", "No such game.")); return; }
            s.Send("GET_GROUP_AND_AVAILABLE_ROOM_INFO", GroupRow(t, Str(p, "GROUP_ID")));
        }

        /// <summary>The template's lobby keys plus GROUP_ID, GROUP_PLAYER_COUNT and GROUP_PLAYER_LIST.</summary>
        public static ISFSObject GroupRow(GameTemplate t, string groupId = "")
        {
            ISFSObject o = Obj("OPCODE", "200", "GROUP_ID", groupId, "GROUP_PLAYER_COUNT", t.Players.Count.ToString());
            foreach (KeyValuePair<string, string> kv in t.F) o.PutUtfString(kv.Key, kv.Value);
            ISFSArray players = new SFSArray();
            foreach (string n in t.Players) players.AddUtfString(n);
            o.PutSFSArray("GROUP_PLAYER_LIST", players);
            return o;
        }
    }
}
