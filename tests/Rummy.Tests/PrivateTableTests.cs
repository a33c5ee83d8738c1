// Private table jobs: create (CreateTableView), list and search, join with passcode within the start window, invite players.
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
    /// Drives the lobby's private-table flows end to end against the in-process game server:
    /// creating a table, the row list and its filters, searching and joining with a passcode, and
    /// inviting players. Boot seeds the server's table list before sign-in and waits until the
    /// lobby lists are loaded. Each test then sends UI commands through Do or raw button clicks,
    /// and checks both what is drawn and the server's state. Seeded tables share a passcode and are
    /// named PT101, PT102 and so on, in the order given. Server rooms are read under Server.Sync,
    /// because the server is updated from another thread.
    /// </summary>
    public class PrivateTableTests
    {
        /// <summary>
        /// Scene paths for the lobby, the game selection panel, the dialog root and the
        /// create-table dialog; the test paths are built from these.
        /// </summary>
        const string Lobby = "Dashboard/LobbyView", Sel = Lobby + "/GameSelectionView", Dlg = "Dashboard/Dialogs", Ct = Dlg + "/CreateTableView";
        /// <summary>
        /// Row is the first cloned private-list row, which tests use when exactly one row is
        /// expected.
        /// </summary>
        const string Inv = Dlg + "/InviteDialogView", Row = Lobby + "/privateList/PrivateRow(Clone)";


        // Signed in with the lobby lists loaded; tables = (creator, start offset in minutes, invited…) made on the server first.
        static Game Boot(string user, params (string by, int startMin, string[] invited)[] tables)
        {
            // The prepare callback runs on the server state before the client signs in, so the
            // seeded tables are already there at the first lobby request.
            var g = new Game(intentData: SignIn(user), prepare: s =>
            {
                foreach (var (by, startMin, invited) in tables)
                {
                    // The name counts tables already added, so the first seeded table is PT101 and
                    // the second PT102. Created is the start time in milliseconds. For example,
                    // startMin -400 places the start 400 × 60000 = 24,000,000 ms in the past.
                    // Every table copies the fields of the table template for game "3", "PFC".
                    var t = new PrivateTable { Name = "PT" + (101 + s.State.PrivateTables.Count), Creator = by, Passcode = "2468", Created = Server.Now() + startMin * 60000L,
                        T = new GameTemplate { F = new Dictionary<string, string>(s.State.Table("3", "PFC").F) } };
                    t.Invited.AddRange(invited);
                    s.State.PrivateTables.Add(t);
                }
            });
            // Setup is complete only when the game list, the tournament list, the stored location
            // and the dashboard user all exist. Checks made earlier would race the lobby's first
            // load.
            g.Until(() => Engine.Find(Sel + "/List/GameRow(Clone)") != null && Engine.Find(Lobby + "/tournaList/TournaRow(Clone)") != null && PlayerPrefs.GetString("LATITUDE", "") != "" && DashboardController.getUserStatic() != null, "lobby lists");
            Game.Wait(0.3f);
            return g;
        }

        /// <summary>
        /// Takes a snapshot of the children in sibling order. Rows added later need a fresh call.
        /// </summary>
        static Transform[] Rows(string path) { var t = Engine.Find(path).transform; return Enumerable.Range(0, t.childCount).Select(t.GetChild).ToArray(); }
        static string Label(Transform row, string child) => row.Find(child).GetComponent<Text>().text;

        /// <summary>
        /// The 0.2 s wait lets the UI handle the command before the next step or assertion reads
        /// it.
        /// </summary>
        static void Do(Game g, string cmd) { g.Do(cmd); Game.Wait(0.2f); }

        // Made from the Pool tab: the list refresh keeps the lobby on private Pool, where the new table is.
        [Fact]
        public void Create_SendsTheChosenGameAndOpensTheInviteDialog()
        {
            using var g = Boot("alice");
            // With no private tables seeded, the private menu opens to the empty-list message.
            Do(g, "call " + Lobby + " LobbyView.openPrivateManu");
            Assert.Equal("Table not found, Create your table", Text(Sel + "/msgText"));
            Do(g, "call " + Lobby + " LobbyView.privatePoolOpen");
            Do(g, "call " + Sel + " GameSelectionView.createTable");
            Assert.Equal("Entry Fee ₹ 10", Text(Ct + "/entryFees"));
            // A three-digit passcode is refused on the client, so no table reaches the server; the
            // same dialog then retries with four digits.
            Do(g, "set " + Ct + "/passcode 123");
            Do(g, "call " + Ct + " CreateTableView.createTable");
            Assert.Equal("Please enter minmum 4 digit for passcode", Text(Ct + "/error"));
            Do(g, "set " + Ct + "/passcode 4321");
            // The 15-minute delay toggle arrives on the server as Delay = 15 × 60000 = 900000 ms.
            Do(g, "set " + Ct + "/DelayTime/15m on");
            Do(g, "call " + Ct + " CreateTableView.createTable");
            g.Until(() => Shown(Inv), "invite dialog");
            // PT101 is the first private table the server has created, since Boot seeded none.
            Assert.Equal("Table ID : PT101 | 101 Pool | Bet : 10 Real Cash", Text(Inv + "/tableDetail"));
            var t = g.Server.State.PrivateTables.Single();
            Assert.Equal(("alice", "4321", 900000L, "3"), (t.Creator, t.Passcode, t.Delay, t.T["GAME_ID"]));
            g.Until(() => Shown(Row), "private list row");
            // The creator's own table, before its start, offers Invite as its row action.
            Assert.Equal("Invite", Label(Rows(Lobby + "/privateList")[0], "Action/Text"));
            g.Until(() => Text(Sel + "/tableId") == "Table Id : PT101", "the new table selected in the lobby");
            Assert.Equal("₹10", Text(Sel + "/List/GameRow(Clone)/EntryFees"));
        }

        [Fact]
        public void Create_WithoutABetPicked_IsRefused()
        {
            using var g = Boot("alice");
            Do(g, "call " + Lobby + " LobbyView.openPrivateManu");
            Do(g, "call " + Sel + " GameSelectionView.createTable");
            // Picking a game type without a bet is refused before any request, so the server list
            // stays empty.
            Do(g, "click " + Ct + "/GameTypes/GameTypeRow(Clone)");
            Do(g, "set " + Ct + "/passcode 4321");
            Do(g, "call " + Ct + " CreateTableView.createTable");
            Assert.Equal("Please select GameType and Bet", Text(Ct + "/error"));
            Assert.Empty(g.Server.State.PrivateTables);
            // Gun Shot has no private templates: the previous-bet button has nothing to move to.
            Do(g, "call " + Lobby + " LobbyView.privateGunShotOpen");
            Do(g, "call " + Sel + " GameSelectionView.createTable");
            // No assertion follows this call. It only runs the previous-bet button while the
            // template list is empty.
            Do(g, "call " + Ct + " CreateTableView.sliderMinusClick");
        }

        // The list holds the user's own and invited tables; the row action and tap follow the 6-hour window after the start.
        [Fact]
        public void List_ActionFollowsStartWindowAndFilters()
        {
            // Four tables: the user's own table starting in 30 minutes; an invite starting in 30
            // minutes; an invite that started 400 minutes ago, past the 360-minute window; and
            // another creator's uninvited table, which is never listed. That gives three rows.
            using var g = Boot("alice", ("alice", 30, new string[0]), ("bobby", 30, new[] { "alice" }), ("bobby", -400, new[] { "alice" }), ("carol", -1, new string[0]));
            Do(g, "call " + Lobby + " LobbyView.openPrivateManu");
            g.Until(() => Rows(Lobby + "/privateList").Length == 3, "three rows");
            var rows = Rows(Lobby + "/privateList");
            Assert.Equal(new[] { "PT101 Invite", "PT102 Join", "PT103 Running" }, rows.Select(r => Label(r, "TableId") + " " + Label(r, "Action/Text")));
            rows[0].Find("Action").GetComponent<Button>().onClick.Invoke();
            g.Until(() => Shown(Inv), "invite dialog for the creator");
            rows[1].Find("Action").GetComponent<Button>().onClick.Invoke();
            Game.Wait(0.2f);
            // Tapping Join before the start time shows the opening time instead of joining.
            Assert.StartsWith("Table open for join at  ", Text(Dlg + "/DialogSimpleMessageView/Message"));
            rows[2].Find("Action").GetComponent<Button>().onClick.Invoke();
            Game.Wait(0.2f);
            Assert.Equal("Table is expired.\nPlease create new table.", Text(Dlg + "/DialogSimpleMessageView/Message"));
            // The created filter keeps only the user's own table. The invited filter keeps the two
            // invites, including the expired one.
            Do(g, "set Dashboard/Filters/createdChanged on");
            Assert.Equal(new[] { "PT101" }, Rows(Lobby + "/privateList").Select(r => Label(r, "TableId")));
            Do(g, "set Dashboard/Filters/createdChanged off");
            Do(g, "set Dashboard/Filters/invitedChanged on");
            Assert.Equal(new[] { "PT102", "PT103" }, Rows(Lobby + "/privateList").Select(r => Label(r, "TableId")));
        }

        [Fact]
        public void SearchAndJoin_WithPasscode_SeatsTheUser()
        {
            using var g = Boot("bobby", ("alice", -1, new string[0]));
            // The search text is lower case, but it still finds PT101.
            Do(g, "set " + Lobby + "/SearchTable pt101");
            Do(g, "call Dashboard TableView.findPrivateTable");
            g.Until(() => Shown(Row), "search result");
            Assert.Equal(("alice", "Join"), (Text(Row + "/CreatedBy"), Text(Row + "/Action/Text")));
            Do(g, "click " + Row + "/Action");
            // A three-character passcode leaves the input dialog open, which the check two lines
            // down confirms.
            Do(g, "set " + Dlg + "/DialogInputView/InputField 246");
            Do(g, "click " + Dlg + "/DialogInputView/Yes");
            Assert.True(Shown(Dlg + "/DialogInputView"), "a 3-character passcode is ignored");
            Do(g, "set " + Dlg + "/DialogInputView/InputField 1357");
            Do(g, "click " + Dlg + "/DialogInputView/Yes");
            Do(g, "click " + Dlg + "/DialogJoinConfirm/Buttons/Yes");
            // A wrong four-digit passcode gets past the client and is refused only by the server,
            // after the join confirm.
            g.Until(() => Shown(Dlg + "/DialogSimpleMessageView/Close"), "refusal");
            Assert.Equal("Wrong passcode.", Text(Dlg + "/DialogSimpleMessageView/Message"));
            Do(g, "click " + Row + "/Action");
            // 2468 is the passcode Boot gives every seeded table.
            Do(g, "set " + Dlg + "/DialogInputView/InputField 2468");
            Do(g, "click " + Dlg + "/DialogInputView/Yes");
            Do(g, "click " + Dlg + "/DialogJoinConfirm/Buttons/Yes");
            g.Until(() => Engine.Find("Dashboard/TableTabs/PT101") != null, "table tab PT101");
            // Only the joining user holds a seat in the server room.
            lock (g.Server.Sync) Assert.Equal(new[] { "bobby" }, g.Server.Rooms["PT101"].Seats.Where(x => x.S != null).Select(x => x.Name));
            Assert.Equal(290m, g.Server.State.FindUser("bobby").realChips);
        }

        [Fact]
        public void Invite_SendsKnownIdsOnlyOnce()
        {
            using var g = Boot("alice", ("alice", 30, new string[0]));
            Do(g, "call " + Lobby + " LobbyView.openPrivateManu");
            g.Until(() => Shown(Row), "private row");
            Do(g, "click " + Row + "/Action");
            // Entries are the empty string, the creator and an unknown id. Only the empty entry
            // and the creator are dropped; the unknown id is still listed.
            foreach (var id in new[] { "bobby", "", "alice", "nobody9" })
            {
                g.Do("set " + Inv + "/inputEmail " + id);
                Do(g, "call " + Inv + " InviteDialogView.addEmail");
            }
            Assert.Equal(new[] { "bobby", "nobody9" }, Rows(Inv + "/Emails").Select(r => Label(r, "Text")));
            // After the dialog is closed and reopened, the earlier entries are not sent: only the
            // e-mail entered afterwards reaches the server, which resolves it to the id carol.
            Do(g, "call Dashboard DashboardView.hideDialogStanderd");
            Do(g, "click " + Row + "/Action");
            g.Do("set " + Inv + "/inputEmail carol@example.com");
            Do(g, "call " + Inv + " InviteDialogView.addEmail");
            Do(g, "call " + Inv + " InviteDialogView.sendInvite");
            g.Until(() => Shown(Dlg + "/DialogSimpleMessageView/Close"), "invite reply");
            Assert.Equal("Invitation sent to carol for table PT101.", Text(Dlg + "/DialogSimpleMessageView/Message"));
            Assert.Equal(new[] { "carol" }, g.Server.State.PrivateTables[0].Invited);
            Do(g, "click " + Row + "/Action");
            // An id the server does not know makes it refuse the whole invite.
            g.Do("set " + Inv + "/inputEmail nobody9");
            Do(g, "call " + Inv + " InviteDialogView.addEmail");
            Do(g, "call " + Inv + " InviteDialogView.sendInvite");
            g.Until(() => Shown(Dlg + "/DialogSimpleMessageView/Close"), "invite refusal");
            Assert.Equal("Player ids are not find!", Text(Dlg + "/DialogSimpleMessageView/Message"));
        }

        // The passcode goes with the table whose Join was tapped, though another row is tapped before the confirm.
        [Fact]
        public void JoinWithPasscode_GoesToTheTappedTable()
        {
            // Two joinable tables, both inviting the user, with the same passcode.
            using var g = Boot("bobby", ("alice", -1, new[] { "bobby" }), ("alice", -1, new[] { "bobby" }));
            Do(g, "call " + Lobby + " LobbyView.openPrivateManu");
            g.Until(() => Rows(Lobby + "/privateList").Length == 2, "two rows");
            var rows = Rows(Lobby + "/privateList");
            Assert.Equal(new[] { "PT101", "PT102" }, rows.Select(r => Label(r, "TableId")));
            rows[0].Find("Action").GetComponent<Button>().onClick.Invoke();
            Game.Wait(0.2f);
            Do(g, "set " + Dlg + "/DialogInputView/InputField 2468");
            Do(g, "click " + Dlg + "/DialogInputView/Yes");
            // Tapping the second row itself, not its Join button, between the passcode and the
            // confirm must not change the target. PT101 opens and no PT102 room is ever made.
            rows[1].GetComponent<Button>().onClick.Invoke();
            Do(g, "click " + Dlg + "/DialogJoinConfirm/Buttons/Yes");
            g.Until(() => Engine.Find("Dashboard/TableTabs/PT101") != null, "table tab PT101");
            lock (g.Server.Sync) Assert.False(g.Server.Rooms.ContainsKey("PT102"));
        }
    }
}
