// Stand-in for the game's servers: the table beyond one hand — drop, table options, chat, report, history and last hand, rebuy, pool and deal matches (re-join, rematch, split), join back, console notices.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Sfs2X.Entities.Data;

namespace GameServer
{
    public partial class Room
    {
        /// <summary>UPDATE_USER_TABLE_SETTINGS per user: DROP_AND_GO, IS_AUTO_DROP, DO_NOT_DEAL_NEXT_GAME.</summary>
        public readonly Dictionary<string, ISFSObject> Options = new Dictionary<string, ISFSObject>();
        /// <summary>The deal's drops: user name → drop points (20 first drop, 40 middle drop).</summary>
        public readonly Dictionary<string, int> Drops = new Dictionary<string, int>();
        public Play DropsOf;
        /// <summary>GAME_RESULT of each finished deal, the last one last.</summary>
        public readonly List<ISFSObject> Results = new List<ISFSObject>();
        /// <summary>Pool (101/201) and deal (BT2/BT3) tables: each seat's total points of the match; Out: seats past the pool limit.</summary>
        public readonly Dictionary<string, int> Scores = new Dictionary<string, int>();
        public readonly HashSet<string> Out = new HashSet<string>(), Yes = new HashSet<string>();
        public ISFSObject Split;
        public readonly HashSet<string> Watched = new HashSet<string>();
        public int Limit { get { return T["GAME_SUB_TYPE"] == "101" ? 101 : T["GAME_SUB_TYPE"] == "201" ? 201 : 0; } }
        public int DealsPerMatch { get { return T["GAME_SUB_TYPE"] == "BT2" ? 2 : T["GAME_SUB_TYPE"] == "BT3" ? 3 : 0; } }
        public int Score(string user) { int v; return Scores.TryGetValue(user, out v) ? v : 0; }
        public bool Option(string user, string key) { ISFSObject o; return Options.TryGetValue(user, out o) && o.GetUtfString(key) == "1"; }
    }

    public partial class Server
    {
        public const int FirstDrop = 20, MiddleDrop = 40, RebuySeconds = 30;
        private int reports;

        private Room RoomOf(ISFSObject q) { Room r; return Rooms.TryGetValue(Str(q, "ROOM_NAME"), out r) ? r : null; }
        private static ISFSObject Tagged(Room r, params string[] kv)
        {
            ISFSObject o = Obj(kv);
            o.PutUtfString("ROOM_NAME", r.Name);
            o.PutUtfString("GAME_CATEGORY_TYPE", "");
            o.PutUtfString("TOURNAMENT_ID", "");
            return o;
        }

        // ---- chat and table options ----

        [Cmd("CHAT_MESSAGE")]
        void Chat(Session s, ISFSObject q)
        {
            Room r = RoomOf(q);
            string text = Str(q, "CHAT_MESSAGE").Trim();
            if (r == null || !s.Rooms.Contains(r.Name) || text.Length == 0) { Log("chat refused from " + s.UserName); return; }
            PushRoom(r.Name, "CHAT_MESSAGE", Tagged(r, "USER_NAME", s.UserName, "USER_FULL_NAME", s.User != null ? s.User.fullName ?? "" : "",
                "CHAT_MESSAGE", text.Length > 100 ? text.Substring(0, 100) : text));
        }

        [Cmd("UPDATE_USER_TABLE_SETTINGS")]
        void TableOptions(Session s, ISFSObject q)
        {
            Room r = RoomOf(q);
            if (r == null || !r.Seats.Any(x => x.S == s)) return;
            ISFSObject o = new SFSObject();
            foreach (string k in new[] { "DROP_AND_GO", "IS_AUTO_DROP", "DO_NOT_DEAL_NEXT_GAME" }) o.PutUtfString(k, Str(q, k) == "1" ? "1" : "0");
            bool changed = !r.Options.ContainsKey(s.UserName) || o.GetKeys().Any(k => r.Options[s.UserName].GetUtfString(k) != o.GetUtfString(k));
            r.Options[s.UserName] = o;
            if (o.GetUtfString("IS_AUTO_DROP") == "1" || o.GetUtfString("DO_NOT_DEAL_NEXT_GAME") == "1") Watch(r, s.UserName);
            if (changed) Log("table options of " + s.UserName + " at " + r.Name + ": " + string.Join(",", o.GetKeys().Select(k => k + "=" + o.GetUtfString(k))));
        }

        /// <summary>Every half second while an option is on: auto drop on the seat's turn before its pick; do-not-deal seats it out between deals.</summary>
        private void Watch(Room r, string user)
        {
            if (!r.Watched.Add(user)) return;
            Later(0.5, () =>
            {
                r.Watched.Remove(user);
                Seat seat = r.Seats.FirstOrDefault(x => x.Name == user);
                Play p = r.Play;
                if (!Rooms.ContainsKey(r.Name) || seat == null || seat.S == null) return;
                if (r.Option(user, "IS_AUTO_DROP") && p != null && p.State == 5 && p.Owner == seat && p.Picked == null) Drop(r, p, seat);
                else if (r.Option(user, "DO_NOT_DEAL_NEXT_GAME") && (p == null || p.State <= 1 || p.State >= 13))
                {
                    Session s = seat.S;
                    s.Send("USER_SEATED_OUT", Tagged(r, "RESULT_MESSAGE", "You chose not to play the next deal, so you left the table."));
                    LeaveSeat(s, r);
                    return;
                }
                if (r.Option(user, "IS_AUTO_DROP") || r.Option(user, "DO_NOT_DEAL_NEXT_GAME")) Watch(r, user);
            });
        }

        // ---- drop ----

        [Cmd("DROP_GAME")]
        void DropGame(Session s, ISFSObject q)
        {
            Room r = RoomOf(q);
            Play p = r == null ? null : r.Play;
            Seat seat = r == null ? null : r.Seats.FirstOrDefault(x => x.S == s);
            if (p == null || seat == null || p.State < 3 || p.State >= 9 || !p.Order.Contains(seat) || Dropped(r, seat)) { Log(s.UserName + ": cannot drop now"); return; }
            Drop(r, p, seat);
        }

        private bool Dropped(Room r, Seat seat) { return r.DropsOf == r.Play && r.Drops.ContainsKey(seat.Name); }

        /// <summary>PLAYER_PACKED; a seat that has not thrown a card yet drops for 20 points, later for 40. One seat left wins the deal.</summary>
        private void Drop(Room r, Play p, Seat seat)
        {
            if (r.DropsOf != p) { r.Drops.Clear(); r.DropsOf = p; }
            r.Drops[seat.Name] = p.Discards[seat.Name].Count == 0 ? FirstDrop : MiddleDrop;
            PushRoom(r.Name, "PLAYER_PACKED", Tagged(r, "USER_NAME", seat.Name));
            PushRoom(r.Name, "TABLE_MESSAGE", Tagged(r, "USER_NAME", seat.Name, "USER_FULL_NAME", seat.FullName ?? "", "MESSAGE", "dropped the game."));
            List<Seat> left = p.Order.Where(x => !Dropped(r, x)).ToList();
            if (left.Count == 1) DropResult(r, p, left[0]);
            else if (p.State == 5 && p.Owner == seat) NextTurn(r, p);
            if (seat.S != null && r.Option(seat.Name, "DROP_AND_GO"))
            {
                Session s = seat.S;
                LeaveSeat(s, r);
                s.Send("LEAVE_ROOM", Tagged(r, "OPCODE", "200"));
            }
        }

        /// <summary>GAME_RESULT when every other seat dropped: each dropper pays its drop points × bet to the winner.</summary>
        private void DropResult(Room r, Play p, Seat winner)
        {
            p.State = 13;
            p.Serial++;
            bool scored = r.Limit > 0 || r.DealsPerMatch > 0;
            decimal bet = decimal.Parse(r.T["BET"], CultureInfo.InvariantCulture), won = 0;
            foreach (Seat x in p.Order.Where(x => x != winner))
            {
                if (scored) { r.Scores[x.Name] = r.Score(x.Name) + r.Drops[x.Name]; continue; }
                decimal c = Math.Min(x.Chips, r.Drops[x.Name] * bet); x.Chips -= c; won += c;
            }
            winner.Chips += won;
            ISFSArray rows = new SFSArray();
            foreach (Seat x in p.Order)
            {
                bool first = x != winner && r.Drops[x.Name] == FirstDrop;
                ISFSObject row = Obj("USER_FULL_NAME", x.FullName ?? "", "USER_NAME", x.Name, "GAME_COUNT", x == winner ? "0" : r.Drops[x.Name].ToString(),
                    "GAME_TOTAL_CHIPS", scored ? r.Score(x.Name).ToString() : State.Money(x.Chips), "RESULT_TEXT", x == winner ? "Winner" : first ? "Drop" : "Middle Drop", "GAME_WINNER", winner.Name,
                    "IS_DEALER", x == p.Order[p.Order.Count - 1] ? "TRUE" : "FALSE", "USER_STATUS", x == winner ? "WINNER" : first ? "DROP" : "MIDDLE_DROP");
                ISFSObject g = new SFSObject();
                List<List<ISFSObject>> gs = GroupsOf(p, x.Name);
                for (int i = 0; i < 6; i++) g.PutSFSArray("GROUP_" + (i + 1), Arr(i < gs.Count ? gs[i] : new List<ISFSObject>()));
                row.PutSFSObject("CARDS_FOR_RESULT", g);
                rows.AddSFSObject(row);
            }
            ISFSObject o = Tagged(r, "GAME_UNIQUE_ID", p.Id);
            o.PutSFSObject("DUMMY_CARD", p.Joker);
            o.PutSFSArray("GAME_RESULT_USER_LIST", rows);
            Log("result " + r.Name + " " + p.Id + ": all others dropped, winner " + winner.Name);
            PushRoom(r.Name, "GAME_RESULT", o);
            OnResult(r, p, o);
        }

        /// <summary>With any GAME_RESULT (a show's, before it is pushed, adds its points to a pool/deal match): history, then WAITING_NEXT_GAME, CHIPS_NEEDED and the next deal without the seats left disconnected.</summary>
        partial void OnResult(Room r, Play p, ISFSObject o)
        {
            ISFSArray rows = o.GetSFSArray("GAME_RESULT_USER_LIST");
            for (int i = 0; p.Shower != null && (r.Limit > 0 || r.DealsPerMatch > 0) && i < rows.Size(); i++)
            {
                string n = Str(rows.GetSFSObject(i), "USER_NAME");
                r.Scores[n] = r.Score(n) + int.Parse(Str(rows.GetSFSObject(i), "GAME_COUNT"));
                rows.GetSFSObject(i).PutUtfString("GAME_TOTAL_CHIPS", r.Score(n).ToString());
            }
            Record(r, o);
            After(r, p, 3, () =>
            {
                if (MatchOver(r, p)) return;
                p.State = 14;
                o.PutUtfString("WAITING_NEXT_GAME_TIME_OUT", NextSeconds.ToString());
                PushRoom(r.Name, "WAITING_NEXT_GAME", o);
                foreach (Seat x in r.Seats.ToList()) ChipsNeeded(r, x);
                After(r, p, NextSeconds, () =>
                {
                    foreach (Seat x in r.Seats.Where(x => x.U != null && x.S == null).ToList()) Unseat(r, x);
                    if (!r.Seats.Any(x => x.S != null)) { foreach (Seat b in r.Seats.ToList()) Unseat(r, b); r.Play = null; return; }
                    if (r.Seats.Count >= 2) Countdown(r); else { r.Play = null; PushRoom(r.Name, "WAITING_FOR_PLAYER", Players(r, null, "")); }
                });
            });
        }

        // ---- reconnect: a seat kept on a dropped connection comes back on the user's next zone login ----

        /// <summary>RECONNECT_USER_GAME_LIST: each room where the user's seat plays on without it, with what the table window is rebuilt from; the seat is the session's again. An empty one, after a drop that lost the seats, closes the client's table windows.</summary>
        partial void OnZoneLogin(Session s)
        {
            ISFSArray list = new SFSArray();
            foreach (Room r in Rooms.Values)
            {
                Seat seat = r.Seats.FirstOrDefault(x => x.S == null && x.U != null && x.U == s.User);
                Play p = r.Play;
                if (seat == null || p == null) continue;
                seat.S = s;
                s.Rooms.Add(r.Name);
                ISFSObject o = r.Tag();
                foreach (string[] kv in new[] { new[] { "GAME_UNIQUE_ID", p.Id ?? "" }, new[] { "STATE_TIMER", "0" }, new[] { "TOTAL_GAME_TIMER", "0" },
                    new[] { "USER_CURRENT_GAME_COUNTER", "1" }, new[] { "WIN_PRIZE", r.T["WIN_PRIZE"] } }) o.PutUtfString(kv[0], kv[1]);
                ISFSArray users = Players(r, null, null).GetSFSArray("GAME_USER_LIST");
                for (int i = 0; i < users.Size(); i++)
                    if (r.DropsOf == p && r.Drops.ContainsKey(Str(users.GetSFSObject(i), "USER_NAME")))
                        users.GetSFSObject(i).PutUtfString("USER_STATUS", r.Drops[Str(users.GetSFSObject(i), "USER_NAME")] == FirstDrop ? "DROP" : "MIDDLE_DROP");
                o.PutSFSArray("GAME_USER_LIST", users);
                if (p.Hands.ContainsKey(seat.Name))
                {
                    o.PutSFSObject("DUMMY_CARD", p.Joker);
                    o.PutSFSObject("DISCARDED_CARD", Top(p));
                    o.PutSFSObject("PICKED_CARD", Copy(p.Deck[p.Deck.Count - 1], p.Turn >= 0 ? p.Owner.Name : seat.Name, ""));
                    ISFSObject g = new SFSObject();
                    List<List<ISFSObject>> gs = GroupsOf(p, seat.Name);
                    for (int i = 0; i < 6; i++) g.PutSFSArray("GROUP_" + (i + 1), Arr(i < gs.Count ? gs[i] : new List<ISFSObject>()));
                    o.PutSFSObject("DISCONNECTED_USER_CARD_GROUPS", g);
                }
                list.AddSFSObject(o);
                Log("reconnect " + s.UserName + " to " + r.Name);
            }
            if (!dropped.Remove(s.UserName) && list.Size() == 0) return;
            PushUserInfo(s.User); // the lobby's user again after a dropped connection (LobbyUserInfoEventer), before the windows need it
            ISFSObject m = Obj("OPCODE", "200");
            m.PutSFSArray("DISCONNECTED_ROOM_LIST", list);
            s.Send("RECONNECT_USER_GAME_LIST", m);
        }

        /// <summary>The rebuilt window asks for the current state: the turn is replayed (with a pick already made).</summary>
        [Cmd("RECONNECT_IN_GAME")]
        void ReconnectInGame(Session s, ISFSObject q)
        {
            Room r = RoomOf(q);
            Play p = r == null ? null : r.Play;
            if (p == null || p.State != 5 || !r.Seats.Any(x => x.S == s)) return;
            ISFSObject o = TurnKeys(r, p);
            o.PutUtfString("STATE_MODE", "DEFAULT_USER_TURN_TIMER");
            o.PutUtfString("PLAYER_TURN_TIME_OUT", TurnSeconds.ToString());
            o.PutUtfString("IS_SHOW", "FALSE");
            s.Send("PLAYER_TURN", o);
        }

        // ---- history and last hand ----

        private void Record(Room r, ISFSObject result) { r.Results.Add(result); }

        /// <summary>GAME_HISTORY_LIST: one entry per finished deal, newest first (the client takes entry 0's totals), rows USER_NAME, USER_FULL_NAME, GAME_COUNT, GAME_TOTAL_CHIPS.</summary>
        [Cmd("GET_HISTORY")]
        void History(Session s, ISFSObject q)
        {
            Room r = RoomOf(q);
            SFSArray list = new SFSArray();
            foreach (ISFSObject res in r == null ? new List<ISFSObject>() : Enumerable.Reverse(r.Results))
            {
                ISFSArray deal = new SFSArray(), rows = res.GetSFSArray("GAME_RESULT_USER_LIST");
                for (int i = 0; i < rows.Size(); i++)
                {
                    ISFSObject x = rows.GetSFSObject(i);
                    deal.AddSFSObject(Obj("USER_NAME", Str(x, "USER_NAME"), "USER_FULL_NAME", Str(x, "USER_FULL_NAME"), "GAME_COUNT", Str(x, "GAME_COUNT"),
                        "GAME_TOTAL_CHIPS", Str(x, "GAME_TOTAL_CHIPS")));
                }
                list.AddSFSArray(deal);
            }
            ISFSObject o = Obj("OPCODE", "200", "ROOM_NAME", Str(q, "ROOM_NAME"), "GAME_CATEGORY_TYPE", Str(q, "GAME_CATEGORY_TYPE"), "TOURNAMENT_ID", Str(q, "TOURNAMENT_ID"));
            o.PutSFSArray("GAME_HISTORY_LIST", list);
            s.Send("GET_HISTORY", o);
        }

        /// <summary>The room's last GAME_RESULT; before the first result only GAME_UNIQUE_ID "" and a message (the dialog then shows no rows).</summary>
        [Cmd("GET_LAST_HAND")]
        void LastHand(Session s, ISFSObject q)
        {
            Room r = RoomOf(q);
            ISFSObject last = r != null && r.Results.Count > 0 ? r.Results[r.Results.Count - 1] : null;
            ISFSObject o = Obj("OPCODE", last != null ? "200" : "201", "ROOM_NAME", Str(q, "ROOM_NAME"), "GAME_CATEGORY_TYPE", Str(q, "GAME_CATEGORY_TYPE"),
                "TOURNAMENT_ID", Str(q, "TOURNAMENT_ID"), "GAME_UNIQUE_ID", "", "RESULT_MESSAGE", last != null ? "" : "No hand has been played at this table yet.");
            if (last != null)
            {
                o.PutUtfString("GAME_UNIQUE_ID", Str(last, "GAME_UNIQUE_ID"));
                o.PutSFSObject("DUMMY_CARD", last.GetSFSObject("DUMMY_CARD"));
                o.PutSFSArray("GAME_RESULT_USER_LIST", last.GetSFSArray("GAME_RESULT_USER_LIST"));
            }
            s.Send("GET_LAST_HAND", o);
        }

        // ---- report a problem ----

        [Cmd("REPORT_A_PROBLEM")]
        void ReportProblem(Session s, ISFSObject q)
        {
            string issue = Str(q, "REPORT_ISSUE"), text = Str(q, "REPORT_MESSAGE").Trim();
            string error = issue.Length == 0 ? "Please choose the kind of problem." : text.Length == 0 ? "Please describe the problem." : null;
            if (error == null) Log("problem #" + (++reports) + " from " + s.UserName + " at " + Str(q, "ROOM_NAME") + " game " + Str(q, "GAME_UNIQUE_ID") + " [" + issue + "]: " + text);
            s.Send("REPORT_A_PROBLEM", Obj("OPCODE", error == null ? "200" : "201", "ROOM_NAME", Str(q, "ROOM_NAME"), "GAME_CATEGORY_TYPE", "", "TOURNAMENT_ID", "",
                "RESULT_MESSAGE", error ?? "Thank you. Your problem is reported as ticket #" + reports + ", our team will contact you soon."));
        }

        // ---- rebuy ----

        /// <summary>Moves CHIPS_NEEDED from the balance (real at cash tables, play otherwise) to the seat, up to MAX_BUY_IN at the table.</summary>
        [Cmd("RE_BUY_CHIPS")]
        void Rebuy(Session s, ISFSObject q)
        {
            Room r = RoomOf(q);
            Seat seat = r == null ? null : r.Seats.FirstOrDefault(x => x.S == s);
            decimal amount, max = 0;
            decimal.TryParse(Str(q, "CHIPS_NEEDED"), NumberStyles.Number, CultureInfo.InvariantCulture, out amount);
            if (r != null) decimal.TryParse(r.T["MAX_BUY_IN"], NumberStyles.Number, CultureInfo.InvariantCulture, out max);
            decimal balance = seat == null ? 0 : r.Cash ? seat.U.realChips : seat.U.playChips;
            string error = seat == null || seat.U == null ? "You are not seated at this table." : amount <= 0 ? "Please enter the chips to add."
                : amount > balance ? "Insufficient balance: " + State.Money(balance) + "." : max > 0 && seat.Chips + amount > max ? "You can have at most " + State.Money(max) + " chips at this table."
                : r.Play != null && r.Play.State >= 2 && r.Play.State < 13 && r.Play.Order.Contains(seat) ? "You can add chips after this deal." : null;
            if (error == null)
            {
                if (r.Cash) seat.U.realChips -= amount; else seat.U.playChips -= amount;
                seat.Chips += amount;
                s.Send("UPDATED_USER_CHIPS_EVENT", Tagged(r, "USER_NAME", seat.Name, "TABLE_CHIPS", State.Money(seat.Chips)));
                PushUserInfo(seat.U);
            }
            Log("rebuy " + Str(q, "CHIPS_NEEDED") + " by " + s.UserName + ": " + (error ?? "done"));
            s.Send("RE_BUY_CHIPS", Obj("OPCODE", error == null ? "200" : "201", "ROOM_NAME", Str(q, "ROOM_NAME"), "RESULT_MESSAGE", error ?? "Chips added.",
                "TABLE_CHIPS", seat == null ? "0" : State.Money(seat.Chips)));
        }

        /// <summary>CHIPS_NEEDED to a seat short of the table's minimum (MIN_BUY_IN, else the bet, as JOIN_ROOM takes); false when it has enough.</summary>
        public bool ChipsNeeded(Room r, Seat seat)
        {
            decimal min;
            if (!decimal.TryParse(r.T["MIN_BUY_IN"], NumberStyles.Number, CultureInfo.InvariantCulture, out min) || min <= 0)
                min = decimal.Parse(r.T["BET"], CultureInfo.InvariantCulture);
            if (seat.S == null || seat.Chips >= min) return false;
            seat.S.Send("CHIPS_NEEDED", Tagged(r, "CHIPS_NEEDED", State.Money(min - seat.Chips), "STATE_MODE_MAX_TIME", RebuySeconds.ToString(), "CURRENT_STATE_MODE_TIME", "0"));
            return true;
        }

        // ---- slow network: the server plays for the user until it is back ----

        [Cmd("JOIN_BACK")]
        void JoinBack(Session s, ISFSObject q)
        {
            bool back = Str(q, "IS_JOIN_BACK") == "1";
            s.Vars["AUTO_PLAY"] = back ? "0" : "1";
            s.Send("JOIN_BACK", Obj("OPCODE", "200", "IS_JOIN_BACK", back ? "1" : "0", "RESULT_MESSAGE", back ? "Welcome back." : "The server plays for you while your network is slow."));
        }

        // ---- pool and deal matches: elimination, re-join, win, rematch, split ----

        private static ISFSObject Timed(Room r, string message, int seconds)
        {
            return Tagged(r, "RESULT_MESSAGE", message, "STATE_MODE_MAX_TIME", seconds.ToString(), "CURRENT_STATE_MODE_TIME", "0");
        }

        /// <summary>
        /// After a deal of a pool or deal table: seats at the pool limit are out (a re-join offer while two or more play on and
        /// the highest score left is at most limit − 22, else eliminated); one seat left wins the prize; a deal match ends after
        /// its deals with the lowest total winning, then a rematch is offered. True when the room does not go on by itself.
        /// </summary>
        private bool MatchOver(Room r, Play p)
        {
            if (r.Limit == 0 && (r.DealsPerMatch == 0 || r.Deals % r.DealsPerMatch != 0)) return false;
            List<Seat> seats = r.Seats.Where(x => !r.Out.Contains(x.Name)).ToList();
            if (r.Limit > 0)
            {
                List<Seat> left = seats.Where(x => r.Score(x.Name) < r.Limit).ToList();
                bool rejoin = left.Count >= 2 && left.Max(x => r.Score(x.Name)) <= r.Limit - 22;
                foreach (Seat x in seats.Except(left))
                {
                    r.Out.Add(x.Name);
                    if (x.S == null) continue;
                    if (rejoin) x.S.Send("REJOIN_GAME_EVENT", Timed(r, "You have " + r.Score(x.Name) + " points. Re-join with " + (left.Max(y => r.Score(y.Name)) + 1) + " points for " + r.T["BET"] + "?", RebuySeconds));
                    else x.S.Send("PLAYER_ELIMINATED_FROM_GAME", Tagged(r, "RESULT_MESSAGE", "You are eliminated with " + r.Score(x.Name) + " points."));
                }
                if (left.Count >= 2) return false;
                seats = left;
            }
            Seat winner = seats.OrderBy(x => r.Score(x.Name)).First();
            decimal prize = decimal.Parse(r.T["WIN_PRIZE"], CultureInfo.InvariantCulture);
            if (winner.U != null) { if (r.Cash) winner.U.realChips += prize; else winner.U.playChips += prize; }
            Log("match " + r.Name + " won by " + winner.Name + ": " + string.Join(", ", r.Seats.Select(x => x.Name + " " + r.Score(x.Name))));
            r.Play = null;
            r.Scores.Clear(); r.Out.Clear(); r.Yes.Clear();
            r.Deals = 0;
            foreach (Seat x in r.Seats) x.Chips = 0;
            if (winner.S != null) winner.S.Send("PLAYER_WIN_GAME_EVENT", Tagged(r, "RESULT_MESSAGE", "You won the match and " + State.Money(prize) + "."));
            if (r.DealsPerMatch > 0)
                foreach (Seat x in r.Seats.Where(x => x.S != null)) x.S.Send("REMATCH_REQUEST", Timed(r, winner.Name + " won the match. Do you want a rematch?", RebuySeconds));
            else foreach (Seat x in r.Seats.ToList()) Unseat(r, x);
            return true;
        }

        /// <summary>REJOIN_POOL_GAME IS_REJOIN "TRUE": pays the entry again and plays on with the highest score left + 1; "FALSE" leaves.</summary>
        [Cmd("REJOIN_POOL_GAME")]
        void RejoinPool(Session s, ISFSObject q)
        {
            Room r = RoomOf(q);
            Seat seat = r == null ? null : r.Seats.FirstOrDefault(x => x.S == s);
            if (seat == null || !r.Out.Contains(seat.Name)) return;
            decimal bet = decimal.Parse(r.T["BET"], CultureInfo.InvariantCulture);
            if (Str(q, "IS_REJOIN") != "TRUE" || (r.Cash ? seat.U.realChips : seat.U.playChips) < bet) { LeaveSeat(s, r); return; }
            if (r.Cash) seat.U.realChips -= bet; else seat.U.playChips -= bet;
            r.Out.Remove(seat.Name);
            r.Scores[seat.Name] = r.Seats.Where(x => !r.Out.Contains(x.Name)).Max(x => r.Score(x.Name)) + 1;
            PushRoom(r.Name, "TABLE_MESSAGE", Tagged(r, "USER_NAME", seat.Name, "USER_FULL_NAME", seat.FullName ?? "", "MESSAGE", "re-joined with " + r.Scores[seat.Name] + " points."));
        }

        /// <summary>RE_MATCH / ACCEPT_REMATCH: "TRUE" pays the entry again and counts the seat in (the server's seats always are); all in starts the next match, "FALSE" leaves.</summary>
        [Cmd("RE_MATCH")]
        [Cmd("ACCEPT_REMATCH")]
        void Rematch(Session s, ISFSObject q)
        {
            Room r = RoomOf(q);
            Seat seat = r == null ? null : r.Seats.FirstOrDefault(x => x.S == s);
            if (seat == null || r.Play != null || r.DealsPerMatch == 0) return;
            if (Str(q, "IS_REMATCH") != "TRUE" && Str(q, "IS_REMATCH_REQUEST_ACCEPTED") != "TRUE")
            {
                s.Send("QUIT_FROM_GAME", Tagged(r, "RESULT_MESSAGE", "The match is over. Thank you for playing."));
                LeaveSeat(s, r);
                return;
            }
            decimal bet = decimal.Parse(r.T["BET"], CultureInfo.InvariantCulture);
            if (r.Yes.Contains(seat.Name) || (r.Cash ? seat.U.realChips : seat.U.playChips) < bet) return;
            if (r.Cash) seat.U.realChips -= bet; else seat.U.playChips -= bet;
            seat.Chips = bet;
            bool asked = r.Yes.Count == 0;
            r.Yes.Add(seat.Name);
            if (asked) foreach (Seat x in r.Seats.Where(x => x.S != null && x != seat))
                x.S.Send("REMATCH_REQUEST_ACCEPTED", Timed(r, seat.Name + " wants a rematch. Do you accept?", RebuySeconds));
            if (r.Seats.All(x => x.S == null || r.Yes.Contains(x.Name)) && r.Seats.Count >= 2)
            {
                foreach (Seat x in r.Seats.Where(x => x.S == null)) x.Chips = bet;
                r.Yes.Clear();
                Countdown(r);
            }
        }

        /// <summary>SAVE_BET_AND_SPLIT (manual split, flag "3"): the prize shared by score; SPLIT_DATA rows; the server's seats say OK.</summary>
        public string OfferSplit(Room r)
        {
            List<Seat> left = r.Seats.Where(x => !r.Out.Contains(x.Name)).ToList();
            if (r.Limit == 0 || left.Count < 2) return "no split at " + r.Name;
            decimal prize = decimal.Parse(r.T["WIN_PRIZE"], CultureInfo.InvariantCulture);
            int rest = left.Sum(x => r.Limit - r.Score(x.Name));
            r.Yes.Clear();
            ISFSArray rows = new SFSArray();
            foreach (Seat x in left)
            {
                if (x.S == null) r.Yes.Add(x.Name);
                rows.AddSFSObject(Obj("USER_FULL_NAME", x.FullName ?? "", "USER_NAME", x.Name, "PLAYER_TOTAL_SCORE", r.Score(x.Name).ToString(),
                    "WINING_PRIZE", State.Money(Math.Round(prize * (r.Limit - r.Score(x.Name)) / rest, 2)), "PLAYER_CHOICE", x.S == null ? "OK" : "NONE"));
            }
            ISFSObject o = Tagged(r, "SAVE_SPLIT_FLAG", "3", "REMAINING_POOL_PRIZE", State.Money(prize), "STATE_MODE_MAX_TIME", RebuySeconds.ToString(),
                "GAME_UNIQUE_ID", r.Play != null ? r.Play.Id ?? "" : "");
            o.PutSFSArray("SPLIT_DATA", rows);
            o.PutSFSArray("SAVE_BET_DATA", new SFSArray());
            o.PutSFSArray("OK_FOR_ANY_THING", new SFSArray());
            r.Split = o;
            PushRoom(r.Name, "SAVE_BET_AND_SPLIT", o);
            return "split offered at " + r.Name;
        }

        /// <summary>A seat's OK or CANCEL to the offered split, told to the room; all OK pays each its share and ends the match.</summary>
        [Cmd("SAVE_BET_AND_SPLIT_USER_CHOICE")]
        void SplitChoice(Session s, ISFSObject q)
        {
            Room r = RoomOf(q);
            if (r == null || r.Split == null || !r.Seats.Any(x => x.S == s)) return;
            string choice = Str(q, "PLAYER_CHOICE") == "OK" ? "OK" : "CANCEL";
            PushRoom(r.Name, "SAVE_BET_AND_SPLIT_USER_CHOICE", Tagged(r, "USER_NAME", s.UserName, "SAVE_SPLIT_FLAG", Str(q, "SAVE_SPLIT_FLAG"), "PLAYER_CHOICE", choice));
            if (choice == "CANCEL") { r.Split = null; return; }
            r.Yes.Add(s.UserName);
            ISFSArray rows = r.Split.GetSFSArray("SPLIT_DATA");
            if (!Enumerable.Range(0, rows.Size()).All(i => r.Yes.Contains(Str(rows.GetSFSObject(i), "USER_NAME")))) return;
            for (int i = 0; i < rows.Size(); i++)
            {
                Seat x = r.Seats.FirstOrDefault(y => y.Name == Str(rows.GetSFSObject(i), "USER_NAME"));
                decimal share = decimal.Parse(Str(rows.GetSFSObject(i), "WINING_PRIZE"), CultureInfo.InvariantCulture);
                if (x != null && x.U != null) { if (r.Cash) x.U.realChips += share; else x.U.playChips += share; }
            }
            Log("split at " + r.Name + " paid");
            r.Split = null; r.Play = null;
            r.Scores.Clear(); r.Out.Clear(); r.Yes.Clear();
            PushRoom(r.Name, "GAME_MESSAGE_EVENT", Tagged(r, "RESULT_MESSAGE", "Everyone agreed: the prize is split."));
            Countdown(r);
        }

        // ---- server console: notices and pushes ----

        /// <summary>
        /// A console line: info ROOM|* TEXT (INFO_MSG), message ROOM TEXT (GAME_MESSAGE_EVENT), table ROOM TEXT (TABLE_MESSAGE),
        /// shuffle ROOM (the open pile goes under the deck, DECK_SHUFFLED), chips ROOM USER (CHIPS_NEEDED), quit ROOM USER TEXT
        /// (QUIT_FROM_GAME and the seat leaves), split ROOM (SAVE_BET_AND_SPLIT), kick USER (drops the user's connections). Returns what it did.
        /// </summary>
        public string Command(string line)
        {
            string[] a = (line ?? "").Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0) return "";
            if (a[0] == "kick" && a.Length > 1) { List<Session> ss = SessionsOf(a[1]); foreach (Session x in ss) x.Close(); return "kicked " + ss.Count; }
            List<Room> rooms = a.Length > 1 && a[1] == "*" ? Rooms.Values.ToList() : a.Length > 1 && Rooms.ContainsKey(a[1]) ? new List<Room> { Rooms[a[1]] } : new List<Room>();
            if (rooms.Count == 0) return "no room " + (a.Length > 1 ? a[1] : "") + "; rooms: " + string.Join(" ", Rooms.Keys);
            string text = a.Length > 2 ? a[2] : "";
            foreach (Room r in rooms)
            {
                Seat seat = r.Seats.FirstOrDefault(x => x.Name == text.Split(' ')[0]);
                switch (a[0])
                {
                    case "info": PushRoom(r.Name, "INFO_MSG", Tagged(r, "RESULT_MESSAGE", text)); break;
                    case "message": PushRoom(r.Name, "GAME_MESSAGE_EVENT", Tagged(r, "RESULT_MESSAGE", text)); break;
                    case "table": PushRoom(r.Name, "TABLE_MESSAGE", Tagged(r, "USER_NAME", "", "USER_FULL_NAME", "Table", "MESSAGE", text)); break;
                    case "shuffle":
                        Play p = r.Play;
                        if (p == null || p.Open.Count == 0) return "nothing to shuffle at " + r.Name;
                        lock (shuffler) p.Deck.InsertRange(0, p.Open.OrderBy(x => shuffler.Next()).ToList());
                        p.Open.Clear();
                        PushRoom(r.Name, "DECK_SHUFFLED", Tagged(r, "RESULT_MESSAGE", "The open deck is shuffled into the closed deck.", "CLOSE_DECK_CARD_SIZE", p.Deck.Count.ToString()));
                        break;
                    case "split": return OfferSplit(r);
                    case "chips": if (seat == null || !ChipsNeeded(r, seat)) return "no chips needed"; break;
                    case "quit":
                        if (seat == null || seat.S == null) return "no user " + text;
                        seat.S.Send("QUIT_FROM_GAME", Tagged(r, "RESULT_MESSAGE", text.Length > seat.Name.Length ? text.Substring(seat.Name.Length + 1) : "You are out of this table."));
                        LeaveSeat(seat.S, r);
                        break;
                    default: return "unknown command " + a[0];
                }
            }
            return a[0] + " sent to " + string.Join(" ", rooms.Select(r => r.Name));
        }
    }
}
