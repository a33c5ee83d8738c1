// Table jobs beyond one hand: chat, options, settings, report a problem, drop, history and last hand, notices, rebuy, quit.
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Rummy.Tests.Game;

namespace Rummy.Tests
{
    /// <summary>
    /// Drives the whole client against the game server it hosts, to check table features beyond a
    /// single hand: chat, drop and auto-drop options, settings, problem reports, drops and their
    /// results, server notices, rebuys, quitting, pool and deals endings, reconnection and leaving.
    /// Nearly every test builds its table through Table, which signs Alice in, joins room R1 from
    /// the lobby and waits for the table window; the test then drives the UI with Do commands and
    /// polls with Until. Server state is also changed by the server's own thread, so every read or
    /// write of it goes through Locked or a lock on Server.Sync. Each Game is disposed by its using
    /// declaration when the test ends.
    /// </summary>
    public class TableMoreTests
    {
        /// <summary>
        /// W is the scene path of the cloned table window; Sel is the lobby's game list panel that
        /// the join starts from.
        /// </summary>
        const string W = "Dashboard/GameWindows/GameWindow(Clone)", Sel = "Dashboard/LobbyView/GameSelectionView";

        /// <summary>
        /// Reads the on state of the Toggle at a scene path.
        /// </summary>
        static bool On(string path) => Engine.Find(path).GetComponent<Toggle>().isOn;

        // Alice at the 1-point 2-player cash table R1; with dealt, until her 13 cards are in hand.
        static Game Table(bool dealt = false, string buyIn = null, string lobby = null)
        {
            var g = new Game(intentData: SignIn("alice"));
            // If any step fails, the game is disposed before the exception is rethrown, because
            // the caller never receives it and so cannot dispose it.
            try
            {
                // Waits for both the game and tournament lists and a stored LATITUDE, so the join
                // click lands on a lobby that has finished loading.
                g.Until(() => Engine.Find(Sel + "/List/GameRow(Clone)") != null && Engine.Find("Dashboard/LobbyView/tournaList/TournaRow(Clone)") != null && PlayerPrefs.GetString("LATITUDE", "") != "", "lobby lists");
                Game.Wait(0.3f);
                // The lobby view method, such as cashPoolOpen, is called here before the row is
                // clicked, and called again after the click, before the join is confirmed.
                if (lobby != null) { g.Do("call Dashboard/LobbyView LobbyView." + lobby); Game.Wait(0.3f); }
                // With a buy-in, the 6-player group is chosen, and the join is then settled
                // through DialogBuyIn with the given chips instead of the yes/no join confirm.
                if (buyIn != null) { g.Do("set " + Sel + "/PlayerGroup/6Players true"); Game.Wait(0.3f); }
                g.Do("click " + Sel + "/List/GameRow(Clone)/Join");
                Game.Wait(0.3f);
                if (lobby != null) { g.Do("call Dashboard/LobbyView LobbyView." + lobby); Game.Wait(0.3f); }
                if (buyIn != null) { g.Do("set Dashboard/Dialogs/DialogBuyIn/chips " + buyIn); g.Do("click Dashboard/Dialogs/DialogBuyIn/okButton"); }
                else g.Do("click Dashboard/Dialogs/DialogJoinConfirm/Buttons/Yes");
                // Both the window and the server's room R1 must exist; the window alone does not
                // prove that the server has seated her.
                g.Until(() => Engine.Find(W) != null && Locked(g, () => g.Server.Rooms.ContainsKey("R1")), "table window");
                // With dealt, waits up to 25 seconds for exactly 13 cards in her hand area.
                if (dealt) g.Until(() => Engine.Find(W + "/HandArea/Hand").GetComponentsInChildren<CardProperty>().Length == 13, "deal", 25);
                Game.Wait(1f);
                return g;
            }
            catch { g.Dispose(); throw; }
        }

        // The chat list's rows (user, message) but its own greeting row, which it blanks.
        static (string, string)[] Rows(string chat) => Engine.Find(chat + "/Scroll/Viewport/Content").GetComponentsInChildren<Transform>()
            .Where(t => t.name == "ChatRow(Clone)" && t.Find("MessageForChat").GetComponent<Text>().text != "").Select(t => (t.Find("UserName").GetComponent<Text>().text, t.Find("MessageForChat").GetComponent<Text>().text)).ToArray();

        /// <summary>
        /// Runs f while holding the server's Sync lock and returns its value, so a read of rooms,
        /// seats or users never interleaves with the server thread's changes.
        /// </summary>
        static T Locked<T>(Game g, System.Func<T> f) { lock (g.Server.Sync) return f(); }

        [Fact]
        public void Chat_ShowsInSeatBubbleAndChatList_BlankNotSent()
        {
            using var g = Table();
            g.Do("call " + W + " DialogBottomChats.openChatDialog");
            Game.Wait(0.2f);
            string chat = W + "/DialogChatMessage";
            // A message of only spaces is sent first; the single row expected afterwards proves
            // that it never went out.
            g.Do("set " + chat + "/inputText    ");
            g.Do("call " + chat + " DialogChatMessage.sendMessage");
            g.Do("set " + chat + "/inputText Hello bot, good luck");
            g.Do("call " + chat + " DialogChatMessage.sendMessage");
            // Seat0 is Alice's own seat, so her message shows in that seat's bubble.
            g.Until(() => Text(W + "/Seats/Seat0/messageText") == "Hello bot, good luck", "seat bubble");
            g.Until(() => Rows(chat).Length == 1, "chat row");
            Assert.Equal(("Alice Sharma", "Hello bot, good luck"), Rows(chat)[0]);
            // The input field is emptied after a message is sent.
            Assert.Equal("", Engine.Find(chat + "/inputText").GetComponent<InputField>().text);
        }

        [Fact]
        public void OptionsAndSettings_ReachTheServer()
        {
            using var g = Table();
            // Both options are set before any wait; the wait is on IS_AUTO_DROP, and DROP_AND_GO
            // is then only asserted.
            g.Do("set " + W + "/OptionView/DropGame/DropNGo true");
            g.Do("set " + W + "/OptionView/autoDrop true");
            g.Until(() => Locked(g, () => g.Server.Rooms["R1"].Option("alice", "IS_AUTO_DROP")), "auto drop option");
            Assert.True(Locked(g, () => g.Server.Rooms["R1"].Option("alice", "DROP_AND_GO")));

            // Settings are sent once the panel has the server's values (GET_GAME_SETTINGS on the next table event).
            g.Do("call " + W + "/DialogTopHow DialogTopHow.openSettingDialog");
            // getSettingISFSobject stays null until the server's settings arrive, and changes made
            // before that would not be sent.
            g.Until(() => g.Get<SettingView>(W + "/SettingView").getSettingISFSobject() != null, "settings", 20);
            // Showing discards starts out on, so switching it off below is a real change.
            Assert.True(On(W + "/SettingView/Discards/On"));
            g.Do("set " + W + "/SettingView/autoRebuyToggle true");
            g.Do("set " + W + "/SettingView/soundToggle false");
            g.Do("set " + W + "/SettingView/Discards/Off true");
            // set is the user's live settings dictionary on the server; it is read under the lock
            // below, not copied here.
            var set = g.Server.State.FindUser("alice").settings;
            // Waits on the last change made; the two earlier ones are then asserted directly, with
            // "1" for on and "0" for off.
            g.Until(() => Locked(g, () => set.GetValueOrDefault("SHOW_DISCARDS_ON_PROFILE") == "0"), "discards setting");
            Assert.Equal("1", set["AUTO_REBUY"]);
            Assert.Equal("0", set["GAME_SOUND"]);
        }

        [Fact]
        public void ReportProblem_NeedsCommentThenGivesTicket()
        {
            using var g = Table();
            string rp = W + "/Dialogs/ReportProblemView", msg = W + "/Dialogs/SimpleMessage/Message";
            g.Do("call " + W + " DialogsGamePlay.openReportProblemDialog");
            Game.Wait(0.2f);
            g.Do("set " + rp + "/issuesDropDown Redeem");
            // The comment is blank, so the send is refused on the client with a prompt.
            g.Do("set " + rp + "/comment  ");
            g.Do("call " + rp + " ReportProblemView.send");
            g.Until(() => Text(msg) == "Please describe the problem.", "empty comment refused");
            // The dialog is opened again before the second, filled-in attempt.
            g.Do("call " + W + " DialogsGamePlay.openReportProblemDialog");
            g.Do("set " + rp + "/comment Withdrawal pending since Monday");
            g.Do("call " + rp + " ReportProblemView.send");
            // The first report filed on this server gets ticket #1.
            g.Until(() => Text(msg).StartsWith("Thank you. Your problem is reported as ticket #1"), "ticket");
            // The comment field is emptied once the report goes through.
            Assert.Equal("", Engine.Find(rp + "/comment").GetComponent<InputField>().text);
        }

        [Fact]
        public void DropWithConfirm_EndsDeal_TableMessage_ThenHistoryAndLastHand()
        {
            using var g = Table(dealt: true);
            // The table message dialog is opened before the drop, so the drop's log line can be
            // read from its list afterwards.
            g.Do("call " + W + " DialogBottomChats.openTableMessageDialog");
            Game.Wait(0.2f);
            // GameBoardView.gameDropRequest asks for confirmation first, unlike
            // GameBoardController.gameDropRequest used in other tests, which drops with no dialog.
            g.Do("call " + W + " GameBoardView.gameDropRequest");
            Assert.Equal("Are you sure you want to drop game?", Text(W + "/Dialogs/ConfirmMessage/Message"));
            Game.Wait(0.2f);
            g.Do("click " + W + "/Dialogs/ConfirmMessage/Buttons/Yes");
            string rows = W + "/Dialogs/DialogResultView/Rows";
            // One result row per player at this 2-player table.
            g.Until(() => Engine.Find(rows).transform.childCount == 2, "result rows");
            // Maps each player's shown name to the pair (points counted, result text).
            var byName = Engine.Find(rows).GetComponentsInChildren<TableResultRowView>().ToDictionary(r => r.transform.Find("Col1/Name").GetComponent<Text>().text,
                r => (r.transform.Find("counts").GetComponent<Text>().text, r.transform.Find("resultText").GetComponent<Text>().text));
            // A drop at the start of the deal counts 20 points against her, and the bot wins with
            // 0.
            Assert.Equal(("20", "Drop"), byName["Alice Sharma"]);
            Assert.Equal(("0", "Winner"), byName["Rummy Bot"]);
            // Only the end of the entry is compared, because the entry begins with a bracketed
            // prefix.
            Assert.EndsWith("] Alice Sharma: dropped the game.", Engine.Find(W + "/DialogTableMessage/Scroll/Viewport/Content").GetComponentInChildren<Text>().text);
            // After the drop her table chips on the server are 0.
            Assert.Equal(0m, Locked(g, () => g.Server.Rooms["R1"].Seats.First(s => s.Name == "alice").Chips));

            g.Do("call " + W + " DialogBottomChats.openHistoryDialogs");
            g.Until(() => Engine.Find(W + "/DialogHistoryView/Rows").transform.childCount == 2, "history rows");
            // The header does not fix which column holds which player, so a is Alice's column and
            // b is the bot's.
            string a = Text(W + "/DialogHistoryView/Header/P1") == "Alice Sharma" ? "P1" : "P2", b = a == "P1" ? "P2" : "P1";
            Assert.Equal("Rummy Bot", Text(W + "/DialogHistoryView/Header/" + b));
            var hist = Engine.Find(W + "/DialogHistoryView/Rows").GetComponentsInChildren<Text>();
            // For each of the two rows i, reads the i-th Sno, Alice and bot texts in turn: row 0
            // is deal 1 with 20 and 0 points, and row 1 is the totals row in chips, 0.00 for her
            // and 2.00 for the bot.
            Assert.Equal(new[] { "1", "20", "0", "Total", "0.00", "2.00" }, new[] { 0, 1 }.SelectMany(i => new[] { "Sno", a, b }
                .Select(n => hist.Where(t => t.name == n).ElementAt(i).text)));

            // Hiding every dialog first means the result view can only be active again if
            // getLastHand reopened it.
            g.Do("call " + W + " DialogsGamePlay.hideAllDialog");
            g.Do("call " + W + " GameBoardView.getLastHand");
            g.Until(() => Engine.Find(W + "/Dialogs/DialogResultView").activeSelf && Engine.Find(rows).transform.childCount == 2, "last hand");
            // The reopened result carries the id of the server's first stored result.
            Assert.Equal(Locked(g, () => g.Server.Rooms["R1"].Results[0].GetUtfString("GAME_UNIQUE_ID")), Text(W + "/Dialogs/DialogResultView/resultId"));
        }

        [Fact]
        public void Drop_RefusedOutsideTheDeal_MiddleDropCostsForty()
        {
            using var g = Table();
            // Before the deal the drop is ignored, and the server records no drop.
            g.Do("call " + W + " GameBoardController.gameDropRequest");
            // There is no event to poll for when nothing happens, so a fixed wait is used.
            Game.Wait(0.5f);
            Assert.Empty(Locked(g, () => g.Server.Rooms["R1"].Drops));
            // Waits for play state 5, which the test calls the first turn; it can take up to 25
            // seconds.
            g.Until(() => Locked(g, () => g.Server.Rooms["R1"].Play?.State == 5), "first turn", 25);
            lock (g.Server.Sync)
            {
                Play p = g.Server.Rooms["R1"].Play;
                // A card placed in her discards makes her count as having played, so the next drop
                // is charged as a middle drop.
                p.Discards["alice"].Add(p.Hands["alice"][0]);
            }
            g.Do("call " + W + " GameBoardController.gameDropRequest");
            g.Until(() => Locked(g, () => g.Server.Rooms["R1"].Results.Count == 1), "result");
            // Result rows come back as an SFS array; this finds Alice's row by USER_NAME.
            var row = Locked(g, () => g.Server.Rooms["R1"].Results[0].GetSFSArray("GAME_RESULT_USER_LIST")).Cast<Sfs2X.Entities.Data.ISFSObject>().First(r => r.GetUtfString("USER_NAME") == "alice");
            // A middle drop costs 40 points against the 20 of a drop at the start.
            Assert.Equal(("40", "Middle Drop", "MIDDLE_DROP"), (row.GetUtfString("GAME_COUNT"), row.GetUtfString("RESULT_TEXT"), row.GetUtfString("USER_STATUS")));
        }

        [Fact]
        public void ServerNotices_InfoGameMessageAndDeckShuffled()
        {
            using var g = Table(dealt: true);
            string msg = W + "/Dialogs/SimpleMessage/Message";
            // Command returns its reply text; an info notice shows in the simple message dialog.
            Assert.Equal("info sent to R1", Locked(g, () => g.Server.Command("info R1 Server restarts at 2 am")));
            g.Until(() => Engine.Find(msg).activeInHierarchy && Text(msg) == "Server restarts at 2 am", "info message");
            // A game message uses the confirm dialog rather than the simple message.
            Locked(g, () => g.Server.Command("message R1 Your next deal is on us"));
            g.Until(() => Engine.Find(W + "/Dialogs/ConfirmMessage").activeSelf && Text(W + "/Dialogs/ConfirmMessage/Message") == "Your next deal is on us", "game message");
            // A notice for a room that does not exist is answered with an error and goes nowhere.
            Assert.StartsWith("no room R9", Locked(g, () => g.Server.Command("info R9 hello")));
            // Waits until the open card is on the table, so the shuffle has something to clear.
            g.Until(() => Engine.Find(W + "/OpenCard").transform.childCount > 0, "open card");
            Locked(g, () => g.Server.Command("shuffle R1"));
            g.Until(() => Text(W + "/Dialogs/ConfirmMessage/Message") == "The open deck is shuffled into the closed deck.", "shuffle notice");
            // The shuffle empties both the open card slot in the window and the server's open
            // pile.
            Assert.Equal(0, Engine.Find(W + "/OpenCard").transform.childCount);
            Assert.Empty(Locked(g, () => g.Server.Rooms["R1"].Play.Open));
        }

        [Fact]
        public void Rebuy_AfterLosing_ChipsNeededConfirmBuysTheShortfall()
        {
            using var g = Table(dealt: true);
            // alice is the server's live user object; her chips are read through it later.
            var alice = g.Server.State.FindUser("alice");
            // Drops straight away with no confirm, which loses the deal and leaves her short of
            // chips.
            g.Do("call " + W + " GameBoardController.gameDropRequest");
            // The dialog offers to buy exactly the shortfall, 1.00, for the next deal.
            g.Until(() => Engine.Find(W + "/Dialogs/ConfirmMessage").activeSelf && Text(W + "/Dialogs/ConfirmMessage/Message")
                == "Your balance is low. You need 1.00 more chips, do you want to add them?", "chips needed dialog", 20);
            Game.Wait(0.2f);
            g.Do("click " + W + "/Dialogs/ConfirmMessage/Buttons/Yes");
            // After Yes, her balance stands at 2498 and her seat holds exactly the 1.00 bought.
            g.Until(() => Locked(g, () => alice.realChips == 2498m && g.Server.Rooms["R1"].Seats[0].Chips == 1m), "rebuy paid");
        }

        [Fact]
        public void Rebuy_BuyInDialog_ServerKeepsTableUnderMaxBuyInAndBalance()
        {
            // Joins a 6-player table through the buy-in dialog with 1000 chips.
            using var g = Table(buyIn: "1000");
            var alice = g.Server.State.FindUser("alice");
            // Each try sets her balance, then asks for a rebuy. The 1100 try would take the table
            // to 2100, above the max buy-in; the first 400 try is above her 300 balance; only the
            // last try, 400 from a balance of 500, goes through.
            foreach (var (amount, balance) in new[] { ("1100", 1500m), ("400", 300m), ("400", 500m) })
            {
                // The balance is changed under the lock, as the server thread reads it.
                lock (g.Server.Sync) alice.realChips = balance;
                g.Do("call " + W + " GameBoardView.reBuyDialog");
                Game.Wait(0.2f);
                g.Do("set Dashboard/Dialogs/DialogBuyIn/chips " + amount);
                g.Do("click Dashboard/Dialogs/DialogBuyIn/okButton");
                Game.Wait(0.3f);
            }
            // Her table chips show 1000 + 400 = 1400.
            g.Until(() => Text(W + "/Seats/Seat0/userTableChips") == "1400.00", "rebuy from the buy-in dialog");
            // The accepted rebuy leaves 500 - 400 = 100 in her balance.
            Assert.Equal(100m, Locked(g, () => alice.realChips));
        }

        [Fact]
        public void QuitFromGame_DialogClosesTheWindow()
        {
            using var g = Table();
            // The quit command seats alice out of R1 with the given reason as its text.
            Locked(g, () => g.Server.Command("quit R1 alice You are seated out for a long inactivity."));
            g.Until(() => Engine.Find(W + "/Dialogs/QuitMessage").activeSelf, "quit dialog");
            Game.Wait(0.2f);
            Assert.Equal("You are seated out for a long inactivity.", Text(W + "/Dialogs/QuitMessage/Message"));
            // The server has already removed the room before she answers the dialog.
            Assert.Empty(Locked(g, () => g.Server.Rooms));
            g.Do("click " + W + "/Dialogs/QuitMessage/Buttons/Yes");
            // Yes closes both the table window and its tab.
            g.Until(() => Engine.Find(W) == null && Engine.Find("Dashboard/TableTabs/R1") == null, "window closed");
        }

        [Fact]
        public void PoolLimitReached_WrongShowScoresTheTotals_EliminatedThenJoinsSameTypeAgain()
        {
            // cashPoolOpen makes the joined table a pool table.
            using var g = Table(dealt: true, lobby: "cashPoolOpen");
            // Her pool score starts at 90, so the penalty for a wrong show pushes her past the
            // limit.
            lock (g.Server.Sync) g.Server.Rooms["R1"].Scores["alice"] = 90;
            // A wrong show: 80 points to the score, the result shows the totals, no table chips move.
            g.Until(() => g.Get<GameBoardController>(W).getDeckCardForPick()?.GetUtfString("USER_NAME") == "alice" && Locked(g, () => g.Server.Rooms["R1"].Play.Picked == null), "her turn", 20);
            Game.Wait(0.1f);
            g.Do("call " + W + " GameBoardView.pickDeckCard");
            g.Until(() => Engine.Find(W + "/HandArea/Hand").GetComponentsInChildren<CardProperty>().Length == 14, "pick");
            Game.Wait(0.6f);
            // Clicks the first card in her hand through its click handler, with no event data, to
            // select it for the show.
            Engine.Find(W + "/HandArea/Hand").GetComponentInChildren<CardClick>().OnPointerClick(null);
            // The show asks for confirmation, answered Yes below.
            g.Do("call " + W + " GameBoardView.showCardRequest");
            Game.Wait(0.2f);
            g.Do("click " + W + "/Dialogs/ConfirmMessage/Buttons/Yes");
            g.Until(() => Shown(W + "/CardShowView"), "meld hangers");
            Game.Wait(1.2f);
            // Declaring her hand also asks for confirmation; the hand is left unarranged, which
            // makes the show wrong.
            g.Do("call " + W + " GameBoardView.requestResultCard");
            Game.Wait(0.2f);
            g.Do("click " + W + "/Dialogs/ConfirmMessage/Buttons/Yes");
            string rows = W + "/Dialogs/DialogResultView/Rows";
            g.Until(() => Shown(W + "/Dialogs/DialogResultView") && Engine.Find(rows).transform.childCount == 2, "result");
            // Totals are 90 + 80 = 170 for her and 0 for the bot; the rows are sorted so their
            // order on screen does not matter.
            Assert.Equal(new[] { "Alice Sharma 170", "Rummy Bot 0" }, Engine.Find(rows).GetComponentsInChildren<TableResultRowView>()
                .Select(r => r.transform.Find("Col1/Name").GetComponent<Text>().text + " " + r.transform.Find("totalChips").GetComponent<Text>().text).OrderBy(x => x));
            g.Until(() => Engine.Find(W + "/Dialogs/ConfirmMessage").activeSelf && Text(W + "/Dialogs/ConfirmMessage/Message")
                == "You are eliminated from this game. Do you want to join a new game of the same type?", "eliminated", 20);
            // Once eliminated she is out of R1, and her balance is 2490.
            Assert.False(Locked(g, () => g.Server.Rooms.ContainsKey("R1")));
            Assert.Equal(2490m, Locked(g, () => g.Server.State.FindUser("alice").realChips));
            Game.Wait(0.2f);
            g.Do("click " + W + "/Dialogs/ConfirmMessage/Buttons/Yes");
            Game.Wait(0.2f);
            // Yes to the first dialog opens a second confirm titled New Game.
            Assert.Equal("New Game", Text(W + "/Dialogs/ConfirmMessage/Title"));
            g.Do("click " + W + "/Dialogs/ConfirmMessage/Buttons/Yes");
            // The new pool table is room R2, and its tab appears in the window tabs.
            g.Until(() => Locked(g, () => g.Server.Rooms.ContainsKey("R2")) && Engine.Find("Dashboard/TableTabs/R2") != null, "new pool table");
            Assert.Null(Engine.Find("Dashboard/TableTabs/R1"));
            // Joining again takes 10 more chips, which leaves 2480.
            Assert.Equal(2480m, Locked(g, () => g.Server.State.FindUser("alice").realChips));
        }

        [Fact]
        public void DealsMatchEnds_RematchAcceptedStartsNextMatch()
        {
            using var g = Table(dealt: true, lobby: "cashDealOpen");
            // The deal counter is set to 2, so the drop in this deal ends the match.
            lock (g.Server.Sync) g.Server.Rooms["R1"].Deals = 2;
            g.Do("call " + W + " GameBoardController.gameDropRequest");
            g.Until(() => Engine.Find(W + "/Dialogs/ConfirmMessage").activeSelf && Text(W + "/Dialogs/ConfirmMessage/Message") == "rummybot won the match. Do you want a rematch?", "rematch offer", 20);
            // Between matches the room has no play.
            Assert.Null(Locked(g, () => g.Server.Rooms["R1"].Play));
            Game.Wait(0.2f);
            g.Do("click " + W + "/Dialogs/ConfirmMessage/Buttons/Yes");
            // Play state 1 or higher means the next match has started.
            g.Until(() => Locked(g, () => g.Server.Rooms["R1"].Play?.State >= 1), "next match");
            Assert.Equal(2400m, Locked(g, () => g.Server.State.FindUser("alice").realChips));
            // The deal counter starts again from 0 for the new match.
            Assert.Equal(0, Locked(g, () => g.Server.Rooms["R1"].Deals));
        }

        [Fact]
        public void PoolSplit_AllOkPaysSharesByScore()
        {
            using var g = Table(lobby: "cashPoolOpen");
            // A split needs both players seated, so this waits for the bot.
            g.Until(() => Locked(g, () => g.Server.Rooms["R1"].Seats.Count == 2), "second seat");
            // Scores of 20 for her and 61 for the bot decide the shares paid.
            lock (g.Server.Sync) { g.Server.Rooms["R1"].Scores["alice"] = 20; g.Server.Rooms["R1"].Scores["rummybot"] = 61; }
            Assert.Equal("split offered at R1", Locked(g, () => g.Server.Command("split R1")));
            // The split dialog is under the dashboard's dialog controller, not the table window.
            string v = "Dialogs/DialogOuterController/DialogController/SaveBetSplit(Clone)";
            g.Until(() => Engine.Find(v) != null, "split dialog");
            Game.Wait(0.2f);
            g.Do("call " + v + " SaveBetSplitView.confirm");
            // Split becomes null once the shares are paid.
            g.Until(() => Locked(g, () => g.Server.Rooms["R1"].Split == null), "split paid");
            // Her share at these scores is 12.05, added to her 2490 balance.
            Assert.Equal(2490m + 12.05m, Locked(g, () => g.Server.State.FindUser("alice").realChips));
        }

        [Fact]
        public void Options_AutoDropOnOwnTurn_ThenDoNotDealSeatsOut()
        {
            using var g = Table(dealt: true);
            // Auto drop makes the server drop her when her own turn comes, and the result records
            // status DROP.
            g.Do("set " + W + "/OptionView/autoDrop true");
            g.Until(() => Locked(g, () => g.Server.Rooms["R1"].Results.Count == 1), "auto drop", 20);
            Assert.Equal("DROP", Locked(g, () => g.Server.Rooms["R1"].Results[0].GetSFSArray("GAME_RESULT_USER_LIST")).Cast<Sfs2X.Entities.Data.ISFSObject>()
                .First(r => r.GetUtfString("USER_NAME") == "alice").GetUtfString("USER_STATUS"));
            // Not playing the next deal seats her out, and the server removes the room.
            g.Do("set " + W + "/OptionView/DropGame/NotDealNextGame true");
            g.Until(() => Engine.Find(W + "/Dialogs/QuitMessage").activeSelf, "seated out");
            Assert.Equal("You chose not to play the next deal, so you left the table.", Text(W + "/Dialogs/QuitMessage/Message"));
            Assert.False(Locked(g, () => g.Server.Rooms.ContainsKey("R1")));
        }

        [Fact]
        public void Reconnect_AfterConnectionDrop_RebuildsTheTableWithTheHand()
        {
            using var g = Table();
            // Sorted card indexes of the shown hand, compared below with the server's sorted
            // CARD_INDEX values.
            string[] Hand() => Engine.Find(W + "/HandArea/Hand").GetComponentsInChildren<CardProperty>().Select(c => c.index).OrderBy(i => i).ToArray();
            // A drop before the deal loses the seat: the login again gets an empty list, which closes the window.
            Assert.Equal("kicked 1", Locked(g, () => g.Server.Command("kick alice")));
            g.Until(() => Engine.Find(W) == null && Engine.Find("Dashboard/TableTabs/R1") == null, "window closed", 20);
            // Joins again with the shared helper; the new room is R2.
            WalletTests.JoinTable(g);
            g.Until(() => Hand().Length == 13, "deal", 25);
            // Her seat is kept so that its S can be watched through the next drop.
            Seat alice = Locked(g, () => g.Server.Rooms["R2"].Seats.Single(s => s.Name == "alice"));
            Assert.Equal("kicked 1", Locked(g, () => g.Server.Command("kick alice")));
            // During the deal the server keeps her seat with S null and plays on; the play state
            // reaches 3 or higher.
            g.Until(() => Locked(g, () => alice.S == null && g.Server.Rooms["R2"].Play?.State >= 3), "seat kept while the server plays it");
            // The client logs in again by itself; the server sends RECONNECT_USER_GAME_LIST and the window is set up again from it.
            g.Until(() => Engine.Find(W + "/Dialogs/SimpleMessage").activeSelf && Text(W + "/Dialogs/SimpleMessage/Message") == "Please wait while the table is set up.", "table set up again", 20);
            // The pick card is the server's deck card, not the open card.
            var board = g.Get<GameBoardController>(W);
            // After the rebuild, the pick card is the deck card from the server, and its index
            // differs from the last discarded card.
            Assert.NotEqual(board.getLastDiscardedCard()?.GetUtfString("CARD_INDEX"), board.getDeckCardForPick()?.GetUtfString("CARD_INDEX"));
            string[] server = Locked(g, () => g.Server.Rooms["R2"].Play.Hands["alice"].Select(c => c.GetUtfString("CARD_INDEX")).OrderBy(i => i).ToArray());
            // The rebuilt hand must match the server's hand card for card.
            g.Until(() => Hand().SequenceEqual(server), "hand rebuilt");
            // Her seat's S is set again once she is back.
            Assert.NotNull(Locked(g, () => alice.S));
            // Her seat is hers again: on her turn (her seat's turn timer shown) her pick reaches the deal.
            g.Until(() => g.Get<GameBoardController>(W).getDeckCardForPick()?.GetUtfString("USER_NAME") == "alice" && Shown(W + "/Seats/Seat0/timer") && Locked(g, () => g.Server.Rooms["R2"].Play.Picked == null), "her turn", 20);
            Game.Wait(0.1f);
            g.Do("call " + W + " GameBoardView.pickDeckCard");
            // Her pick takes the server's hand for her to 14 cards.
            g.Until(() => Locked(g, () => g.Server.Rooms["R2"].Play.Hands["alice"].Count == 14), "pick");
        }

        [Fact]
        public void LeaveTable_ConfirmClosesWindowAndTab_ChipsBack()
        {
            using var g = Table();
            g.Do("call " + W + " GameBoardView.leaveTable");
            // Leaving asks for confirmation first.
            Assert.Equal("Are you sure you want to leave table?", Text(W + "/Dialogs/ConfirmMessage/Message"));
            Game.Wait(0.2f);
            g.Do("click " + W + "/Dialogs/ConfirmMessage/Buttons/Yes");
            g.Until(() => Engine.Find(W) == null && Engine.Find("Dashboard/TableTabs/R1") == null, "window closed");
            Assert.False(Locked(g, () => g.Server.Rooms.ContainsKey("R1")));
            // Leaving returns her table chips, so her balance is 2500 again.
            Assert.Equal(2500m, Locked(g, () => g.Server.State.FindUser("alice").realChips));
            // The header balance is formatted as "₹ 2500".
            g.Until(() => Text("Dashboard/realChips") == "₹ 2500", "header balance");
        }

        [Fact]
        public void LegacyTableScreen_DialogsShareTheFrame_BackToLobbyLoadsScene1()
        {
            // V is the GameView screen; Top is the first line of its screen dump, to which the
            // shown dialogs are appended.
            const string V = "Dashboard/GameWindows/GameView", Top = "GameView  <GameController> <GameView>\n";
            // Uses the dashboard alone, with no table joined.
            using var g = new Game(intentData: SignIn("alice"));
            g.Until(() => Engine.Find(V) != null, "dashboard");
            // The GameView is switched on before its dialog methods are called.
            g.Do("call " + V + " GameObject.SetActive true");
            Game.Wait(0.1f);
            // Hides every dialog first, so only the chat's dialogs show in the dump.
            g.Do("call " + V + " GameView.dialogHideAllDialog");
            g.Do("call " + V + " GameView.dialogGameChat");
            // The chat brings up the shared dialog frame along with the chat.
            Assert.Equal(Top + "  dialogFrame\n  gameChat\n> ok", g.Screen(V));
            g.Do("call " + V + " GameView.dialogStopGameChat");
            // Stopping the chat hides both the frame and the chat.
            Assert.Equal(Top + "> ok", g.Screen(V));
            g.Do("call " + V + " GameView.backToLobby");
            // Back to lobby drops the dashboard and loads the login scene.
            g.Until(() => Engine.Find("Dashboard") == null && Engine.Find("Login/LoginView") != null, "1_Login");
        }

        [Fact]
        public void HelpHidesSettings_TabsMarkOne_ClockStopsWithTheWindow()
        {
            using var g = Table(dealt: true);
            string top = W + "/DialogTopHow";
            g.Do("call " + top + " DialogTopHow.openSettingDialog");
            // Opening help after settings shows the help dialog and hides the settings toggle.
            g.Do("call " + top + " DialogTopHow.openHowDialog");
            Assert.True(Engine.Find(top + "/dialogHow").activeSelf);
            Assert.False(Engine.Find(top + "/settingToggle").activeSelf);

            // The controller holds the selected and unselected tab sprites compared below.
            var windows = g.Get<GameWindowsController>("Dashboard");
            g.Do("click Dashboard/TableTabs/LobbyButton");
            g.Do("click Dashboard/TableTabs/R1");
            // Going back to R1 after the lobby tab marks R1 selected and the lobby unselected.
            Assert.Same(windows.unSelecetedImage, g.Get<Image>("Dashboard/TableTabs/LobbyButton").sprite);
            Assert.Same(windows.selecetedImage, g.Get<Image>("Dashboard/TableTabs/R1").sprite);

            // Seated out during the deal: the game clock stops with the window that its quit dialog closes.
            Text clock = g.Get<Text>(W + "/GameInfoView/timer");
            // Waits for the game clock to start running.
            g.Until(() => clock.text != "00:00", "game clock");
            Locked(g, () => g.Server.Command("quit R1 alice You are seated out."));
            g.Until(() => Engine.Find(W + "/Dialogs/QuitMessage").activeSelf, "quit dialog");
            Game.Wait(0.2f);
            g.Do("click " + W + "/Dialogs/QuitMessage/Buttons/Yes");
            g.Until(() => Engine.Find(W) == null, "window closed");
            // Captures the clock's text at close; it must not change over the next 2.5 seconds.
            string left = clock.text;
            Game.Wait(2.5f);
            Assert.Equal(left, clock.text);
        }

        [Fact]
        public void DropHoldingFourteen_ResultGroupsFitTheCardsShown_ClosedResultStopsItsCountdown()
        {
            using var g = Table(dealt: true);
            g.Until(() => g.Get<GameBoardController>(W).getDeckCardForPick()?.GetUtfString("USER_NAME") == "alice" && Locked(g, () => g.Server.Rooms["R1"].Play.Picked == null), "her turn", 20);
            Game.Wait(0.1f);
            g.Do("call " + W + " GameBoardView.pickDeckCard");
            g.Until(() => Engine.Find(W + "/HandArea/Hand").GetComponentsInChildren<CardProperty>().Length == 14, "pick");
            Game.Wait(0.6f);
            // Drops with 14 cards in hand right after the pick.
            g.Do("call " + W + " GameBoardController.gameDropRequest");
            string rows = W + "/Dialogs/DialogResultView/Rows";
            g.Until(() => Engine.Find(rows).transform.childCount == 2, "result rows");
            Game.Wait(0.1f);
            // Her 14 cards are shown up to the 13-card cap; each group is as wide as the cards in it, and none is empty.
            var row = Engine.Find(rows).GetComponentsInChildren<TableResultRowView>().Single(r => r.transform.Find("Col1/Name").GetComponent<Text>().text == "Alice Sharma");
            // The card groups are the siblings of cardsContainer under its parent.
            Transform cards = row.cardsContainer.transform.parent;
            // cardsContainer itself is left out, so only the groups are checked.
            var groups = Enumerable.Range(0, cards.childCount).Select(cards.GetChild).Where(t => t.gameObject != row.cardsContainer).ToArray();
            // Only 13 of her 14 cards are shown, the cap for a result row.
            Assert.Equal(13, groups.Sum(t => t.GetComponentsInChildren<CardProperty>().Length));
            Assert.All(groups, t => Assert.NotEmpty(t.GetComponentsInChildren<CardProperty>()));
            // Each group's width is cards × 13.4 + 18, checked to 3 decimals; a 3-card group, for
            // example, is 3 × 13.4 + 18 = 58.2 wide.
            Assert.All(groups, t => Assert.Equal(t.GetComponentsInChildren<CardProperty>().Length * 13.4f + 18f, ((RectTransform)t).sizeDelta.x, 3));

            string timer = W + "/Dialogs/DialogResultView/timerValues";
            // Waits for game state 14 with the next-game countdown running in the result view.
            g.Until(() => g.Get<GameBoardController>(W).getGameState() == 14 && Text(timer).StartsWith("Next game starts in"), "next game countdown");
            // Closing the result screen stops its countdown, so the text does not change over the
            // next 1.5 seconds.
            g.Do("call " + W + "/Dialogs/DialogResultView DialogResultView.closeResultScreen");
            string shown = Text(timer);
            Game.Wait(1.5f);
            Assert.Equal(shown, Text(timer));
        }
    }
}
