/*
 * Draws and drives a card-game table: it deals the local player's cards into horizontal group
 * containers, shows card backs for the other seats, animates picks, discards, packs and shows, and
 * runs the per-seat turn timers. Incoming game events arrive as public calls that carry ISFSObject
 * data, and player actions come from buttons and static drag-and-drop events. Shared flags decide
 * whether a pick or discard may go ahead: cardPickEnable, isTimerRunnung, noOfTurnPlayInGame,
 * firstTurnComplete and picDeckcardUserName. After almost every change makeGroup re-lays the
 * groups under the parent of unvisibleDestination, deletes empty ones and, while the hand is still
 * in play, reports the current GROUP_1..GROUP_6 arrangement through controller.requestResultCard.
 * Start must run before any other call, because it caches the controller and the views that nearly
 * every method uses.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using Sfs2X;
using Sfs2X.Entities.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hand lives as a row of group objects under one parent (parentUnvisible).
/// unvisibleDestination is the template group in that row and is never destroyed by regrouping.
/// Every other group is a clone of it, and each card is a child of exactly one group.
/// </summary>
public class GameBoardView : MonoBehaviour
{
    /// <summary>
    /// Fetched from this same GameObject in Start; nearly every method dereferences it without a
    /// null check.
    /// </summary>
    GameBoardController controller;
    TableView tableView;
    MeldGroupView meldGroupView;
    AddGroupView addGroupView;
    CardShowView cardShowView;

    public GameObject UISetupView;
    public GameObject addCashButton;
    public GameObject menuBox;

    public GameObject MainCamera;

    /// <summary>
    /// preFabsCardBack is used only for the opponents' face-down cards in userCardsSetup.
    /// preFabsCardBack55 is used for every face card in the hand, the dummy card, the discard pile
    /// and the pick and discard animations.
    /// </summary>
    public GameObject preFabsCardBack;
    public GameObject preFabsCardBack55;
    /// <summary>
    /// rightCardOpen holds the dummy (joker) card built in setDummyCard. leftCardOpen is the open
    /// discard pile: showDiscardCardFrom trims it to one card and picks remove cards from it.
    /// </summary>
    public GameObject rightCardOpen;
    public GameObject leftCardOpen;

    /// <summary>
    /// Template group whose parent holds the whole hand. Its localScale x and y are copied onto
    /// every card and group created here, and makeGroup refuses to delete it even when it is empty.
    /// </summary>
    public GameObject unvisibleDestination;

    /// <summary>
    /// pickedCardDrop is the target of the local pick animation. source is the closed deck image:
    /// new cards spawn at its position and deck picks animate from it.
    /// </summary>
    public GameObject pickedCardDrop;
    public Image source;
    public Image parent;
    /// <summary>
    /// Fallback seat for userSeatByName when no entry in destinations matches; spectators also
    /// place it in destinations[0].
    /// </summary>
    public GameObject currentUserSeat;
    /// <summary>
    /// Seat objects for the players. Entries may be null, and userSeatByName and resetUserTimer
    /// skip them.
    /// </summary>
    public GameObject[] destinations;

    public Button showButton;

    public GameObject cardDiscard;
    public GameObject cardGroup;
    public GameObject sortButton;
    /// <summary>
    /// Holds at most the one card that is moved out of the hand for a show; several methods check
    /// its child count to learn whether a show is pending.
    /// </summary>
    public GameObject finishCard;
    public GameObject finishCardImage;
    public GameObject showCardsContainer;

    public GameObject meldGroupButtons;

    public GameObject addGroupButtons;

    /// <summary>
    /// Its children are the local player's life indicators. They are hidden from the last one
    /// downwards to match PLAYER_REMAINING_LIFE_COUNT and are all re-enabled in resetView.
    /// </summary>
    public GameObject bankTimer;

    public GameObject GameControlButtons;
    public GameObject reBuyButton;
    public GameObject playForRealChips;


    public Button leaveTableButton;

    public GameObject message;

    public Text deckRemainingSize;

    public GameObject openDeck;

    public Image signalStrength;

    public GameObject optionViewObject;
    public GameObject footerViewObject;

    public TableTurnIndicateView tableTurnIndicateView;


    /// <summary>
    /// Cached in Start as the parent of unvisibleDestination, so it is the same transform that
    /// other methods reach as unvisibleDestination.transform.parent. rectParent is its
    /// RectTransform, and its height is given to every group.
    /// </summary>
    Transform parentUnvisible;

    /// <summary>
    /// timerCoroutine runs on Animations.Instance and timerCoroutineForAddTable on
    /// DashboardView.Instance. Each must be stopped on the same host that started it, which is how
    /// every stop here is written.
    /// </summary>
    public Coroutine timerCoroutine;
    public Coroutine timerCoroutineForAddTable;
    public DashboardView dashView;

    OptionView optionView;
    FooterView footerView;

    /// <summary>
    /// First hand group after the local player packs; it is moved out of the hand for the pack
    /// animation and destroyed in resetView.
    /// </summary>
    GameObject cContainer;
    public GameObject chatButton;
    public GameObject tableMessageButton;
    public GameObject tournaDetailButton;
    public DialogHistoryView dialogHistoryView;
    /// <summary>
    /// cardNo of the dummy card, written by cardsDistributeForPlay and setDummyCard and cleared in
    /// resetView. pickDiscardCard compares the top discard against it.
    /// </summary>
    string cardJoker;
    InputField l;
    RectTransform rectParent;
    /// <summary>
    /// Counts turn events since the last deal (reset in cardsDistributeForPlay). pickDiscardCard
    /// skips its joker check while it equals 1.
    /// </summary>
    short noOfTurnPlayInGame = 0;
    /// <summary>
    /// Incremented on each playerTurnEvent where the local user holds the turn, and reset to 0 in
    /// cardsDistribute.
    /// </summary>
    public int myTurnNo = 0;

    /// <summary>
    /// Card the player dropped on the discard area. It is kept until showDiscardCardFrom either
    /// confirms it or puts it back into the hand.
    /// </summary>
    GameObject dragCardDiscard;
    /// <summary>
    /// Set true when a turn starts and false once under 1 s remains; picking, discarding and
    /// showing all test it.
    /// </summary>
    bool isTimerRunnung;
    public static Text AddTableTimer;
    public static GameObject Source;
    public string userName;
    /// <summary>
    /// Player allowed to pick next, taken from the turn-change data. pickDeckCard and
    /// pickDiscardCard accept it as an alternative to the deck card's USER_NAME, and a successful
    /// pick clears it.
    /// </summary>
    string picDeckcardUserName;
    bool firstTurnComplete;
    Coroutine beepCoroutine;
    /// <summary>
    /// Kept as a field so that the dialog's close callback in groupClick can re-enable that same
    /// dialog's positive button.
    /// </summary>
    DialogJoinConfirm djc;

    // Use this for initialization
    void Start()
    {
        if (UISetupView != null)
        {
            UISetupView.SetActive(true);
        }
        // MainCamera carries both TableView and DashboardView; the other views come from the
        // button and container objects wired in the inspector.
        controller = GetComponent<GameBoardController>();
        tableView = MainCamera.GetComponent<TableView>();
        dashView = MainCamera.GetComponent<DashboardView>();

        meldGroupView = meldGroupButtons.GetComponent<MeldGroupView>();
        if (addGroupButtons != null)
        {
            addGroupView = addGroupButtons.GetComponent<AddGroupView>();

        }
        cardShowView = showCardsContainer.GetComponent<CardShowView>();

        optionView = optionViewObject.GetComponent<OptionView>();
        footerView = footerViewObject.GetComponent<FooterView>();

        GameRecord gr = controller.getGameRecord();

        parentUnvisible = unvisibleDestination.transform.parent.transform;
        rectParent = parentUnvisible.GetComponent<RectTransform>();

        // These events are static, so every board instance gets every drop. OnDestroy removes the
        // same handlers so that a destroyed view is not called again.
        DragOrderContainer.DropCardEventer += dropCardEvent;
        DragFinishContainer.DropCardFinishEventer += dropCardFinishEvent;
        DragDiscardContainer.DropDiscardCardEventer += DropDiscardCardEventer;

        // A spectator has no hand seat of its own, so currentUserSeat takes seat slot 0.
        if (controller.isSpectatorUser())
        {
            destinations[0] = currentUserSeat;
        }
        if (controller.isSpectatorUser())
        {
            optionViewObject.SetActive(true);
            GameControlButtons.SetActive(true);
        }

        // Tournament tables hide the table menus, chat and table messages and the last-hand and
        // history footer buttons, and show the tournament lobby and details buttons.
        if (gr != null && gr.gameCategoryType != null && gr.gameCategoryType == "TOURNAMENT")
        {
            optionView.showMenus(false);
            tournaDetailButton.SetActive(true);
            chatButton.SetActive(false);
            tableMessageButton.SetActive(false);
            footerView.tLobby.SetActive(true);
            footerView.lastHand.SetActive(false);
            footerView.history.SetActive(false);
        }
        // The footer's pointsRummyEnable is on only for gameSubType "PRJ" and is explicitly turned
        // off for every other subtype.
        if (gr != null && gr.gameSubType == "PRJ")
        {
            footerView.pointsRummyEnable(true);
        }
        else
        {
            footerView.pointsRummyEnable(false);
        }

        // The add-cash button starts hidden and is shown only when the subtype is "PRJ" and the
        // game type is "PFC".
        addCashButton.SetActive(false);
        if (gr != null && gr.gameSubType == "PRJ" && gr.gameType == "PFC")
        {
            addCashButton.SetActive(true);
        }

        // Animations reports the remaining turn time here; remainningTimerEvent uses it for beeps
        // and to close the action window.
        Animations.RemainningTimerEventer += remainningTimerEvent;
    }

    void OnEnable()
    {
        if (UISetupView != null)
        {
            UISetupView.SetActive(true);
        }
        // The fader covers the screen while the orientation switches to landscape, then dissolves.
        FaderController.Instance.CondenseFader();
        landscapOrientation();
        FaderController.Instance.DisolveFader();
    }

    void OnDisable()
    {
        portraitOrientation();
    }


    public GameBoardController getController()
    {
        return controller;
    }

    public void init(GameRecord gr)
    {
        // The play-for-real-chips button is shown only when gameType is "PFF".
        if (playForRealChips != null)
        {
            playForRealChips.SetActive(gr.gameType == "PFF");
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Escape is also what Unity reports for the Android back key. leaveTable may still refuse,
        // so this never leaves without its checks.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            leaveTable();
        }
    }

    public void OnDestroy()
    {
        DragOrderContainer.DropCardEventer -= dropCardEvent;
        DragFinishContainer.DropCardFinishEventer -= dropCardFinishEvent;
        DragDiscardContainer.DropDiscardCardEventer -= DropDiscardCardEventer;
        Animations.RemainningTimerEventer -= remainningTimerEvent;
    }

    public void updateSignal(int no)
    {
        if (signalStrength != null)
        {
            Sprite sp = Resources.Load("signal/" + no, typeof(Sprite)) as Sprite;
            signalStrength.sprite = sp;
        }
    }
    public void leaveTable()
    {
        // Tables whose subtype contains "BT" can be left only before the game starts; otherwise
        // this returns without a message. In the other games, leaving is offered while waiting,
        // during PICK_CARD or in the range PLAYER_TURN up to but not including SHOW_CARD (&& binds
        // tighter than ||). In any other state nothing happens.
        byte gameState = controller.getGameState();
        if (controller.getGameRecord().gameSubType.Contains("BT") &&
            gameState != Constants.GameState.WAITING_FOR_PLAYER && gameState != Constants.GameState.WAITING_FOR_GAME_START)
        {
            return;
        }
        if (gameState == Constants.GameState.WAITING_FOR_PLAYER || gameState == Constants.GameState.WAITING_FOR_GAME_START ||
            gameState == Constants.GameState.PICK_CARD || gameState >= Constants.GameState.PLAYER_TURN && gameState < Constants.GameState.SHOW_CARD)
        {
            // Even in an allowed state, the confirmation is not offered while the deck card is
            // marked for the local user, that is, during the player's own turn.
            if (controller.getDeckCardForPick() == null || controller.getDeckCardForPick().GetUtfString("USER_NAME") != dashView.controller.getUser().userName)
            {
                controller.dialogGames.openConfirmDialog(new UnityEngine.Events.UnityAction(leaveTableConfirm), Constants.Message.LEAVE_TABLE_CONFIRMATION, true, false, false, null, "Leave Table");
            }
        }
    }

    public void leaveTableConfirm()
    {
        // The controller leaves first, then every open dialog is closed before switching to the
        // lobby.
        controller.leaveTable();
        controller.dialogGames.hideAllDialog();
        openLobby();
    }

    public void cardsDistributeForCutSeat()
    {
    }

    public void resetView()
    {

        // Puts the table back to its pre-deal state: it stops timers and toasts, empties the open
        // piles, the hand and the seats, hides the action buttons and the middle items, and resets
        // the pick flag and the joker.
        Debug.Log("<color=green> resetView started...............== </color>");
        if (beepCoroutine != null)
        {
            Animations.Instance.StopCoroutine(beepCoroutine);
        }
        if (dragCardDiscard != null)
        {
            Destroy(dragCardDiscard);
        }

        toastHide();
        resetUserTimer();

        optionView.resetOptions();

        dragCardDiscard = null;
        GameUtil.Clear(finishCard.transform);
        // Destroy only takes effect at the end of the frame, so the child is also detached.
        // Without SetParent(null), childCount would never drop and this loop would not end.
        while (rightCardOpen.transform.childCount > 0)
        {
            Destroy(rightCardOpen.transform.GetChild(0).gameObject);
            rightCardOpen.transform.GetChild(0).gameObject.transform.SetParent(null);
        }
        while (leftCardOpen.transform.childCount > 0)
        {
            Destroy(leftCardOpen.transform.GetChild(0).gameObject);
            leftCardOpen.transform.GetChild(0).gameObject.transform.SetParent(null);
        }

        // Destroys every card and every group except the template. Because Destroy is deferred,
        // the indices stay stable during the loop.
        for (int i = 0; i < parentUnvisible.childCount; i++)
        {
            Transform child = parentUnvisible.GetChild(i);
            for (int k = 0; k < child.childCount; k++)
            {
                Destroy(child.GetChild(k).gameObject);
            }
            if (child.gameObject != unvisibleDestination)
            {
                Destroy(child.gameObject);
            }
        }

        // The template's width goes back to 480 and takes the row's height, so an empty hand still
        // shows a drop area of that size.
        RectTransform rParent = parentUnvisible.GetComponent<RectTransform>();
        RectTransform rectd = unvisibleDestination.GetComponent<RectTransform>();
        rectd.sizeDelta = new Vector2(480, rParent.sizeDelta.y);

        parentUnvisible.gameObject.GetComponent<HorizontalLayoutGroup>().childAlignment = TextAnchor.MiddleCenter;

        HorizontalLayoutGroup layout = unvisibleDestination.GetComponent<HorizontalLayoutGroup>();
        if (layout != null)
        {
            layout.enabled = false;

        }

        // Opponent seats lose the face-down cards dealt by userCardsSetup, and their CardsImage is
        // hidden again.
        for (int i = 0; i < destinations.Length; i++)
        {
            GameObject cardsContainer = GameUtil.findChildGameObject(destinations[i], "CardsContainer");

            for (int k = 0; k < cardsContainer.transform.childCount; k++)
            {
                Destroy(cardsContainer.transform.GetChild(k).gameObject);
            }

            GameObject cardsImage = GameUtil.findChildGameObject(destinations[i], "CardsImage");
            if (cardsImage != null)
                cardsImage.SetActive(false);
        }

        showCardsContainer.SetActive(false);
        meldGroupButtons.SetActive(false);
        cardGroup.SetActive(false);
        cardDiscard.SetActive(false);
        addGroupButtons.SetActive(false);

        GameControlButtons.SetActive(false);
        bankTimer.SetActive(false);
        optionView.autoDropChange(false);

        showButton.gameObject.SetActive(false);
        firstTurnComplete = false;
        controller.cutView.hideCards();
        if (cContainer != null)
        {
            Destroy(cContainer);
        }

        // Life indicators hidden in an earlier game are made visible again here.
        for (int i = 0; i < bankTimer.transform.childCount; i++)
        {
            bankTimer.transform.GetChild(i).gameObject.SetActive(true);
        }
        // true means the local player may pick again; the dummy card will be set by the next deal.
        cardPickEnable = true;
        cardJoker = null;

        if (controller.topLeftTimerCoroutine != null)
        {
            Animations.Instance.StopCoroutine(controller.topLeftTimerCoroutine);
        }

        resetUserTimer();

        if (controller.saveBetSplitView != null)
        {
            controller.saveBetSplitView.close();
        }
        // UISetupView is destroyed after the first reset, which is why Start and OnEnable check it
        // for null.
        if (UISetupView != null)
        {
            UISetupView.SetActive(false);
            Destroy(UISetupView);
        }
        Debug.Log("<color=green> resetView called...............== </color>");
        enableTableMiddleItem(false);
    }

    public void cardsDistributeForPlay(ISFSObject[] cards)
    {
        // cards must hold at least 15 entries: indices 0-12 are the local hand, 13 is the dummy
        // (joker) card and 14 is the first open discard.
        cardJoker = cards[13].GetUtfString("CARD_RESOURCE_VALUE");

        GameObject[] users = controller.activeUserGameObjects(destinations);
        // A spectator has no seat in the active-user list, so both the list and the seat slots use
        // currentUserSeat at index 0.
        if (controller.isSpectatorUser())
        {
            users[0] = currentUserSeat;
            destinations[0] = currentUserSeat;
        }

        setDummyCard(cards[13]);
        setDiscardCard(cards[14]);

        // Builds the same shape as a group report: all 13 cards go in GROUP_1 and GROUP_2..GROUP_6
        // stay empty, so setup13Cards can lay them out.
        ISFSArray cardsArray = new SFSArray();
        ISFSObject cardGroups = new SFSObject();
        cardGroups.PutSFSArray("GROUP_6", new SFSArray());
        cardGroups.PutSFSArray("GROUP_5", new SFSArray());
        cardGroups.PutSFSArray("GROUP_4", new SFSArray());
        cardGroups.PutSFSArray("GROUP_3", new SFSArray());
        cardGroups.PutSFSArray("GROUP_2", new SFSArray());

        for (int i = 0; i < 13; i++)
        {
            cardsArray.AddSFSObject(cards[i]);
        }
        cardGroups.PutSFSArray("GROUP_1", cardsArray);

        setup13Cards(cardGroups);

        userCardsSetup();

        Debug.Log("Card Distribute Here in disable tab");
        optionView.autoDropEnable(true);
        // The turn counter restarts with each deal, so the first turn after this counts as 1.
        noOfTurnPlayInGame = 0;
    }

    public void cardsDistribute(ISFSObject obj)
    {
        enableTableMiddleItem(true);
        myTurnNo = 0;
    }

    public GameObject userSeatByName(string userName)
    {
        // Searches the seats in order and skips null slots and objects without GameUserView. It
        // then tries currentUserSeat, which must carry a GameUserView, and returns null when no
        // name matches.
        foreach (GameObject go in destinations)
        {
            if (go == null)
            {
                continue;
            }
            GameUserView guv = go.GetComponent<GameUserView>();
            if (guv == null)
            {
                continue;
            }
            if (guv.getUserName() == userName)
            {
                return go;
            }
        }

        if (currentUserSeat == null)
        {
            return null;
        }
        else if (currentUserSeat.GetComponent<GameUserView>().getUserName() == userName)
        {
            return currentUserSeat;
        }
        return null;
    }
    /// <summary>
    /// true means the local player has not picked during this turn. A pick sets it false, which
    /// unlocks the discard and show buttons, and turn and show events set it true again.
    /// </summary>
    bool cardPickEnable = true;
    public void playerTurnEvent(ISFSObject obj, SettingView settingView)
    {
        if (obj.GetUtfString("IS_CARD_PICKED") == "false")
        {
            Debug.Log("++++++++++++++++playerTurnEvent:="+ obj.GetDump());
        }
        // Marked running before anything else; the timer callback sets it false again when under 1
        // s remains.
        isTimerRunnung = true;
        Debug.Log("cardPickEnable before " + cardPickEnable);
        if (unvisibleDestination == null || unvisibleDestination.transform.parent == null || unvisibleDestination.transform.parent.gameObject == null)
        {
            return;
        }
        GameObject parentGo = unvisibleDestination.transform.parent.gameObject;


        // A card left in finishCard from an unfinished show goes back to the hand if it belongs to
        // the local user. It lands in the last group if that group has cards, otherwise in the one
        // before it. Example: groups A(3), B(4), template(0) send it into B. Any other user's
        // leftover card is destroyed.
        if (finishCard.transform.childCount > 0)
        {
            if (finishCard.transform.GetChild(0).GetComponent<CardProperty>().getData().GetUtfString("USER_NAME") == controller.currentUser.userName)
            {
                GameObject parent1 = parentGo.transform.GetChild(parentGo.transform.childCount - 1).childCount > 0 ? parentGo.transform.GetChild(parentGo.transform.childCount - 1).gameObject : parentGo.transform.GetChild(parentGo.transform.childCount - 2).gameObject;
                Animations.Instance.StartCoroutine(Animations.Instance.cardMove(this.gameObject, finishCard.transform.GetChild(0).gameObject, parent1, () =>
                {
                    controller.getCardSelectedList().Clear();
                    makeGroup();
                }));
            }
            else
            {
                Transform child = finishCard.transform.GetChild(0);
                child.SetParent(null);
                Destroy(child.gameObject);
            }
        }
        if (beepCoroutine != null)
        {
            Animations.Instance.StopCoroutine(beepCoroutine);
        }
        // Spectators see the game control buttons but not the option menu.
        if (controller.isSpectatorUser())
        {
            GameControlButtons.SetActive(true);
            optionViewObject.SetActive(false);
        }
        else
        {
            optionViewObject.SetActive(true);
            GameControlButtons.SetActive(true);
        }
        // On the first turn after a deal, the groups are re-laid every frame for about 0.5 s.
        if (noOfTurnPlayInGame == 0)
        {
            Animations.Instance.StartCoroutine(callMakeGroup());
        }
        noOfTurnPlayInGame++;
        // Rebuy is offered unless auto-rebuy is on, and never for subtypes "101", "201", "BT2",
        // "BT3" or tournament tables.
        reBuyButton.SetActive(!settingView.isAutoReBuy());
        if (controller.getGameRecord().gameSubType == "101" || controller.getGameRecord().gameSubType == "201" ||
            controller.getGameRecord().gameSubType == "BT2" || controller.getGameRecord().gameSubType == "BT3"
            || controller.getGameRecord().gameCategoryType == "TOURNAMENT")
        {
            reBuyButton.SetActive(false);
        }
        // Drop-and-go is offered only with more than two active players, and it is hidden again on
        // the local player's own turn.
        if (controller.activeUserSize() > 2)
        {
            optionView.showDropNGo(true);
        }
        else
        {
            optionView.showDropNGo(false);
        }
        // The deck card's USER_NAME names the player whose turn it is; when that is the local
        // user, the turn counts toward firstTurnComplete and myTurnNo.
        if (controller.getDeckCardForPick().GetUtfString("USER_NAME") == controller.currentUser.userName)
        {
            optionView.showDropNGo(false);
            firstTurnComplete = true;
            myTurnNo++;
        }
        if (controller.getDeckCardForPick().GetUtfString("USER_NAME") == controller.currentUser.userName)
        {
            optionView.drop.GetComponent<Button>().interactable = true;
            if (settingView.isVibrate())
            {
                Handheld.Vibrate();
            }

        }
        else
        {
            optionView.drop.GetComponent<Button>().interactable = false;
        }
        // With the hand still at 13 cards but the event saying the card was already picked, the
        // pick is replayed locally after 1 s without sending a new request.
        if (controller.getDeckCardForPick().GetUtfString("USER_NAME") == controller.currentUser.userName)
        {
            if (settingView.isAudio())
            {
                SoundManager.Instance.playBellAudio();
            }
            if (findCardsInHand() == 13&& obj.GetUtfString("IS_CARD_PICKED")== "TRUE")
            {
                Animations.Instance.StartCoroutine(pickCardEnum(obj));    
            }
        }

        // Regroups now and again 0.5 s later, so the report reflects the hierarchy once deferred
        // Destroy calls have completed.
        makeGroup(new ArrayList());
        Animations.Instance.StartCoroutine(ServerManager.Instance.delay(() =>
        {
            Debug.Log("<color=red>Again Inner</color>");
            makeGroupAgain();
            Debug.Log("<color=red>Again outer</color>");
        }, 0.5f));
        // In "GUN" games the life indicators stay hidden, and once the player has had a turn the
        // drop button is removed entirely.
        if (controller.getGameRecord().gameSubType == "GUN")
        {
            bankTimer.SetActive(false);
        }

        if (controller.getGameRecord().gameSubType == "GUN" && firstTurnComplete)
        {
            optionView.drop.SetActive(false);
            Debug.LogError("optionView.drop.SetActive(false)");
        }
        cardPickEnable = true;
        isTimerRunnung = true;
        Debug.Log("isTimerRunnung After " + isTimerRunnung);
    }
    IEnumerator pickCardEnum(ISFSObject obj)
    {
        // Replays a pick that the game data already records. CARD_LOCATION equal to DECK takes the
        // deck path and any other value takes the discard path, both with sendEvent false so that
        // no second pick request goes out.
        yield return new WaitForSeconds(1f);
        if (obj.GetSFSObject("CARD_PICKED_EVENT_DATA").GetUtfString("CARD_LOCATION")== Constants.CardLocation.DECK)
        {
            pickDeckCard(false);
        }
        else
        {
            pickDiscardCard(false);
        }
    }
    /// <summary>
    /// Starts at 100 so the first beep under 10 s always passes the 0.5 s gap check.
    /// </summary>
    float lastBeepSeconds = 100;
    public void remainningTimerEvent(float rSeconds)
    {
        if (rSeconds < 10 && rSeconds >= 1)
        {
            // Beeps are only for the local player's own turn and only when audio is switched on in
            // the settings.
            if (controller != null && controller.getDeckCardForPick() != null && controller.getDeckCardForPick().GetUtfString("USER_NAME") == controller.currentUser.userName&& controller.settingView.isAudio())
            {
                // A beep plays at most once for each 0.5 s the timer drops, and only while between
                // 1 and 10 s remain. For example, at 9.4 s it beeps and lastBeepSeconds becomes 9.4; the next
                // beep comes at 8.9 s or below.
                if (lastBeepSeconds - rSeconds >= 0.5f)
                {
                    SoundManager.Instance.playBeepAudio();
                    lastBeepSeconds = rSeconds;
                }
            }
        }
        // Once under 1 s, lastBeepSeconds is set back to 100 so the next turn beeps again from the start.
        // isTimerRunnung turns false, and that blocks picks and discards.
        if (rSeconds < 1)
        {
            lastBeepSeconds = 100;
        }
        if (rSeconds < 1)
        {
            isTimerRunnung = false;
        }
        else
        {
            isTimerRunnung = true;
        }

    }
    public void TimerTurnEvent(ISFSObject obj, SettingView settingView)
    {
        // Does the same turn setup as playerTurnEvent when a turn timer is resumed, except that it
        // does not count the turn. firstTurnComplete stays true once set, and the drop button also
        // requires that no card has been picked yet.
        isTimerRunnung = true;
        if (controller != null && controller.getDeckCardForPick() != null && controller.getDeckCardForPick().GetUtfString("USER_NAME") == controller.currentUser.userName)
        {
            // While a show card is waiting in finishCard, open dialogs stay so that the show
            // confirmation is not closed under the player.
            if (finishCard.transform.childCount == 0)
                controller.dialogGames.hideAllDialog();
            if (findCardsInHand() == 13 && obj.GetUtfString("IS_CARD_PICKED") == "TRUE")
            {
                Animations.Instance.StartCoroutine(pickCardEnum(obj));
            }
        }
        else
        {
            // When it is someone else's turn, any open dialog is closed.
            controller.dialogGames.hideAllDialog();
        }

        if (controller.isSpectatorUser())
        {
            GameControlButtons.SetActive(true);
            optionViewObject.SetActive(false);
        }
        else
        {
            optionViewObject.SetActive(true);
            GameControlButtons.SetActive(true);
        }
        if (noOfTurnPlayInGame == 0)
        {
            Animations.Instance.StartCoroutine(callMakeGroup());
        }

        reBuyButton.SetActive(!settingView.isAutoReBuy());
        if (controller.getGameRecord().gameSubType == "101" || controller.getGameRecord().gameSubType == "201" ||
            controller.getGameRecord().gameSubType == "BT2" || controller.getGameRecord().gameSubType == "BT3"
            || controller.getGameRecord().gameCategoryType == "TOURNAMENT")
        {
            reBuyButton.SetActive(false);
        }
        if (controller.activeUserSize() > 2)
        {
            optionView.showDropNGo(true);
        }
        else
        {
            optionView.showDropNGo(false);
        }
        if (controller.getDeckCardForPick().GetUtfString("USER_NAME") == controller.currentUser.userName || firstTurnComplete)
        {
            optionView.showDropNGo(false);
            firstTurnComplete = true;
        }

        if (controller.getDeckCardForPick().GetUtfString("USER_NAME") == controller.currentUser.userName && cardPickEnable)
        {
            optionView.drop.GetComponent<Button>().interactable = true;
        }
        else
        {
            optionView.drop.GetComponent<Button>().interactable = false;
        }

        if (controller.getDeckCardForPick().GetUtfString("USER_NAME") == controller.currentUser.userName)
        {
            if (settingView.isAudio())
            {
                SoundManager.Instance.playBellAudio();
            }
            if (findCardsInHand() == 13 && obj.GetUtfString("IS_CARD_PICKED")=="TRUE")
            {
                Animations.Instance.StartCoroutine(pickCardEnum(obj));
            }
        }

        makeGroup(new ArrayList());


        if (controller.getGameRecord().gameSubType == "GUN")
        {
            bankTimer.SetActive(false);
        }

        if (controller.getGameRecord().gameSubType == "GUN" && firstTurnComplete)
        {
            optionView.drop.SetActive(false);
            Debug.LogError("optionView.drop.SetActive(false)");
        }
    }
    IEnumerator playBeepContinue(int seconds)
    {
        while (seconds > 0)
        {
            yield return new WaitForSeconds(.5f);
            SoundManager.Instance.playBeepAudio();
        }
    }

    /// <summary>
    /// Handles the change of turn after a discard. It stops both timers, updates the life
    /// indicators, trims the discard pile, animates the discarded card onto the pile (or onto
    /// finishCard for a show) and starts the timer for the next player.
    /// </summary>
    public void showDiscardCardFrom(ISFSObject obj, ISFSObject cardForPick, ISFSObject cardDiscarded, int totalTimer, int completeTime)
    {
        if (timerCoroutine != null)
        {
            Animations.Instance.StopCoroutine(timerCoroutine);
        }

        if (timerCoroutineForAddTable != null)
        {
            DashboardView.Instance.StopCoroutine(timerCoroutineForAddTable);
        }
        // IS_SHOW must be exactly "TRUE"; any other value is treated as an ordinary discard.
        bool isShow = obj.GetUtfString("IS_SHOW") == "TRUE";

        resetUserTimer();

        string userName = cardForPick.GetUtfString("USER_NAME");
        // Stored separately so that a later pick still passes even after the deck card's USER_NAME
        // has been cleared (discardEnum clears it).
        picDeckcardUserName = cardForPick.GetUtfString("USER_NAME");
        if (DashboardController.getUserStatic().userName == userName)
        {
            // Hides indicators from the third one downwards. Example: with a remaining count of 1,
            // children 2 and 1 are hidden and child 0 stays. int.Parse throws if the value is
            // missing or not a number.
            int remainingCount = int.Parse(obj.GetUtfString("PLAYER_REMAINING_LIFE_COUNT"));
            for (int i = 3; i > remainingCount; i--)
            {
                bankTimer.transform.GetChild(i - 1).gameObject.SetActive(false);
            }
        }


        // Leaves one card on the pile before the new discard animates in. Each card is detached
        // before Destroy for the same deferred-destroy reason as in resetView.
        while (leftCardOpen.transform.childCount > 1)
        {
            GameObject oldCard = leftCardOpen.transform.GetChild(0).gameObject;
            leftCardOpen.transform.GetChild(0).gameObject.transform.SetParent(null);
            Destroy(oldCard);
        }

        //Discard Animation
        userName = cardDiscarded.GetUtfString("USER_NAME");
        Debug.Log("Who is Discard Card " + userName);

        GameObject discardUser = userSeatByName(userName);
        Debug.Log("Who is Discard Card source" + discardUser);

        if (discardUser != null)
        {
            Debug.Log("Discard animation Play");

            GameObject discardCardOpen = null;
            // For the local discarder, the card object comes from controller.discardCardOpen. A
            // dragged card that is not that object returns to the last group that has cards, or to
            // the one before it when the last group is empty.
            if (userName == dashView.controller.getUser().userName)
            {
                discardCardOpen = controller.discardCardOpen;
                if (discardCardOpen != dragCardDiscard && dragCardDiscard != null)
                {
                    GameObject parentGo = unvisibleDestination.transform.parent.gameObject;
                    GameObject destination = unvisibleDestination;
                    if (parentGo.transform.GetChild(parentGo.transform.childCount - 1).transform.childCount == 0)
                    {
                        destination = parentGo.transform.GetChild(parentGo.transform.childCount - 2).gameObject;
                    }
                    dragCardDiscard.transform.SetParent(destination.transform);
                    dragCardDiscard = null;

                }
                else
                {
                    dragCardDiscard = null;
                }
                cardPickEnable = true;
            }
            else if (dragCardDiscard != null)
            {
                GameObject parentGo = unvisibleDestination.transform.parent.gameObject;
                GameObject destination = unvisibleDestination;
                if (parentGo.transform.GetChild(parentGo.transform.childCount - 1).transform.childCount == 0)
                {
                    destination = parentGo.transform.GetChild(parentGo.transform.childCount - 2).gameObject;
                }
                dragCardDiscard.transform.SetParent(destination.transform);
                dragCardDiscard = null;
            }


            // Without a local card object the animation starts from the discarder's seat.
            // Otherwise it starts from the card in the hand, which is then detached and destroyed
            // so that only the animated copy remains.
            if (discardCardOpen == null)
            {
                if (isShow)
                {
                    Animations.Instance.StartCoroutine(Animations.Instance.discardCardAnimation(discardUser, finishCard, cardDiscarded, controller.getDummyCard(), preFabsCardBack55, isShow));
                }
                else
                {
                    Animations.Instance.StartCoroutine(Animations.Instance.discardCardAnimation(discardUser, leftCardOpen, cardDiscarded, controller.getDummyCard(), preFabsCardBack55, isShow));
                }
            }
            else
            {
                Animations.Instance.StartCoroutine(Animations.Instance.discardCardAnimation(discardCardOpen, leftCardOpen, cardDiscarded, controller.getDummyCard(), preFabsCardBack55, false));
                discardCardOpen.transform.SetParent(null);
                new WaitForSeconds(0.1f);
                Destroy(discardCardOpen);
            }

        }

        //Timer animation
        userName = cardForPick.GetUtfString("USER_NAME");
        Debug.Log("Who is Picked Card " + userName);

        // The seat of the next picker gets the arc timer; if that seat is not found,
        // currentUserSeat is used.
        GameObject user = userSeatByName(userName);
        if (user == null)
        {
            user = currentUserSeat;
        }
        if (user != null)
        {
            Debug.Log("Timer animation Play");
            GameUserView guv = user.GetComponent<GameUserView>();
            if (guv != null)
            {
                guv.setTimer(true);
            }
            timerCoroutine = Animations.Instance.StartCoroutine(Animations.Instance.ImageArcFill(user, totalTimer, completeTime));

            // When the local player is next, the pack flag is cleared and DashboardView runs a
            // second arc timer tagged with ROOM_NAME.
            if (userName == DashboardController.getUserStatic().userName)
            {
                currentUserPack = false;
                timerCoroutineForAddTable = DashboardView.Instance.StartCoroutine(DashboardView.Instance.ImageArcFill(user, totalTimer, completeTime, userName, obj.GetUtfString("ROOM_NAME")));
            }
        }

        // The local player sees the life indicators (except in "GUN"), recoloured first
        // transparent and then green. Auto-drop is switched off for the new turn.
        if (userName == DashboardController.getUserStatic().userName)
        {
            if (controller.getGameRecord().gameSubType == "GUN")
            {
                bankTimer.SetActive(false);
            }
            else
            {
                bankTimer.SetActive(true);
            }
            optionView.autoDropEnable(false);
            for (int i = 0; i < bankTimer.transform.childCount; i++)
            {
                bankTimer.transform.GetChild(i).GetComponent<Image>().color = new Color32(0x00, 0x00, 0x00, 0x00);
            }

            for (int i = 0; i < bankTimer.transform.childCount; i++)
            {
                bankTimer.transform.GetChild(i).GetComponent<Image>().color = new Color32(0x00, 0x83, 0x17, 0xff);
            }

        }
        else
        {
            bankTimer.SetActive(false);
        }

        // Waits 0.2 s before regrouping so that cards moved above are included.
        Animations.Instance.StartCoroutine(reShapeGroup());
    }
    /// <summary>
    /// true from the local player's pack until the next own turn or the wait for the game result.
    /// </summary>
    public bool currentUserPack;

    /// <summary>
    /// Starts the seat and dashboard arc timers without stopping earlier ones, so the caller must
    /// stop them first, as showCardEvent does.
    /// </summary>
    void userTimerRun(ISFSObject obj, string userName, int totalTimer, int completeTime)
    {
        GameObject user = userSeatByName(userName);
        if (user == null)
        {
            user = currentUserSeat;
        }
        if (user != null)
        {
            Debug.Log("Timer animation Play");
            GameUserView guv = user.GetComponent<GameUserView>();
            if (guv != null)
            {
                guv.setTimer(true);
            }
            timerCoroutine = Animations.Instance.StartCoroutine(Animations.Instance.ImageArcFill(user, totalTimer, completeTime));


            if (userName == DashboardController.getUserStatic().userName)
            {
                timerCoroutineForAddTable = DashboardView.Instance.StartCoroutine(DashboardView.Instance.ImageArcFill(user, totalTimer, completeTime, userName, obj.GetUtfString("ROOM_NAME")));
            }
        }
    }

    IEnumerator reShapeGroup()
    {
        yield return new WaitForSeconds(0.2f);
        makeGroup(new ArrayList());
    }


    /// <summary>
    /// Restarts the turn timer for a named user: life indicators, seat arc timer and the visibility
    /// of the indicators. Unlike showDiscardCardFrom, it starts no dashboard timer and animates no
    /// discard.
    /// </summary>
    public void startTimerFor(ISFSObject obj, string userName, int totalTimer, int completeTime)
    {
        resetUserTimer();
        if (DashboardController.getUserStatic().userName == userName)
        {
            int remainingCount = int.Parse(obj.GetUtfString("PLAYER_REMAINING_LIFE_COUNT"));
            Debug.Log("Remaining Life=" + remainingCount);
            for (int i = 3; i > remainingCount; i--)
            {
                bankTimer.transform.GetChild(i - 1).gameObject.SetActive(false);
            }
        }


        //Timer animation
        if (timerCoroutine != null)
        {
            Animations.Instance.StopCoroutine(timerCoroutine);
        }
        if (timerCoroutineForAddTable != null)
        {
            DashboardView.Instance.StopCoroutine(timerCoroutineForAddTable);
        }
        GameObject user = userSeatByName(userName);
        if (user == null)
        {
            user = currentUserSeat;
        }
        if (user != null)
        {
            Debug.Log("Timer animation Play");
            GameUserView guv = user.GetComponent<GameUserView>();
            if (guv != null)
            {
                guv.setTimer(true);
            }
            timerCoroutine = Animations.Instance.StartCoroutine(Animations.Instance.ImageArcFill(user, totalTimer, completeTime));
        }

        if (userName == DashboardController.getUserStatic().userName)
        {
            if (controller.getGameRecord().gameSubType == "GUN")
            {
                bankTimer.SetActive(false);
            }
            else
            {
                bankTimer.SetActive(true);
            }
            for (int i = 0; i < bankTimer.transform.childCount; i++)
            {
                bankTimer.transform.GetChild(i).GetComponent<Image>().color = new Color32(0x00, 0x00, 0x00, 0x00);
            }
            for (int i = 0; i < bankTimer.transform.childCount; i++)
            {
                bankTimer.transform.GetChild(i).GetComponent<Image>().color = new Color32(0x00, 0x83, 0x17, 0xff);
            }
        }
        else
        {
            bankTimer.SetActive(false);
        }
    }
    /// <summary>
    /// Marks a seat as packed and stops the timers. For the local player, every hand card is moved
    /// into one new group, which makeGroup places at sibling index 0. That group is lifted out of
    /// the hand row to the same sibling position and local position, then the pack animation runs
    /// on it.
    /// </summary>
    public void packAnimation(string userName)
    {
        showCardsContainer.SetActive(false);
        resetUserTimer();
        if (timerCoroutine != null)
        {
            Animations.Instance.StopCoroutine(timerCoroutine);
        }
        if (timerCoroutineForAddTable != null)
        {
            DashboardView.Instance.StopCoroutine(timerCoroutineForAddTable);
        }
        GameObject user = userSeatByName(userName);
        if (user == null)
        {
            user = currentUserSeat;
        }
        if (user != null)
        {
            user.GetComponent<GameUserView>().setUserEnable(false);
            Debug.Log("Pack animation Play");


            if (userName == DashboardController.getUserStatic().userName)
            {
                currentUserPack = true;
                ArrayList handCards = new ArrayList();

                GameObject parentGo = unvisibleDestination.transform.parent.gameObject;
                for (int i = 0; i < parentGo.transform.childCount; i++)
                {
                    GameObject groupObj = parentGo.transform.GetChild(i).gameObject;
                    for (int j = 0; j < groupObj.transform.childCount; j++)
                    {
                        GameObject card = groupObj.transform.GetChild(j).gameObject;
                        handCards.Add(card);
                    }
                }


                makeGroup(handCards);
                cContainer = parentGo.transform.GetChild(0).gameObject;
                cContainer.transform.SetParent(parentGo.transform.parent);
                cContainer.transform.SetSiblingIndex(parentGo.transform.GetSiblingIndex());
                cContainer.transform.localPosition = parentGo.transform.localPosition;


                Animations.Instance.StartCoroutine(Animations.Instance.cardPackOfCurrentUser(cContainer, preFabsCardBack55));
            }
            else
            {
                Animations.Instance.StartCoroutine(Animations.Instance.cardPack(user));
            }
        }

    }

    /// <summary>
    /// Animates only other players' picks, since the local pick is animated by pickDeckCard or
    /// pickDiscardCard. A deck pick starts at source. A discard pick first destroys the matching
    /// card object in leftCardOpen, found by the card's CARD_RESOURCE_VALUE.
    /// </summary>
    public void cardPickEvent(string userName, string pickFrom)
    {
        if (userName == DashboardController.getUserStatic().userName)
        {
            return;
        }
        GameObject pickCardByUser = userSeatByName(userName);
        GameObject FromDestination = null;
        if (pickFrom == Constants.CardLocation.DECK)
        {
            FromDestination = source.gameObject;


            Animations.Instance.StartCoroutine(Animations.Instance.pickCardAnimation(FromDestination, pickCardByUser, null, null, controller.getDummyCard(), preFabsCardBack55, null));
        }
        else
        {
            FromDestination = leftCardOpen;
            if (controller.getLastDiscardedCard() != null)
            {

                GameObject sourceObj = GameUtil.findGameObject(leftCardOpen, controller.getLastDiscardedCard().GetUtfString("CARD_RESOURCE_VALUE"));
                Debug.Log("pickDiscardCard " + sourceObj);
                Destroy(sourceObj);
                Animations.Instance.StartCoroutine(Animations.Instance.pickCardAnimation(FromDestination, pickCardByUser, null, controller.getLastDiscardedCard(), controller.getDummyCard(), preFabsCardBack55, null));
            }
        }

    }

    /// <summary>
    /// A disconnected player's seat is hidden, not removed, and nothing here shows it again.
    /// </summary>
    public void disconnectPlayerEvent(string userName)
    {
        GameObject goUser = userSeatByName(userName);
        if (goUser != null)
        {
            goUser.SetActive(false);
        }
    }

    public void showCardEvent(ISFSObject obj)
    {
        // A near-zero duration replaces any current toast and hides it almost at once.
        toastShow("", 0.01f);
        resetUserTimer();
        if (timerCoroutine != null)
        {
            Animations.Instance.StopCoroutine(timerCoroutine);
        }
        if (timerCoroutineForAddTable != null)
        {
            DashboardView.Instance.StopCoroutine(timerCoroutineForAddTable);
        }


        if (controller.isSpectatorUser())
        {
            return;
        }
        // Spectators returned above, so only players get the meld area. The time-out is parsed
        // with a leading "0", so an empty value gives 0 and "30" gives 30.
        showCardsContainer.SetActive(true);
        showCardsContainer.GetComponent<CardShowView>().startTimer(int.Parse("0" + obj.GetUtfString("PLAYER_MELD_CARD_TIME_OUT")));
        userTimerRun(obj, dashView.controller.getUser().userName, int.Parse("0" + obj.GetUtfString("PLAYER_MELD_CARD_TIME_OUT")) , 0);
        cardPickEnable = true;
        // Setting both USER_NAME values to "NONE_USER" makes the pick and discard checks fail for
        // everyone until new turn data arrives.
        controller.getLastDiscardedCard().PutUtfString("USER_NAME", "NONE_USER");
        controller.getDeckCardForPick().PutUtfString("USER_NAME", "NONE_USER");
        StartCoroutine(wait());
    }

    /// <summary>
    /// Closes dialogs at once and clears the four meld hangers after 1 s.
    /// </summary>
    public IEnumerator wait()
    {
        controller.dialogGames.hideAllDialog();

        yield return new WaitForSeconds(1f);

        cardShowView.removeHanger1();
        cardShowView.removeHanger2();
        cardShowView.removeHanger3();
        cardShowView.removeHanger4();
    }

    public void validatingCardEvent(ISFSObject obj)
    {
        if (beepCoroutine != null)
        {
            Animations.Instance.StopCoroutine(beepCoroutine);
        }
        // USER_FULL_NAME is used when it has non-blank text; otherwise the toast shows USER_NAME.
        // The toast stays for 45 s or until replaced.
        Debug.Log("Validate:::::::Final USER_NAME=" + (obj.GetUtfString("USER_FULL_NAME").Trim() == "" ? obj.GetUtfString("USER_NAME") : obj.GetUtfString("USER_FULL_NAME").Trim()));
        toastShow((obj.GetUtfString("USER_FULL_NAME").Trim() == "" ? obj.GetUtfString("USER_NAME") : obj.GetUtfString("USER_FULL_NAME").Trim()) + " is Showing card & Validating it's cards.", 45);
    }

    public void waittingNextGameEvent(ISFSObject param)
    {
        resetUserTimer();

    }

    public void pickDiscardCard()
    {
        pickDiscardCard(true);
    }

    /// <summary>
    /// sendEvent false is used when replaying a pick that the game data already records; the card
    /// is then animated locally without a new request.
    /// </summary>
    public void pickDiscardCard(bool sendEvent)
    {

        Debug.Log("pickDiscardCard Called ");
        Debug.Log("Joker Card cardJoker= " + cardJoker);
        // Refuses to pick a joker from the pile: a discard whose value contains "J"; when the
        // dummy card has no "J", a discard containing everything after the dummy's first
        // character; when the dummy has a "J", a discard containing "01". The check is skipped
        // while noOfTurnPlayInGame is 1.
        if (isTimerRunnung && noOfTurnPlayInGame != 1)
        {
            if (
                controller.getLastDiscardedCard().GetUtfString("CARD_RESOURCE_VALUE").Contains("J") ||
                cardJoker != null && !cardJoker.Contains("J") && controller.getLastDiscardedCard().GetUtfString("CARD_RESOURCE_VALUE").Contains(cardJoker.Substring(1))
                ||
                cardJoker != null && cardJoker.Contains("J") && controller.getLastDiscardedCard().GetUtfString("CARD_RESOURCE_VALUE").Contains("01")
            )
            {
                toastShow(Constants.Message.JOKER_NOT_PICK, 2f);
                if(controller.settingView.isAudio())
                SoundManager.Instance.playErrorAudio();
                return;
            }
        }
        if (isTimerRunnung)
        {
            // The pick proceeds only while the timer runs, the local user is the recorded picker
            // or holds the deck card, and nothing has been picked yet this turn.
            if (picDeckcardUserName == DashboardController.getUserStatic().userName || controller.getDeckCardForPick().GetUtfString("USER_NAME") == DashboardController.getUserStatic().userName)
            { 
                if (cardPickEnable)
                {
                    controller.setCurrentPickedCard(controller.getLastDiscardedCard());
                    if (sendEvent)
                    {
                        controller.pickDiscardCard();
                    }
                    // After a pick the drop button is hidden and disabled, and the picked card's
                    // object is removed from the pile before the animation moves a copy into the
                    // hand.
                    optionView.drop.SetActive(false);
                    optionView.drop.GetComponent<Button>().interactable = false;
                    Debug.Log("Inner pickDiscardCard " + controller.getLastDiscardedCard().GetDump());
                    Destroy(GameUtil.findGameObject(leftCardOpen, controller.getLastDiscardedCard().GetUtfString("CARD_RESOURCE_VALUE")));
                    cardPickEnable = false;
                    GameObject parentGo = unvisibleDestination.transform.parent.gameObject;
                    Animations.Instance.StartCoroutine(Animations.Instance.pickCardAnimation(leftCardOpen, pickedCardDrop, parentGo, controller.getLastDiscardedCard(), controller.getDummyCard(), preFabsCardBack55, new Animations.OnCoroutineFinish(this.onPickCardAnimFinish)));
                    // Regroups every frame for about 0.5 s, then again at 0.5 s and 1.0 s, so the
                    // reported groups include the card once the animation lands.
                    Animations.Instance.StartCoroutine(callMakeGroup());
                    picDeckcardUserName = "";

                    Animations.Instance.StartCoroutine(ServerManager.Instance.delay(() =>
                    {
                        Debug.Log("<color=red>Again Inner</color>");
                        makeGroupAgain();
                        Animations.Instance.StartCoroutine(ServerManager.Instance.delay(() =>
                        {
                            makeGroupAgain();
                            Debug.Log("<color=red>Again Call</color>");
                        }, 0.5f));
                        Debug.Log("<color=red>Again outer</color>");

                    }, 0.5f));
                    return;
                }
            }
        }
        // A second pick attempt in the same turn asks for a discard; any other refusal, including
        // time out, says to wait for the turn.
        if (!cardPickEnable && isTimerRunnung)
        {
            toastShow(Constants.Message.DISCARD_CARD_SELETCT_FROM_HAND, 1);
            Debug.Log("Please select a card for discard from your hand");
        }
        else
        {
            toastShow(Constants.Message.WAIT_FOR_YOUR_TURN, 1);
            Debug.Log("Wait for your turn");
        }
    }

    public void makeGroupAgain()
    {
        makeGroup(new ArrayList());
        Debug.Log("Making Group Again====================================");
    }


    public void pickDeckCard()
    {
        pickDeckCard(true);
    }
    public void pickDeckCard(bool sendEvent)
    {
        if (isTimerRunnung && controller.getDeckCardForPick() != null)
        {
            if (picDeckcardUserName == DashboardController.getUserStatic().userName || controller.getDeckCardForPick().GetUtfString("USER_NAME") == DashboardController.getUserStatic().userName)
            {
                if (cardPickEnable)
                {
                    // Any selected cards are dropped before the deck card becomes the current
                    // pick.
                    controller.removeSelectedCard();
                    controller.setCurrentPickedCard(controller.getDeckCardForPick());
                    Debug.Log("pickDeckCard sendEvent=" + sendEvent);
                    if (sendEvent)
                    {
                        controller.pickDeckCard();
                    }
                    cardPickEnable = false;
                    optionView.drop.SetActive(false);
                    optionView.drop.GetComponent<Button>().interactable = false;

                    GameObject parentGo = unvisibleDestination.transform.parent.gameObject;
                    Animations.Instance.StartCoroutine(Animations.Instance.pickCardAnimation(source.gameObject, pickedCardDrop, parentGo, controller.getDeckCardForPick(), controller.getDummyCard(), preFabsCardBack55, new Animations.OnCoroutineFinish(this.onPickCardAnimFinish)));

                    Animations.Instance.StartCoroutine(callMakeGroup());
                    picDeckcardUserName = "";
                    Animations.Instance.StartCoroutine(ServerManager.Instance.delay(() =>
                    {
                        Debug.Log("<color=red>Again Inner</color>");
                        makeGroupAgain();
                        Animations.Instance.StartCoroutine(ServerManager.Instance.delay(() =>
                        {
                            makeGroupAgain();
                            Debug.Log("<color=red>Again Call</color>");
                        }, 0.5f));
                        Debug.Log("<color=red>Again outer</color>");

                    }, 0.5f));
                    return;
                }
            }
        }
        if (!cardPickEnable && isTimerRunnung)
        {
            toastShow(Constants.Message.DISCARD_CARD_FROM_HAND, 1);
            Debug.Log("Please discard a card from your hand");
        }
        else
        {
            toastShow(Constants.Message.WAIT_FOR_YOUR_TURN, 1);
            Debug.Log("Wait for your turn");
        }
    }
    /// <summary>
    /// The pick animation passes back the card object it created; showDiscardCardFrom later uses
    /// this object as the starting point of the discard animation.
    /// </summary>
    public void onPickCardAnimFinish(object message)
    {
        controller.discardCardOpen = (GameObject)message;
    }

    public void discardCard()
    {
        ISFSObject request = new SFSObject();
        request.PutUtfString("IS_SHOW", "FALSE");
        discardCard(request);
    }

    /// <summary>
    /// Requires the timer to be running, the deck card to be marked for the local user and a card
    /// to have been picked. Otherwise the call does nothing.
    /// </summary>
    public void discardCard(ISFSObject param)
    {
        if (isTimerRunnung && controller.getDeckCardForPick().GetUtfString("USER_NAME") == DashboardController.getUserStatic().userName)
        {
            if (!cardPickEnable)
            {
                GameObject sCardGO = controller.getSelectedCard();


                showButton.gameObject.SetActive(false);
                cardDiscardButtonSetup(null, false);
                openAddButtons(null, false);

                // Stored before the null check, so with no selection discardCardOpen becomes null
                // and no request is sent.
                controller.discardCardOpen = sCardGO;
                Debug.Log("Discard Card Beggining sCardGO=" + sCardGO);
                if (sCardGO == null)
                {
                    return;
                }
                // The card's own data object is marked DISCARDED with the local user's name, kept
                // as the last discarded card and sent with param: IS_SHOW FALSE, or the show
                // groups from showCardRequest.
                ISFSObject data = sCardGO.GetComponent<CardProperty>().getData();
                data.PutUtfString("CARD_DRAW_TYPE", Constants.CardDrawType.DISCARDED);
                data.PutUtfString("USER_NAME", DashboardController.getUserStatic().userName);

                controller.setLastDiscardedCard(data);
                controller.finishPlayerTurnRequest(param);
                Animations.Instance.StartCoroutine(callMakeGroup());
                optionView.autoDropEnable(false);
                Debug.Log("Discard Card End");
            }
        }
    }

    /// <summary>
    /// t grows by deltaTime / 0.5 each frame, so the loop lasts about 0.5 s. At 60 fps a step is
    /// about 0.033, giving about 30 regroups.
    /// </summary>
    IEnumerator callMakeGroup()
    {
        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime / 0.5f;
            makeGroup(new ArrayList());
            yield return null;
        }
        yield return null;
    }


    public void makeGroup()
    {
        makeGroup(controller.getCardSelectedList());
    }

    public void groupClick()
    {
        GameObject parentGo = unvisibleDestination.transform.parent.gameObject;
        int grpCount = 0;
        // The && in the loop condition ends the loop at once when the row has 5 children or fewer,
        // so grpCount stays 0 and grouping is always allowed then.
        for (int i = 0; i < parentGo.transform.childCount && parentGo.transform.childCount > 5; i++)
        {
            if (parentGo.transform.GetChild(i).childCount > 0)
            {
                grpCount++;
            }
        }


        if (grpCount >= 6)
        {
            Debug.Log("GroupCount*************=" + grpCount);
            // With six or more non-empty groups the alert's positive button is disabled and only
            // "Ok" remains; the close callback turns it back on. The regroup keeps the hand tidy
            // without forming a group.
            djc = controller.dialogGames.openConfirmDialog(null, "You can't create more than 6 groups.", true, false, false, () =>
            {
                djc.positiveEnable(true);
            }, "Alert");
            djc.setNegativeName("Ok");
            djc.positiveEnable(false);
            makeGroup(new ArrayList());
            return;
        }


        makeGroup(controller.getCardSelectedList());
    }

    /// <summary>
    /// Core of the hand layout. A non-empty list becomes a new group at the front of the row. Every
    /// group is resized and empty clones are destroyed, and unless the hand is no longer in play,
    /// the arrangement is reported. The list passed in is always emptied, even when the method
    /// returns early at the state check.
    /// </summary>
    public void makeGroup(ArrayList list)
    {
        if (unvisibleDestination == null || unvisibleDestination.transform == null || unvisibleDestination.transform.parent == null || unvisibleDestination.transform.parent.gameObject == null)
        {
            return;
        }
        GameObject parentGo = unvisibleDestination.transform.parent.gameObject;


        int grpCount = 0;
        for (int i = 0; i < parentGo.transform.childCount && parentGo.transform.childCount > 5; i++)
        {
            if (parentGo.transform.GetChild(i).childCount > 0)
            {
                grpCount++;
            }
        }

        HorizontalLayoutGroup layout = parentGo.GetComponent<HorizontalLayoutGroup>();
        if (layout != null)
        {
            layout.enabled = true;

        }
        GameObject newGroup = null;

        if (list.Count != 0)
        {
            // The clone copies the template's current children, so they are destroyed before the
            // listed cards are moved in.
            newGroup = Instantiate(unvisibleDestination, unvisibleDestination.transform.position, unvisibleDestination.transform.rotation);
            newGroup.transform.SetParent(parentGo.transform);
            newGroup.transform.SetSiblingIndex(0);
            newGroup.SetActive(true);
            // The x and y of localScale are taken from the template's x and y. This same pattern
            // is used for every card and group created here.
            newGroup.transform.localScale = new Vector3(unvisibleDestination.transform.localScale.x, unvisibleDestination.transform.localScale.y, 1);
        }

        if (newGroup != null)
        {
            layout = newGroup.GetComponent<HorizontalLayoutGroup>();
            layout.enabled = true;
            for (int i = 0; i < newGroup.transform.childCount; i++)
            {
                Destroy(newGroup.transform.GetChild(i).gameObject);
            }
            for (int i = 0; i < list.Count; i++)
            {
                ((GameObject)list[i]).transform.SetParent(newGroup.transform);
            }
        }

        // Each group is 30 units wide per card plus 40. Example: 4 cards give 160 wide and 13
        // cards give 430 wide. Empty groups other than the template are destroyed.
        for (int i = 0; i < parentGo.transform.childCount; i++)
        {
            GameObject child = parentGo.transform.GetChild(i).gameObject;
            RectTransform rect = child.GetComponent<RectTransform>();
            rect.sizeDelta = new Vector2(child.transform.childCount * 30 + 40, rectParent.sizeDelta.y);

            if (child.transform.childCount == 0 && unvisibleDestination != child)
            {
                Destroy(child);
            }
        }
        // The new group is sized again from list.Count, because the children copied from the
        // template still count in childCount until the destroy completes at the end of the frame.
        if (newGroup != null)
        {
            RectTransform rect = newGroup.GetComponent<RectTransform>();
            rect.sizeDelta = new Vector2(list.Count * 30 + 40, rectParent.sizeDelta.y);


            if (newGroup.transform.childCount == 0)
            {
                Destroy(newGroup);
            }
        }


        list.Clear();
        cardGroupButtonSetup(null, false);
        setCardSelectedEnable(false);
        meldGroupView.showMeldButtons();

        Debug.Log("controller.getGameState()=" + controller.getGameState());

        // Once validation has started, after a pack or after a local show, the arrangement is laid
        // out but not reported.
        if (controller.getGameState() >= Constants.GameState.VALIDATING_CARD ||
            controller.getGameState() == Constants.GameState.PLAYER_PACK ||
            controller.getIsShowCardByCurrentUser())
        {
            return;
        }

        ISFSObject cardGroups = new SFSObject();
        cardGroups.PutSFSArray("GROUP_1", new SFSArray());
        cardGroups.PutSFSArray("GROUP_2", new SFSArray());
        cardGroups.PutSFSArray("GROUP_3", new SFSArray());
        cardGroups.PutSFSArray("GROUP_4", new SFSArray());
        cardGroups.PutSFSArray("GROUP_5", new SFSArray());
        cardGroups.PutSFSArray("GROUP_6", new SFSArray());

        // Groups are reported by sibling index, so only the first six children are sent. Objects
        // whose Destroy is still pending keep their slot this frame, which is why several callers
        // regroup again later.
        for (int i = 0; i < parentGo.transform.childCount; i++)
        {
            GameObject child = parentGo.transform.GetChild(i).gameObject;
            switch (i)
            {
                case 0: cardGroups.PutSFSArray("GROUP_1", getCardsFromGroup(child)); break;
                case 1: cardGroups.PutSFSArray("GROUP_2", getCardsFromGroup(child)); break;
                case 2: cardGroups.PutSFSArray("GROUP_3", getCardsFromGroup(child)); break;
                case 3: cardGroups.PutSFSArray("GROUP_4", getCardsFromGroup(child)); break;
                case 4: cardGroups.PutSFSArray("GROUP_5", getCardsFromGroup(child)); break;
                case 5: cardGroups.PutSFSArray("GROUP_6", getCardsFromGroup(child)); break;
            }
        }
        controller.requestResultCard(cardGroups);
        controller.getCardSelectedList().Clear();
    }

    /// <summary>
    /// Adds each child's CardProperty data in order. It skips children without CardProperty and
    /// cards with a blank CARD_INDEX, and sets every card's userName to "NONE" while doing so.
    /// </summary>
    ISFSArray getCardsFromGroup(GameObject group)
    {
        ISFSArray arr = new SFSArray();
        Transform tf = group.transform;
        for (int j = 0; j < tf.childCount; j++)
        {
            GameObject card = tf.GetChild(j).gameObject;
            CardProperty csp = card.GetComponent<CardProperty>();
            if (csp == null)
            {
                continue;
            }
            csp.userName = "NONE";
            ISFSObject data = csp.getData();
            if (data.GetUtfString("CARD_INDEX") == null||data.GetUtfString("CARD_INDEX").Trim()=="")
            {
                Debug.Log("Card Index not find*******************************************************************************" + data.GetDump());
                continue;
            }
            arr.AddSFSObject(data);
        }
        return arr;
    }

    /// <summary>
    /// Sorts each group by cardNo. If the row has a single group, or any group holds 13 or more
    /// cards, that group is then split into one group per suit.
    /// </summary>
    public void sort()
    {
        if (SettingView.settingView.isAudio() == true)
        {
            SoundManager.Instance.playCardMoveAudio();
        }
        controller.dragStartEvent();



        GameObject parentGo = unvisibleDestination.transform.parent.gameObject;
        bool hasThirteenCardGroup = false;
        for (int j = 0; j < parentGo.transform.childCount; j++)
        {
            GameObject childGo = parentGo.transform.GetChild(j).gameObject;
            if (childGo.transform.childCount >= 13)
            {
                hasThirteenCardGroup = true;
            }
            // Insertion by sibling index: each card moves in front of the first earlier card whose
            // cardNo compares greater. cardNo values compare as whole strings with
            // string.CompareTo, not as numbers.
            for (int i = 1; i < childGo.transform.childCount; i++)
            {
                GameObject card = childGo.transform.GetChild(i).gameObject;
                CardProperty cardPro = card.GetComponent<CardProperty>();
                for (int k = 0; k < i; k++)
                {
                    CardProperty crd = childGo.transform.GetChild(k).gameObject.GetComponent<CardProperty>();
                    if (cardPro.cardNo.CompareTo(crd.cardNo) < 0)
                    {
                        card.transform.SetSiblingIndex(k);
                        break;
                    }
                }
            }
        }

        // When hasThirteenCardGroup is false, the inner loop ends on the last child, so childContainer is the only
        // group.
        if (parentGo.transform.childCount == 1 || hasThirteenCardGroup)
        {
            GameObject childContainer = null;
            for (int j = 0; j < parentGo.transform.childCount; j++)
            {
                childContainer = parentGo.transform.GetChild(j).gameObject;
                if (childContainer.transform.childCount >= 13)
                {
                    break;
                }
            }

            // A card goes to the first suit letter its cardNo contains, checked in the order C, D,
            // H, J, S; a card matching none stays in its old group.
            ArrayList groupC = new ArrayList();
            ArrayList groupD = new ArrayList();
            ArrayList groupH = new ArrayList();
            ArrayList groupJ = new ArrayList();
            ArrayList groupS = new ArrayList();
            for (int j = 0; j < childContainer.transform.childCount; j++)
            {
                GameObject childGo = childContainer.transform.GetChild(j).gameObject;
                CardProperty cardPro = childGo.GetComponent<CardProperty>();
                if (cardPro.cardNo.Contains("C"))
                {
                    groupC.Add(childGo);
                }
                else if (cardPro.cardNo.Contains("D"))
                {
                    groupD.Add(childGo);
                }
                else if (cardPro.cardNo.Contains("H"))
                {
                    groupH.Add(childGo);
                }
                else if (cardPro.cardNo.Contains("J"))
                {
                    groupJ.Add(childGo);
                }
                else if (cardPro.cardNo.Contains("S"))
                {
                    groupS.Add(childGo);
                }
                if (SettingView.settingView.isAudio() == true)
                {
                    SoundManager.Instance.playCardMoveAudio();
                }

            }
            // The suit groups are formed 0.02 s apart by make. Each new group goes to the front,
            // so the row ends up in the order S, J, H, D, C.
            Animations.Instance.StartCoroutine(make(groupC, groupD, groupH, groupJ, groupS));
        }


    }

    public void deselectAllCard(ArrayList list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            deSelectCard((GameObject)list[i]);
        }
    }

    internal void UpdateHistory(ISFSObject param)
    {
        dialogHistoryView.loadHistory(param);
    }

    IEnumerator make(ArrayList groupC, ArrayList groupD, ArrayList groupH, ArrayList groupJ, ArrayList groupS)
    {
        makeGroup(groupC);
        yield return new WaitForSeconds(.02f);
        makeGroup(groupD);
        yield return new WaitForSeconds(.02f);
        makeGroup(groupH);
        yield return new WaitForSeconds(.02f);
        makeGroup(groupJ);
        yield return new WaitForSeconds(.02f);
        makeGroup(groupS);
    }

    /// <summary>
    /// Stops both timer coroutines, then clears the running flag and empties the TimerImage fill on
    /// every seat and on currentUserSeat.
    /// </summary>
    public void resetUserTimer()
    {
        if (timerCoroutine != null)
        {
            Animations.Instance.StopCoroutine(timerCoroutine);
        }
        if (timerCoroutineForAddTable != null)
        {
            DashboardView.Instance.StopCoroutine(timerCoroutineForAddTable);
        }
        foreach (GameObject go in destinations)
        {
            if (go == null)
            {
                continue;
            }
            GameUserView guv = go.GetComponent<GameUserView>();
            if (guv != null)
            {
                guv.setTimer(false);
            }
            GameObject timer = GameUtil.findGameObject(go, "TimerImage");
            if (timer != null)
            {
                timer.GetComponent<Image>().fillAmount = 0;
            }
        }
        GameObject timerImage = GameUtil.findGameObject(currentUserSeat, "TimerImage");
        if (timerImage != null)
        {
            timerImage.GetComponent<Image>().fillAmount = 0;

            GameUserView guv = currentUserSeat.GetComponent<GameUserView>();
            if (guv != null)
            {
                guv.setTimer(false);
            }
        }
    }
    /// <summary>
    /// Moves the selected card into finishCard and then asks for confirmation of the show.
    /// </summary>
    public void showCardRequest()
    {
        Animations.Instance.StartCoroutine(Animations.Instance.cardMove(this.gameObject, controller.getSelectedCard(), finishCard, () =>
        {
        }));
        showCardRequest(false);
    }

    public void showCardRequest(bool enable = false)
    {
        openAddButtons(null, false);
        cardDiscardButtonSetup(null, false);
        djc = controller.dialogGames.openConfirmDialog(() =>
         {
             controller.dialogGames.hideAllDialog();
             // If time ran out before Yes was pressed, the card in finishCard goes back to the
             // hand and no show is sent.
             if (!isTimerRunnung)
             {
                 GameObject parentGo = unvisibleDestination.transform.parent.gameObject;
                 if (finishCard.transform.childCount>0)
                 {
                     GameObject parent1 = parentGo.transform.GetChild(parentGo.transform.childCount - 1).childCount > 0 ? parentGo.transform.GetChild(parentGo.transform.childCount - 1).gameObject : parentGo.transform.GetChild(parentGo.transform.childCount - 2).gameObject;
                     Animations.Instance.StartCoroutine(Animations.Instance.cardMove(this.gameObject, finishCard.transform.GetChild(0).gameObject, parent1, () =>
                     {
                         controller.getCardSelectedList().Clear();
                         makeGroup();
                     }));
                 }
                 controller.dialogGames.hideAllDialog();
                 return;
             }
             ISFSObject cardGroups = new SFSObject();
             ISFSArray group1 = new SFSArray(); ISFSArray group2 = new SFSArray(); ISFSArray group3 = new SFSArray(); ISFSArray group4 = new SFSArray(); ISFSArray group5 = new SFSArray(); ISFSArray group6 = new SFSArray();
             // Every hand card except the selected one is sent by group index; groups past the
             // sixth are not included.
             for (int i = 0; i < parentUnvisible.childCount; i++)
             {
                 Transform tGrp = parentUnvisible.GetChild(i);
                 for (int j = 0; j < tGrp.childCount; j++)
                 {
                     if (controller.getSelectedCard() == tGrp.GetChild(j).gameObject)
                     {
                         continue;
                     }
                     if (i == 0)
                     {
                         group1.AddSFSObject(tGrp.GetChild(j).gameObject.GetComponent<CardProperty>().getData());
                     }
                     else if (i == 1)
                     {
                         group2.AddSFSObject(tGrp.GetChild(j).gameObject.GetComponent<CardProperty>().getData());
                     }
                     else if (i == 2)
                     {
                         group3.AddSFSObject(tGrp.GetChild(j).gameObject.GetComponent<CardProperty>().getData());
                     }
                     else if (i == 3)
                     {
                         group4.AddSFSObject(tGrp.GetChild(j).gameObject.GetComponent<CardProperty>().getData());
                     }
                     else if (i == 4)
                     {
                         group5.AddSFSObject(tGrp.GetChild(j).gameObject.GetComponent<CardProperty>().getData());
                     }
                     else if (i == 5)
                     {
                         group6.AddSFSObject(tGrp.GetChild(j).gameObject.GetComponent<CardProperty>().getData());
                     }
                 }
             }
             cardGroups.PutSFSArray("GROUP_1", group1);
             cardGroups.PutSFSArray("GROUP_2", group2);
             cardGroups.PutSFSArray("GROUP_3", group3);
             cardGroups.PutSFSArray("GROUP_4", group4);
             cardGroups.PutSFSArray("GROUP_5", group5);
             cardGroups.PutSFSArray("GROUP_6", group6);
             cardGroups.PutUtfString("IS_SHOW", "TRUE");

             // The show goes out as a discard of the selected card with IS_SHOW TRUE and the
             // groups. The card left in finishCard then cannot be dragged or clicked.
             discardCard(cardGroups);
             if (finishCard.transform.childCount > 0)
             {
                 finishCard.transform.GetChild(0).GetComponent<DragOrderObject>().enabled = false;
                 finishCard.transform.GetChild(0).GetComponent<CardClick>().enabled = false;
             }
         }, Constants.Message.SHOW_CARD_CONFIRM, true, false, false, () =>
         {
             // Answering No returns the show card to the last non-empty group and regroups.
             GameObject parentGo = unvisibleDestination.transform.parent.gameObject;
             if (finishCard.transform.childCount>0)
             {
                 GameObject parent1 = parentGo.transform.GetChild(parentGo.transform.childCount - 1).childCount > 0 ? parentGo.transform.GetChild(parentGo.transform.childCount - 1).gameObject : parentGo.transform.GetChild(parentGo.transform.childCount - 2).gameObject;
                 Animations.Instance.StartCoroutine(Animations.Instance.cardMove(this.gameObject, finishCard.transform.GetChild(0).gameObject, parent1, () =>
                 {
                     controller.getCardSelectedList().Clear();
                     makeGroup();
                 }));
             }   
             controller.dialogGames.hideAllDialog();
         }, "Finish Game");
        djc.positiveEnable(true);
        djc.setPositiveName("Yes");
        djc.setNegativeName("No");
    }

    /// <summary>
    /// Counts every child in every group, including objects whose deferred Destroy is still
    /// pending. countHandsCards gives the same total through the same parent.
    /// </summary>
    public int findCardsInHand()
    {
        int total = 0;
        for (int i = 0; i < parentUnvisible.childCount; i++)
        {
            Transform group = parentUnvisible.GetChild(i);
            total += group.childCount;
        }
        return total;
    }

    public void gameDropRequest()
    {
        controller.dialogGames.openConfirmDialog(new UnityEngine.Events.UnityAction(dropConfirm), Constants.Message.DROP_CONFIRM, true, false, false, null, "Drop Game");
    }

    public void dropConfirm()
    {
        optionView.drop.GetComponent<Button>().interactable = false;
        controller.gameDropRequest();
        dashView.hideDialogStanderd();
    }

    /// <summary>
    /// The show button is always hidden first and is shown again only after a pick this turn.
    /// </summary>
    public void setEnableShow(bool enable)
    {
        showButton.gameObject.SetActive(false);
        Debug.Log("******** cardPickEnable=" + cardPickEnable);
        if (cardPickEnable)
        {
            return;
        }
        Debug.Log("******** Show Button Hide Here=" + this);
        showButton.gameObject.SetActive(enable);
    }

    public void setCardSelectedEnable(bool enable)
    {
        Transform groups = unvisibleDestination.transform.parent.transform;
        if (groups == null)
        {
            return;
        }
        if (beepCoroutine != null)
        {
            Animations.Instance.StopCoroutine(beepCoroutine);
        }
        // true turns off the layout of every group, so the ±13 offset of selected cards is not
        // undone by a re-layout; false turns the layouts back on.
        if (enable)
        {
            for (int i = 0; i < groups.childCount; i++)
            {
                groups.GetChild(i).gameObject.GetComponent<HorizontalLayoutGroup>().enabled = false;
            }
            return;
        }
        for (int i = 0; i < groups.childCount; i++)
        {
            GameObject group = groups.GetChild(i).gameObject;
            if (group != null)
            {
                HorizontalLayoutGroup layout = group.GetComponent<HorizontalLayoutGroup>();
                if (layout != null)
                {
                    layout.enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// selectCard and deSelectCard shift the card 13 units up and down in local space, so each must
    /// be paired with the other to restore the position.
    /// </summary>
    public void deSelectCard(GameObject card)
    {
        if (card == null)
        {
            return;
        }
        RectTransform rect = card.GetComponent<RectTransform>();
        Vector3 pos = rect.localPosition;
        rect.localPosition = new Vector3(pos.x, pos.y - 13, pos.z);
        Debug.Log("deSelectCard=" + card);
    }

    public void selectCard(GameObject card)
    {
        RectTransform rect = card.GetComponent<RectTransform>();
        Vector3 pos = rect.localPosition;
        rect.localPosition = new Vector3(pos.x, pos.y + 13, pos.z);
        Debug.Log("selectCard=" + card);
    }

    /// <summary>
    /// The discard button is shown only after a pick and with a card selected; every other call
    /// leaves it hidden.
    /// </summary>
    public void cardDiscardButtonSetup(GameObject card, bool enable)
    {
        cardDiscard.SetActive(false);
        if (cardPickEnable)
        {
            return;
        }
        if (card == null)
        {
            return;
        }
        cardDiscard.SetActive(enable);
    }

    /// <summary>
    /// The group button and the sort button are shown one at a time.
    /// </summary>
    public void cardGroupButtonSetup(GameObject card, bool enable)
    {
        cardGroup.SetActive(enable);
        sortButton.SetActive(!enable);
    }

    /// <summary>
    /// Hands every group to the meld view. Each pass reads child 0, so the loop moves on only if
    /// addGroupSet takes that group out of parentUnvisible. When child 0 is the template, a copy
    /// holding its cards is passed and the template's own cards are destroyed.
    /// </summary>
    public void meldAllGroup()
    {
        CardShowView showView = showCardsContainer.GetComponent<CardShowView>();
        Debug.Log("Parent Chiled group=" + parentUnvisible.childCount);
        int groupCount = parentUnvisible.childCount;
        for (int i = 0; i < groupCount; i++)
        {
            GameObject group = parentUnvisible.GetChild(0).gameObject;
            if (unvisibleDestination == group)
            {
                group = Instantiate(unvisibleDestination, unvisibleDestination.transform.position, unvisibleDestination.transform.rotation);
                group.transform.SetParent(parentUnvisible);
                group.SetActive(true);
                group.transform.localScale = new Vector3(unvisibleDestination.transform.localScale.x, unvisibleDestination.transform.localScale.y, 1);
                for (int k = 0; k < unvisibleDestination.transform.childCount; k++)
                {
                    Destroy(unvisibleDestination.transform.GetChild(k).gameObject);
                }
            }
            showView.addGroupSet(group);
            Debug.Log("Parent Chiled =" + i + "/" + group);
        }
        meldGroupView.showMeldButtons();
    }

    /// <summary>
    /// Hands group 0 to the meld view; the template is replaced by a copy in the same way as in
    /// meldAllGroup. meldGroup2 to meldGroup4 do the same for indices 1 to 3, and GetChild throws
    /// if the row has fewer groups.
    /// </summary>
    public void meldGroup1()
    {
        CardShowView showView = showCardsContainer.GetComponent<CardShowView>();
        GameObject group = parentUnvisible.GetChild(0).gameObject;
        if (unvisibleDestination == group)
        {
            group = Instantiate(unvisibleDestination, unvisibleDestination.transform.position, unvisibleDestination.transform.rotation);
            group.transform.SetParent(parentUnvisible);
            group.SetActive(true);
            group.transform.localScale = new Vector3(unvisibleDestination.transform.localScale.x, unvisibleDestination.transform.localScale.y, 1);
            for (int k = 0; k < unvisibleDestination.transform.childCount; k++)
            {
                Destroy(unvisibleDestination.transform.GetChild(k).gameObject);
            }
        }
        showView.addGroupSet(group);
        makeGroup(new ArrayList());
        meldGroupView.showMeldButtons();
    }

    public void meldGroup2()
    {
        CardShowView showView = showCardsContainer.GetComponent<CardShowView>();
        GameObject group = parentUnvisible.GetChild(1).gameObject;
        if (unvisibleDestination == group)
        {
            group = Instantiate(unvisibleDestination, unvisibleDestination.transform.position, unvisibleDestination.transform.rotation);
            group.transform.SetParent(parentUnvisible);
            group.SetActive(true);
            group.transform.localScale = new Vector3(unvisibleDestination.transform.localScale.x, unvisibleDestination.transform.localScale.y, 1);
            for (int k = 0; k < unvisibleDestination.transform.childCount; k++)
            {
                Destroy(unvisibleDestination.transform.GetChild(k).gameObject);
            }
        }
        showView.addGroupSet(group);
        makeGroup(new ArrayList());
        meldGroupView.showMeldButtons();
    }

    public void meldGroup3()
    {
        CardShowView showView = showCardsContainer.GetComponent<CardShowView>();
        GameObject group = parentUnvisible.GetChild(2).gameObject;
        if (unvisibleDestination == group)
        {
            group = Instantiate(unvisibleDestination, unvisibleDestination.transform.position, unvisibleDestination.transform.rotation);
            group.transform.SetParent(parentUnvisible);
            group.SetActive(true);
            group.transform.localScale = new Vector3(unvisibleDestination.transform.localScale.x, unvisibleDestination.transform.localScale.y, 1);
            for (int k = 0; k < unvisibleDestination.transform.childCount; k++)
            {
                Destroy(unvisibleDestination.transform.GetChild(k).gameObject);
            }
        }
        showView.addGroupSet(group);
        makeGroup(new ArrayList());
        meldGroupView.showMeldButtons();
    }

    public void meldGroup4()
    {
        CardShowView showView = showCardsContainer.GetComponent<CardShowView>();
        GameObject group = parentUnvisible.GetChild(3).gameObject;
        if (unvisibleDestination == group)
        {
            group = Instantiate(unvisibleDestination, unvisibleDestination.transform.position, unvisibleDestination.transform.rotation);
            group.transform.SetParent(parentUnvisible);
            group.SetActive(true);
            group.transform.localScale = new Vector3(parentUnvisible.localScale.x, parentUnvisible.localScale.y, 1);
            for (int k = 0; k < unvisibleDestination.transform.childCount; k++)
            {
                Destroy(unvisibleDestination.transform.GetChild(k).gameObject);
            }
        }
        showView.addGroupSet(group);
        makeGroup(new ArrayList());
        meldGroupView.showMeldButtons();
    }

    public void requestResultCard()
    {
        // On Yes, the four meld hangers fill GROUP_1 to GROUP_4 and the hand groups then fill the
        // first empty key. Example: hangers 1 and 2 filled, hand groups A and the empty template:
        // A goes to GROUP_3 and the template's empty array leaves GROUP_4 empty. cardCount is only
        // logged.
        DialogJoinConfirm dialog = controller.dialogGames.openConfirmDialog(() =>
        {
            int cardCount = 0;
            ISFSObject cardGroups = null;
            // One pass over the hangers and the remaining hand groups (a count other than 13 is
            // not sent by the controller). Each group fills the first key that is still empty.
            {
                cardCount = 0;
                cardGroups = new SFSObject();
                cardGroups.PutSFSArray("GROUP_1", cardShowView.getHanger(1));
                cardGroups.PutSFSArray("GROUP_2", cardShowView.getHanger(2));
                cardGroups.PutSFSArray("GROUP_3", cardShowView.getHanger(3));
                cardGroups.PutSFSArray("GROUP_4", cardShowView.getHanger(4));
                cardGroups.PutSFSArray("GROUP_5", new SFSArray());
                cardGroups.PutSFSArray("GROUP_6", new SFSArray());
                GameObject parentGo = unvisibleDestination.transform.parent.gameObject;
                for (int i = 0; i < parentGo.transform.childCount; i++)
                {
                    GameObject child = parentGo.transform.GetChild(i).gameObject;
                    if (cardGroups.GetSFSArray("GROUP_1").Size() == 0)
                    {
                        cardGroups.PutSFSArray("GROUP_1", getCardsFromGroup(child));
                    }
                    else if (cardGroups.GetSFSArray("GROUP_2").Size() == 0)
                    {
                        cardGroups.PutSFSArray("GROUP_2", getCardsFromGroup(child));
                    }
                    else if (cardGroups.GetSFSArray("GROUP_3").Size() == 0)
                    {
                        cardGroups.PutSFSArray("GROUP_3", getCardsFromGroup(child));
                    }
                    else if (cardGroups.GetSFSArray("GROUP_4").Size() == 0)
                    {
                        cardGroups.PutSFSArray("GROUP_4", getCardsFromGroup(child));
                    }
                    else if (cardGroups.GetSFSArray("GROUP_5").Size() == 0)
                    {
                        cardGroups.PutSFSArray("GROUP_5", getCardsFromGroup(child));
                    }
                    else if (cardGroups.GetSFSArray("GROUP_6").Size() == 0)
                    {
                        cardGroups.PutSFSArray("GROUP_6", getCardsFromGroup(child));
                    }
                }
                cardCount = cardGroups.GetSFSArray("GROUP_1").Size();
                cardCount += cardGroups.GetSFSArray("GROUP_2").Size();
                cardCount += cardGroups.GetSFSArray("GROUP_3").Size();
                cardCount += cardGroups.GetSFSArray("GROUP_4").Size();
                cardCount += cardGroups.GetSFSArray("GROUP_5").Size();
                cardCount += cardGroups.GetSFSArray("GROUP_6").Size();
                showCardsContainer.SetActive(false);
                meldGroupButtons.SetActive(false);
                controller.dialogGames.hideAllDialog();
                Debug.Log("Card Calculate Count = " + cardCount);
            }
            controller.requestResultCard(cardGroups);
        }, Constants.Message.DECLARE_CONFIRM, true, false, false, () =>
        {
            // On No, the dialog closes and all four hangers are emptied.
            controller.dialogGames.hideAllDialog();
            cardShowView.removeHanger1();
            cardShowView.removeHanger2();
            cardShowView.removeHanger3();
            cardShowView.removeHanger4();
        }, "Declare Game");
        dialog.negativeEnable(true);
        dialog.positiveEnable(true);
        dialog.setPositiveName("Yes");
        dialog.setNegativeName("No");
    }

    /// <summary>
    /// Ends the turn display while the result is awaited: the meld area closes, the pack flag
    /// clears and timers stop.
    /// </summary>
    public void waittingGameResultEvent(ISFSObject param)
    {
        if (beepCoroutine != null)
        {
            Animations.Instance.StopCoroutine(beepCoroutine);
        }

        showCardsContainer.SetActive(false);
        meldGroupButtons.SetActive(false);
        currentUserPack = false;
        resetUserTimer();
    }

    public void deckShuffledEventer(ISFSObject param)
    {
        GameUtil.Clear(leftCardOpen.transform);
    }
    /// <summary>
    /// Static drag event raised by DragOrderContainer: the hand is regrouped and reported after
    /// each reorder drop.
    /// </summary>
    public void dropCardEvent()
    {
        makeGroup(new ArrayList());
    }

    public void dropCardFinishEvent(GameObject card)
    {
        Debug.Log("dropCardFinishEvent Called..=" + card);
        // The events are static and reach every board, so only a card inside this view's hierarchy
        // is handled.
        if (card.transform.GetComponentInParent<GameBoardView>() != this)
        {
            return;
        }
        controller.setFinishCard(card);

        showCardRequest(true);
        makeGroup(new ArrayList());
    }
    /// <summary>
    /// Stores the dropped card as dragCardDiscard so that showDiscardCardFrom can return it if the
    /// discard does not go through.
    /// </summary>
    public void DropDiscardCardEventer(GameObject card)
    {
        Debug.Log("DropDiscardCardEvent Called..=" + card.transform.parent.name);
        if (card.transform.GetComponentInParent<GameBoardView>() != this)
        {
            return;
        }
        controller.setFinishCard(card);
        dragCardDiscard = card;
        Animations.Instance.StartCoroutine(discardEnum());
    }

    /// <summary>
    /// Regroups, waits 0.4 s and discards. It then clears the deck card's USER_NAME so that a
    /// second pick or discard fails until new turn data arrives, and regroups again.
    /// </summary>
    IEnumerator discardEnum()
    {
        makeGroup(new ArrayList());
        yield return new WaitForSeconds(.4f);
        discardCard();
        if (controller != null && controller.getDeckCardForPick() != null)
        {
            controller.getDeckCardForPick().PutUtfString("USER_NAME", "");
        }
        makeGroup(new ArrayList());
    }


    public void getLastHand()
    {
        controller.getLastHandRequest();
    }

    public void getHistory()
    {
        controller.getHistoryRequest();
    }
    /// <summary>
    /// The buy-in amount must be within the balance for "PFC" (real chips) or "PFF" (play chips),
    /// and within minBuyin and maxBuyin. These are parsed with a leading "0", so an empty bound
    /// gives 0: "50" gives 50. float.Parse throws on text that is not a number.
    /// </summary>
    public void reBuyDialog()
    {
        GameRecord gr = controller.getGameRecord();
        dashView.openBuyInDialog((float amount) =>
        {
            if (gr.gameType == "PFC")
            {

                if (amount > DashboardController.getUserStatic().realChips)
                {
                    dashView.openSimpleMessageDialog(Constants.Message.ENTER_LESS_AMOUNT, true, false);
                    return;
                }
            }
            else if (gr.gameType == "PFF")
            {
                if (amount > DashboardController.getUserStatic().playChips)
                {
                    dashView.openSimpleMessageDialog(Constants.Message.ENTER_LESS_AMOUNT, true, false);
                    return;
                }
            }
            if (float.Parse("0" + gr.minBuyin) > amount)
            {
                dashView.openSimpleMessageDialog("Please Enter Min Amount " + gr.minBuyin + " or greater.", true, false);
                return;
            }

            if (float.Parse("0" + gr.maxBuyin) < amount)
            {
                dashView.openSimpleMessageDialog("Please Enter Max Amount " + gr.maxBuyin + " or less.", true, false);
                return;
            }
            ISFSObject fsoReq = new SFSObject();
            // The amount is sent as text, and the buy-in dialog closes only after a request is
            // sent.
            fsoReq.PutUtfString("CHIPS_NEEDED", amount + "");
            controller.reBuyChipsRequest(fsoReq);
            dashView.hideDialogStanderd();
        }, gr, DashboardController.getUserStatic());
    }

    /// <summary>
    /// Builds the dummy card in rightCardOpen with clicks disabled and keeps its cardNo as the
    /// joker. A cardNo of "-1" hides the middle of the table and any other value shows it.
    /// </summary>
    public void setDummyCard(ISFSObject dummyCard)
    {
        GameObject go = Instantiate(preFabsCardBack55, source.transform.position, source.transform.rotation);
        go.transform.SetParent(rightCardOpen.transform);
        go.SetActive(true);
        go.transform.localScale = new Vector3(unvisibleDestination.transform.localScale.x, unvisibleDestination.transform.localScale.y, 1);
        go.GetComponent<CardClick>().enabled = false;
        CardProperty cp = go.GetComponent<CardProperty>();
        cp.setData(dummyCard);
        go.name = cp.cardNo;
        cardJoker = cp.cardNo;
        Vector3 destinationVector = rightCardOpen.transform.position;
        go.transform.position = destinationVector;
        Image imgg = go.GetComponent<Image>();
        Sprite sp = GameUtil.loadCard(cp, dummyCard, null);
        imgg.sprite = sp;

        go.transform.localRotation = Quaternion.identity;
        rightCardOpen.SetActive(true);

        if (cp.cardNo == "-1")
        {
            enableTableMiddleItem(false);
        }
        else
        {
            enableTableMiddleItem(true);
        }
        Debug.Log("Set Dummy Card Success-----------");
    }

    /// <summary>
    /// Builds one open card in leftCardOpen with clicks disabled; its face is loaded against the
    /// current dummy card.
    /// </summary>
    public void setDiscardCard(ISFSObject discardCard)
    {
        GameObject go = Instantiate(preFabsCardBack55, source.transform.position, source.transform.rotation);
        go.transform.SetParent(leftCardOpen.transform);
        go.SetActive(true);
        go.transform.localScale = new Vector3(unvisibleDestination.transform.localScale.x, unvisibleDestination.transform.localScale.y, 1);
        go.GetComponent<CardClick>().enabled = false;
        CardProperty cp = go.GetComponent<CardProperty>();
        cp.setData(discardCard);
        go.name = cp.cardNo;
        Vector3 destinationVector = leftCardOpen.transform.position;
        go.transform.position = destinationVector;
        Image imgg = go.GetComponent<Image>();
        Sprite sp = GameUtil.loadCard(cp, controller.getDummyCard(), null);
        imgg.sprite = sp;
        leftCardOpen.SetActive(true);
        Debug.Log("Set Discard Card Success-----------");
    }

    /// <summary>
    /// Deals 13 face-down cards to each active seat after the first, unless the viewer is a
    /// spectator, in which case seat 0 is included. The cards are sized 19.75 by 26.40 and turned
    /// 164 degrees before cardExpend spreads them.
    /// </summary>
    public void userCardsSetup()
    {
        int j = 0, i = 0;
        if (!controller.isSpectatorUser())
        {
            j = i = 1;
        }
        ArrayList cardsGroup = new ArrayList();
        GameObject[] users = controller.activeUserGameObjects(destinations);
        for (i = 0; i < users.Length; i++)
        {
            cardsGroup.Add(new GameObject[13]);
        }
        for (i = j; i < users.Length; i++)
        {
            for (int k = 0; k < 13; k++)
            {
                GameObject cardBack = Instantiate(preFabsCardBack, source.transform.position, source.transform.rotation);
                cardBack.transform.SetParent(parent.transform);
                cardBack.SetActive(true);
                cardBack.transform.localScale = new Vector3(unvisibleDestination.transform.localScale.x, unvisibleDestination.transform.localScale.y, 1);
                ((GameObject[])cardsGroup[i])[k] = cardBack;
            }
        }

        for (i = j; i < users.Length; i++)
        {
            GameObject cardsContainer = GameUtil.findGameObject(users[i], "CardsContainer");
            GameObject[] cardsArr = ((GameObject[])cardsGroup[i]);
            for (j = 0; j < cardsArr.Length; j++)
            {
                cardsArr[j].transform.position = cardsContainer.transform.position;
                cardsArr[j].transform.SetParent(cardsContainer.transform);
                cardsArr[j].SetActive(true);
                cardsArr[j].GetComponent<RectTransform>().sizeDelta = new Vector2(19.75f, 26.40f);
                cardsArr[j].transform.Rotate(new Vector3(0, 0, 164));
                cardsArr[j].transform.SetSiblingIndex(0);

            }
            Animations.Instance.StartCoroutine(Animations.Instance.cardExpend(cardsArr));
            // Only a spectator reaches index 0, and that seat's container is turned 180 degrees.
            if (i == 0)
            {
                cardsContainer.transform.Rotate(new Vector3(0, 0, 180));
            }

            GameObject cardsImage = GameUtil.findChildGameObject(users[i], "CardsImage");
            cardsImage.SetActive(true);
            for (j = 0; j < cardsContainer.transform.childCount; j++)
            {

                Destroy(cardsContainer.transform.GetChild(j).gameObject);
            }
            cardsImage.SetActive(true);
        }
    }


    /// <summary>
    /// Lays out a dealt hand. GROUP_6 is built first, and since makeGroup always puts a new group
    /// at the front, GROUP_1 ends leftmost. The spacing of -40 makes the cards overlap.
    /// </summary>
    public void setup13Cards(ISFSObject obj)
    {
        enableTableMiddleItem(true);
        unvisibleDestination.AddComponent<HorizontalLayoutGroup>();
        HorizontalLayoutGroup layout = unvisibleDestination.GetComponent<HorizontalLayoutGroup>();
        layout.enabled = true;
        layout.spacing = -40;

        ISFSArray group6 = obj.GetSFSArray("GROUP_6");
        ISFSArray group5 = obj.GetSFSArray("GROUP_5");
        ISFSArray group4 = obj.GetSFSArray("GROUP_4");
        ISFSArray group3 = obj.GetSFSArray("GROUP_3");
        ISFSArray group2 = obj.GetSFSArray("GROUP_2");
        ISFSArray group1 = obj.GetSFSArray("GROUP_1");

        ArrayList arr = new ArrayList();

        arr.Add(makeCards(group6));
        arr.Add(makeCards(group5));
        arr.Add(makeCards(group4));
        arr.Add(makeCards(group3));
        arr.Add(makeCards(group2));
        arr.Add(makeCards(group1));



        for (int i = 0; i < arr.Count; i++)
        {
            makeGroup((ArrayList)arr[i]);

        }
        // makeGroup has already emptied that list, so this only re-lays and re-reports the hand
        // after 0.3 s.
        Animations.Instance.StartCoroutine(synch((ArrayList)arr[0]));
    }

    IEnumerator synch(ArrayList list)
    {
        yield return new WaitForSeconds(.3f);
        makeGroup(list);
    }

    /// <summary>
    /// Creates one card per entry inside the template group, makes it draggable, names it by cardNo
    /// and loads its face against the dummy card.
    /// </summary>
    ArrayList makeCards(ISFSArray arr)
    {
        ArrayList group = new ArrayList();
        for (int i = 0; i < arr.Size(); i++)
        {
            GameObject go = null;
            go = Instantiate(preFabsCardBack55, source.transform.position, source.transform.rotation);
            go.transform.SetParent(unvisibleDestination.transform);
            go.transform.SetSiblingIndex(0);
            go.SetActive(true);
            go.transform.localScale = new Vector3(unvisibleDestination.transform.localScale.x, unvisibleDestination.transform.localScale.y, 1);
            go.AddComponent(typeof(DragOrderObject));

            CardProperty cp = go.GetComponent<CardProperty>();
            cp.setData(arr.GetSFSObject(i));
            go.name = cp.cardNo;
            Image imgg = go.GetComponent<Image>();
            Sprite sp = GameUtil.loadCard(cp, controller.getDummyCard(), null);
            imgg.sprite = sp;

            group.Add(go);
        }
        return group;
    }

    /// <summary>
    /// Like setup13Cards, but builds GROUP_1 first so GROUP_6 ends leftmost, and uses a spacing of
    /// -102.
    /// </summary>
    void cardsDistributeInit(ISFSObject obj, ISFSObject cutJoker)
    {
        enableTableMiddleItem(true);
        unvisibleDestination.AddComponent<HorizontalLayoutGroup>();
        HorizontalLayoutGroup layout = unvisibleDestination.GetComponent<HorizontalLayoutGroup>();
        layout.enabled = true;
        layout.spacing = -102;

        ISFSArray group6 = obj.GetSFSArray("GROUP_6");
        ISFSArray group5 = obj.GetSFSArray("GROUP_5");
        ISFSArray group4 = obj.GetSFSArray("GROUP_4");
        ISFSArray group3 = obj.GetSFSArray("GROUP_3");
        ISFSArray group2 = obj.GetSFSArray("GROUP_2");
        ISFSArray group1 = obj.GetSFSArray("GROUP_1");

        ArrayList arr = new ArrayList();


        arr.Add(makeCardForDistribute(group1));
        arr.Add(makeCardForDistribute(group2));
        arr.Add(makeCardForDistribute(group3));
        arr.Add(makeCardForDistribute(group4));
        arr.Add(makeCardForDistribute(group5));
        arr.Add(makeCardForDistribute(group6));

        // Copied before makeGroup empties the first list, so its cards can still be found for the
        // fade.
        ArrayList tempGroup = (ArrayList)((ArrayList)arr[0]).Clone();

        for (int i = 0; i < arr.Count; i++)
        {
            makeGroup((ArrayList)arr[i]);
        }

        Animations.Instance.StartCoroutine(synch((ArrayList)arr[0]));

        for (int j = 0; j < tempGroup.Count; j++)
        {
            GameObject go = (GameObject)tempGroup[j];

            // Each card's overlay (child 1) fades to transparent over 1.5 s after a 1.5 s delay.
            Image overlay = go.transform.GetChild(1).gameObject.GetComponent<Image>();
            Color c = overlay.color;
            c.a = 0.0f;
            overlay.DOBlendableColor(c, 1.5f).SetDelay(1.5f);

        }
    }

    /// <summary>
    /// Same as makeCards but also turns on the overlay child that cardsDistributeInit fades out.
    /// </summary>
    ArrayList makeCardForDistribute(ISFSArray arr)
    {
        ArrayList group = new ArrayList();
        for (int i = 0; i < arr.Size(); i++)
        {
            GameObject go = null;
            go = Instantiate(preFabsCardBack55, source.transform.position, source.transform.rotation);
            go.transform.SetParent(unvisibleDestination.transform);
            go.transform.SetSiblingIndex(0);
            go.SetActive(true);
            go.transform.localScale = new Vector3(unvisibleDestination.transform.localScale.x, unvisibleDestination.transform.localScale.y, 1);
            go.AddComponent(typeof(DragOrderObject));
            go.transform.GetChild(1).gameObject.SetActive(true);

            CardProperty cp = go.GetComponent<CardProperty>();
            cp.setData(arr.GetSFSObject(i));
            go.name = cp.cardNo;
            Image imgg = go.GetComponent<Image>();
            Sprite sp = GameUtil.loadCard(cp, controller.getDummyCard(), null);
            imgg.sprite = sp;

            group.Add(go);
        }
        return group;
    }

    public void playForCash()
    {
        // Works on a copy, so the current table's record keeps its own game type while the "PFC"
        // table is joined.
        GameRecord gr = controller.getGameRecord().getClone();
        gr.gameType = "PFC";
        tableView.onItemJoinClickListener(gr);
    }
    public void addCash()
    {
        dashView.buyChips();
    }

    /// <summary>
    /// Only one toast runs at a time: a new call stops the previous timer, so the newest message
    /// sets both the text and the duration.
    /// </summary>
    public void toastShow(string msg, float seconds = 1.5f)
    {
        message.transform.GetChild(0).GetComponent<Text>().text = msg;
        message.SetActive(true);
        if (toastCoroutine != null)
        {
            Animations.Instance.StopCoroutine(toastCoroutine);
        }
        toastCoroutine = Animations.Instance.StartCoroutine(toastTimer(msg, seconds));
    }

    public void toastHide()
    {
        if (toastCoroutine != null)
        {
            Animations.Instance.StopCoroutine(toastCoroutine);
        }
        message.SetActive(false);
        toastCoroutine = null;
    }

    Coroutine toastCoroutine;
    IEnumerator toastTimer(string msg, float seconds)
    {
        if (message != null)
        {
            message.SetActive(true);
        }
        yield return new WaitForSeconds(seconds);
        if (message != null)
        {
            message.SetActive(false);
        }
        toastCoroutine = null;

    }

    public void openTurnamentWindow()
    {
        GameRecord gr = controller.getGameRecord();
        gr.param = gr.toSFSObject();
        // The record's param is refreshed from its own fields before it is passed to the detail
        // window.
        GameWindowsController.openTableDetailWindow(gr.tournaId, gr, null);

    }

    /// <summary>
    /// The add buttons are always hidden first and shown only when the add view exists and a card
    /// is selected.
    /// </summary>
    public void openAddButtons(GameObject cardSelected, bool enable)
    {
        addGroupButtons.SetActive(false);
        if (addGroupView == null || cardSelected == null)
        {
            return;
        }
        addGroupButtons.SetActive(enable);
        if (enable == true)
        {
            addGroupView.showAddButtons(cardSelected);
        }
    }

    public void addCardToGroup1()
    {
        GameObject go = controller.getSelectedCard();
        addCardToGroup(go, 0);
    }
    public void addCardToGroup2()
    {

        GameObject go = controller.getSelectedCard();
        addCardToGroup(go, 1);
    }
    public void addCardToGroup3()
    {

        GameObject go = controller.getSelectedCard();
        addCardToGroup(go, 2);
    }
    public void addCardToGroup4()
    {

        GameObject go = controller.getSelectedCard();
        addCardToGroup(go, 3);
    }
    public void addCardToGroup5()
    {

        GameObject go = controller.getSelectedCard();
        addCardToGroup(go, 4);
    }
    public void addCardToGroup6()
    {

        GameObject go = controller.getSelectedCard();
        addCardToGroup(go, 5);
    }
    /// <summary>
    /// Moves the card into the group at that index; GetChild throws if there are fewer groups. The
    /// hand is then regrouped for about 0.5 s and sorted.
    /// </summary>
    void addCardToGroup(GameObject card, int group)
    {
        if (card == null)
        {
            return;
        }
        GameObject grp = parentUnvisible.transform.GetChild(group).gameObject;

        card.transform.SetParent(grp.transform);

        Animations.Instance.StartCoroutine(callMakeGroup());
        sort();
    }

    /// <summary>
    /// The deck counter is updated only at 10 cards or fewer. A leading "0" makes an empty value 0,
    /// and text that is not a number throws.
    /// </summary>
    public void setDeckRemainingSize(string count)
    {
        if (deckRemainingSize != null && int.Parse("0" + count) <= 10)
        {
            deckRemainingSize.text = count;
        }
    }

    /// <summary>
    /// Shows or hides the dummy card, the deck, the finish area and the open deck together.
    /// </summary>
    public void enableTableMiddleItem(bool enable)
    {
        rightCardOpen.SetActive(enable);
        source.gameObject.SetActive(enable);
        finishCard.transform.parent.gameObject.SetActive(enable);
        finishCardImage.SetActive(enable);
        openDeck.SetActive(enable);
    }

    public int countHandsCards()
    {
        GameObject parentGo = unvisibleDestination.transform.parent.gameObject;

        int count = 0;
        for (int i = 0; i < parentGo.transform.childCount; i++)
        {
            GameObject child = parentGo.transform.GetChild(i).gameObject;
            count = count + child.transform.childCount;
        }
        return count;
    }
    public void openMenuBox()
    {
        // Slides the menu to x 0 in 1 s with snapping; closeMenuBox slides it back to -1024.
        menuBox.transform.DOLocalMoveX(0, 1, true);
    }

    public void closeMenuBox()
    {
        menuBox.transform.DOLocalMoveX(-1024, 1, true);
    }

    public void openLobby()
    {
        GameWindowsController.gotoLobby();
        // Resets both tween and game time scales to 1, then fades the lobby's orientation popup
        // from opaque to clear over 2 s.
        DOTween.timeScale = 1;
        Time.timeScale = 1;
        LobbyView.instance.orientationPopup.DOColor(new Color32(255, 255, 255, 255), 0).OnComplete(() =>
       {
           LobbyView.instance.orientationPopup.DOColor(new Color32(255, 255, 255, 0), 2);
       });
        Debug.Log("-0000-------------------00-0-0-0-0-0-0");
    }

    void landscapOrientation()
    {
        OrientationController.Instance.showLandscape();
    }
    void portraitOrientation()
    {
        // Allows only the portrait rotations, forces Portrait and then returns control to
        // AutoRotation, which now chooses only between the two portrait rotations.
        Screen.autorotateToPortrait = true;
        Screen.autorotateToPortraitUpsideDown = true;
        Screen.autorotateToLandscapeLeft = false;
        Screen.autorotateToLandscapeRight = false;
        Screen.orientation = ScreenOrientation.Portrait;
        Screen.orientation = ScreenOrientation.AutoRotation;
        OrientationController.Instance.showPortrait();
    }
}
