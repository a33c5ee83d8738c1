// Table jobs: one hand through the table window (setup, waiting, cut, deal, turns, pick, arrange, discard, show, declare, result, next game) and the client rules they rest on.
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Rummy.Tests.Game;

namespace Rummy.Tests
{
    public class TableTests
    {
        const string Sel = "Dashboard/LobbyView/GameSelectionView", W = "Dashboard/GameWindows/GameWindow(Clone)";
        // Cut joker, open card, then alice's 13: pure runs H A-2-3, S 5-8, C J-Q-K and a set of nines.
        static readonly string[] ValidHand = { "D07", "H13", "H01", "H02", "H03", "S05", "S06", "S07", "S08", "D09", "C09", "H09", "C11", "C12", "C13" };
        // Then the server's seat's 13 and the deck's top cards (give pairs: whoever plays first, alice's first pick is the second).
        static string[] Stacked(params string[] deck) => ValidHand.Concat(new[] { "D01", "D02", "D03", "D04", "D05", "D06", "D08", "D10", "D11", "D12", "D13", "S01", "S02" }).Concat(deck).ToArray();

        // Joins the 2-player cash point table from the lobby row, as a person taps Join and confirms; the server seats itself after a short wait.
        static Game Seated(Action<Server> prepare = null)
        {
            var g = new Game(intentData: SignIn("alice"), prepare: s =>
            {
                s.StartSeconds = 2; s.SeatWait = 0.3; s.CutWait = 1; s.DealWait = 0.3; s.BotWait = 0.3;
                prepare?.Invoke(s);
            });
            g.Until(() => Engine.Find(Sel + "/List/GameRow(Clone)") != null && Engine.Find("Dashboard/LobbyView/tournaList/TournaRow(Clone)") != null && PlayerPrefs.GetString("LATITUDE", "") != "", "lobby row");
            Game.Wait(0.3f);
            g.Do("click " + Sel + "/List/GameRow(Clone)/Join");
            Game.Wait(0.1f);
            g.Do("click Dashboard/Dialogs/DialogJoinConfirm/Buttons/Yes");
            g.Until(() => Engine.Find(W) != null, "table window");
            return g;
        }

        static GameBoardController Gbc => Engine.Find(W).GetComponent<GameBoardController>();
        static Transform Hand => Engine.Find(W + "/HandArea/Hand").transform;
        static List<GameObject> Cards() => Kids(Hand).SelectMany(Kids).Where(c => c.GetComponent<CardProperty>() != null).Select(c => c.gameObject).ToList();
        static IEnumerable<Transform> Kids(Transform t) => Enumerable.Range(0, t.childCount).Select(t.GetChild);
        static string[] Codes(Transform group) => Kids(group).Select(c => c.name).ToArray();
        static string[][] Groups() => Kids(Hand).Where(g => g.childCount > 0).Select(Codes).ToArray();
        static GameObject Card(string code) => Cards().First(c => c.name == code);
        static bool Turn(string user) => Gbc.getDeckCardForPick()?.GetUtfString("USER_NAME") == user;
        static void Tap(GameObject card) => card.GetComponent<CardClick>().OnPointerClick(null);
        static void Tap(params string[] codes) { foreach (var c in codes) Tap(Card(c)); }

        // The server's record of the room's deal.
        static T Deal<T>(Game g, Func<Play, T> f) { lock (g.Server.Sync) return f(g.Server.Rooms["R1"].Play); }
        static List<string> ServerHand(Game g) => Deal(g, p => p.Hands["alice"].Select(Server.Code).ToList());
        static T Locked<T>(Game g, Func<T> f) { lock (g.Server.Sync) return f(); }

        static void MyTurn(Game g)
        {
            g.Until(() => Turn("alice") && Cards().Count == 13, "alice's turn");
            Game.Wait(0.1f);
        }

        [Fact]
        public void WindowSetup_Waiting_CutForSeat_Deal()
        {
            using var g = Seated(s => { s.State.FindUser("alice").settings["SHOW_DISCARDS_ON_PROFILE"] = "0"; s.Stack.AddRange(ValidHand); s.BotWait = 3; });
            // Setup: game info from the record; the settings panel, once opened, takes GET_GAME_SETTINGS (re-sent on each table event).
            g.Do("call " + W + "/DialogTopHow DialogTopHow.openSettingDialog");
            g.Until(() => Engine.Find(W + "/SettingView/Discards/Off").GetComponent<Toggle>().isOn, "settings applied");
            Assert.Equal("1", Text(W + "/GameInfoView/bet"));
            Assert.Equal("Cash", Text(W + "/GameInfoView/gameType"));
            // Waiting and the start countdown: the user in seat 0, the other at seat 3 masked until the game starts.
            g.Until(() => Shown(W + "/Dialogs/MobSimpleMessage") && Text(W + "/Dialogs/MobSimpleMessage/Message").StartsWith("Game will start in"), "start countdown");
            Assert.Matches("^Game will start in [12] second\\(s\\)$", Text(W + "/Dialogs/MobSimpleMessage/Message"));
            Assert.Equal("Alice Sharma", Text(W + "/Seats/Seat0/userFullName"));
            Assert.Equal("Player joined", Text(W + "/Seats/Seat3/userFullName"));
            Assert.False(Shown(W + "/Seats/Seat1") || Shown(W + "/Seats/Seat2"));
            // Cut for seat: the toss winner's toast, one card at each used seat.
            g.Until(() => Shown(W + "/Message") && Text(W + "/Message/Text").EndsWith("won the toss"), "toss toast");
            string winner = g.Server.Rooms["R1"].Play.Order[0].FullName;
            Assert.Equal(winner + " won the toss", Text(W + "/Message/Text"));
            // Deal while the LOBBY tab shows: opened again, the stacked 13 in one group, the cut joker and the open card,
            // the other seat's backs, the turn's seconds, the game id.
            g.Do("click Dashboard/TableTabs/LobbyButton");
            Assert.False(Shown(W));
            g.Until(() => Cards().Count == 13 && Gbc.getDeckCardForPick() != null, "13 cards dealt and the first turn, hidden");
            Game.Wait(0.2f);
            g.Do("click Dashboard/TableTabs/R1");
            Assert.True(Shown(W + "/Seats/Seat3/CardsImage"));
            Assert.InRange(int.Parse(Text(W + "/Seats/Seat" + (Turn("alice") ? 0 : 3) + "/timerText")), 1, 30);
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
            using var g = Seated(s => { s.TurnSeconds = 3; s.BankSeconds = 2; s.Stack.AddRange(Stacked("H05", "H05", "S11", "S11")); });
            MyTurn(g);
            // Turn display: the seat's seconds and three life markers.
            Assert.InRange(int.Parse(Text(W + "/Seats/Seat0/timerText")), 1, 30);
            Assert.True(Shown(W + "/BankTimer/Life3"));
            // Pick from the deck: the turn's card joins the hand, the server's record has it too.
            string top = Gbc.getDeckCardForPick().GetUtfString("CARD_INDEX");
            g.Do("call " + W + " GameBoardView.pickDeckCard");
            g.Until(() => Cards().Count == 14 && ServerHand(g).Count == 14, "deck pick");
            Assert.Equal(top, Deal(g, p => p.Hands["alice"].Last().GetUtfString("CARD_INDEX")));
            var last = Kids(Hand).Last(x => x.childCount > 0);
            Assert.Equal(top, last.GetChild(last.childCount - 1).GetComponent<CardProperty>().index);
            // Discard the picked card: it leaves the hand for the open pile; the server's seat takes from the deck and throws it.
            Tap(Cards().First(c => c.GetComponent<CardProperty>().index == top));
            g.Do("call " + W + " GameBoardView.discardCard");
            g.Until(() => ServerHand(g).Count == 13 && Turn("rummybot"), "discard");
            Assert.Equal(top, Deal(g, p => p.Discards["alice"].Single().GetUtfString("CARD_INDEX")));
            // The discards viewer: alice's tab (the first) lists the card she threw.
            string D = W + "/DialogDiscard", card = Deal(g, p => p.Discards["alice"].Single().GetUtfString("CARD_RESOURCE_VALUE"));
            g.Do("call " + W + " DialogBottomChats.openDiscardDialog");
            g.Until(() => Engine.Find(D + "/Scroll/Viewport/Content").transform.childCount > 0, "discards viewer");
            Assert.Equal(("Alice Sharma", true, card), (Text(D + "/Tabs/Tab1/Text"), Shown(D + "/Tabs/Tab2"), string.Join(" ", Codes(Engine.Find(D + "/Scroll/Viewport/Content").transform))));
            MyTurn(g);
            var thrown = Gbc.getLastDiscardedCard();
            Assert.Equal("rummybot", thrown.GetUtfString("USER_NAME"));
            Assert.Equal(thrown.GetUtfString("CARD_RESOURCE_VALUE"), Kids(Engine.Find(W + "/OpenCard").transform).Last().name);
            Assert.DoesNotContain(top, Cards().Select(c => c.GetComponent<CardProperty>().index));
            // Pick from the open pile: the card the server's seat threw.
            int deck = Deal(g, p => p.Deck.Count);
            g.Do("call " + W + " GameBoardView.pickDiscardCard");
            g.Until(() => Cards().Count == 14 && ServerHand(g).Count == 14, "open pile pick");
            Assert.Equal(thrown.GetUtfString("CARD_INDEX"), Deal(g, p => p.Picked.GetUtfString("CARD_INDEX")));
            Assert.Equal(deck, Deal(g, p => p.Deck.Count));
            // Time runs out: extra time (BANK_TIMER), then the server throws the card for the user and the next turn shows a life less.
            g.Until(() => Turn("rummybot"), "turn passed after extra time", 20);
            MyTurn(g);
            Assert.Equal(13, ServerHand(g).Count);
            Assert.True(Shown(W + "/BankTimer/Life2"));
            Assert.False(Shown(W + "/BankTimer/Life3"));
        }

        [Fact]
        public void Arrange_Show_Declare_Result_NextGame()
        {
            using var g = Seated(s => s.Stack.AddRange(Stacked("S12", "S12")));
            MyTurn(g);
            g.Do("call " + W + " GameBoardView.pickDeckCard");
            g.Until(() => Cards().Count == 14, "pick");
            Game.Wait(0.6f);
            const string picked = "S12";
            // Sort: one group splits into suit groups, shown S, J, H, D, C, each sorted.
            g.Do("call " + W + " GameBoardView.sort");
            Game.Wait(0.6f);
            var groups = Groups();
            Assert.Equal(groups.Select(x => x[0][0]).Distinct().ToArray(), groups.Select(x => x[0][0]).ToArray());
            Assert.Equal(new[] { "S05", "S06", "S07", "S08", "S12" }, groups[0]);
            Assert.True(groups.All(x => x.SequenceEqual(x.OrderBy(c => c, StringComparer.Ordinal))));
            // Group: two or more selected cards swap the sort button for the group button; the new group comes first.
            Tap("H09", "D09", "C09");
            Assert.True(Shown(W + "/cardGroup") && !Shown(W + "/sortButton"));
            g.Do("call " + W + " GameBoardView.groupClick");
            Game.Wait(0.3f);
            Assert.Equal(new[] { "H09", "D09", "C09" }, Groups()[0]);
            // Show: one selected card after the pick shows the show button; the confirm sends the groups without it.
            Tap(Card(picked));
            Assert.True(Shown(W + "/showButton"));
            g.Do("call " + W + " GameBoardView.showCardRequest");
            Game.Wait(0.2f);
            Assert.Equal("Are you sure you want to finish?", Text(W + "/Dialogs/ConfirmMessage/Message"));
            g.Do("click " + W + "/Dialogs/ConfirmMessage/Buttons/Yes");
            // Meld: REQUSET_SHOW_CARD opens the hangers; groups go to hangers, then declare.
            g.Until(() => Shown(W + "/CardShowView"), "meld hangers");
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
            g.Until(() => Shown(W + "/Dialogs/DialogResultView"), "result dialog");
            var mine = Kids(Engine.Find(W + "/Dialogs/DialogResultView/Rows").transform).First(r => r.GetComponent<TableResultRowView>() != null && r.Find("Col1/Name").GetComponent<Text>().text == "Alice Sharma");
            Assert.Equal("Winner", mine.Find("resultText").GetComponent<Text>().text);
            Assert.Equal(4, Kids(mine.Find("Cards")).Count(x => x.childCount > 0));
            g.Until(() => Text(W + "/Dialogs/DialogResultView/timerValues").StartsWith("Next game starts in"), "next game countdown");
            Assert.True(Engine.Find(W + "/Dialogs/DialogResultView/leaveGame").GetComponent<Button>().interactable);
            g.Until(() => !Engine.Find(W + "/Dialogs/DialogResultView/leaveGame").GetComponent<Button>().interactable, "leave locked under 6 s");
            Assert.Equal("Next game starts in 6 seconds", Text(W + "/Dialogs/DialogResultView/timerValues"));
            g.Until(() => Deal(g, p => p.State) == 1 && Shown(W + "/Dialogs/MobSimpleMessage"), "next game start countdown", 30);
        }

        [Fact]
        public void PickAndDiscardRules_TurnOwnerJokerPileOnePickAndDrop()
        {
            using var g = Seated(s => s.Stack.AddRange(Stacked("J14", "J14")));
            g.Until(() => (Turn("alice") || Turn("rummybot")) && Cards().Count == 13, "first turn");
            Game.Wait(0.1f);
            if (Turn("alice"))
            {
                // Before the pick: one selected card shows neither discard nor show, and a discard sends nothing.
                Tap(Cards()[0]);
                Assert.False(Shown(W + "/cardDiscard") || Shown(W + "/showButton"));
                g.Do("call " + W + " GameBoardView.discardCard");
                Game.Wait(0.3f);
                Assert.True(Turn("alice") && ServerHand(g).Count == 13);
                Tap(Cards()[0]);
                // One pick per turn; a drop on the discard area throws the dragged card.
                g.Do("call " + W + " GameBoardView.pickDeckCard");
                g.Until(() => Cards().Count == 14, "pick");
                g.Do("call " + W + " GameBoardView.pickDeckCard");
                Assert.Equal("Please discard a card from your hand", Text(W + "/Message/Text"));
                Game.Wait(0.6f);
                var card = Cards()[0];
                string index = card.GetComponent<CardProperty>().index;
                card.GetComponent<DragOrderObject>().OnBeginDrag(null);
                g.Do("call " + W + "/DiscardDrop DragDiscardContainer.OnDrop null");
                g.Until(() => Turn("rummybot"), "drop discard");
                Assert.Equal(index, Deal(g, p => p.Discards["alice"].Single().GetUtfString("CARD_INDEX")));
            }
            // Not the user's turn: no pick; a drop on the discard area with 13 cards is ignored.
            g.Do("call " + W + " GameBoardView.pickDeckCard");
            Assert.Equal("Wait for your turn", Text(W + "/Message/Text"));
            var mine = Cards()[1];
            mine.GetComponent<DragOrderObject>().OnBeginDrag(null);
            g.Do("call " + W + "/DiscardDrop DragDiscardContainer.OnDrop null");
            Assert.Equal(Hand, mine.transform.parent.parent);
            mine.GetComponent<DragOrderObject>().OnEndDrag(null);
            // The server's seat threw a printed joker: it cannot be taken from the pile after the deal's first turn.
            MyTurn(g);
            Assert.Equal("J14", Gbc.getLastDiscardedCard().GetUtfString("CARD_RESOURCE_VALUE"));
            g.Do("call " + W + " GameBoardView.pickDiscardCard");
            Assert.Equal("Joker can't pick from discard deck.", Text(W + "/Message/Text"));
            Game.Wait(0.3f);
            Assert.Equal(13, Cards().Count);
            Assert.Equal(13, ServerHand(g).Count);
        }

        [Fact]
        public void ArrangeRules_AddToGroup_DragReorder_SixGroupLimit()
        {
            using var g = Seated(s => s.Stack.AddRange(ValidHand));
            g.Until(() => Cards().Count == 13 && Gbc.getGameState() >= 5, "deal");
            g.Do("call " + W + " GameBoardView.sort");
            Game.Wait(0.3f);
            // S, H, D, C groups; the add buttons offer the other non-empty groups of the selected card.
            Assert.Equal(new[] { "S", "H", "D", "C" }, Groups().Select(x => x[0].Substring(0, 1)));
            Tap("D09");
            Assert.Equal(new[] { true, true, false, true, false, false }, Enumerable.Range(1, 6).Select(i => Shown(W + "/AddGroupView/Add" + i)));
            g.Do("call " + W + " GameBoardView.addCardToGroup2");
            Game.Wait(0.3f);
            Assert.Equal(new[] { "H01", "H02", "H03", "H09", "D09" }.OrderBy(c => c, StringComparer.Ordinal), Groups()[1]);
            // Drag to reorder: entering another card of the group takes its place.
            var c13 = Card("C13");
            c13.GetComponent<DragOrderObject>().OnBeginDrag(null);
            Card("C09").GetComponent<DragOrderObject>().OnPointerEnter(null);
            c13.GetComponent<DragOrderObject>().OnEndDrag(null);
            Game.Wait(0.3f);
            Assert.Equal(new[] { "C13", "C09", "C11", "C12" }, Groups()[2]);
            // Passing over its own group's area leaves the card where it is.
            c13.GetComponent<DragOrderObject>().OnBeginDrag(null);
            c13.transform.parent.GetComponent<DragOrderContainer>().OnPointerEnter(null);
            c13.GetComponent<DragOrderObject>().OnEndDrag(null);
            Game.Wait(0.3f);
            Assert.Equal(new[] { "C13", "C09", "C11", "C12" }, Groups()[2]);
            // Dragging onto another group's area moves the card there.
            c13.GetComponent<DragOrderObject>().OnBeginDrag(null);
            Kids(Hand).First(x => x.childCount > 0).GetComponent<DragOrderContainer>().OnPointerEnter(null);
            c13.GetComponent<DragOrderObject>().OnEndDrag(null);
            Game.Wait(0.3f);
            Assert.Contains("C13", Groups()[0]);
            // Only a drag held 0.3 s drops the selection: after a long drag, a quick one keeps the selected card.
            c13.GetComponent<DragOrderObject>().OnBeginDrag(null);
            Game.Wait(0.5f);
            c13.GetComponent<DragOrderObject>().OnEndDrag(null);
            Game.Wait(0.3f);
            Tap("S05");
            c13.GetComponent<DragOrderObject>().OnBeginDrag(null);
            c13.GetComponent<DragOrderObject>().OnEndDrag(null);
            Game.Wait(0.3f);
            Assert.True(Shown(W + "/AddGroupView"));
            Tap("S05");
            // Grouping stops at six groups.
            foreach (var code in new[] { "S05", "S06" })
            {
                Tap(code);
                g.Do("call " + W + " GameBoardView.groupClick");
                Game.Wait(0.2f);
            }
            Assert.Equal(5, Groups().Length);
            Tap("S07");
            g.Do("call " + W + " GameBoardView.groupClick");
            Game.Wait(0.2f);
            Assert.Equal(6, Groups().Length);
            Tap("S08");
            g.Do("call " + W + " GameBoardView.groupClick");
            Game.Wait(0.2f);
            Assert.Equal("You can't create more than 6 groups.", Text(W + "/Dialogs/ConfirmMessage/Message"));
            Assert.Equal(6, Groups().Length);
        }
        [Fact]
        public void Declare_WithMoreThanSixSets_IsNotSent_AndTheMeldTimeEndsTheDeal()
        {
            using var g = Seated(s => { s.MeldSeconds = 3; s.Stack.AddRange(Stacked("S12", "S12")); });
            MyTurn(g);
            g.Do("call " + W + " GameBoardView.pickDeckCard");
            g.Until(() => Cards().Count == 14, "pick");
            Game.Wait(0.6f);
            Tap("S12");
            g.Do("call " + W + " GameBoardView.showCardRequest");
            Game.Wait(0.2f);
            g.Do("click " + W + "/Dialogs/ConfirmMessage/Buttons/Yes");
            g.Until(() => Shown(W + "/CardShowView"), "meld hangers");
            Game.Wait(1.2f);
            // Seven sets: four hangers and three hand groups; only six keys exist, so the count stays under 13.
            foreach (var code in new[] { "H01", "H02", "H03", "H09", "D09" }) { Tap(code); g.Do("call " + W + " GameBoardView.groupClick"); Game.Wait(0.2f); }
            for (int i = 0; i < 4; i++) g.Do("call " + W + " GameBoardView.meldGroup1");
            Tap("S05");
            g.Do("call " + W + " GameBoardView.groupClick");
            Game.Wait(0.2f);
            Assert.Equal(3, Groups().Length);
            g.Do("call " + W + " GameBoardView.requestResultCard");
            Game.Wait(0.2f);
            var declare = System.Threading.Tasks.Task.Run(() => Player.Commands.Execute("click " + W + "/Dialogs/ConfirmMessage/Buttons/Yes"));
            Assert.True(declare.Wait(5000), "declare never returns");
            Assert.Equal(9, Deal(g, p => p.State));
            g.Until(() => Shown(W + "/Dialogs/DialogResultView"), "result after the meld time", 20);
        }

        [Fact]
        public void Settings_DiscardGroupWithALabel_StillShowsTheServersChoice()
        {
            using var g = Seated(s => s.State.FindUser("alice").settings["SHOW_DISCARDS_ON_PROFILE"] = "0");
            var label = new GameObject("Label");
            label.AddComponent<Text>().text = "Show discards";
            label.transform.SetParent(Engine.Find(W + "/SettingView/Discards").transform);
            label.transform.SetSiblingIndex(0);
            g.Do("call " + W + "/DialogTopHow DialogTopHow.openSettingDialog");
            g.Until(() => Engine.Find(W + "/SettingView/Discards/Off").GetComponent<Toggle>().isOn, "settings applied");
        }

        [Fact]
        public void ExtraTime_ShowsAPickTheHandMissed_FromItsPile()
        {
            using var g = Seated(s => { s.TurnSeconds = 2; s.BankSeconds = 4; s.Stack.AddRange(Stacked("S12", "S12")); });
            MyTurn(g);
            // The deck pick reaches the server while the hand still shows 13 cards; extra time (BANK_TIMER, picked) shows a deck card, the open pile stays.
            string open = Deal(g, p => Server.Code(p.Open.Last()));
            Gbc.setCurrentPickedCard(Gbc.getDeckCardForPick());
            Gbc.pickDeckCard();
            g.Until(() => Cards().Count == 14 && ServerHand(g).Count == 14, "the pick shown in extra time");
            Game.Wait(0.2f);
            Assert.Equal(open, Kids(Engine.Find(W + "/OpenCard").transform).Select(c => c.name).LastOrDefault());
            Assert.Equal(open, Deal(g, p => Server.Code(p.Open.Last())));
        }

        [Fact]
        public void TwoTables_ADropOnOneTableLeavesTheOtherTurnAlone()
        {
            using var g = Seated();
            g.Do("click Dashboard/TableTabs/LobbyButton");
            g.Do("call Dashboard/LobbyView LobbyView.cashPoolOpen");
            Game.Wait(0.2f);
            g.Do("click " + Sel + "/List/GameRow(Clone)/Join");
            Game.Wait(0.1f);
            g.Do("click Dashboard/Dialogs/DialogJoinConfirm/Buttons/Yes");
            g.Until(() => Engine.Find("Dashboard/TableTabs/R2") != null, "second table");
            Game.Wait(0.5f);
            g.Do("click Dashboard/TableTabs/R1");
            var boards = Kids(Engine.Find("Dashboard/GameWindows").transform).Select(w => w.GetComponent<GameBoardView>()).Where(b => b != null).ToArray();
            Assert.Equal(new[] { "PRJ", "101" }, boards.Select(b => b.GetComponent<GameBoardController>().getGameRecord().gameSubType));
            Assert.Same(Engine.Find(W), boards[0].gameObject);
            bool Mine(string room, GameBoardView b) => Locked(g, () => g.Server.Rooms.TryGetValue(room, out var r) && r.Play?.State == 5 && r.Play.Owner.Name == "alice" && r.Play.Picked == null)
                && b.GetComponent<GameBoardController>().getDeckCardForPick()?.GetUtfString("USER_NAME") == "alice" && b.GetComponentsInChildren<CardProperty>(true).Count(c => c.transform.parent.parent == b.transform.Find("HandArea/Hand")) == 13;
            g.Until(() => Mine("R1", boards[0]) && Mine("R2", boards[1]), "alice's turn at both tables", 30);
            Game.Wait(0.1f);
            // She picks at the second table, then picks and drops a card on the first table's discard area: only the first table throws it.
            g.Do("click Dashboard/TableTabs/R2");
            boards[1].pickDeckCard();
            g.Until(() => Locked(g, () => g.Server.Rooms["R2"].Play.Hands["alice"].Count == 14), "pick at the second table");
            Game.Wait(0.6f);
            g.Do("click Dashboard/TableTabs/R1");
            boards[0].pickDeckCard();
            g.Until(() => Cards().Count == 14, "pick at the first table");
            Game.Wait(0.6f);
            Cards()[0].GetComponent<DragOrderObject>().OnBeginDrag(null);
            g.Do("call " + W + "/DiscardDrop DragDiscardContainer.OnDrop null");
            g.Until(() => Locked(g, () => g.Server.Rooms["R1"].Play.Owner.Name != "alice"), "discard at the first table");
            Game.Wait(0.5f);
            // Back at the second table the turn is still hers: the card she throws there reaches the deal.
            g.Do("click Dashboard/TableTabs/R2");
            Tap(boards[1].GetComponentsInChildren<CardProperty>().First(c => c.transform.parent.parent == boards[1].transform.Find("HandArea/Hand")).gameObject);
            boards[1].discardCard();
            g.Until(() => Locked(g, () => g.Server.Rooms["R2"].Play.Hands["alice"].Count == 13), "discard at the second table");
        }
    }
}
