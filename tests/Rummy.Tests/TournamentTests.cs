// Tournament jobs: lobby lists by tab and status, register / unregister, the detail window and its tabs, joining the tournament's table.
using System;
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Rummy.Tests.Game;

namespace Rummy.Tests
{
    /// <summary>
    /// Checks the tournament lobby against the game server: the tab filters and row states,
    /// registering and unregistering from a list row or from the detail window, the balance and
    /// seat checks the client makes before sending anything, and joining a started tournament's
    /// table. Boot signs a user in, lets an optional prepare callback adjust the server, waits for
    /// the lobby and opens the tournament menu. Tests then act through Do, which pauses 0.2 seconds
    /// after each command, and read the list through Items and Rows. Confirm clicks Yes on the join
    /// dialog and returns the server's answer once the message dialog's close button shows.
    /// </summary>
    public class TournamentTests
    {
        /// <summary>
        /// Scene paths of the lobby, its tournament list and the dashboard dialogs.
        /// </summary>
        const string Lobby = "Dashboard/LobbyView", List = Lobby + "/TournamentGameSelectView/List", Dlg = "Dashboard/Dialogs";
        /// <summary>
        /// Paths of the tournament detail window and the table window.
        /// </summary>
        const string Detail = "Dashboard/GameWindows/TournaDetailWindow(Clone)", W = "Dashboard/GameWindows/GameWindow(Clone)";

        static Game Boot(string user = "alice", Action<Server> prepare = null)
        {
            var g = new Game(intentData: SignIn(user), prepare: prepare);
            // Waits for a tournament row, a stored LATITUDE and a signed-in dashboard user before
            // the menu is opened.
            g.Until(() => Engine.Find(Lobby + "/tournaList/TournaRow(Clone)") != null && PlayerPrefs.GetString("LATITUDE", "") != "" && DashboardController.getUserStatic() != null, "tournament list");
            Game.Wait(0.3f);
            g.Do("call " + Lobby + " LobbyView.openTournamentManu");
            Game.Wait(0.2f);
            return g;
        }

        /// <summary>
        /// The direct children of the object at path, in order.
        /// </summary>
        static Transform[] Kids(string path) { var t = Engine.Find(path).transform; return Enumerable.Range(0, t.childCount).Select(t.GetChild).ToArray(); }
        static TournaItemView[] Items() => Kids(List).Select(r => r.GetComponent<TournaItemView>()).ToArray();
        /// <summary>
        /// Joins each row's chosen column texts with spaces; for example, the columns Level, Bet
        /// and Time give "Level 1 5 20 Min".
        /// </summary>
        static string[] Rows(string path, params string[] cols) => Kids(path).Select(r => string.Join(" ", cols.Select(c => r.Find(c).GetComponent<Text>().text))).ToArray();

        static void Do(Game g, string cmd) { g.Do(cmd); Game.Wait(0.2f); }

        // Confirms the open dialog and waits for the server's answer in the message dialog.
        static string Confirm(Game g)
        {
            Do(g, "click " + Dlg + "/DialogJoinConfirm/Buttons/Yes");
            // The close button shows only once the server's answer is in the message dialog.
            g.Until(() => Shown(Dlg + "/DialogSimpleMessageView/Close"), "server answer");
            return Text(Dlg + "/DialogSimpleMessageView/Message");
        }

        [Fact]
        public void Tabs_ListTournamentsWithRowStates()
        {
            using var g = Boot();
            // Each opening slides the list in from the left.
            Transform view = Engine.Find(Lobby + "/TournamentGameSelectView").transform;
            g.Do("call " + Lobby + " LobbyView.openTournamentManu");
            // Right after opening, the list is still to the left of its place; 0.6 seconds later
            // it rests at x 0.
            Assert.True(view.localPosition.x < 0, "the list slides in");
            Game.Wait(0.6f);
            Assert.Equal(0f, view.localPosition.x);
            // Calls a tab method, then sums up each row as subheader and status, adding "(off)"
            // when its join button is disabled.
            string Tab(string m) { Do(g, "call " + Lobby + " LobbyView." + m); return string.Join("; ", Items().Select(i => i.subHeaderText.text + " " + i.status.text + (i.joinButton.interactable ? "" : " (off)"))); }
            // The all tab lists every tournament; the announced one cannot be joined yet.
            Assert.Equal("Sunday Cash Cup Registration; Evening Sprint Registered; Monthly Mega Announced (off)", Tab("allTournaOpen"));
            Assert.Equal("All Tournaments", Text(Lobby + "/TournamentGameSelectView/headerText"));
            // The join-now tab leaves out the announced tournament.
            Assert.Equal("Sunday Cash Cup Registration; Evening Sprint Registered", Tab("joinNowTournaOpen"));
            Assert.Equal("Monthly Mega Announced (off)", Tab("upcomingTournaOpen"));
            Assert.Equal("Evening Sprint Registered", Tab("myJoinedTournaOpen"));
            Assert.Equal("My Joined Tournaments", Text(Lobby + "/TournamentGameSelectView/headerText"));
            Assert.Equal("Free Roll Registration", Tab("freeTournaOpen"));
            Assert.Equal("Dhamaka Rummy Registration", Tab("dhamakaTournaOpen"));
            Do(g, "call " + Lobby + " LobbyView.upcomingTournaOpen");
            // An upcoming row shows when registration opens, with none of its 6 seats taken.
            Assert.StartsWith("Reg open at ", Items()[0].regStatus.text);
            Assert.Equal("0/6", Items()[0].seat.text);
        }

        [Fact]
        public void RegisterThenUnregister_FromTheListRow()
        {
            using var g = Boot();
            var alice = g.Server.State.FindUser("alice");
            Do(g, "click " + List + "/TournaItem(Clone)/Join");
            // The first row's join asks to register, describing the table in the message.
            Assert.Equal("Do you want to Register Real Cash | cash | 6 Player | 50 Entry Table?", Text(Dlg + "/DialogJoinConfirm/Message"));
            Assert.Equal("You are registered in Sunday Cash Cup.", Confirm(g));
            g.Until(() => Items()[0].status.text == "Registered", "row registered");
            // Registering takes the 50 entry from 2500, leaving 2450, and fills a second seat.
            Assert.Equal(("2/6", 2450m), (Items()[0].seat.text, alice.realChips));
            Do(g, "click " + List + "/TournaItem(Clone)/Join");
            // On a registered row the same button offers to unregister.
            Assert.StartsWith("Do you want to UnRegister", Text(Dlg + "/DialogJoinConfirm/Message"));
            Assert.Equal("You are unregistered from Sunday Cash Cup.", Confirm(g));
            g.Until(() => Items()[0].status.text == "Registration", "row registration");
            // Unregistering gives back the entry and frees the seat.
            Assert.Equal(("1/6", 2500m), (Items()[0].seat.text, alice.realChips));
        }

        // The lobby redraws the open tab from its own records after the server's update: those of the free list must follow too.
        [Fact]
        public void Register_FromTheFreeTab_RowFollows()
        {
            using var g = Boot();
            Do(g, "call " + Lobby + " LobbyView.freeTournaOpen");
            Do(g, "click " + List + "/TournaItem(Clone)/Join");
            Assert.Equal("You are registered in Free Roll.", Confirm(g));
            // Waits for the lobby to redraw the free tab after the update.
            Game.Wait(0.5f);
            Assert.Equal(("Registered", "1/2"), (Items()[0].status.text, Items()[0].seat.text));
        }

        // The client checks the entry fee against the real balance, from the list row and from the detail window, and sends nothing.
        [Fact]
        public void Register_RefusedOnShortBalanceOrWhenFull()
        {
            // carol signs in, and tournament 102 gets two registered players before the test
            // starts.
            using var g = Boot("carol", s => s.State.Tournaments.First(t => t["TOURNAMENT_ID"] == "102").Json["registered"] = new Newtonsoft.Json.Linq.JArray("bobby", "david"));
            // carol's balance is 0, below the 50 entry.
            const string Short = "Oop's Your cash balances of INR 0 is not sufficient to join a game of the selected point value (INR 50)";
            Do(g, "click " + List + "/TournaItem(Clone)/Join");
            // The refusal shows without a confirm dialog, so nothing reaches the server.
            Assert.Equal((Short, false), (Text(Dlg + "/DialogSimpleMessageView/Message"), Engine.Find(Dlg + "/DialogJoinConfirm").activeSelf));
            Do(g, "click " + List + "/TournaItem(Clone)");
            g.Until(() => Shown(Detail) && Text(Detail + "/headerText") != "", "detail window");
            Game.Wait(0.3f);
            Do(g, "call " + Detail + " TournaTableDetailView.registerTournament");
            Assert.Equal((Short, false), (Text(Dlg + "/DialogSimpleMessageView/Message"), Engine.Find(Dlg + "/DialogJoinConfirm").activeSelf));
            // The server has no registration for her.
            Assert.DoesNotContain("carol", g.Server.State.Tournaments[0].Registered);
            Assert.Equal("Registration", Items()[0].status.text);
            Do(g, "call " + Lobby + " LobbyView.freeTournaOpen");
            // With two of two seats taken, the free row shows Full and its join button is
            // disabled.
            Assert.Equal(("Full", false, "2/2"), (Items()[0].status.text, Items()[0].joinButton.interactable, Items()[0].seat.text));
        }

        [Fact]
        public void DetailWindow_ShowsTabsAndRegisters()
        {
            using var g = Boot();
            Do(g, "click " + List + "/TournaItem(Clone)");
            g.Until(() => Shown(Detail) && Text(Detail + "/headerText") != "", "detail window");
            // The header, seats, status, stack and level as shown before she registers.
            Assert.Equal(("CASH 50 Tourney", "1/6", "Unregistered", "1000 Stack", "Level 1(Bet 5)"),
                (Text(Detail + "/headerText"), Text(Detail + "/regPlayersText"), Text(Detail + "/statusText"), Text(Detail + "/startingStackText"), Text(Detail + "/levelText")));
            Assert.Equal(new[] { "Level 1 5 20 Min", "Level 2 10 20 Min" }, Rows(Detail + "/schedulePanel/List", "Level", "Bet", "Time"));
            Assert.Equal(new[] { "1 130", "2-3 60" }, Rows(Detail + "/prizePanel/List", "Position", "PrizeRealChips"));
            Assert.Equal(new[] { "1 David Roy 1000.00" }, Rows(Detail + "/leaderboardPanel/List", "Rank", "Player", "Chips"));
            // The countdown to the start shows 0 days and 1 hour.
            Assert.Equal(("0", "1"), (Text(Detail + "/days"), Text(Detail + "/hours")));
            Do(g, "call " + Detail + " TournaTabView.prizeClick");
            // The prize tab leaves the prize panel as the only active panel.
            Assert.Equal(new[] { "prizePanel" }, Kids(Detail).Where(k => k.name.EndsWith("Panel") && k.gameObject.activeSelf).Select(k => k.name));
            Do(g, "call " + Detail + " TournaTableDetailView.registerTournament");
            Do(g, "click " + Dlg + "/DialogJoinConfirm/Buttons/Yes");
            g.Until(() => Text(Detail + "/statusText") == "Registered", "registered in the detail window");
            // Lets the engine run for 0.4 seconds, with no condition to stop sooner, so later
            // replies can arrive.
            Engine.RunUntil(() => false, 0.4f);
            // Once registered, the action button reads Unregister and the seat count rises to 2.
            Assert.Equal(("Unregister", "2/6"), (Text(Detail + "/Action/Text"), Text(Detail + "/regPlayersText")));
            // The server's answer stays up after the detail window's reply has been drawn.
            Assert.True(Shown(Dlg + "/DialogSimpleMessageView/Close"), "the result stays after the detail reply");
            Assert.Equal("You are registered in Sunday Cash Cup.", Text(Dlg + "/DialogSimpleMessageView/Message"));
            Assert.Contains("alice", g.Server.State.Tournaments[0].Registered);
        }

        // Tournament 103 started 30 s ago: its registered players join from the detail window and play with the tournament's chips.
        [Fact]
        public void JoinTournamentTable_OpensItAndPlaysWithTournamentChips()
        {
            // Shortens the server's waits, so the started tournament's table deals quickly.
            using var g = Boot(prepare: s => { s.StartSeconds = 2; s.SeatWait = 0.3; s.CutWait = 1; s.DealWait = 0.3; s.BotWait = 0.3; });
            Do(g, "call " + Lobby + " LobbyView.myJoinedTournaOpen");
            Do(g, "click " + List + "/TournaItem(Clone)");
            // Her registration in this tournament shows as an Unregister action.
            g.Until(() => Shown(Detail) && Text(Detail + "/Action/Text") == "Unregister", "detail of the started tournament");
            // On a started tournament, the same action opens its table instead of unregistering.
            Do(g, "call " + Detail + " TournaTableDetailView.registerTournament");
            g.Until(() => Shown(W), "tournament table window");
            // The table's tab is named after the tournament id.
            Assert.Equal(("103", "Points 10"), (Text("Dashboard/TableTabs/103/Text"), Text("Dashboard/TableTabs/103/PointValue")));
            g.Until(() => Text(W + "/GameInfoView/currentLevel") == "Level 1", "level data");
            Assert.Equal(("103", "5"), (Text(W + "/GameInfoView/tournaId"), Text(W + "/GameInfoView/bet")));
            // The tournament panel of the table shows the level in play.
            Do(g, "call " + W + " DialogBottomChats.openTournaDetailDialog");
            string T = W + "/TournaDetailDialog";
            // The panel shows the current level, its bet, the entry and the chips needed for the
            // next game and level.
            Assert.Equal((true, "Level 1", "5", "10", "Min Cash for next Game/Level  400.00/800.00"),
                (Shown(T), Text(T + "/levelText"), Text(T + "/betText"), Text(T + "/entryText"), Text(T + "/nextGameLevelChips")));
            var gbc = Engine.Find(W).GetComponent<GameBoardController>();
            g.Until(() => gbc.getDeckCardForPick()?.GetUtfString("USER_NAME") == "alice", "alice's turn", 30);
            Game.Wait(0.2f);
            Do(g, "call " + W + " GameBoardView.pickDeckCard");
            // Her pick reaches the server's room 103, where her hand is 14 cards.
            g.Until(() => { lock (g.Server.Sync) return g.Server.Rooms["103"].Play?.Hands["alice"].Count == 14; }, "the pick reaches the tournament table");
            // Playing leaves her real balance untouched; her seat holds 800 tournament chips.
            Assert.Equal(2500m, g.Server.State.FindUser("alice").realChips);
            lock (g.Server.Sync) Assert.Equal(800m, g.Server.Rooms["103"].Seats.First(x => x.Name == "alice").Chips);
        }

        // After the back key the lobby no longer redraws the list: the row rebuilt from the server's update keeps its level count.
        [Fact]
        public void Register_AfterBackKey_RowKeepsItsLevels()
        {
            using var g = Boot();
            Assert.Equal("2 Levels", Items()[0].levels.text);
            // The back key brings up the join-confirm dialog, which is answered No.
            Do(g, "key Escape");
            Do(g, "click " + Dlg + "/DialogJoinConfirm/Buttons/No");
            Do(g, "click " + List + "/TournaItem(Clone)/Join");
            Assert.Equal("You are registered in Sunday Cash Cup.", Confirm(g));
            g.Until(() => Items()[0].status.text == "Registered", "row registered");
            // The row rebuilt from the server's update keeps "2 Levels".
            Assert.Equal("2 Levels", Items()[0].levels.text);
        }
    }
}
