// Refer and earn (tabs, e-mail invites, my invites, rewards), daily free cash, lobby leaderboard, in-play chips tooltip.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Rummy.Tests.Game;
using static Rummy.Tests.WalletTests;

namespace Rummy.Tests
{
    /// <summary>
    /// Tests the refer-and-earn dialog, the daily free cash panel, the lobby leaderboard and the
    /// in-play chips tooltip, each against the seeded server users. Refer signs in through the
    /// shared Boot and then opens the refer dialog. Add types each entry into the dialog's input
    /// and calls addEmail for it. Checks compare the drawn lists, read with Col, against the
    /// server's user records, read with U. The tests rely on the seeded state: one address already
    /// in the user's invites, two referred players, one of whose rewards is already collected, and
    /// a daily-claim day per user.
    /// </summary>
    public class ReferTests
    {
        /// <summary>
        /// Paths to the refer tabs, the refer-now panel, the shared message text, and the daily
        /// cash and leaderboard panels under the account view.
        /// </summary>
        const string R = "Dashboard/Dialogs/ReferTabs", E = R + "/ReferEarnView", Msg = "Dashboard/Dialogs/DialogSimpleMessageView/Message",
            Daily = "Dashboard/Account/DailyFreeCashView", Board = "Dashboard/Account/LobbyLeaderBoardView";

        static Game Refer(string user = "alice")
        {
            var g = Boot(user);
            g.Do("call Dashboard DashboardView.openReferNEarnDialog");
            Game.Wait(0.2f);
            return g;
        }

        static void Add(Game g, params string[] emails)
        {
            // The value is quoted so that an empty entry still reaches the input as an empty
            // string.
            foreach (var e in emails) { g.Do("set " + E + "/inputEmail \"" + e + "\""); g.Do("call " + E + " ReferEarnView.addEmail"); }
        }

        /// <summary>
        /// Reads the server-side record, not what the client shows.
        /// </summary>
        static GameServer.User U(Game g, string name) => g.Server.State.FindUser(name);

        [Fact]
        public void Tabs_ShowThePanelOfTheChosenToggle()
        {
            using var g = Refer();
            g.Do("set " + R + "/Tabs/MyInvite on");
            // Each toggle shows its own panel and hides the other two.
            Assert.Equal((false, false, true), (Shown(E), Shown(R + "/MyRewardsView"), Shown(R + "/MyInvitesView")));
            g.Do("set " + R + "/Tabs/MyReward on");
            Assert.Equal((false, true, false), (Shown(E), Shown(R + "/MyRewardsView"), Shown(R + "/MyInvitesView")));
            g.Do("set " + R + "/Tabs/ReferNow on");
            Assert.Equal((true, false, false), (Shown(E), Shown(R + "/MyRewardsView"), Shown(R + "/MyInvitesView")));
        }

        [Fact]
        public void InviteByEmail_AddDeleteSend_ShowsTheReplyAndClearsTheList()
        {
            using var g = Refer();
            // An empty entry adds no row.
            Add(g, "");
            Assert.Equal(0, Engine.Find(E + "/Emails").transform.childCount);
            Add(g, "ravi@example.com", "x@y", "neha@example.com");
            Assert.Equal(("3/25", "ravi@example.com|x@y|neha@example.com"), (Text(E + "/totalEmailText"), Col(E + "/Emails", "Text")));
            // The close button is made the selected object before its click runs, as a real tap
            // would do, and it removes the third row only.
            var close = Engine.Find(E + "/Emails").transform.GetChild(2).Find("close").gameObject;
            EventSystem.current.SetSelectedGameObject(close, null);
            close.GetComponent<Button>().onClick.Invoke();
            Game.Wait(0.1f);
            Assert.Equal(("2/25", "ravi@example.com|x@y"), (Text(E + "/totalEmailText"), Col(E + "/Emails", "Text")));
            g.Do("call " + E + " ReferEarnView.sendInvite");
            g.Until(() => Shown(Msg), "reply dialog");
            // Only one of the two remaining entries is a valid address. The invalid one is named
            // in the reply, and the list is cleared afterwards.
            Assert.Equal("Invitation sent to 1 friend(s). Not valid e-mail id: x@y.", Text(Msg));
            Game.Wait(0.1f);
            Assert.Equal(("0/25", 0), (Text(E + "/totalEmailText"), Engine.Find(E + "/Emails").transform.childCount));
            // The stored invites are the address seeded earlier followed by the one valid address
            // just sent.
            Assert.Equal(new[] { "friend1@example.com", "ravi@example.com" }, U(g, "alice").invites);
        }

        [Fact]
        public void InviteByEmail_CapsTheListAt25_KeepsItWhenNothingValidIsSent()
        {
            using var g = Refer();
            // 26 entries are added, but the list stops at 25.
            Add(g, Enumerable.Range(1, 26).Select(i => "bad" + i).ToArray());
            Assert.Equal(("25/25", 25), (Text(E + "/totalEmailText"), Engine.Find(E + "/Emails").transform.childCount));
            g.Do("call " + E + " ReferEarnView.sendInvite");
            g.Until(() => Shown(Msg), "reply dialog");
            Assert.StartsWith("No invitation sent. Not valid e-mail id: bad1, bad2,", Text(Msg));
            // When nothing valid is sent, the 25 entries stay listed and the stored invites keep
            // only their one seeded address.
            Assert.Equal(("25/25", 1), (Text(E + "/totalEmailText"), U(g, "alice").invites.Count));
        }

        [Fact]
        public void MyInvites_ListsTheReferredPlayersAndInvitedAddresses()
        {
            using var g = Refer();
            g.Do("set " + R + "/Tabs/MyInvite on");
            g.Until(() => Engine.Find(R + "/MyInvitesView/List").transform.childCount == 3, "invites");
            // The two referred players, shown by display name, come first, followed by the invited
            // address.
            Assert.Equal("Bobby Kumar|Carol Singh|friend1@example.com", Col(R + "/MyInvitesView/List", "Text"));
        }

        [Fact]
        public void MyRewards_CollectsAnActiveRewardOnce()
        {
            using var g = Refer();
            g.Do("set " + R + "/Tabs/MyReward on");
            var list = Engine.Find(R + "/MyRewardsView/List").transform;
            g.Until(() => list.childCount == 2, "rewards");
            Assert.Equal(("bobby|carol", "100 Points|100 Points"), (Col(R + "/MyRewardsView/List", "Name"), Col(R + "/MyRewardsView/List", "Points")));
            Button Btn(int i) => list.GetChild(i).Find("Button").GetComponent<Button>();
            // The first reward is already collected, so its button is disabled. Only the second
            // can be claimed.
            Assert.Equal((false, true), (Btn(0).interactable, Btn(1).interactable));
            Btn(1).onClick.Invoke();
            g.Until(() => list.childCount == 2 && !Btn(1).interactable, "collected row");
            // After the claim both referred players are in rewardsCollected, and the button of the
            // second row is disabled.
            Assert.Equal((1300m, "bobby|carol"), (U(g, "alice").pointChips, string.Join("|", U(g, "alice").rewardsCollected)));
        }

        [Fact]
        public void DailyFreeCash_ShowsTheWeek_ClaimsTodayOnce()
        {
            using var g = Boot();
            // The seeded user is on day 3, and the lobby badge reflects it before the panel opens.
            g.Until(() => Text("Dashboard/LobbyView/Daily7View/daysText") == "Day 3 Claim", "lobby badge");
            Show(g, Daily);
            g.Until(() => Text(Daily + "/Days/Day7/amountText") == "₹50", "daily list");
            Assert.Equal(("₹15", "Login and Claim", "Play 3 games and Claim", "Bonus"),
                (Text(Daily + "/Days/Day3/amountText"), Text(Daily + "/Days/Day3/conditionText"), Text(Daily + "/Days/Day7/conditionText"), Text(Daily + "/Days/Day2/bonusTypeText")));
            var today = Engine.Find(Daily + "/Days/Day3").transform;
            // Today's card is scaled to 1.2 and moved to sibling index 6, so it is drawn after the
            // other days.
            Assert.Equal((1.2f, 6, true), (today.localScale.x, today.GetSiblingIndex(), Shown(Daily + "/Days/Day3/animator")));
            Assert.Equal(("Day\n3", "Claim Now", true), (Text(Daily + "/Collect/Day"), Text(Daily + "/Collect/Text"), Engine.Find(Daily + "/Collect").GetComponent<Button>().interactable));
            g.Do("call " + Daily + " DailyFreeCashView.getCashRewards");
            g.Until(() => Shown("Popups/MessageView"), "claim reply");
            Assert.Equal("Day 3 reward of ₹15 added to your cash balance.", Text("Popups/MessageView/Message"));
            // 2500 + 15 = 2515: the day-3 amount added to the real cash balance.
            Assert.Equal(2515m, U(g, "alice").realChips);
            g.Until(() => Text("Dashboard/realChips") == "₹ 2515", "header balance");
            Game.Wait(0.5f);
            // The panel is hidden and shown again, so the button state comes from a fresh load; a
            // second claim on the same day is disabled.
            g.Do("call " + Daily + " GameObject.SetActive false");
            Show(g, Daily);
            Assert.False(Engine.Find(Daily + "/Collect").GetComponent<Button>().interactable);
        }

        [Fact]
        public void DailyFreeCash_RefusesAGamesDayBeforeTheGames_AndShowsCollected()
        {
            // Day 5 needs two games played today, and the seeded user has played one. The claim is
            // refused and the balance stays at 2500.
            using (var g = Boot("alice", s => s.State.FindUser("alice").dailyDay = 5))
            {
                g.Until(() => Text("Dashboard/LobbyView/Daily7View/daysText") == "Day 5 Claim", "lobby badge");
                Show(g, Daily);
                g.Until(() => Text(Daily + "/Days/Day7/amountText") == "₹50", "daily list");
                g.Do("call " + Daily + " DailyFreeCashView.getCashRewards");
                g.Until(() => Shown("Popups/MessageView"), "claim reply");
                Assert.Equal("Play 2 games today to claim this reward (played 1).", Text("Popups/MessageView/Message"));
                Assert.Equal(2500m, U(g, "alice").realChips);
            }
            using (var g = Boot("david"))
            {
                g.Until(() => Text("Dashboard/LobbyView/Daily7View/daysText") == "Day 7 Claim", "lobby badge");
                Show(g, Daily);
                // This user has already collected the day-7 reward, so the button reads Collected
                // and is disabled.
                g.Until(() => Text(Daily + "/Collect/Text") == "Collected", "collected");
                Assert.False(Engine.Find(Daily + "/Collect").GetComponent<Button>().interactable);
            }
        }

        [Fact]
        public void LeaderBoard_RanksByWinnings_BadgesTopThree_EmptyForFacebook()
        {
            // The extra game makes carol's total 10.00, created now, so carol appears on the daily
            // board as well.
            using var g = Boot("alice", s => s.State.FindUser("carol").games.Add(new Dictionary<string, string>
                { ["ROOM_NAME"] = "R906", ["AMOUNT"] = "5.00", ["TOTAL_AMOUNT"] = "10.00", ["CREATED_TIME"] = GameServer.Server.Ms() }));
            Show(g, Board);
            const string L = Board + "/List";
            g.Until(() => Col(L, "nameText") == "david|alice|carol", "daily board");
            Assert.Equal("135.00|90.00|10.00", Col(L, "amountText"));
            g.Do("call " + Board + " LobbyLeaderBoardView.weeklyTab");
            // The weekly board adds bobby. The first three rows show a badge image in place of the
            // rank text, and from the fourth row on the number is shown.
            g.Until(() => Col(L, "nameText") == "david|alice|bobby|carol", "weekly board");
            var rows = Engine.Find(L).transform;
            Assert.Equal((true, false), (rows.GetChild(0).Find("rankImage").gameObject.activeSelf, rows.GetChild(0).Find("rankText").gameObject.activeSelf));
            Assert.Equal((false, "4"), (rows.GetChild(3).Find("rankImage").gameObject.activeSelf, rows.GetChild(3).Find("rankText").GetComponent<Text>().text));
            // The Facebook-friends tab has no records and empties the list.
            g.Do("call " + Board + " LobbyLeaderBoardView.fbFriendTab");
            g.Until(() => Text(Board + "/emptyText") == "No record found!", "empty board");
            Assert.Equal(0, rows.childCount);
        }

        [Fact]
        public void InPlayChips_TooltipsShowTheChipsOnTables_AskedAtMostEvery30s()
        {
            int asked = 0;
            using var g = Boot("alice", s =>
            {
                var h = s.Handlers["GET_IN_PLAY_CHIPS"];
                // Wraps the server handler to count requests while still answering them.
                s.Handlers["GET_IN_PLAY_CHIPS"] = (x, p) => { asked++; h(x, p); };
            });
            JoinTable(g);
            const string V = "Dashboard/LobbyView/InPlayChipsView";
            g.Do("call " + V + " InPlayChipsView.OnPointerEnter null");
            g.Until(() => Engine.Find(V + "/RealChips").GetComponent<ToolTipView>().toolTipText == "In Play 1.00", "real chips tooltip");
            Assert.Equal("In Play 0.00", Engine.Find(V + "/PlayChips").GetComponent<ToolTipView>().toolTipText);
            // A second hover within the 30-second window reuses the last answer without a new
            // request.
            g.Do("call " + V + " InPlayChipsView.OnPointerEnter null");
            Game.Wait(1);
            Assert.Equal(1, asked);
            Game.Wait(30);
            g.Do("call " + V + " InPlayChipsView.OnPointerEnter null");
            g.Until(() => asked == 2, "second request");
        }
    }
}
