// The start: 2_Dashboard (lobby, dashboard dialogs, account dialogs, table windows' host) built in code.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class SceneBuilder
{
    /// <summary>
    /// Builds the dashboard scene in code. A single root carries the dashboard views and
    /// controllers, and the hidden Templates object holds every row and item template that is
    /// handed to the views.
    /// </summary>
    static void Dashboard()
    {
        // All of these components sit on the one root, so the later d.GetComponent calls in every
        // section find them. The GameWindowsController here is the one that Tables wires up.
        var d = Go("Dashboard", null, typeof(Canvas), typeof(DashboardView), typeof(DashboardController), typeof(TableView),
            typeof(TableController), typeof(LoginRegController), typeof(LoginRegistrationView), typeof(GameWindowsController));
        var dv = d.GetComponent<DashboardView>();
        var tpl = Go("Templates", d);
        // Deactivated before anything is added, so every template built under it stays inactive in
        // the hierarchy.
        tpl.SetActive(false);
        // View and controller point at each other, and both live on the root object.
        Set(dv, "controller", d.GetComponent<DashboardController>());
        Set(d.GetComponent<DashboardController>(), "view", dv);

        // Lobby filter toggles: each DashboardView *Changed(bool) method on a toggle named after it.
        var filters = Go("Filters", d);
        // Every public DashboardView method whose name ends in "Changed" and takes exactly one
        // bool gets a toggle. For example, a method xChanged(bool) yields a toggle "xChanged"
        // under Filters whose onValueChanged calls it on dv. Adding or renaming such a method
        // therefore adds or drops a toggle without touching this code.
        foreach (var m in typeof(DashboardView).GetMethods().Where(m => m.Name.EndsWith("Changed")
                 && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(bool)))
            Add<Toggle>(filters, m.Name).onValueChanged.AddListener((UnityAction<bool>)Delegate.CreateDelegate(typeof(UnityAction<bool>), dv, m));
        var points = Go("Points", d, typeof(ToolTipView));
        Set(dv, "userPointsSlider", Add<Slider>(points, "Slider"));
        var tabs = Go("LobbyTabs", d);
        // Each name is both the child's name under LobbyTabs and the DashboardView member it is
        // assigned to, so this list has to stay in step with those members.
        foreach (var n in "payForCash tournaments payForFun privateTable scoreGame pool201 dealGame pool101 gunShot cash freeEntry gifts damaka fstrummyPoints fPointsRummy fPool201 fBestOfx fPool101 fGunShot pPointsRummy pPool201 pBestOfx pPool101 pGunShot".Split(' '))
            Set(dv, n, Go(n, tabs, typeof(Image), typeof(Button)));

        // The order of these calls matters. Menus reads dv.dialogParent, which DashboardDialogs
        // sets. Account looks up "Dialogs/ReferTabs", "LobbyView/ProfileView" and
        // "LeftMenu/MenuLeftView", which are built by DashboardDialogs, Lobby and Menus.
        LoginDialogs(d, dv);
        DashboardDialogs(d, dv, tpl);
        Lobby(d, dv, tpl);
        Menus(d, dv);
        Account(d, dv, tpl);
        Tables(d, tpl);

        // These are created with no parent, so they are scene roots outside the dashboard canvas.
        Add<Animations>(null, "Animations");
        Go("FaderController", null, typeof(Image), typeof(FaderController));
        Add<OrientationController>(null, "OrientationController");
        Add<ServerHandler>(null, "ServerHandler");
        Add<BackToNative>(null, "BackToNative");
        var web = Add<WebController>(null, "WebController");
        // The web controller starts inactive.
        web.gameObject.SetActive(false);
        var wvp = Add<WebViewPro>(null, "WebViewPro");
        // The web view prefab is kept under Templates, so it stays inactive until it is used.
        Set(wvp, "webViewPrefab", Go("WebView", tpl, typeof(UniWebView)));
        Outer(tpl);
        Popups(Go("Popups", null, typeof(Canvas)));
    }

    // The login / sign-up / change-password forms of LoginRegistrationView (dialogLogin's parent is the container).
    static void LoginDialogs(GameObject d, DashboardView dv)
    {
        var lr = d.GetComponent<LoginRegistrationView>();
        var box = Go("LoginContainer", d);
        var login = T(Go("LoginDialog", box, typeof(RootSubmitHandler), typeof(TabSelect)), "UserName:InputField Password:InputField Remember:Toggle Error:Text Login:SubmitButton");
        var signup = T(Go("SignUpDialog", box), "UserName:InputField Password:InputField Email:InputField Error:Text");
        Set(dv, "dialogLogin", login, "dialogSignUp", signup);
        Set(lr, "nickNameLogin", F(login, "UserName"), "passwordLogin", F(login, "Password"), "remeber", F(login, "Remember"), "loginError", F(login, "Error"),
            "nickName", F(signup, "UserName"), "password", F(signup, "Password"), "emailid", F(signup, "Email"), "regError", F(signup, "Error"));
        // Every edit of the login user name calls onLoginTextChange.
        lr.nickNameLogin.onValueChanged.AddListener(lr.onLoginTextChange);
        F(login, "Login").GetComponent<Button>().onClick.AddListener(lr.login);
        // The sign-up form starts hidden, so the container opens on the login form.
        signup.SetActive(false);
        // The refresh button hangs on the root, not inside the login container.
        Set(lr, "refresh", Go("RefreshChips", d, typeof(Button)));
    }

    static void DashboardDialogs(GameObject d, DashboardView dv, GameObject tpl)
    {
        var lr = d.GetComponent<LoginRegistrationView>();
        var dlg = Go("Dialogs", d);
        // Menus later hangs ContactUs and Setting under this same object through dv.dialogParent.
        Set(dv, "dialogParent", dlg);
        // dialogMessage receives the confirm dialog's GameObject, not its component.
        Set(dv, "dialogMessage", Confirm<DialogJoinConfirm>(dlg, "DialogJoinConfirm").gameObject);
        var simple = Add<DialogSimpleMessageView>(dlg);
        T(simple.gameObject, "Message:Text Close:Button LoadinImage:Image");
        Set(simple, "messageText", F(simple.gameObject, "Message"), "closeButton", F(simple.gameObject, "Close"), "loadinImage", F(simple.gameObject, "LoadinImage"));
        var input = Add<DialogInputView>(dlg);
        T(input.gameObject, "Label:Text Message:Text InputField:InputField Yes:Button No:Button Close:Button");
        Set(input, "label", F(input.gameObject, "Label"), "message", F(input.gameObject, "Message"), "inputField", F(input.gameObject, "InputField"));
        var forgot = Add<ForgotView>(dlg);
        Set(forgot, "email", Add<InputField>(forgot.gameObject, "Email"));
        var buyIn = Add<DialogBuyIn>(dlg);
        Add<Toggle>(buyIn.gameObject, "AutoBuy").onValueChanged.AddListener(buyIn.changeAutoBuy);
        var pw = T(Go("PasswordChange", dlg), "OldPassword:InputField NewPassword:InputField ReNewPassword:InputField Error:Text OldToggle:Toggle NewToggle:Toggle ReNewToggle:Toggle");
        Set(lr, "oldPassword", F(pw, "OldPassword"), "newPassword", F(pw, "NewPassword"), "reNewPassword", F(pw, "ReNewPassword"), "error", F(pw, "Error"),
            "oldPassToglle", F(pw, "OldToggle"), "newPassToggle", F(pw, "NewToggle"), "reNewPassToggle", F(pw, "ReNewToggle"));
        // The toggle's bool is ignored, and the handler runs on every change of the toggle.
        lr.oldPassToglle.onValueChanged.AddListener(b => lr.oldPassToggleClick());
        lr.newPassToggle.onValueChanged.AddListener(b => lr.newPassToggleClick());
        lr.reNewPassToggle.onValueChanged.AddListener(b => lr.reNewPassToggleClick());

        var ct = Add<CreateTableView>(dlg);
        T(ct.gameObject, "GameList GameTypes:ListGroup Bets:ListGroup Options:ListGroup DelayTime:BetterToggleGroup");
        Set(ct, "mainCamera", d, "gameListContainer", F(ct.gameObject, "GameList"), "gameTypeRowConatiner", F(ct.gameObject, "GameTypes"),
            "betRowConatiner", F(ct.gameObject, "Bets"), "gameOptionRowConatiner", F(ct.gameObject, "Options"), "delayTimeGameToggle", F(ct.gameObject, "DelayTime"),
            "gameItemPrefab", Go("CreateGameItem", tpl, typeof(Text)), "gameTypeRowPref", T(Go("GameTypeRow", tpl, typeof(Image), typeof(Button)), "GameName:Text"),
            "betRowPref", T(Go("BetRow", tpl, typeof(Image), typeof(Button)), "Bet:Text"), "gameOptionRowPref", T(Go("OptionRow", tpl, typeof(Image), typeof(Button)), "Text:Text"));
        // The DelayTime toggles are registered in their group, and the 5m toggle is switched on as
        // the default choice.
        Toggles(F(ct.gameObject, "DelayTime"), "5m 15m 30m 45m 60m custom");
        F(ct.gameObject, "DelayTime/5m").GetComponent<Toggle>().isOn = true;

        var invite = Add<InviteDialogView>(dlg);
        Set(invite, "mainCamera", d, "emailIdContainer", Go("Emails", invite.gameObject), "emailItemPrefab", EmailRow(tpl, "InviteEmail"));
        var refer = Go("ReferTabs", dlg, typeof(ReferTabs));
        T(refer, "Tabs:BetterToggleGroup");
        Toggles(F(refer, "Tabs"), "ReferNow MyReward MyInvite");
        var referNow = Go("ReferEarnView", refer, typeof(ReferEarnView), typeof(ReferEarnController));
        Set(referNow.GetComponent<ReferEarnView>(), "emailIdContainer", Go("Emails", referNow), "emailItemPrefab", EmailRow(tpl, "ReferEmail"));
        var rewards = Go("MyRewardsView", refer, typeof(MyRewardsView));
        Set(rewards.GetComponent<MyRewardsView>(), "container", Go("List", rewards), "itemPref", T(Go("RewardRow", tpl), "Name:Text Points:Text Button:Image+Button"));
        var invites = Go("MyInvitesView", refer, typeof(MyInvitesView));
        Set(invites.GetComponent<MyInvitesView>(), "container", Go("List", invites), "itemPref", T(Go("InviteRow", tpl), "Text:Text"));
        // The three referral panels are handed to ReferTabs. Only Refer Now stays visible, and the
        // other two are hidden just below.
        Set(refer.GetComponent<ReferTabs>(), "toggleGroup", F(refer, "Tabs"), "referPanel", referNow, "myRewardPanel", rewards, "myInvitePanel", invites);
        rewards.SetActive(false);
        invites.SetActive(false);
        var history = Add<GameHistoryView>(dlg);
        Set(history, "container", Go("List", history.gameObject), "itemPrefab", Row(tpl, "GameHistoryRow", "SerialNo RoomName Amount TotalAmount"));
        // dialogGameRules is a plain object created inline with no view component.
        Set(dv, "dialogSimpleMessage", simple, "dialogInput", input, "dialogForgot", forgot, "dialogBuyIn", buyIn, "dialogPasswordChange", pw,
            "dialogCreateTable", ct, "dialogInvitePlayers", invite, "dialogReferNEarn", refer, "dialogGameHistory", history,
            "dialogGameRules", Go("GameRules", dlg));
        // All children are hidden first and then Dialogs itself. ContactUs and Setting are added
        // later by Menus and hide themselves there.
        foreach (var c in Kids(dlg)) c.SetActive(false);
        dlg.SetActive(false);
    }

    static void Lobby(GameObject d, DashboardView dv, GameObject tpl)
    {
        var lobby = Add<LobbyView>(d);
        var go = lobby.gameObject;
        Set(lobby, "dashView", dv);
        // Each name becomes a child and the lobby member of the same name. The loop below finds
        // the four sub-menus again as m + "Menu", so these names must keep that pattern.
        foreach (var m in "mainMenu cashMenu practiceMenu tournamentMenu privateMenu".Split(' '))
            Set(lobby, m, Go(m, go));
        foreach (var m in "cash practice private tournament".Split(' '))
        {
            var strip = Add<TabView>(F(go, m + "Menu"), "Tabs");
            // The tournament strip gets six tabs, and cash, practice and private get four (Point
            // Pool Deal Gun).
            var names = m == "tournament" ? "All JoinNow Upcoming MyJoined Free Dhamaka" : "Point Pool Deal Gun";
            Set(strip, "tabs", names.Split(' ').Select(n => Go(n, strip.gameObject, typeof(Image), typeof(Button))).ToArray());
            // The member name is derived from the menu. Practice goes to funTabs, tournament to
            // tournaTabs, and cash and private to cashTabs and privateTabs.
            Set(lobby, m == "practice" ? "funTabs" : m == "tournament" ? "tournaTabs" : m + "Tabs", strip);
        }
        T(go, "welcomeView{Image:Image}");
        Set(lobby, "welcomeView", F(go, "welcomeView"));
        F(go, "welcomeView").SetActive(false);

        var gs = Add<GameSelectionView>(go, "GameSelectionView");
        T(gs.gameObject, "PlayerGroup:BetterToggleGroup GameTypeGroup:BetterToggleGroup PointBet{Value:Text} GameList List");
        Toggles(F(gs.gameObject, "PlayerGroup"), "2Players 6Players Tournament");
        // Only the Tournament toggle gets an extra Text child.
        Add<Text>(F(gs.gameObject, "PlayerGroup/Tournament"), "Text");
        Toggles(F(gs.gameObject, "GameTypeGroup"), "Game1 Game2");
        Set(gs, "dashView", dv, "tableView", d, "playerGroup", F(gs.gameObject, "PlayerGroup"), "gameTypeGroup", F(gs.gameObject, "GameTypeGroup"),
            "pointBet", F(gs.gameObject, "PointBet/Value"), "gameListContainer", F(gs.gameObject, "GameList"), "conatiner", F(gs.gameObject, "List"),
            "gameItemPrefab", T(Go("GameItem", tpl), "Text:Text"),
            "itemPrefab", Row(tpl, "GameRow", "EntryFeesText EntryFees Players TotalPlayer", "Join:Button{Text:Text}"));

        var ts = Add<TournamentGameSelectView>(go, "TournamentGameSelectView");
        var item = Go("TournaItem", tpl, typeof(TournaItemView), typeof(Button));
        // The item has no children before Join is built, so child 0 is the Join button.
        Set(item.GetComponent<TournaItemView>(), "joinButton", T(item, "Join:Button{Text:Text}").transform.GetChild(0), "tableView", d);
        // Both lists start as fresh empty lists for this view.
        Set(ts, "tableView", d, "dashView", dv, "container", Go("List", ts.gameObject), "itemPrefab", item,
            "list", new System.Collections.Generic.List<GameRecord>(), "tournaItem", new System.Collections.Generic.List<TournaItemView>());
        // The tournament selection view starts hidden, while the regular game selection view stays
        // visible.
        ts.gameObject.SetActive(false);
        Set(lobby, "gameSelectionView", gs, "tournaGameSelectionView", ts);

        var daily = Add<Daily7View>(go, "Daily7View");
        // The images are Day1 to Day7 in order, so index 0 is Day1.
        Set(daily, "daysImage", Enumerable.Range(1, 7).Select(i => Add<Image>(daily.gameObject, "Day" + i)).ToArray());
        Set(lobby, "daily7View", daily);
        Go("Shine", go, typeof(Image), typeof(Coffee.UIExtensions.ShinyEffectForUGUI), typeof(Coffee.UIExtensions.ShinePlayer));
        var inPlay = Add<InPlayChipsView>(go, "InPlayChipsView");
        Set(inPlay, "playChips", Go("PlayChips", inPlay.gameObject, typeof(ToolTipView)), "realChips", Go("RealChips", inPlay.gameObject, typeof(ToolTipView)));

        // TableView's own lists (legacy lobby rows) and tournament info panel.
        var tv = d.GetComponent<TableView>();
        // Each prefix gives a list object and a TableView member. For example, "cash" gives the
        // child "cashList" assigned to cashListContainer.
        foreach (var c in "cash fun tourna private".Split(' ')) Set(tv, c + "ListContainer", Go(c + "List", go));
        Set(tv, "searchTableInput", Add<InputField>(go, "SearchTable"),
            "listItemPlayPref", Row(tpl, "PlayRow", "GameType Bet MaxPlayers TotalPlayers Status Reg~Table MinBuyIn", "Join:Button{Text:Text}", typeof(Button)),
            "listItemPlayMinPref", Row(tpl, "PlayMinRow", "GameType Bet MaxPlayers TotalPlayers Status Reg~Table MinBuyIn", "Join:Button{Text:Text}", typeof(Button)),
            "listItemTournamentPref", Row(tpl, "TournaRow", "TrnyId Entry CashPrize StartDate Description Player", "Join:Button{Text:Text} Details:Button{Text:Text}", typeof(Button)),
            "listItemPrivatePref", Row(tpl, "PrivateRow", "TableId CreatedBy GameType Bet Players StartTime Status", "Action:Button{Text:Text}", typeof(Button)),
            "levelPref", Row(tpl, "LevelRow", "Level Schedule"), "levelContainer", Go("Levels", go), "gameInfoRegister", T(Go("Register", go, typeof(Button)), "Text:Text"));
        var profile = Add<ProfileView>(go, "ProfileView");
        Set(profile, "dashView", dv, "lobbyView", lobby);
        Set(lobby, "profileDialog", profile);
        // The profile starts hidden. Account later finds it by the path "LobbyView/ProfileView" to
        // add its KYC and avatar dialogs.
        profile.gameObject.SetActive(false);
    }

    static void Menus(GameObject d, DashboardView dv)
    {
        var left = Add<MenuLeftView>(Go("LeftMenu", d, typeof(Image)), "MenuLeftView");
        var right = Add<MenuRightView>(Go("RightMenu", d, typeof(Image)), "MenuRightView");
        Set(left, "dashView", dv);
        // ContactUs and Setting are created under dv.dialogParent. DashboardDialogs must therefore
        // have run, and because its hide loop already ran, they are hidden here.
        Set(right, "dashView", dv, "dialogParent", dv.dialogParent, "dialogContactUs", Go("ContactUs", dv.dialogParent), "dialogSetting", Go("Setting", dv.dialogParent));
        right.dialogContactUs.SetActive(false);
        right.dialogSetting.SetActive(false);
        Set(dv, "leftMenu", left, "rightMenu", right);
        // The LeftMenu and RightMenu parents are hidden, while the view objects inside them stay
        // active.
        left.transform.parent.gameObject.SetActive(false);
        right.transform.parent.gameObject.SetActive(false);
    }

    // Account, KYC, wallet and history dialogs (kept out of DashboardView.dialogParent), each hidden until opened.
    static void Account(GameObject d, DashboardView dv, GameObject tpl)
    {
        var acc = Go("Account", d);
        var kyc = Add<AccountTabView>(acc);
        foreach (var b in "idButton pancardButton bankDetailButton varificationButton upiButton".Split(' '))
            Set(kyc, b, T(Go(b, kyc.gameObject, typeof(Image), typeof(Button)), "Text:Text"));
        var aadhar = Add<AadharCardView>(kyc.gameObject, "AadharCardView");
        Nest(aadhar, "idImage", aadhar.gameObject);
        var pan = Add<PancardView>(kyc.gameObject, "PancardView");
        Nest(pan, "pancard", pan.gameObject);
        // Edits to the PAN number call onPanChange on the KYC tab's pancard panel.
        pan.pancard.pancardNoEdit.onValueChanged.AddListener(pan.onPanChange);
        // Each of the six birth-date dropdowns gets a "--" option added after any options it
        // already has.
        foreach (var dd in new[] { aadhar.idImage.bday, aadhar.idImage.bmonth, aadhar.idImage.byear, pan.pancard.bday, pan.pancard.bmonth, pan.pancard.byear })
            dd.options.Add(new Dropdown.OptionData("--"));
        var bank = Add<BankDetailView>(kyc.gameObject, "BankDetailView");
        // Every edit of the IFSC code calls onIfscChange.
        Mk<InputField>(bank, "IFSCCode").onValueChanged.AddListener(bank.onIfscChange);
        var verify = Add<VerificationView>(kyc.gameObject, "VerificationView");
        Set(aadhar, "dashView", dv); Set(pan, "dashView", dv); Set(bank, "dashView", dv); Set(verify, "dashView", dv);
        Nest(kyc, "panels", kyc.gameObject, "idPanel", aadhar, "pancardPanel", pan, "bankDetailPanel", bank, "varificationPanel", verify);
        // The ID, verification, bank and UPI panels start hidden, leaving the pancard panel as the
        // visible one.
        foreach (var v in new Component[] { aadhar, verify, bank, kyc.panels.upiPanel.transform }) v.gameObject.SetActive(false);
        var form = Add<KycView>(acc);
        Nest(form, "pancard", form.gameObject); Nest(form, "idImage", form.gameObject); Set(form, "dashView", dv);
        // The KycView form has its own PAN field, wired to its own onPanChange.
        form.pancard.pancardNoEdit.onValueChanged.AddListener(form.onPanChange);

        var address = Add<AddressView>(acc, "AddressView");
        Set(address, "stateDropDownSearch", Search(address.gameObject, "State", tpl), "cityDropDownSearch", Search(address.gameObject, "City", tpl));

        var wallet = Add<WalletTabView>(acc);
        foreach (var b in "depositButton withdrawButton historyButton".Split(' '))
            Set(wallet, b, T(Go(b, wallet.gameObject, typeof(Image), typeof(Button)), "Text:Text"));
        // The deposit object carries both DepositView and CashDespositView, and only the latter
        // gets the amount list and item template.
        var deposit = Go("DepositView", wallet.gameObject, typeof(DepositView), typeof(CashDespositView));
        Set(deposit.GetComponent<CashDespositView>(), "container", Go("Amounts", deposit),
            "itemPref", T(Go("CashItem", tpl, typeof(Image), typeof(Button)), "Amount:Text"));
        var withdraw = Add<WithdrawView>(wallet.gameObject);
        var hist = Add<WithdrawHistoryView>(wallet.gameObject);
        Set(hist, "container", Go("List", hist.gameObject), "itemPrefab", Row(tpl, "TransactionRow", "SerialNo DateNTime Status Amount FinalAmount"));
        Nest(wallet, "panels", wallet.gameObject, "depositPanel", deposit, "withdrawPanel", withdraw, "historyPanel", hist);
        // The withdraw view gets references to the wallet and KYC tabs.
        Set(withdraw, "dialogWallet", wallet, "dialogKyc", kyc);
        // Only the deposit panel stays visible in the wallet.
        withdraw.gameObject.SetActive(false);
        hist.gameObject.SetActive(false);

        var wh = Add<DialogWithdrawalHistoryView>(acc);
        Set(wh, "container", Go("List", wh.gameObject), "itemPrefab", Row(tpl, "WithdrawalRow", "Amount TrIdTV DateReqTV DateAppTV Status"));
        var dh = Add<DepositHistoryView>(acc);
        Set(dh, "container", Go("List", dh.gameObject), "itemPrefab", Row(tpl, "DepositRow", "Amount TidValue RDateValue FinalAmount TTypeValue"));
        var bh = Add<BonusHistoryView>(acc);
        Set(bh, "container", Go("List", bh.gameObject), "itemPrefab", Row(tpl, "BonusRow", "Date Type BonusAmount ReleaseBonus ExpiryDate", "Status:Image{Text:Text}"));
        var games = Add<MyGamesView>(acc);
        Set(games, "container", Go("List", games.gameObject), "itemPrefab", Row(tpl, "MyGameRow", "EntryFees Players RoomName", "Join:Button{Text:Text}"));

        var daily = Add<DailyFreeCashView>(acc);
        var days = Go("Days", daily.gameObject, typeof(HorizontalLayoutGroup));
        Set(daily, "dailyItems", Enumerable.Range(1, 7).Select(i => Add<DailyItem>(days, "Day" + i)).ToArray(),
            "collectButton", T(Go("Collect", daily.gameObject, typeof(Button)), "Day:Text Text:Text"));
        var board = Add<LobbyLeaderBoardView>(acc);
        Set(board, "container", Go("List", board.gameObject), "itemPrefab", Go("LeaderBoardItem", tpl, typeof(LeaderBoardItem)));
        var avatar = Add<AvatarView>(acc);
        Set(avatar, "container", Go("List", avatar.gameObject), "itemPrefab", T(Go("AvatarItem", tpl, typeof(AvatarItem), typeof(Image), typeof(Button)), "Selected:Image"));
        // The Selected marker of the avatar template starts hidden, so every cloned avatar starts
        // unselected.
        F(tpl, "AvatarItem/Selected").SetActive(false);
        // This is added under the ReferTabs object that DashboardDialogs built.
        Add<InstallReferView>(F(d, "Dialogs/ReferTabs"));
        var setting = Add<DialogSettingView>(acc);
        Mk<Toggle>(setting, "vibrateToggle").onValueChanged.AddListener(setting.vibrateChange);
        Mk<Toggle>(setting, "soundToggle").onValueChanged.AddListener(setting.soundChange);

        // These are found by path in objects built by Lobby and Menus, so those must run before
        // Account.
        var profile = F(d, "LobbyView/ProfileView").GetComponent<ProfileView>();
        Set(profile, "dialogKyc", kyc, "dialogAvatarPiker", avatar);
        Set(F(d, "LeftMenu/MenuLeftView").GetComponent<MenuLeftView>(), "dialogKyc", kyc);
        // Every Account child, including the ones just wired, starts hidden until it is opened.
        foreach (var c in Kids(acc)) c.SetActive(false);
    }

    // A DropDownSearch picker: input with FocusHandler, a list (ScrollRect whose content groups the rows) and a row template.
    static DropDownSearch Search(GameObject parent, string name, GameObject tpl)
    {
        var s = Add<DropDownSearch>(parent, name);
        var input = Go("Input", s.gameObject, typeof(InputField), typeof(FocusHandler)).GetComponent<InputField>();
        // Every edit of the input calls FilterDropdown.
        input.onValueChanged.AddListener(s.FilterDropdown);
        var list = Add<ScrollRect>(s.gameObject, "List");
        // The scroll content is the Content object with the BetterToggleGroup, so the rows go into
        // that group.
        list.content = (RectTransform)Go("Content", list.gameObject, typeof(BetterToggleGroup)).transform;
        // The list starts hidden.
        list.gameObject.SetActive(false);
        // The row template is named after the picker, for example "StateItem" and "CityItem", so
        // the two pickers of AddressView get separate templates under Templates.
        var item = T(Go(name + "Item", tpl, typeof(Toggle), typeof(Button)), "ItemText:Text");
        Set(s, "input", input, "templateList", list, "item", item, "itemText", F(item, "ItemText"));
        return s;
    }

    // Game windows host (with the older GameView screen, hidden), the tab bar (child 0 lobby tab, child 1 AddTable) and the window prefabs.
    static void Tables(GameObject d, GameObject tpl)
    {
        var gw = d.GetComponent<GameWindowsController>();
        var bar = Go("TableTabs", d);
        // The lobby tab is built first, so it is child 0 of the tab bar.
        var lobbyTab = T(Go("LobbyButton", bar, typeof(Image), typeof(Button)), "Text:Text PointValue:Text GameId:Text");
        Turns(lobbyTab);
        // The lobby tab's label is fixed to "LOBBY".
        F(lobbyTab, "Text").GetComponent<Text>().text = "LOBBY";
        // Created right after the lobby tab, so it is child 1. The tab bar layout described above
        // depends on this creation order.
        Go("AddTable", bar, typeof(Button));
        Set(gw, "superParentCanvas", Go("GameWindows", d), "tabButtonParent", bar, "lobbyButton", lobbyTab,
            "gameWindowPref", GameWindow(tpl, d), "gameTableDetailWindowPref", TournaWindow(tpl, d));
        // The GameView screen sits under the game windows object and starts hidden.
        Go("GameView", gw.superParentCanvas, typeof(GameController), typeof(GameView)).SetActive(false);
        // The tab bar starts hidden.
        bar.SetActive(false);
    }

    // DialogController / DialogOuterController with the disconnect, game-info and save-bet/split dialogs.
    static void Outer(GameObject tpl)
    {
        // This is a separate root canvas also named Dialogs. The path lookups that start from d,
        // such as "Dialogs/ReferTabs", reach the Dialogs under the dashboard, not this one.
        var outer = Add<DialogOuterController>(Go("Dialogs", null, typeof(Canvas)));
        var disc = Add<DialogDisconnectView>(outer.gameObject);
        T(disc.gameObject, "Message:Text Buttons{Yes:Button No:Button} Close:Button");
        disc.gameObject.SetActive(false);
        // The same disconnect dialog is handed to both DialogOuterController and DialogController
        // below.
        Set(outer, "dialogDisconnect", disc);
        var dc = Add<DialogController>(outer.gameObject);
        // Built under Templates, so the save-bet/split dialog is inactive until it is used.
        var split = Add<SaveBetSplitView>(tpl, "SaveBetSplit");
        T(split.gameObject, "Options:BetterToggleGroup SaveTable{Rows} SplitTable{Rows} OkTable{Rows}");
        Toggles(F(split.gameObject, "Options"), "SaveBet Split OkForAnyThing");
        Set(split, "optionsButtonGroup", F(split.gameObject, "Options"), "saveBetTable", F(split.gameObject, "SaveTable"), "splitBetTable", F(split.gameObject, "SplitTable"),
            "okForAnythingTable", F(split.gameObject, "OkTable"), "saveTableContainer", F(split.gameObject, "SaveTable/Rows"), "splitTableContainer", F(split.gameObject, "SplitTable/Rows"),
            "okAnythingTableContainer", F(split.gameObject, "OkTable/Rows"),
            "splitSaveRow", T(Go("SplitSaveRow", tpl), "UserId{Text:Text} NewScore{Text:Text} SaveAmount{Text:Text} PlayerChoice{Text:Text}"),
            "okAnythingRow", T(Go("OkAnythingRow", tpl), "UserId{Text:Text} PlayerChoice{Text:Text}"));
        // The game-info confirm dialog is also built under Templates.
        Set(dc, "dialogDisconnect", disc, "dialogGameGlobleInfo", Confirm<DialogJoinConfirm>(tpl, "GameInfoDialog"), "dialogSaveBetSplit", split);
    }

    // ---- small builders --------------------------------------------------------------------------------------

    // A confirm dialog (DialogJoinConfirm / DialogQuitConfirm): Title, Message, Buttons/Yes, Buttons/No (labels), Close.
    static TV Confirm<TV>(GameObject parent, string name) where TV : Component
    {
        var v = Add<TV>(parent, name);
        T(v.gameObject, "Title:Text Message:Text Buttons{Yes:Button{Text:Text} No:Button{Text:Text}} Close:Button");
        // TV must have members named title, message, yesText, noText and close, because these
        // names are assigned for any confirm type.
        Set(v, "title", F(v.gameObject, "Title"), "message", F(v.gameObject, "Message"), "yesText", F(v.gameObject, "Buttons/Yes/Text"),
            "noText", F(v.gameObject, "Buttons/No/Text"), "close", F(v.gameObject, "Close"));
        return v;
    }

    // Toggles of a toggle group, one per name, registered with the group.
    static void Toggles(GameObject group, string names)
    {
        // Each toggle joins the group's ToggleGroup. If the object has none, GetComponent returns
        // null and the toggles are left ungrouped.
        foreach (var n in names.Split(' ')) Add<Toggle>(group, n).group = group.GetComponent<ToggleGroup>();
    }

    // A row template: Text children named in `texts`, plus other children in tree spec `more`.
    static GameObject Row(GameObject tpl, string name, string texts, string more = "", params Type[] comps)
    {
        var r = Go(name, tpl, comps);
        // Names are split on spaces, so '~' stands for a space inside a name. For example,
        // "Reg~Table" becomes the child "Reg Table".
        foreach (var n in texts.Split(' ')) Go(n.Replace('~', ' '), r, typeof(Text));
        // `more` defaults to empty when a row has only Text children.
        return T(r, more);
    }

    // An e-mail row: its "Text" and its direct child "close" (Button carrying the EmailId).
    static GameObject EmailRow(GameObject tpl, string name)
    {
        return T(Go(name, tpl), "Text:Text close:Button+EmailId");
    }
}
