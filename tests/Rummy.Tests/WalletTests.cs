// Wallet jobs: tabs, add cash (payment page, unpaid), withdraw, transaction / withdrawal / deposit / bonus / game histories, my open games.
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Rummy.Tests.Game;

namespace Rummy.Tests
{
    public class WalletTests
    {
        /// <summary>
        /// Paths are built from prefixes, so renaming "Dashboard/Account" or the wallet tab view
        /// changes every path below; Simple is the message text of the simple dialog and Msg is the
        /// popup message text.
        /// </summary>
        const string A = "Dashboard/Account", W = A + "/WalletTabView", Dep = W + "/DepositView", Wd = W + "/WithdrawView", Dlg = "Dashboard/Dialogs",
            Simple = Dlg + "/DialogSimpleMessageView/Message", Msg = "Popups/MessageView/Message";

        /// <summary>
        /// Signs in as the given user and blocks until the account object exists, the user is
        /// loaded, the dashboard's static user is the same object as ApplicationModel.user, no
        /// dialog is open and a tournament row has loaded. Only then is the account view activated.
        /// prepare runs against the server before the game starts. Callers own the returned Game
        /// and dispose it with using.
        /// </summary>
        internal static Game Boot(string user = "alice", Action<GameServer.Server> prepare = null)
        {
            var g = new Game(intentData: SignIn(user), prepare: prepare);
            g.Until(() => Engine.Find(A) != null && ApplicationModel.user != null && DashboardController.getUserStatic() == ApplicationModel.user && !Shown(Dlg)
                && Engine.Find("Dashboard/LobbyView/tournaList/TournaRow(Clone)") != null, "dashboard with user and tournament list");
            g.Do("call " + A + " GameObject.SetActive true");
            return g;
        }

        /// <summary>
        /// The half-second wait lets the activated view fill itself before the caller asserts.
        /// </summary>
        internal static void Show(Game g, string path) { g.Do("call " + path + " GameObject.SetActive true"); Game.Wait(0.5f); }
        // The texts of a child of every row, joined by "|".
        internal static string Col(string list, string child) =>
            string.Join("|", Enumerable.Range(0, Engine.Find(list).transform.childCount).Select(i => Engine.Find(list).transform.GetChild(i).Find(child).GetComponent<Text>().text));

        // Joins the 2-player cash point table (bet 1) from the lobby, as a person taps Join and confirms.
        internal static void JoinTable(Game g)
        {
            const string Sel = "Dashboard/LobbyView/GameSelectionView";
            // Joining waits both for a lobby row and for a non-empty stored LATITUDE. The short
            // waits between the steps let the confirm dialog appear before Yes is clicked.
            g.Until(() => Engine.Find(Sel + "/List/GameRow(Clone)") != null && PlayerPrefs.GetString("LATITUDE", "") != "", "lobby row");
            Game.Wait(0.3f);
            g.Do("click " + Sel + "/List/GameRow(Clone)/Join");
            Game.Wait(0.1f);
            g.Do("click " + Dlg + "/DialogJoinConfirm/Buttons/Yes");
            g.Until(() => Engine.Find("Dashboard/GameWindows/GameWindow(Clone)") != null, "table window");
        }

        [Fact]
        public void Tabs_ShowOnePanelAndHighlightOneButton()
        {
            using var g = Boot();
            Show(g, W);
            g.Do("call " + W + " WalletTabView.historyClick");
            // Only the history panel may be visible after historyClick; the tuple order is
            // deposit, withdraw, history.
            Assert.Equal((false, false, true), (Shown(Dep), Shown(Wd), Shown(W + "/WithdrawHistoryView")));
            var tabs = Engine.Find(W).GetComponent<WalletTabView>();
            // The active tab's label takes selectedColor while the others keep unselectedColor.
            Assert.Equal(((Color)tabs.selectedColor, (Color)tabs.unselectedColor), (tabs.historyButton.GetComponentInChildren<Text>().color, tabs.depositButton.GetComponentInChildren<Text>().color));
            g.Do("call " + W + " WalletTabView.withdrawClick");
            Game.Wait(0.2f);
            Assert.Equal((false, true, false), (Shown(Dep), Shown(Wd), Shown(W + "/WithdrawHistoryView")));
        }

        [Fact]
        public void AddCash_PresetsAndTypedAmountWithinLimits_OpenThePaymentPage_BalanceUnchanged()
        {
            using var g = Boot();
            Show(g, W);
            // The preset list fills asynchronously, so the test waits for three items before
            // reading their labels.
            g.Until(() => Engine.Find(Dep + "/Amounts").transform.childCount == 3, "cash presets");
            Assert.Equal("₹ 100|₹ 500|₹ 1000", Col(Dep + "/Amounts", "Amount"));
            Assert.Equal(("alice", "2500.00"), (Text(Dep + "/playerId"), Text(Dep + "/totalAmount")));
            // Each pair is an input and the popup text it must produce. Empty, too small,
            // fractional and eleven-digit inputs all report the minimum, and only 50001 reports
            // the maximum.
            foreach (var (typed, error) in new[] { ("", "Minimum add cash is Rs.50/-"), ("49", "Minimum add cash is Rs.50/-"), ("50001", "Maximum add cash is Rs.50,000/-"),
                ("75.5", "Minimum add cash is Rs.50/-"), ("99999999999", "Minimum add cash is Rs.50/-") })
            {
                g.Do("set " + Dep + "/cashInput \"" + typed + "\"");
                g.Do("call " + Dep + " CashDespositView.cashDeposit");
                Assert.Equal(error, Text(Msg));
            }
            // Clearing the log leaves only the OpenURL lines from the typed amount and the preset
            // click for the comparison below.
            Engine.Log.Clear();
            g.Do("set " + Dep + "/cashInput 750");
            g.Do("call " + Dep + " CashDespositView.cashDeposit");
            g.Do("click " + Dep + "/Amounts/CashItem(Clone)");
            string token = ApplicationModel.user.token, prefix = "OpenURL http://" + Game.Host + "/users/webpages/addChips/";
            string Decoded(string s) => Encoding.UTF8.GetString(Convert.FromBase64String(s));
            // The session token is Base64 text that decodes to 32 lowercase hex digits.
            Assert.Matches("^[0-9a-f]{32}$", Decoded(token));
            // After the prefix, each opened URL is Base64 of the decoded token, a dash and the
            // amount. The typed 750 comes first, then 100 from the first preset item.
            Assert.Equal(new[] { Decoded(token) + "-750", Decoded(token) + "-100" },
                Engine.Log.Where(l => l.StartsWith(prefix)).Select(l => Decoded(l.Substring(prefix.Length))).ToArray());
            g.Do("call " + Dep + " DepositView.addCash");
            // addCash opens a separate page whose last path segment is the raw, still encoded
            // token.
            Assert.Equal("OpenURL http://" + Game.Host + "/users/webpages/buy-chips/" + token, Engine.Log.Last());
            Game.Wait(0.5f);
            // Opening payment pages never credits chips, so the server balance stays at the seeded
            // 2500.
            Assert.Equal(2500m, g.Server.State.FindUser("alice").realChips);
        }

        [Fact]
        public void Withdraw_ChecksAmountAndWinnings_AcceptsAndRefreshesWithdrawalHistory()
        {
            using var g = Boot();
            // The history dialog is opened first so that it is active when a successful request
            // refreshes it, as checked at the end.
            Show(g, A + "/DialogWithdrawalHistoryView");
            Show(g, W);
            g.Do("call " + W + " WalletTabView.withdrawClick");
            Game.Wait(0.2f);
            g.Until(() => Text(Wd + "/totalAmount") == "400.00", "winnings");
            Assert.Equal("alice", Text(Wd + "/playerId"));
            // An empty amount is ignored without opening any dialog.
            g.Do("call " + Wd + " WithdrawView.withdrw");
            Assert.False(Shown(Dlg));
            // Amounts under 100, with decimals, non-numeric or eleven digits long all get the same
            // minimum-redeem dialog.
            foreach (string amount in new[] { "99", "150.5", "abc", "99999999999" })
            {
                g.Do("set " + Wd + "/redeemAmount " + amount);
                g.Do("call " + Wd + " WithdrawView.withdrw");
                Assert.Equal("Please Enter Minimum Redeem Rs.100", Text(Simple));
            }
            // 500 exceeds the 400.00 winnings. 300 by UPI fails because no UPI id is stored. Both
            // errors show in the inline message field, not in a dialog.
            foreach (var (amount, type, error) in new[] { ("500", "BANK", "You can redeem only your winnings: Rs.400.00."), ("300", "UPI", "Please add your UPI id.") })
            {
                g.Do("set " + Wd + "/redeemAmount " + amount);
                g.Do("set " + Wd + "/dropdown " + type);
                g.Do("call " + Wd + " WithdrawView.withdrw");
                g.Until(() => Text(Wd + "/message") == error, error);
            }
            // redeemAmount still holds 300 from the last loop pass, so switching back to BANK
            // submits a valid 300 request.
            g.Do("set " + Wd + "/dropdown BANK");
            g.Do("call " + Wd + " WithdrawView.withdrw");
            g.Until(() => Shown(Simple) && Text(Simple).StartsWith("Your redeem request accepted"), "accepted dialog");
            Assert.Contains("Account No. 50100123456789 ", Text(Simple));
            // After acceptance the inline message names the new transaction and the amount field
            // is cleared.
            Assert.Equal(("Redeem request TXN1004 of Rs.300.00 received.", ""), (Text(Wd + "/message"), Engine.Find(Wd + "/redeemAmount").GetComponent<InputField>().text));
            var u = g.Server.State.FindUser("alice");
            // The 300 comes out of both balances: winnings 400 to 100, real chips 2500 to 2200.
            Assert.Equal((100m, 2200m), (u.winning, u.realChips));
            g.Until(() => Text("Dashboard/realChips") == "₹ 2200", "header balance");
            const string L = A + "/DialogWithdrawalHistoryView/List";
            // The new pending request appears above the older approved 500 withdrawal.
            g.Until(() => Col(L, "TrIdTV").StartsWith("TXN1004"), "refreshed withdrawal history");
            Assert.Equal(("300.00|500.00", "Pending|Approved"), (Col(L, "Amount"), Col(L, "Status")));
        }

        [Fact]
        public void Withdraw_WithoutVerifiedKyc_OpensTheKycDialog()
        {
            // Winnings are raised to 500 before boot, so 200 passes the amount and winnings
            // checks. The block can then only come from the KYC state.
            using var g = Boot("bobby", s => s.State.FindUser("bobby").winning = 500);
            Show(g, W);
            g.Do("call " + W + " WalletTabView.withdrawClick");
            Game.Wait(0.2f);
            g.Do("set " + Wd + "/redeemAmount 200");
            g.Do("call " + Wd + " WithdrawView.withdrw");
            // Instead of submitting, the wallet is replaced by the account tab view and the
            // winnings stay at 500.
            g.Until(() => Shown(A + "/AccountTabView"), "KYC dialog");
            Assert.False(Shown(W));
            Assert.Equal(500m, g.Server.State.FindUser("bobby").winning);
        }

        [Fact]
        public void TransactionHistory_ListsNewestFirst_EmptyTextWhenNone()
        {
            using (var g = Boot())
            {
                Show(g, W);
                g.Do("call " + W + " WalletTabView.historyClick");
                const string L = W + "/WithdrawHistoryView/List";
                // The scale is set on the list before rows arrive. The first row's localScale must
                // then equal the same vector, not the default one.
                Engine.Find(L).transform.localScale = new Vector3(0.5f, 0.8f, 1);
                g.Until(() => Engine.Find(L).transform.childCount == 3, "transactions");
                Assert.Equal(new Vector3(0.5f, 0.8f, 1), Engine.Find(L).transform.GetChild(0).localScale);
                // Rows run newest first, by descending transaction id.
                Assert.Equal("TXN0903|TXN0902|TXN0901", Col(L, "SerialNo"));
                Assert.Equal(("Withdraw|Deposit|Deposit", "2500.00|3000.00|1000.00"), (Col(L, "Status"), Col(L, "FinalAmount")));
                // The newest entry is dated three days back in local time. "dd MMM yyyy" is 11
                // characters, which is why only that prefix is compared.
                Assert.Equal(DateTime.UtcNow.AddDays(-3).ToLocalTime().ToString("dd MMM yyyy"), Col(L, "DateNTime").Substring(0, 11));
                Assert.False(Shown(W + "/WithdrawHistoryView/emptyText"));
            }
            // carol has no transactions, so only the empty text is expected.
            using (var g = Boot("carol"))
            {
                Show(g, W);
                g.Do("call " + W + " WalletTabView.historyClick");
                g.Until(() => Shown(W + "/WithdrawHistoryView/emptyText"), "empty text");
            }
        }

        [Fact]
        public void DepositHistory_ListsTheDeposits()
        {
            using var g = Boot();
            const string L = A + "/DepositHistoryView/List";
            // The scale is set before the view is shown, so rows created on showing can be checked
            // against it.
            Engine.Find(L).transform.localScale = new Vector3(0.5f, 0.8f, 1);
            Show(g, A + "/DepositHistoryView");
            g.Until(() => Engine.Find(L).transform.childCount == 2, "deposits");
            Assert.Equal(new Vector3(0.5f, 0.8f, 1), Engine.Find(L).transform.GetChild(0).localScale);
            // Deposits are listed with id, amount and payment type per row, newest first.
            Assert.Equal(("TXN0902|TXN0901", "2000.00|1000.00", "Net Banking|UPI"), (Col(L, "TidValue"), Col(L, "Amount"), Col(L, "TTypeValue")));
        }

        [Fact]
        public void BonusHistory_ListsTheBonuses()
        {
            using var g = Boot();
            const string L = A + "/BonusHistoryView/List";
            Engine.Find(L).transform.localScale = new Vector3(0.5f, 0.8f, 1);
            Show(g, A + "/BonusHistoryView");
            g.Until(() => Engine.Find(L).transform.childCount == 2, "bonuses");
            Assert.Equal(new Vector3(0.5f, 0.8f, 1), Engine.Find(L).transform.GetChild(0).localScale);
            Assert.Equal(("Deposit Bonus|Welcome Bonus", "100.00|50.00"), (Col(L, "Type"), Col(L, "ReleaseBonus")));
            // Status is a nested Text under each row, so Col cannot read it; the first row is read
            // directly.
            Assert.Equal("active", Engine.Find(L).transform.GetChild(0).Find("Status/Text").GetComponent<Text>().text);
        }

        [Fact]
        public void GameHistory_ListsThePlayedGames()
        {
            using var g = Boot();
            g.Do("call Dashboard DashboardView.openGameHistory");
            const string L = Dlg + "/GameHistoryView/List";
            g.Until(() => Engine.Find(L).transform.childCount == 2, "games");
            // Serial numbers count up from 1 while the room names come newest first.
            Assert.Equal(("1|2", "R902|R901", "90.00|0.00"), (Col(L, "SerialNo"), Col(L, "RoomName"), Col(L, "TotalAmount")));
        }

        [Fact]
        public void MyGames_ListsTheOpenTables_JoinOpensTheTab()
        {
            using var g = Boot();
            Show(g, A + "/MyGamesView");
            Assert.True(Shown(A + "/MyGamesView/emptyText"));
            // The view is hidden again so that the later Show activates it anew after the table is
            // joined.
            g.Do("call " + A + "/MyGamesView GameObject.SetActive false");
            JoinTable(g);
            // Going to the lobby closes the table window, but the table stays in the open games
            // list.
            g.Do("call Dashboard GameWindowsController.gotoLobby");
            Game.Wait(0.1f);
            Assert.False(Shown("Dashboard/GameWindows/GameWindow(Clone)"));
            Show(g, A + "/MyGamesView");
            const string L = A + "/MyGamesView/List";
            // The row shows the bet-1 two-player table joined in JoinTable.
            Assert.Equal(("₹ 1", "2", "R1"), (Col(L, "EntryFees"), Col(L, "Players"), Col(L, "RoomName")));
            Assert.False(Shown(A + "/MyGamesView/emptyText"));
            // Joining from the row closes My Games and reopens the table window.
            g.Do("click " + L + "/MyGameRow(Clone)/Join");
            Assert.False(Shown(A + "/MyGamesView"));
            Assert.True(Shown("Dashboard/GameWindows/GameWindow(Clone)"));
        }
    }
}
