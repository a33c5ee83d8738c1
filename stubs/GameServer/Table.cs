// Stand-in for the game's servers: the table play — two-deck shuffle, cut for seat, deal, turns with timers, the server's own seat, show and result.
using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;

namespace GameServer
{
    /// <summary>One deal at a room: the deck, the open pile, each seat's hand and the turn.</summary>
    public class Play
    {
        public string Id;
        public int State, Serial, Turn;
        public List<Seat> Order = new List<Seat>();
        public List<ISFSObject> Deck = new List<ISFSObject>(), Open = new List<ISFSObject>();
        public Dictionary<string, List<ISFSObject>> Hands = new Dictionary<string, List<ISFSObject>>();
        public Dictionary<string, ISFSObject> Groups = new Dictionary<string, ISFSObject>();
        public Dictionary<string, List<ISFSObject>> Discards = new Dictionary<string, List<ISFSObject>>();
        public Dictionary<string, int> Lives = new Dictionary<string, int>();
        public ISFSObject Joker, Picked;
        public string PickedFrom, Shower;
        public Seat Owner { get { return Order[Turn]; } }
    }

    public partial class Room
    {
        public Play Play;
        public int Deals;
    }

    public partial class Server
    {
        /// <summary>Seconds of the table's steps (turn, extra time, meld, start and next-game countdowns, the server's seat).</summary>
        public int TurnSeconds = 30, BankSeconds = 15, MeldSeconds = 30, StartSeconds = 5, NextSeconds = 10;
        public double SeatWait = 2, CutWait = 4, DealWait = 2, BotWait = 1.5;
        /// <summary>Card codes put on top of the next shuffled deck: cut joker, open card, the hands in join order, then the deck.</summary>
        public List<string> Stack = new List<string>();
        public const string Deck = "DECK_LOCALION", Pile = "DISCARD_LOCALION";
        private readonly Random shuffler = new Random();
        private bool leftHooked;

        // ---- joining: wait for a second player (the server's own seat fills it), then start ----

        partial void OnSeated(Session s, Room r)
        {
            if (!leftHooked) { leftHooked = true; Left += LeftTable; }
            if (r.Play != null && r.Play.State > 1) { s.Send("WAITING_FOR_PLAYER", Players(r, "WAITING_FOR_PLAYER", "Please wait for the next game.")); return; }
            PushRoom(r.Name, "WAITING_FOR_PLAYER", Players(r, "WAITING_FOR_PLAYER", ""));
            if (r.Seats.Count >= 2) { Countdown(r); return; }
            Later(SeatWait, () =>
            {
                if (!Rooms.ContainsKey(r.Name) || r.Seats.Count >= 2) return;
                Sit(r, new Seat { Name = "rummybot", FullName = "Rummy Bot", UserId = "0", Chips = r.Seats[0].Chips });
                foreach (Session x in Sessions) if (x.Name != null) x.Send("USER_JOIN_ROOM", r.Tag());
                Countdown(r);
            });
        }

        partial void OnWatching(Session s, Room r, ISFSObject reply)
        {
            Play p = r.Play;
            reply.PutUtfString("CURRENT_GAME_STATE", (p == null ? 0 : p.State).ToString());
            reply.PutSFSArray("GAME_USER_LIST", Players(r, null, null).GetSFSArray("GAME_USER_LIST"));
            if (p != null && p.Joker != null) { reply.PutSFSObject("DUMMY_CARD", p.Joker); reply.PutSFSObject("DISCARDED_CARD", Top(p)); }
        }

        /// <summary>ROOM_NAME and GAME_USER_LIST (PLAYER rows), for the waiting and start events.</summary>
        private ISFSObject Players(Room r, string cmd, string message)
        {
            ISFSObject o = Obj("ROOM_NAME", r.Name, "RESULT_MESSAGE", message ?? "", "GAME_CATEGORY_TYPE", r.Tag().GetUtfString("GAME_CATEGORY_TYPE"),
                "TOURNAMENT_ID", r.Tag().GetUtfString("TOURNAMENT_ID"));
            ISFSArray a = new SFSArray();
            Seat dealer = r.Play != null && r.Play.Order.Count > 0 ? r.Play.Order[r.Play.Order.Count - 1] : null;
            foreach (Seat q in r.Seats)
                a.AddSFSObject(Obj("USER_NAME", q.Name, "USER_FULL_NAME", q.FullName ?? "", "USER_PROFILE_PIC_URL", q.Pic ?? "", "TABLE_CHIPS", State.Money(q.Chips),
                    "IS_DEALER", q == dealer ? "TRUE" : "FALSE", "USER_STATUS", "ACTIVE", "USER_ID", q.UserId ?? ""));
            o.PutSFSArray("GAME_USER_LIST", a);
            return o;
        }

        /// <summary>WAITING_FOR_GAME_TO_START, then the cut for seat when the countdown ends.</summary>
        private void Countdown(Room r)
        {
            Play p = r.Play = new Play { State = 1 };
            ISFSObject o = Players(r, null, "");
            o.PutUtfString("STATE_TIMER", "0");
            o.PutUtfString("STATE_MODE_MAX_TIME", StartSeconds.ToString());
            PushRoom(r.Name, "WAITING_FOR_GAME_TO_START", o);
            After(r, p, StartSeconds, () => Cut(r, p));
        }

        /// <summary>Runs the step later only if the room still plays this deal and nothing moved on since.</summary>
        private void After(Room r, Play p, double seconds, Action step)
        {
            int serial = p.Serial;
            Later(seconds, () => { if (r.Play == p && p.Serial == serial && Rooms.ContainsKey(r.Name)) step(); });
        }

        // ---- cut for seat and deal ----

        private void Cut(Room r, Play p)
        {
            if (r.Seats.Count < 2) { r.Play = null; PushRoom(r.Name, "WAITING_FOR_PLAYER", Players(r, null, "")); return; }
            p.State = 2;
            List<ISFSObject> cards = Shuffled();
            ISFSArray list = new SFSArray();
            Seat winner = null;
            ISFSObject best = null;
            foreach (Seat q in r.Seats)
            {
                ISFSObject c = cards.First(x => !Wild(x, null) && (best == null || Rank(x) != Rank(best)));
                cards.Remove(c);
                list.AddSFSObject(Obj("USER_NAME", q.Name, "CARD_RESOURCE_VALUE", Code(c)));
                if (best == null || Rank(c) > Rank(best)) { best = c; winner = q; }
            }
            int w = r.Seats.IndexOf(winner);
            p.Order = r.Seats.Skip(w).Concat(r.Seats.Take(w)).ToList();
            p.Id = (int.Parse(r.UniqueId) * 100 + ++r.Deals).ToString();
            ISFSObject o = Obj("ROOM_NAME", r.Name, "USER_NAME", winner.Name, "USER_FULL_NAME", winner.FullName ?? "", "GAME_UNIQUE_ID", p.Id);
            o.PutSFSArray("CARD_LIST_CUT_FOR_SEAT", list);
            o.PutSFSObject("SELECTED_CARD_CUT_FOR_SEAT", Obj("CARD_RESOURCE_VALUE", Code(best)));
            PushRoom(r.Name, "CUT_FOR_SEAT", o);
            After(r, p, CutWait, () => Deal(r, p));
        }

        private void Deal(Room r, Play p)
        {
            p.State = 3;
            p.Deck = Shuffled();
            for (int i = Stack.Count - 1; i >= 0; i--)
            {
                ISFSObject c = p.Deck.First(x => Code(x) == Stack[i]);
                p.Deck.Remove(c);
                p.Deck.Add(c);
            }
            p.Joker = Take(p.Deck, "", "");
            p.Open.Add(Take(p.Deck, "NONE_USER", ""));
            foreach (Seat q in r.Seats.Where(p.Order.Contains))
            {
                p.Hands[q.Name] = Enumerable.Range(0, 13).Select(i => Take(p.Deck, q.Name, "")).ToList();
                p.Lives[q.Name] = 3;
                p.Discards[q.Name] = new List<ISFSObject>();
            }
            PushRoom(r.Name, "GAME_VALUES", Obj("ROOM_NAME", r.Name, "WIN_PRIZE", r.T["WIN_PRIZE"], "USER_CURRENT_GAME_COUNTER", "1"));
            foreach (Seat q in p.Order.Where(x => x.S != null))
            {
                ISFSObject o = Obj("ROOM_NAME", r.Name, "GAME_UNIQUE_ID", p.Id);
                o.PutSFSArray("CARD_LIST_FOR_PLAY", Arr(p.Hands[q.Name]));
                o.PutSFSObject("DUMMY_CARD", p.Joker);
                o.PutSFSObject("DISCARDED_CARD", Top(p));
                q.S.Send("DISTRIBUTE_CARD", o);
            }
            p.Turn = -1;
            After(r, p, DealWait, () => NextTurn(r, p));
        }

        // ---- turns: PLAYER_TURN, the turn timer and extra time, the server's own moves ----

        private ISFSObject TurnKeys(Room r, Play p)
        {
            ISFSObject o = Obj("ROOM_NAME", r.Name, "GAME_UNIQUE_ID", p.Id, "USER_NAME", p.Owner.Name, "IS_CARD_PICKED", p.Picked != null ? "TRUE" : "FALSE",
                "PLAYER_REMAINING_LIFE_COUNT", p.Lives[p.Owner.Name].ToString(), "CURRENT_STATE_MODE_TIME", "0");
            o.PutSFSObject("PICKED_CARD", Copy(p.Deck[p.Deck.Count - 1], p.Owner.Name, ""));
            o.PutSFSObject("DISCARDED_CARD", Top(p));
            if (p.Picked != null) o.PutSFSObject("CARD_PICKED_EVENT_DATA", Obj("CARD_LOCATION", p.PickedFrom));
            return o;
        }

        private void NextTurn(Room r, Play p)
        {
            p.State = 5;
            p.Serial++;
            p.Turn = (p.Turn + 1) % p.Order.Count;
            p.Picked = null;
            ISFSObject o = TurnKeys(r, p);
            o.PutUtfString("STATE_MODE", "DEFAULT_USER_TURN_TIMER");
            o.PutUtfString("PLAYER_TURN_TIME_OUT", TurnSeconds.ToString());
            o.PutUtfString("IS_SHOW", "FALSE");
            PushRoom(r.Name, "PLAYER_TURN", o);
            Seat q = p.Owner;
            if (q.S == null)
            {
                After(r, p, BotWait, () =>
                {
                    PickCard(r, p, Deck);
                    After(r, p, BotWait, () => Discard(r, p, p.Picked));
                });
                return;
            }
            After(r, p, TurnSeconds, () => TimeUp(r, p));
        }

        /// <summary>Turn time is over: a life left gives one BANK_TIMER extra time, then (or else) the server plays the turn: deck card taken and thrown.</summary>
        private void TimeUp(Room r, Play p)
        {
            string n = p.Owner.Name;
            if (p.Lives[n] > 0)
            {
                p.Lives[n]--;
                p.Serial++;
                ISFSObject o = TurnKeys(r, p);
                o.PutUtfString("PLAYER_TURN_TIME_OUT", BankSeconds.ToString());
                PushRoom(r.Name, "BANK_TIMER", o);
                After(r, p, BankSeconds, () => AutoPlay(r, p));
                return;
            }
            AutoPlay(r, p);
        }

        private void AutoPlay(Room r, Play p)
        {
            if (p.Picked == null) PickCard(r, p, Deck);
            Discard(r, p, p.Picked);
        }

        /// <summary>Moves the deck's top card (or the open card) into the turn owner's hand and tells the room.</summary>
        private void PickCard(Room r, Play p, string location)
        {
            List<ISFSObject> from = location == Pile ? p.Open : p.Deck;
            ISFSObject c = Take(from, p.Owner.Name, "");
            p.Hands[p.Owner.Name].Add(c);
            p.Picked = c;
            p.PickedFrom = location;
            if (p.Deck.Count == 0)
            {
                ISFSObject top = p.Open[p.Open.Count - 1];
                p.Deck = p.Open.Take(p.Open.Count - 1).OrderBy(x => shuffler.Next()).ToList();
                p.Open = new List<ISFSObject> { top };
            }
            PushRoom(r.Name, "CARD_PICKED_BY_USER", Obj("ROOM_NAME", r.Name, "USER_NAME", p.Owner.Name, "CARD_LOCATION", location,
                "CLOSE_DECK_CARD_SIZE", p.Deck.Count.ToString()));
        }

        /// <summary>The card leaves the owner's hand for the open pile, and the next seat plays.</summary>
        private void Discard(Room r, Play p, ISFSObject card)
        {
            List<ISFSObject> hand = p.Hands[p.Owner.Name];
            hand.Remove(card);
            ISFSObject d = Copy(card, p.Owner.Name, "DISCARDED");
            p.Open.Add(d);
            p.Discards[p.Owner.Name].Add(d);
            NextTurn(r, p);
        }

        [Cmd("CARD_PICKED_BY_USER")]
        void CardPicked(Session s, ISFSObject q)
        {
            Play p = MyTurn(s, q);
            if (p == null || p.Picked != null) return;
            string loc = Str(q, "CARD_LOCATION");
            if (loc != Pile || p.Open.Count > 0) PickCard(Rooms[Str(q, "ROOM_NAME")], p, loc == Pile ? Pile : Deck);
        }

        [Cmd("FINISH_PLAYER_TURN")]
        void FinishTurn(Session s, ISFSObject q)
        {
            Play p = MyTurn(s, q);
            ISFSObject sent = q.GetSFSObject("DISCARDED_CARD");
            if (p == null || p.Picked == null || sent == null) return;
            ISFSObject card = p.Hands[p.Owner.Name].FirstOrDefault(c => Str(c, "CARD_INDEX") == Str(sent, "CARD_INDEX"));
            if (card == null) { Log("FINISH_PLAYER_TURN: " + s.UserName + " has no card " + Str(sent, "CARD_INDEX")); return; }
            Room r = Rooms[Str(q, "ROOM_NAME")];
            if (Str(q, "IS_SHOW") != "TRUE") { Discard(r, p, card); return; }
            // A show: the card goes to the finish slot; the declarer melds (REQUSET_SHOW_CARD) and declares with RESULT_CARD.
            p.Hands[p.Owner.Name].Remove(card);
            p.State = 9;
            p.Serial++;
            p.Shower = p.Owner.Name;
            p.Groups[p.Shower] = q;
            PushRoom(r.Name, "VALIDATING_CARDS", Obj("ROOM_NAME", r.Name, "USER_NAME", p.Shower, "USER_FULL_NAME", p.Owner.FullName ?? ""));
            foreach (Seat x in p.Order.Where(x => x.S != null))
                x.S.Send("REQUSET_SHOW_CARD", Obj("ROOM_NAME", r.Name, "USER_NAME", p.Shower, "PLAYER_MELD_CARD_TIME_OUT", MeldSeconds.ToString()));
            After(r, p, MeldSeconds, () => Result(r, p));
        }

        /// <summary>The hand's groups: kept on every regroup; after a show the declarer's groups end the deal.</summary>
        [Cmd("RESULT_CARD")]
        void ResultCard(Session s, ISFSObject q)
        {
            Room r;
            if (!Rooms.TryGetValue(Str(q, "ROOM_NAME"), out r) || r.Play == null || !r.Play.Hands.ContainsKey(s.UserName)) return;
            r.Play.Groups[s.UserName] = q;
            if (r.Play.State == 9 && s.UserName == r.Play.Shower) Result(r, r.Play);
        }

        [Cmd("DISCARDED_CARDS")]
        void DiscardedCards(Session s, ISFSObject q)
        {
            Room r;
            List<ISFSObject> list = null;
            string n = Str(q, "DISCARDED_CARD_USER_NAME");
            if (Rooms.TryGetValue(Str(q, "ROOM_NAME"), out r) && r.Play != null) r.Play.Discards.TryGetValue(n, out list);
            ISFSObject o = Obj("ROOM_NAME", Str(q, "ROOM_NAME"), "GAME_CATEGORY_TYPE", Str(q, "GAME_CATEGORY_TYPE"), "TOURNAMENT_ID", Str(q, "TOURNAMENT_ID"),
                "DISCARDED_CARD_USER_NAME", n);
            o.PutSFSArray("DISCARDED_CARD_LIST", Arr(list ?? new List<ISFSObject>()));
            s.Send("DISCARDED_CARDS", o);
        }

        /// <summary>The room's deal when it is s's turn to play.</summary>
        private Play MyTurn(Session s, ISFSObject q)
        {
            Room r;
            if (!Rooms.TryGetValue(Str(q, "ROOM_NAME"), out r) || r.Play == null || r.Play.State != 5 || r.Play.Owner.S != s)
            {
                Log(s.UserName + ": not your turn in " + Str(q, "ROOM_NAME"));
                return null;
            }
            return r.Play;
        }

        // ---- result and next game ----

        /// <summary>GAME_RESULT: the declarer wins when every declared group is a run or a set and one run has no joker, else a wrong show.</summary>
        private void Result(Room r, Play p)
        {
            p.State = 13;
            p.Serial++;
            Seat shower = p.Order.First(x => x.Name == p.Shower);
            List<List<ISFSObject>> declared = GroupsOf(p, shower.Name);
            bool valid = Valid(p, declared, p.Hands[shower.Name]);
            Seat winner = valid ? shower : p.Order.First(x => x != shower);
            decimal bet = decimal.Parse(r.T["BET"], System.Globalization.CultureInfo.InvariantCulture);
            ISFSArray rows = new SFSArray();
            Dictionary<Seat, int> points = p.Order.ToDictionary(x => x, x => x == winner ? 0 : x == shower ? 80 : Points(p, GroupsOf(p, x.Name)));
            decimal won = 0;
            foreach (Seat x in p.Order.Where(x => x != winner && r.Limit == 0 && r.DealsPerMatch == 0)) { decimal c = Math.Min(x.Chips, points[x] * bet); x.Chips -= c; won += c; }
            winner.Chips += won;
            foreach (Seat x in p.Order)
            {
                string status = x == winner ? "WINNER" : x == shower ? "WRONG_SHOW" : "FINISH_RESULT";
                ISFSObject row = Obj("USER_FULL_NAME", x.FullName ?? "", "USER_NAME", x.Name, "GAME_COUNT", points[x].ToString(),
                    "GAME_TOTAL_CHIPS", State.Money(x.Chips), "RESULT_TEXT", x == winner ? "Winner" : x == shower ? "Wrong Show" : "Lost",
                    "GAME_WINNER", winner.Name, "IS_DEALER", x == p.Order[p.Order.Count - 1] ? "TRUE" : "FALSE", "USER_STATUS", status);
                ISFSObject g = new SFSObject();
                List<List<ISFSObject>> gs = GroupsOf(p, x.Name);
                for (int i = 0; i < 6; i++) g.PutSFSArray("GROUP_" + (i + 1), Arr(i < gs.Count ? gs[i] : new List<ISFSObject>()));
                row.PutSFSObject("CARDS_FOR_RESULT", g);
                rows.AddSFSObject(row);
            }
            ISFSObject o = Obj("ROOM_NAME", r.Name, "GAME_UNIQUE_ID", p.Id);
            o.PutSFSObject("DUMMY_CARD", p.Joker);
            o.PutSFSArray("GAME_RESULT_USER_LIST", rows);
            Log("result " + r.Name + " " + p.Id + ": " + (valid ? "valid show by " : "wrong show by ") + shower.Name + ", winner " + winner.Name);
            OnResult(r, p, o);
            PushRoom(r.Name, "GAME_RESULT", o);
        }

        /// <summary>With GAME_RESULT: scores, history, WAITING_NEXT_GAME and the next deal (TableMore).</summary>
        partial void OnResult(Room r, Play p, ISFSObject o);

        /// <summary>A seat's groups: the last GROUP_1..6 it sent, else (the server's seat) its hand by suit with jokers apart.</summary>
        private List<List<ISFSObject>> GroupsOf(Play p, string name)
        {
            List<ISFSObject> hand = p.Hands[name];
            ISFSObject q;
            if (p.Groups.TryGetValue(name, out q))
            {
                List<List<ISFSObject>> gs = new List<List<ISFSObject>>();
                for (int i = 1; i <= 6; i++)
                {
                    ISFSArray a = q.GetSFSArray("GROUP_" + i);
                    List<ISFSObject> g = new List<ISFSObject>();
                    for (int j = 0; a != null && j < a.Size(); j++)
                    {
                        ISFSObject c = hand.FirstOrDefault(x => Str(x, "CARD_INDEX") == Str(a.GetSFSObject(j), "CARD_INDEX"));
                        if (c != null && !gs.Any(y => y.Contains(c)) && !g.Contains(c)) g.Add(c);
                    }
                    if (g.Count > 0) gs.Add(g);
                }
                if (gs.Sum(g => g.Count) == hand.Count) return gs;
            }
            return hand.GroupBy(c => Wild(c, p.Joker) ? "J" : Code(c).Substring(0, 1)).Select(g => g.OrderBy(Rank).ToList()).ToList();
        }

        /// <summary>All 13 cards in groups, each a run or a set, at least one run without a joker.</summary>
        public static bool Valid(Play p, List<List<ISFSObject>> groups, List<ISFSObject> hand)
        {
            if (groups.Sum(g => g.Count) != hand.Count || hand.Count != 13) return false;
            return groups.All(g => Run(g, p.Joker, false) || Set(g, p.Joker)) && groups.Any(g => Run(g, p.Joker, true));
        }

        /// <summary>Same suit, consecutive ranks (ace low or high), at least 3 cards; jokers fill gaps unless pure.</summary>
        public static bool Run(List<ISFSObject> g, ISFSObject joker, bool pure)
        {
            if (g.Count < 3) return false;
            List<ISFSObject> natural = pure ? g : g.Where(c => !Wild(c, joker)).ToList();
            if (natural.Any(c => Code(c)[0] == 'J') || natural.Select(c => Code(c)[0]).Distinct().Count() > 1) return false;
            if (natural.Count == 0) return true;
            foreach (bool aceHigh in new[] { false, true })
            {
                List<int> ranks = natural.Select(c => aceHigh && Value(c) == 1 ? 14 : Value(c)).OrderBy(v => v).ToList();
                if (ranks.Distinct().Count() == ranks.Count && ranks[ranks.Count - 1] - ranks[0] + 1 <= g.Count
                    && (!pure || ranks[ranks.Count - 1] - ranks[0] + 1 == g.Count)) return true;
            }
            return false;
        }

        /// <summary>3 or 4 cards of one rank in different suits; jokers stand in.</summary>
        public static bool Set(List<ISFSObject> g, ISFSObject joker)
        {
            List<ISFSObject> natural = g.Where(c => !Wild(c, joker)).ToList();
            return g.Count >= 3 && g.Count <= 4 && natural.Select(Value).Distinct().Count() <= 1
                && natural.Select(c => Code(c)[0]).Distinct().Count() == natural.Count;
        }

        /// <summary>Points of the cards outside valid groups (faces and aces 10, jokers 0), at most 80; no pure run counts all cards.</summary>
        private static int Points(Play p, List<List<ISFSObject>> groups)
        {
            bool pure = groups.Any(g => Run(g, p.Joker, true));
            int sum = groups.Where(g => !pure || !(Run(g, p.Joker, false) || Set(g, p.Joker))).SelectMany(g => g)
                .Sum(c => Wild(c, p.Joker) ? 0 : Value(c) == 1 || Value(c) > 10 ? 10 : Value(c));
            return Math.Min(80, sum);
        }

        // ---- leaving (the seat goes, a deal with one seat left ends) ----

        [Cmd("LEAVE_ROOM")]
        void LeaveRoom(Session s, ISFSObject q)
        {
            string name = Str(q, "ROOM_NAME");
            Room r;
            if (Rooms.TryGetValue(name, out r)) LeaveSeat(s, r);
            s.Rooms.Remove(name);
            s.Send("LEAVE_ROOM", Obj("OPCODE", "200", "ROOM_NAME", name, "GAME_CATEGORY_TYPE", Str(q, "GAME_CATEGORY_TYPE"), "TOURNAMENT_ID", Str(q, "TOURNAMENT_ID")));
        }

        /// <summary>A dropped connection: a user's seat in a running deal stays (the server plays it) until the user logs in again, else it leaves.</summary>
        private void LeftTable(Session s)
        {
            foreach (Room r in Rooms.Values.ToList())
            {
                Seat seat = r.Seats.FirstOrDefault(x => x.S == s);
                if (seat == null || r.Play == null || r.Play.State < 2 || r.Play.State >= 13 || !r.Play.Order.Contains(seat)) { LeaveSeat(s, r); continue; }
                seat.S = null;
                s.Rooms.Remove(r.Name);
                PushRoom(r.Name, "PLAYER_DISCONNECTED", Obj("ROOM_NAME", r.Name, "USER_NAME", seat.Name, "GAME_CATEGORY_TYPE", "", "TOURNAMENT_ID", ""));
            }
        }

        private void LeaveSeat(Session s, Room r)
        {
            r.Watchers.Remove(s);
            Seat seat = r.Seats.FirstOrDefault(x => x.S == s);
            if (seat == null) return;
            Unseat(r, seat);
            if (!r.Seats.Any(x => x.S != null)) { foreach (Seat b in r.Seats.ToList()) Unseat(r, b); r.Play = null; return; }
            PushRoom(r.Name, "PLAYER_LEAVED", Obj("ROOM_NAME", r.Name, "USER_NAME", seat.Name));
            if (r.Play != null && r.Play.Order.Contains(seat) && r.Seats.Count < 2) { r.Play = null; PushRoom(r.Name, "WAITING_FOR_PLAYER", Players(r, null, "")); }
        }

        // ---- cards ----

        /// <summary>Two decks (suits H, D, S, C, ranks 01..13) and two printed jokers "J14", shuffled; CARD_INDEX 1..106.</summary>
        private List<ISFSObject> Shuffled()
        {
            List<ISFSObject> cards = new List<ISFSObject>();
            for (int d = 0; d < 2; d++)
            {
                for (int s = 0; s < 4; s++)
                    for (int v = 1; v <= 13; v++) cards.Add(Card("HDSC"[s] + v.ToString("00"), s + 1, v, cards.Count + 1));
                cards.Add(Card("J14", 0, 14, cards.Count + 1));
            }
            lock (shuffler)
                for (int i = cards.Count - 1; i > 0; i--) { int j = shuffler.Next(i + 1); ISFSObject t = cards[i]; cards[i] = cards[j]; cards[j] = t; }
            return cards;
        }

        public static ISFSObject Card(string code, int suit, int value, int index)
        {
            ISFSObject c = Obj("CARD_RESOURCE_VALUE", code, "CARD_INDEX", index.ToString(), "CARD_DRAW_TYPE", "", "USER_NAME", "");
            c.PutInt("CARD_SUIT", suit);
            c.PutInt("CARD_VALUE", value);
            return c;
        }

        private static ISFSObject Copy(ISFSObject c, string user, string drawType)
        {
            ISFSObject x = Card(Code(c), c.GetInt("CARD_SUIT"), c.GetInt("CARD_VALUE"), int.Parse(Str(c, "CARD_INDEX")));
            x.PutUtfString("USER_NAME", user);
            x.PutUtfString("CARD_DRAW_TYPE", drawType);
            return x;
        }

        private static ISFSObject Take(List<ISFSObject> from, string user, string drawType)
        {
            ISFSObject c = from[from.Count - 1];
            from.RemoveAt(from.Count - 1);
            return Copy(c, user, drawType);
        }

        private static ISFSObject Top(Play p) { return p.Open.Count > 0 ? p.Open[p.Open.Count - 1] : Obj("CARD_RESOURCE_VALUE", "", "USER_NAME", "NONE_USER"); }

        private static ISFSArray Arr(IEnumerable<ISFSObject> cards)
        {
            ISFSArray a = new SFSArray();
            foreach (ISFSObject c in cards) a.AddSFSObject(c);
            return a;
        }

        public static string Code(ISFSObject c) { return Str(c, "CARD_RESOURCE_VALUE"); }
        private static int Value(ISFSObject c) { return c.GetInt("CARD_VALUE"); }
        /// <summary>Cut-for-seat order: ace high, then suit.</summary>
        private static int Rank(ISFSObject c) { return (Value(c) == 1 ? 14 : Value(c)) * 10 + c.GetInt("CARD_SUIT"); }

        /// <summary>A printed joker, or a card of the cut joker's rank (aces when the cut joker is printed).</summary>
        public static bool Wild(ISFSObject c, ISFSObject joker)
        {
            if (Code(c).StartsWith("J")) return true;
            if (joker == null) return false;
            return Value(c) == (Code(joker).StartsWith("J") ? 1 : Value(joker));
        }
    }
}
