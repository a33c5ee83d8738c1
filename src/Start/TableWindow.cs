// The start: the table window prefab (one per open table) and the tournament detail window prefab, built in code.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilder
{
    // Root: GameBoardController, GameBoardView, CutForSeatView, DialogsGamePlay, DialogBottomChats.
    static GameObject GameWindow(GameObject tpl, GameObject dash)
    {
        // The window and the card prefabs are created under tpl, which holds the templates;
        // nothing here goes under the dashboard.
        var w = Go("GameWindow", tpl, typeof(GameBoardController), typeof(GameBoardView), typeof(CutForSeatView), typeof(DialogsGamePlay), typeof(DialogBottomChats));
        var gbc = w.GetComponent<GameBoardController>();
        var gbv = w.GetComponent<GameBoardView>();
        // Card and CardBack are siblings of the window under tpl. Every reference below uses them
        // as the shared templates.
        var card = Card(tpl);
        var back = Go("CardBack", tpl, typeof(Image));

        // Seats: GameUserView with the children found by name.
        var seatsBox = Go("Seats", w);
        // There are always six seats, Seat0 to Seat5. T returns each seat object itself, and only
        // TimerImage gets a component.
        var seats = Enumerable.Range(0, 6).Select(i => T(Go("Seat" + i, seatsBox, typeof(GameUserView)), "CardsContainer CardsImage TimerImage:Image")).ToArray();
        var info = Go("GameInfoView", w, typeof(GameInfoView));
        // Set converts the GameObject array to the field's element type and converts info to
        // gameInfo's type.
        Set(gbc, "playerSeat", seats, "gameInfo", info);

        // Hand: HandArea/Hand (groups) with the group template (unvisibleDestination) as its last child.
        var hand = Go("Hand", Go("HandArea", w), typeof(HorizontalLayoutGroup));
        // Group is the only child of Hand when built, so it is also the last.
        var group = Go("Group", hand, typeof(HorizontalLayoutGroup), typeof(DragOrderContainer));
        var finish = Go("FinishCard", Go("FinishArea", w), typeof(DragFinishContainer));
        // gbv is already a component, so Conv stores it unchanged when the field's type accepts
        // it.
        Set(finish.GetComponent<DragFinishContainer>(), "view", gbv);
        Set(Go("DiscardDrop", w, typeof(DragDiscardContainer)).GetComponent<DragDiscardContainer>(), "view", gbv);
        var show = Add<CardShowView>(w);
        // All four hangers are children of the CardShowView object. superContainer receives the
        // Hand object, converted to the field's type.
        Set(show, "hanger1", Go("Hanger1", show.gameObject), "hanger2", Go("Hanger2", show.gameObject), "hanger3", Go("Hanger3", show.gameObject),
            "hanger4", Go("Hanger4", show.gameObject), "superContainer", hand);
        show.gameObject.SetActive(false);
        var meld = Add<MeldGroupView>(w);
        // Meld gets exactly four buttons, Meld1 to Meld4, while add gets six, Add1 to Add6.
        Set(meld, "superContainer", hand, "meldButtons", Enumerable.Range(1, 4).Select(i => Go("Meld" + i, meld.gameObject, typeof(Button))).ToArray());
        var add = Add<AddGroupView>(w);
        Set(add, "superContainer", hand, "addButtons", Enumerable.Range(1, 6).Select(i => Go("Add" + i, add.gameObject, typeof(Button))).ToArray());

        var option = Add<OptionView>(w);
        Set(option, "gamePlay", w, "drop", Go("Drop", option.gameObject, typeof(Button)), "dropGameToggle", Go("DropGame", option.gameObject, typeof(BetterToggleGroup)));
        Toggles(option.dropGameToggle, "DropNGo NotDealNextGame None");
        // F looks up children by name under dropGameToggle. The previous line must have created
        // DropNGo, NotDealNextGame and None there, or F throws.
        Set(option, "dropNGo", F(option.dropGameToggle, "DropNGo"), "doNotDeal", F(option.dropGameToggle, "NotDealNextGame"), "none", F(option.dropGameToggle, "None"));
        var setting = Add<SettingView>(w);
        Set(setting, "gameBoardView", gbv, "discardToggle", Go("Discards", setting.gameObject, typeof(BetterToggleGroup)),
            "pointGroup", Go("Point", setting.gameObject, typeof(BetterToggleGroup)), "poolGroup", Go("Pool", setting.gameObject, typeof(BetterToggleGroup)),
            "dealGroup", Go("Deal", setting.gameObject, typeof(BetterToggleGroup)));
        // Only the discard group is passed to Toggles here; the point, pool and deal groups keep
        // no children.
        Toggles(setting.discardToggle, "On Off");
        // Mk creates a child named after the field with a Toggle, assigns the field and returns
        // the Toggle. This lets the listener be attached in the same statement.
        Mk<Toggle>(setting, "vibrateToggle").onValueChanged.AddListener(setting.vibrateChange);
        Mk<Toggle>(setting, "soundToggle").onValueChanged.AddListener(setting.soundChange);
        Mk<Toggle>(setting, "autoRebuyToggle").onValueChanged.AddListener(setting.autoRebuyChange);
        // The settings panel is hidden only after its toggles are wired.
        setting.gameObject.SetActive(false);
        // DialogTopHow gets the settings GameObject itself, not the SettingView.
        Set(Add<DialogTopHow>(w), "dialogSetting", setting.gameObject);

        // Side panels of DialogBottomChats.
        var chat = Add<DialogChatMessage>(w);
        // The message container is the Content object two levels below the chat's ScrollRect. The
        // row prefab goes under tpl, not under the chat.
        Set(chat, "gamePlay", w, "messageContainer", Scroll(chat.gameObject), "chatMessagePref", Row(tpl, "ChatRow", "UserName MessageForChat Time"));
        var tableMsg = Add<DialogTableMessage>(w);
        Set(tableMsg, "gamePlay", w, "messageContainer", Scroll(tableMsg.gameObject), "chatMessagePref", Go("TableMessageRow", tpl, typeof(Text)));
        var discard = Add<DialogDiscard>(w);
        // The Tabs child must exist before the next statement, which finds it with F to parent the
        // six tabs.
        T(discard.gameObject, "Tabs");
        // Tab1 to Tab6 each get Image, DiscardTabView and Button, plus a Text child.
        Set(discard, "gamePlay", w, "cardsContainer", Scroll(discard.gameObject), "preFabsCardBack55", card,
            "tabs", Enumerable.Range(1, 6).Select(i => T(Go("Tab" + i, F(discard.gameObject, "Tabs"), typeof(Image), typeof(DiscardTabView), typeof(Button)), "Text:Text")).ToArray());
        var tourna = Add<TournaDetailDialog>(w);
        Set(tourna, "gamePlay", w);
        var history = Add<DialogHistoryView>(w);
        // The header row lives inside the history panel, but the row prefab lives under tpl.
        Set(history, "container", Go("Rows", history.gameObject), "headerView", Row(history.gameObject, "Header", "P1 P2 P3 P4 P5 P6"),
            "historyRowPref", Row(tpl, "HistoryRow", "Sno P1 P2 P3 P4 P5 P6"));
        Set(w.GetComponent<DialogBottomChats>(), "dialogChat", chat, "dialogTableMessage", tableMsg, "dialogDiscard", discard,
            "dialogTournaDetail", tourna, "dialogHistory", history);
        // The five panels are hidden only after DialogBottomChats holds references to them.
        foreach (var p in new Component[] { chat, tableMsg, discard, tourna, history }) p.gameObject.SetActive(false);

        // DialogsGamePlay's dialogs, siblings of their backdrop (dialogParent): some show with the backdrop hidden.
        var dlg = Go("Dialogs", w);
        var result = Add<DialogResultView>(dlg);
        var row = Add<TableResultRowView>(tpl, "ResultRow");
        // Dealer and Name are children of Col1, and Group is a child of Cards; the next line
        // reaches Group by the path "Cards/Group".
        T(row.gameObject, "Col1{Dealer:Image Name:Text} Cards:HorizontalLayoutGroup{Group:HorizontalLayoutGroup}");
        Set(row, "col1", F(row.gameObject, "Col1"), "cardsContainer", F(row.gameObject, "Cards/Group"), "preFabsCardBack55", card);
        // The joker display is a Joker child of the result view with a CardImage child carrying an
        // Image.
        Set(result, "gamePlay", w, "gameBoardView", gbv, "tableBody", Go("Rows", result.gameObject), "tableRow", row,
            "dummyCardGameObject", T(Go("Joker", result.gameObject), "CardImage:Image"));
        var report = Add<ReportProblemView>(dlg);
        Set(report, "gamePlay", w);
        Mk<Dropdown>(report, "issuesDropDown").onValueChanged.AddListener(report.dropDownIndexChange);
        var simple = T(Go("SimpleMessage", dlg), "Message:Text Close:Button LoadinImage:Image");
        // Backdrop and every dialog are siblings under Dialogs, so hiding the backdrop never hides
        // a dialog.
        Set(w.GetComponent<DialogsGamePlay>(), "dialogParent", Go("Backdrop", dlg), "dialogSimpleMessage", simple,
            "dialogMobSimpleMessage", T(Go("MobSimpleMessage", dlg), "Message:Text"),
            "dialogConfirmMessage", Confirm<DialogJoinConfirm>(dlg, "ConfirmMessage"), "dialogSelfHandle", Confirm<DialogJoinConfirm>(dlg, "SelfHandle"),
            "dialogQuitMessage", Confirm<DialogQuitConfirm>(dlg, "QuitMessage"), "dialogReferNEarn", Go("ReferNEarn", dlg),
            "dialogReportProblem", report, "dialogResult", result, "dialogOutSideTouchStop", Go("OutSideTouchStop", dlg));
        // Every direct child of Dialogs is hidden, whichever call created it, while Dialogs itself
        // stays active.
        foreach (var c in Kids(dlg)) c.SetActive(false);

        var gi = Add<GameInformationView>(w);
        Set(gi, "controller", gbc);
        // The six CutCard images are children of Seats, not of any seat, and use CardBack as their
        // prefab.
        Set(w.GetComponent<CutForSeatView>(), "cardsDestination", Enumerable.Range(0, 6).Select(i => Go("CutCard" + i, seatsBox, typeof(Image))).ToArray(),
            "preFabsCardBack", back);
        Set(gbc, "tournaDetailDialogView", tourna, "settingViewGameObject", setting);
        // MainCamera and dashView both receive dash, each converted to its field's type.
        // currentUserSeat is seats[0], the same object as the first destination.
        Set(gbv, "MainCamera", dash, "dashView", dash, "preFabsCardBack", back, "preFabsCardBack55", card, "unvisibleDestination", group,
            "currentUserSeat", seats[0], "destinations", seats, "rightCardOpen", Go("Deck", w), "leftCardOpen", Go("OpenCard", w),
            "pickedCardDrop", Go("PickedCard", w), "finishCard", finish, "showCardsContainer", show, "meldGroupButtons", meld, "addGroupButtons", add,
            "bankTimer", T(Go("BankTimer", w), "Life1:Image Life2:Image Life3:Image"), "message", T(Go("Message", w), "Text:Text"),
            "optionViewObject", option, "footerViewObject", Go("FooterView", w, typeof(FooterView)), "dialogHistoryView", history,
            "tableTurnIndicateView", Turns(Go("TurnIndicator", w)));
        return w;
    }

    // A hand card: Image, CardProperty, CardClick, child 0 the face and child 1 the back/overlay.
    static GameObject Card(GameObject tpl)
    {
        // T creates children in spec order, so Front and Back take sibling indexes 0 and 1.
        return T(Go("Card", tpl, typeof(Image), typeof(CardProperty), typeof(CardClick)), "Front:Image Back:Image");
    }

    // A list inside a ScrollRect two levels up (with its scrollbars): returns the content object.
    static GameObject Scroll(GameObject parent)
    {
        var s = Add<ScrollRect>(parent, "Scroll");
        // Both scrollbars are children of the Scroll object.
        s.verticalScrollbar = Add<Scrollbar>(s.gameObject, "VerticalScrollbar");
        s.horizontalScrollbar = Add<Scrollbar>(s.gameObject, "HorizontalScrollbar");
        var content = Go("Content", Go("Viewport", s.gameObject));
        s.content = (RectTransform)content.transform;
        return content;
    }

    // The seat markers of a table tab (2 or 6 slots).
    static TableTurnIndicateView Turns(GameObject go)
    {
        var t = go.AddComponent<TableTurnIndicateView>();
        // Six markers, Seat1 to Seat6, are always created, each with an Image.
        Set(t, "seats", Enumerable.Range(1, 6).Select(i => Add<Image>(go, "Seat" + i)).ToArray());
        return t;
    }

    static GameObject TournaWindow(GameObject tpl, GameObject dash)
    {
        var w = Go("TournaDetailWindow", tpl, typeof(TournaTableDetailView), typeof(TournaTabView));
        var v = w.GetComponent<TournaTableDetailView>();
        var tabs = w.GetComponent<TournaTabView>();
        // Each word must be a field name of TournaTabView. The button object takes that name, and
        // Set converts it to the field's type.
        foreach (var b in "tourney schedule prize tables leaderBoard".Split(' '))
            Set(tabs, b, T(Go(b, w, typeof(Image), typeof(Button)), "Text:Text"));
        // Nest fills every still-null public engine field of panels with a child of w. The next
        // statement depends on this, because it reads tabs.panels.schedulePanel and the other
        // panels.
        Nest(tabs, "panels", w);
        // Each list container is a "List" child of its panel, while all four row prefabs go under
        // tpl.
        Set(v, "mainCamera", dash, "actionText", T(Go("Action", w, typeof(Button)), "Text:Text"),
            "levelContainer", Go("List", tabs.panels.schedulePanel), "levelRowPref", Row(tpl, "TLevelRow", "Level Bet Quality ReBuy Reload Time", "", typeof(Button)),
            "prizesContainer", Go("List", tabs.panels.prizePanel), "prizesRowPref", Row(tpl, "TPrizeRow", "Position PrizeRealChips", "", typeof(Button)),
            "leaderBoardContainer", Go("List", tabs.panels.leaderboardPanel), "leaderBoardRowPref", Row(tpl, "TRankRow", "Rank Player Chips", "", typeof(Button)),
            "tablesContainer", Go("List", tabs.panels.tablesPanel), "tablesRowPref", Row(tpl, "TTableRow", "TableId Players High Low", "", typeof(Button)));
        return w;
    }
}
