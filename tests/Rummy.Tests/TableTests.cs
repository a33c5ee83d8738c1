// Table jobs: one hand through the table window (setup, waiting, cut, deal, turns, pick, arrange, discard, show, declare, result, next game) and the client rules they rest on.
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Rummy.Tests
{
    public class TableTests
    {
        const string Sel = "Dashboard/LobbyView/GameSelectionView", W = "Dashboard/GameWindows/GameWindow(Clone)";
        const string Alice = "{\"username\":\"alice\",\"password\":\"alice123\"}";
        // Cut joker, open card, then alice's 13: pure runs H A-2-3, S 5-8, C J-Q-K and a set of nines.
        static readonly string[] ValidHand = { "D07", "H13", "H01", "H02", "H03", "S05", "S06", "S07", "S08", "D09", "C09", "H09", "C11", "C12", "C13" };

        // Joins the 2-player cash point table from the lobby row, as a person taps Join and confirms; the server seats itself after a short wait.
        static Game Seated(Action<Server> prepare = null)
        {
            var g = new Game(intentData: Alice, prepare: s =>
            {
                s.StartSeconds = 2; s.SeatWait = 0.3; s.CutWait = 1; s.DealWait = 0.3; s.BotWait = 0.3;
                prepare?.Invoke(s);
            });
            g.Until(() => Engine.Find(Sel + "/List/GameRow(Clone)") != null && PlayerPrefs.GetString("LATITUDE", "") != "", "lobby row");
            Game.Wait(0.3f);
            g.Do("click " + Sel + "/List/GameRow(Clone)/Join");
            Game.Wait(0.1f);
            g.Do("click Dashboard/Dialogs/DialogJoinConfirm/Buttons/Yes");
            g.Until(() => Engine.Find(W) != null, "table window");
            return g;
        }

        static GameBoardController Gbc => Engine.Find(W).GetComponent<GameBoardController>();
        static GameBoardView Gbv => Engine.Find(W).GetComponent<GameBoardView>();
        static Transform Hand => Engine.Find(W + "/HandArea/Hand").transform;
        static List<GameObject> Cards() => Kids(Hand).SelectMany(Kids).Where(c => c.GetComponent<CardProperty>() != null).Select(c => c.gameObject).ToList();
        static IEnumerable<Transform> Kids(Transform t) => Enumerable.Range(0, t.childCount).Select(t.GetChild);
        static string[] Codes(Transform group) => Kids(group).Select(c => c.name).ToArray();
        static string[][] Groups() => Kids(Hand).Where(g => g.childCount > 0).Select(Codes).ToArray();
        static GameObject Card(string code) => Cards().First(c => c.name == code);
        static string Text(string path) => Engine.Find(path).GetComponent<Text>().text;
        static bool Active(string path) => Engine.Find(path) != null && Engine.Find(path).activeInHierarchy;
        static bool Turn(string user) => Gbc.getDeckCardForPick()?.GetUtfString("USER_NAME") == user;
        static void Tap(GameObject card) => card.GetComponent<CardClick>().OnPointerClick(null);
        static void Tap(params string[] codes) { foreach (var c in codes) Tap(Card(c)); }

        // The server's record of the room's deal.
        static T Deal<T>(Game g, Func<Play, T> f) { lock (g.Server.Sync) return f(g.Server.Rooms["R1"].Play); }
        static List<string> ServerHand(Game g, string user = "alice") => Deal(g, p => p.Hands[user].Select(Server.Code).ToList());

        static void MyTurn(Game g)
        {
            g.Until(() => Turn("alice") && Cards().Count == 13, "alice's turn");
            Game.Wait(0.1f);
        }

        [Fact]
        public void WindowSetup_Waiting_CutForSeat_Deal()
        {
            using var g = Seated(s => { s.State.FindUser("alice").settings["SHOW_DISCARDS_ON_PROFILE"] = "0"; s.Stack.AddRange(ValidHand); });
            // Setup: game info from the record; the settings panel, once opened, takes GET_GAME_SETTINGS (re-sent on each table event).
            g.Do("call " + W + "/DialogTopHow DialogTopHow.openSettingDialog");
            g.Until(() => Engine.Find(W + "/SettingView/Discards/Off").GetComponent<Toggle>().isOn, "settings applied");
            Assert.Equal("1", Text(W + "/GameInfoView/bet"));
            Assert.Equal("Cash", Text(W + "/GameInfoView/gameType"));
            // Waiting and the start countdown: the user in seat 0, the other at seat 3 masked until the game starts.
            g.Until(() => Active(W + "/Dialogs/MobSimpleMessage") && Text(W + "/Dialogs/MobSimpleMessage/Message").StartsWith("Game will start in"), "start countdown");
            Assert.Matches("^Game will start in [12] second\\(s\\)$", Text(W + "/Dialogs/MobSimpleMessage/Message"));
            Assert.Equal("Alice Sharma", Text(W + "/Seats/Seat0/userFullName"));
            Assert.Equal("Player joined", Text(W + "/Seats/Seat3/userFullName"));
            Assert.False(Active(W + "/Seats/Seat1") || Active(W + "/Seats/Seat2"));
            // Cut for seat: the toss winner's toast, one card at each used seat.
            g.Until(() => Active(W + "/Message") && Text(W + "/Message/Text").EndsWith("won the toss"), "toss toast");
            string winner = g.Server.Rooms["R1"].Play.Order[0].FullName;
            Assert.Equal(winner + " won the toss", Text(W + "/Message/Text"));
            // Deal: the stacked 13 in one group, the cut joker and the open card, the other seat's backs, the game id.
            g.Until(() => Cards().Count == 13, "13 cards dealt");
            Assert.Equal(ValidHand.Skip(2).OrderBy(c => c), Cards().Select(c => c.name).OrderBy(c => c));
            Assert.Single(Groups());
            Assert.Equal("D07", Kids(Engine.Find(W + "/Deck").transform).Last().name);
            Assert.Equal("H13", Kids(Engine.Find(W + "/OpenCard").transform).Last().name);
            Assert.Equal("Rummy Bot", Text(W + "/Seats/Seat3/userFullName"));
            Assert.Equal(Deal(g, p => p.Id), Text(W + "/GameInfoView/gameId"));
            Assert.Equal(ServerHand(g).OrderBy(c => c), Cards().Select(c => c.name).OrderBy(c => c));
        }

        [Fact]
        public void Turns_PickFromDeckAndPile_Discard_ExtraTime()
        {
            using var g = Seated(s => { s.TurnSeconds = 3; s.BankSeconds = 2; });
            MyTurn(g);
            // Turn display: the seat's seconds and three life markers.
            Assert.InRange(int.Parse(Text(W + "/Seats/Seat0/timerText")), 1, 30);
            Assert.True(Active(W + "/BankTimer/Life3"));
            // Pick from the deck: the turn's card joins the hand, the server's record has it too.
            string top = Gbc.getDeckCardForPick().GetUtfString("CARD_RESOURCE_VALUE");
            g.Do("call " + W + " GameBoardView.pickDeckCard");
            g.Until(() => Cards().Count == 14 && ServerHand(g).Count == 14, "deck pick");
            Assert.Equal(top, ServerHand(g).Last());
            Assert.Equal(top, Kids(Hand).Last(x => x.childCount > 0).GetChild(Kids(Hand).Last(x => x.childCount > 0).childCount - 1).name);
            // Discard the picked card: it leaves the hand for the open pile; the server's seat takes from the deck and throws it.
            Tap(Card(top));
            g.Do("call " + W + " GameBoardView.discardCard");
            g.Until(() => ServerHand(g).Count == 13 && Turn("rummybot"), "discard");
            Assert.DoesNotContain(top, ServerHand(g));
            MyTurn(g);
            var thrown = Gbc.getLastDiscardedCard();
            Assert.Equal("rummybot", thrown.GetUtfString("USER_NAME"));
            Assert.Equal(thrown.GetUtfString("CARD_RESOURCE_VALUE"), Kids(Engine.Find(W + "/OpenCard").transform).Last().name);
            Assert.DoesNotContain(top, Cards().Select(c => c.name));
            // Pick from the open pile (not a joker here: the server's seat threw a deck card; skip when it is one).
            if (!thrown.GetUtfString("CARD_RESOURCE_VALUE").StartsWith("J") && thrown.GetInt("CARD_VALUE") != Gbc.getDummyCard().GetInt("CARD_VALUE"))
            {
                int deck = Deal(g, p => p.Deck.Count);
                g.Do("call " + W + " GameBoardView.pickDiscardCard");
                g.Until(() => Cards().Count == 14 && ServerHand(g).Count == 14, "open pile pick");
                Assert.Equal(thrown.GetUtfString("CARD_INDEX"), Deal(g, p => p.Picked.GetUtfString("CARD_INDEX")));
                Assert.Equal(deck, Deal(g, p => p.Deck.Count));
            }
            // Time runs out: extra time (BANK_TIMER), then the server throws the card for the user and the next turn shows a life less.
            g.Until(() => Turn("rummybot"), "turn passed after extra time", 20);
            MyTurn(g);
            Assert.Equal(13, ServerHand(g).Count);
            Assert.True(Active(W + "/BankTimer/Life2"));
            Assert.False(Active(W + "/BankTimer/Life3"));
        }

        [Fact]
        public void Arrange_Show_Declare_Result_NextGame()
        {
            using var g = Seated(s => s.Stack.AddRange(ValidHand));
            MyTurn(g);
            g.Do("call " + W + " GameBoardView.pickDeckCard");
            g.Until(() => Cards().Count == 14, "pick");
            Game.Wait(0.6f);
            string picked = ServerHand(g).Last();
            // Sort: one group splits into suit groups, shown S, J, H, D, C, each sorted.
            g.Do("call " + W + " GameBoardView.sort");
            Game.Wait(0.6f);
            var groups = Groups();
            Assert.Equal(groups.Select(x => x[0][0]).Distinct().ToArray(), groups.Select(x => x[0][0]).ToArray());
            Assert.Equal(new[] { "S05", "S06", "S07", "S08" }, groups.First(x => x.Contains("S05")).Where(c => c != picked));
            Assert.True(groups.All(x => x.SequenceEqual(x.OrderBy(c => c, StringComparer.Ordinal))));
            // Group: two or more selected cards swap the sort button for the group button; the new group comes first.
            Tap("H09", "D09", "C09");
            Assert.True(Active(W + "/cardGroup") && !Active(W + "/sortButton"));
            g.Do("call " + W + " GameBoardView.groupClick");
            Game.Wait(0.3f);
            Assert.Equal(new[] { "H09", "D09", "C09" }, Groups()[0]);
            // Show: one selected card after the pick shows the show button; the confirm sends the groups without it.
            Tap(Card(picked));
            Assert.True(Active(W + "/showButton"));
            g.Do("call " + W + " GameBoardView.showCardRequest");
            Game.Wait(0.2f);
            Assert.Equal("Are you sure you want to finish?", Text(W + "/Dialogs/ConfirmMessage/Message"));
            g.Do("click " + W + "/Dialogs/ConfirmMessage/Buttons/Yes");
            // Meld: REQUSET_SHOW_CARD opens the hangers; groups go to hangers, then declare.
            g.Until(() => Active(W + "/CardShowView"), "meld hangers");
            Game.Wait(1.2f);
            Assert.Equal(picked, Kids(Engine.Find(W + "/FinishArea/FinishCard").transform).Single().name);
            g.Do("call " + W + " GameBoardView.meldGroup1");
            g.Do("call " + W + " GameBoardView.meldGroup1");
            Game.Wait(0.3f);
            Assert.Equal(new[] { "H09", "D09", "C09" }, Codes(Engine.Find(W + "/CardShowView/Hanger1").transform.GetChild(0)));
            g.Do("call " + W + " GameBoardView.requestResultCard");
            Game.Wait(0.2f);
            Assert.Equal("Are you sure you want to declare?", Text(W + "/Dialogs/ConfirmMessage/Message"));
            g.Do("click " + W + "/Dialogs/ConfirmMessage/Buttons/Yes");
            // Result: the declarer wins, the other seat loses its points; then the next game countdown.
            g.Until(() => Active(W + "/Dialogs/DialogResultView"), "result dialog");
            var mine = Kids(Engine.Find(W + "/Dialogs/DialogResultView/Rows").transform).First(r => r.GetComponent<TableResultRowView>() != null && r.Find("Col1/Name").GetComponent<Text>().text == "Alice Sharma");
            Assert.Equal("Winner", mine.Find("resultText").GetComponent<Text>().text);
            Assert.Equal(4, Kids(mine.Find("Cards")).Count(x => x.childCount > 0));
            g.Until(() => Text(W + "/Dialogs/DialogResultView/timerValues").StartsWith("Next game starts in"), "next game countdown");
            Assert.True(Engine.Find(W + "/Dialogs/DialogResultView/leaveGame").GetComponent<Button>().interactable);
            g.Until(() => !Engine.Find(W + "/Dialogs/DialogResultView/leaveGame").GetComponent<Button>().interactable, "leave locked under 6 s");
            Assert.Equal("Next game starts in 6 seconds", Text(W + "/Dialogs/DialogResultView/timerValues"));
            g.Until(() => Deal(g, p => p.State) == 1 && Active(W + "/Dialogs/MobSimpleMessage"), "next game start countdown", 30);
        }
    }
}
