// Lobby jobs: lists on connect, variants and filters, counters, join (balance, buy-in, three windows), watch, daily badge, welcome banner.
using System.Globalization;
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Rummy.Tests.Game;

namespace Rummy.Tests
{
    /// <summary>
    /// End-to-end lobby checks: each test boots a signed-in client against the in-process server,
    /// drives the UI by path, and asserts on both the shown texts and the server's state.
    /// </summary>
    public class LobbyTests
    {
        /// <summary>
        /// Scene paths reused by every test; Sel and Dlg are built from Lobby and Dashboard so a
        /// moved view needs changing in one place only.
        /// </summary>
        const string Lobby = "Dashboard/LobbyView", Sel = Lobby + "/GameSelectionView", Dlg = "Dashboard/Dialogs";

        /// <summary>
        /// Signs alice in, then waits until both the selection list and the tournament list have a
        /// row and the LATITUDE preference is set, so every test starts with the lobby filled;
        /// prepare lets a test change the server's tables before the client connects.
        /// </summary>
        static Game Boot(System.Action<Server> prepare = null)
        {
            var g = new Game(intentData: SignIn("alice"), prepare: prepare);
            g.Until(() => Engine.Find(Sel + "/List/GameRow(Clone)") != null && Engine.Find(Lobby + "/tournaList/TournaRow(Clone)") != null
                && PlayerPrefs.GetString("LATITUDE", "") != "", "lobby lists and location");
            // A short settle after the lists appear, so the counters and entry-fee text have been
            // written before the first assert.
            Game.Wait(0.3f);
            return g;
        }

        /// <summary>
        /// Number of row children under a list; the filter tests use it to see a list empty out or
        /// shrink to one row.
        /// </summary>
        static int Rows(string path) => Engine.Find(path).transform.childCount;
        /// <summary>
        /// The server-side user record, read to check balances and profile fields the client does
        /// not show.
        /// </summary>
        static GameServer.User U(Game g, string name) => g.Server.State.FindUser(name);

        // A tap, then a frame (a dialog it opens gets its Start before the next tap).
        static void Click(Game g, string path)
        {
            g.Do("click " + path);
            Game.Wait(0.1f);
        }

        // Confirms the pending join dialog and waits for the table window (tab) named room.
        static void Confirm(Game g, string room)
        {
            Click(g, Dlg + "/DialogJoinConfirm/Buttons/Yes");
            g.Until(() => Engine.Find("Dashboard/TableTabs/" + room) != null, "table tab " + room);
        }

        [Fact]
        public void ListsOnConnect_FillSelectionRowsTableListsAndCounters()
        {
            using var g = Boot();
            // The first selection row is the point-value table with bet 1; its entry fee reads 80,
            // that is 80 × the bet, which the comma-locale test relies on too.
            Assert.Equal("Point Value", Text(Sel + "/List/GameRow(Clone)/EntryFeesText"));
            Assert.Equal("₹1", Text(Sel + "/List/GameRow(Clone)/EntryFees"));
            Assert.Equal("Entry Fee ₹ 80", Text(Sel + "/entryFees"));
            // Cash and fun bets are asserted in list order, so any change in row order fails these
            // lines.
            Assert.Equal(new[] { "1", "5" }, Bets(Lobby + "/cashList"));
            Assert.Equal(new[] { "10", "50" }, Bets(Lobby + "/funList"));
            Assert.Equal("cash101", Text(Lobby + "/tournaList/TournaRow(Clone)/TrnyId"));
            Assert.Equal("0 Players", Text(Lobby + "/cashTotalPlayer"));
            // Once the lists arrive, the waiting message must be closed; the assert's text names
            // the failure case.
            Assert.False(Engine.Find(Dlg + "/DialogSimpleMessageView").activeSelf, "Please wait… stays open");
        }

        [Fact]
        public void VariantsAndFilters_PickRowsByPlayersAndGameType()
        {
            using var g = Boot();
            // Switching to pool leaves a single 2-player row, with entry shown as ₹10.
            g.Do("call " + Lobby + " LobbyView.cashPoolOpen");
            g.Until(() => Rows(Sel + "/List") == 1, "101 2-player row");
            Assert.Equal("₹10", Text(Sel + "/List/GameRow(Clone)/EntryFees"));
            // Game2 has no matching table, so the list must empty out rather than keep the old
            // row.
            g.Do("set " + Sel + "/GameTypeGroup/Game2 true");
            Game.Wait(0.2f);
            Assert.Equal(0, Rows(Sel + "/List"));
            // The 6-player filter brings a row back, with a ₹25 entry.
            g.Do("set " + Sel + "/PlayerGroup/6Players true");
            Game.Wait(0.2f);
            Assert.Equal("₹25", Text(Sel + "/List/GameRow(Clone)/EntryFees"));
            g.Do("call Dashboard DashboardView.dealGameOpen");
            Game.Wait(0.2f);
            // Deal bets are expected as 50 then 20, so the list keeps the order the rows arrive in
            // rather than sorting them.
            Assert.Equal(new[] { "50", "20" }, Bets(Lobby + "/cashList"));
            g.Do("call Dashboard DashboardView.scoreGameOpen");
            // Score game with the 6-player cash filter narrows the cash list to the single bet 5.
            g.Do("set Dashboard/Filters/cashPlayer6Changed true");
            Game.Wait(0.2f);
            Assert.Equal(new[] { "5" }, Bets(Lobby + "/cashList"));
        }

        // The "Bet" texts of the list's rows, in order.
        static string[] Bets(string path)
        {
            Transform t = Engine.Find(path).transform;
            return Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).Find("Bet").GetComponent<Text>().text).ToArray();
        }

        [Fact]
        public void JoinFixedBetTable_OpensWindowAndCountersFollowJoinAndLeave()
        {
            using var g = Boot();
            Click(g, Sel + "/List/GameRow(Clone)/Join");
            // The confirm text is built from mode, game type, player count and bet; StartsWith
            // leaves room for whatever follows the question.
            Assert.StartsWith("Do you want to join Real Cash | PRJ | 2 Player | 1 Bet Table?", Text(Dlg + "/DialogJoinConfirm/Message"));
            Confirm(g, "R1");
            Assert.Equal("Points 1", Text("Dashboard/TableTabs/R1/PointValue"));
            // alice starts with 2500 (see the login tests' dashboard), and joining the bet-1 table
            // takes 1: 2500 − 1 = 2499.
            Assert.Equal(2499m, U(g, "alice").realChips);
            // The row counter, the cash total and the dashboard's table count must all follow the
            // one join.
            g.Until(() => Text(Lobby + "/cashPointTotalPlayer") == "1 Players", "row counter");
            Assert.Equal("1 Players", Text(Lobby + "/cashTotalPlayer"));
            Assert.Equal("1", Text("Dashboard/tables"));
            // A second seat filled on the server's side must also reach the row counter, giving 2.
            g.Until(() => Text(Lobby + "/cashPointTotalPlayer") == "2 Players", "row counter with the server's seat");
            g.Do("call Dashboard/GameWindows/GameWindow(Clone) GameBoardView.leaveTableConfirm");
            // Leaving drops the counter back to 0 and the table count to 0.
            g.Until(() => Text(Lobby + "/cashPointTotalPlayer") == "0 Players", "row counter after leaving");
            Assert.Equal("0", Text("Dashboard/tables"));
        }

        [Fact]
        public void BuyIn_ChecksBalanceMinAndMaxBeforeJoining()
        {
            using var g = Boot();
            // The 6-player row goes through a buy-in dialog instead of the yes/no confirm.
            g.Do("set " + Sel + "/PlayerGroup/6Players true");
            Game.Wait(0.2f);
            Click(g, Sel + "/List/GameRow(Clone)/Join");
            string buy = Dlg + "/DialogBuyIn";
            // The buy-in field starts at 1200, inside the 400..2000 range the messages below give.
            Assert.Equal("1200", Engine.Find(buy + "/chips").GetComponent<InputField>().text);
            // Checks come in this order: 2600 is above alice's 2500 balance, 300 below the minimum
            // 400, 2100 above the maximum 2000; each round taps Join again so the dialog is open
            // before the amount is typed.
            foreach (var (amount, message) in new[] { ("2600", "Please Enter an amount less then your balance."),
                     ("300", "Please Enter Min Amount 400 or greater."), ("2100", "Please Enter Max Amount 2000 or less.") })
            {
                Click(g, Sel + "/List/GameRow(Clone)/Join");
                g.Do("set " + buy + "/chips " + amount);
                Click(g, buy + "/okButton");
                Assert.Equal(message, Text(Dlg + "/DialogSimpleMessageView/Message"));
            }
            Click(g, Sel + "/List/GameRow(Clone)/Join");
            // None of the refused amounts may have reached the server: no room exists yet.
            Assert.Empty(g.Server.Rooms);
            g.Do("set " + buy + "/chips 1000");
            Click(g, buy + "/okButton");
            g.Until(() => Engine.Find("Dashboard/TableTabs/R1") != null, "table tab");
            // A 1000 buy-in inside the range takes 1000 from 2500, leaving 1500.
            Assert.Equal(1500m, U(g, "alice").realChips);
        }

        [Fact]
        public void Join_RefusedByServerThenByClientBalance()
        {
            using var g = Boot();
            // Only the server's balance drops to 0.5; the client still holds the old balance, so
            // its own check passes and the refusal must come from the server.
            lock (g.Server.Sync) U(g, "alice").realChips = 0.5m;
            Click(g, Sel + "/List/GameRow(Clone)/Join");
            Click(g, Dlg + "/DialogJoinConfirm/Buttons/Yes");
            g.Until(() => Text(Dlg + "/DialogSimpleMessageView/Message").StartsWith("Insufficient"), "server refusal");
            // The server formats both amounts with two decimals.
            Assert.Equal("Insufficient cash balance: 0.50, the table needs 1.00.", Text(Dlg + "/DialogSimpleMessageView/Message"));
            Assert.Null(Engine.Find("Dashboard/TableTabs/R1"));

            // Pushing the record makes the client's balance 0.5 too, so the next tap is refused by
            // the client before any confirm dialog opens.
            lock (g.Server.Sync) g.Server.PushUserInfo(U(g, "alice"));
            g.Until(() => DashboardController.getUserStatic().realChips == 0.5f, "balance pushed");
            Click(g, Sel + "/List/GameRow(Clone)/Join");
            Assert.Equal("Oop's Your cash balances of INR 0.5 is not sufficient to join a game of the selected point value (INR 1)", Text(Dlg + "/DialogSimpleMessageView/Message"));
            Assert.False(Engine.Find(Dlg + "/DialogJoinConfirm").activeSelf);
        }

        [Fact]
        public void FourthTableWindow_IsRefused()
        {
            using var g = Boot();
            // Each variant opens a new room R1, R2, R3 in turn; the Lobby button returns to the
            // lobby between joins.
            foreach (var (open, room) in new[] { ("cashPointOpen", "R1"), ("cashPoolOpen", "R2"), ("cashDealOpen", "R3") })
            {
                g.Do("call " + Lobby + " LobbyView." + open);
                Game.Wait(0.2f);
                Click(g, Sel + "/List/GameRow(Clone)/Join");
                Confirm(g, room);
                Click(g, "Dashboard/TableTabs/LobbyButton");
            }
            g.Do("call " + Lobby + " LobbyView.cashPointOpen");
            Game.Wait(0.2f);
            Click(g, Sel + "/List/GameRow(Clone)/Join");
            // The fourth join is refused by the client, and the server still has only the three
            // rooms.
            Assert.Equal("You cannot open more than three game window.", Text(Dlg + "/DialogSimpleMessageView/Message"));
            Assert.Equal(3, g.Server.Rooms.Count);
        }

        [Fact]
        public void WatchTable_SaysNoneRunningThenOpensSpectatorWindow()
        {
            using var g = Boot();
            // Selects the bet-1 cash row that watchTable acts on.
            Click(g, Lobby + "/cashList/PlayRow(Clone)");
            g.Do("call Dashboard TableView.watchTable");
            g.Until(() => Text(Dlg + "/DialogSimpleMessageView/Message").StartsWith("Sorry, Running table is not finding"), "no running table");
            // Opens a room on that template with bobby seated, so the second watch request finds a
            // running table.
            lock (g.Server.Sync) g.Server.Sit(g.Server.OpenRoom(g.Server.State.Table("1", "PFC"), "bobby"), new Seat { Name = "bobby", FullName = "Bobby Kumar" });
            g.Do("call Dashboard TableView.watchTable");
            g.Until(() => Engine.Find("Dashboard/TableTabs/R1") != null, "spectator window");
            // alice is listed as a watcher, not a seated player.
            Assert.Contains(g.Server.Rooms["R1"].Watchers, s => s.UserName == "alice");
            // The spectator's seat shows "Player joined" rather than bobby's full name.
            g.Until(() => Shown("Dashboard/GameWindows/GameWindow(Clone)/Seats/Seat0") && Text("Dashboard/GameWindows/GameWindow(Clone)/Seats/Seat0/userFullName") == "Player joined", "the seated player");
        }

        [Fact]
        public void DailyBadgeWelcomeBannerAndExitPrompt()
        {
            using var g = Boot();
            // The daily badge reads day 3 for alice at boot.
            Assert.Equal("Day 3 Claim", Text(Lobby + "/Daily7View/daysText"));
            g.Until(() => Engine.Find(Lobby + "/welcomeView").activeSelf, "welcome banner");
            g.Do("call " + Lobby + " LobbyView.welcomeClick");
            // The banner's tap opens the promo page on port 80 with alice's token in the path.
            Assert.Contains("OpenURL http://" + Game.Host + ":80/promo/welcome/" + U(g, "alice").token, Engine.Log);
            g.Do("key Escape");
            Game.Wait(0.1f);
            // Escape reuses the join-confirm dialog as the exit prompt, and Yes quits.
            Assert.Equal("Do you want to exit?", Text(Dlg + "/DialogJoinConfirm/Message"));
            Click(g, Dlg + "/DialogJoinConfirm/Buttons/Yes");
            Assert.Contains("Application.Quit", Engine.Log);
        }

        // A second 2-player point table (bet 0.5 and 2): the selection stays on a row refresh, and the entry fee reads the bet the same in a comma locale.
        [Fact]
        public void Selection_StaysOnRefreshAndEntryFeeHoldsInCommaLocale()
        {
            using var g = Boot(s =>
            {
                // The existing 2-player point table gets bet 0.5 before the client connects.
                s.State.Table("1", "PFC")["BET"] = "0.5";
                // The copy gets its own dictionary so that GAME_ID 8 and bet 2 do not change the
                // first template.
                s.State.Tables.Add(new GameTemplate { F = new System.Collections.Generic.Dictionary<string, string>(s.State.Table("1", "PFC").F) { ["GAME_ID"] = "8", ["BET"] = "2" } });
            });
            // 80 × 0.5 = 40 for the selected 0.5 row.
            Assert.Equal("Entry Fee ₹ 40", Text(Sel + "/entryFees"));
            lock (g.Server.Sync)
            {
                // Under the server's lock, bobby is added to the template and the row update is
                // sent to every session of alice.
                GameTemplate t = g.Server.State.Table("1", "PFC");
                t.Players.Add("bobby");
                foreach (var s in g.Server.SessionsOf("alice")) s.Send("GET_GROUP_AND_AVAILABLE_ROOM_INFO", Server.GroupRow(t, "GR1"));
            }
            g.Until(() => Text(Lobby + "/cashPointTotalPlayer") == "1 Players", "row update");
            Game.Wait(0.3f);
            // After the row update the entry fee still reads 40, so the selection stayed on the
            // 0.5 row.
            Assert.Equal("Entry Fee ₹ 40", Text(Sel + "/entryFees"));
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                // German culture uses a comma as decimal separator; the bet "2" row must still
                // give 80 × 2 = 160, and minus must give 40 back.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                g.Do("call " + Sel + " GameSelectionView.sliderPlusClick");
                Assert.Equal("Entry Fee ₹ 160", Text(Sel + "/entryFees"));
                g.Do("call " + Sel + " GameSelectionView.sliderMinusClick");
                Assert.Equal("Entry Fee ₹ 40", Text(Sel + "/entryFees"));
            }
            finally { CultureInfo.CurrentCulture = culture; }
        }

        // The confirm and buy-in dialogs join the table they checked, though another row is tapped meanwhile.
        [Fact]
        public void Join_GoesToTheCheckedTableWhenAnotherRowIsTapped()
        {
            using var g = Boot();
            // The confirm dialog is opened for the GAME_ID 1 row; the row tapped next must not
            // change which table it joins.
            Click(g, Sel + "/List/GameRow(Clone)/Join");
            Click(g, Lobby + "/cashList/PlayMinRow(Clone)");
            Confirm(g, "R1");
            lock (g.Server.Sync) Assert.Equal("1", g.Server.Rooms["R1"].T["GAME_ID"]);
            Click(g, "Dashboard/TableTabs/LobbyButton");
            g.Do("set " + Sel + "/PlayerGroup/6Players true");
            Game.Wait(0.2f);
            // Same check for the buy-in dialog: opened for the GAME_ID 2 row, then another cash
            // row is tapped before OK.
            Click(g, Sel + "/List/GameRow(Clone)/Join");
            Click(g, Lobby + "/cashList/PlayRow(Clone)");
            g.Do("set " + Dlg + "/DialogBuyIn/chips 1000");
            Click(g, Dlg + "/DialogBuyIn/okButton");
            g.Until(() => Engine.Find("Dashboard/TableTabs/R2") != null, "table tab R2");
            lock (g.Server.Sync) Assert.Equal("2", g.Server.Rooms["R2"].T["GAME_ID"]);
        }
    }
}
