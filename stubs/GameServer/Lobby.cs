// Stand-in for the game's servers: the requests the lobby sends on its own (ping, location, daily chips, settings, table counts).
using System;
using System.Collections.Generic;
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
