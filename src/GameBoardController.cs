/*
 * Runs one card-game table window on the client. Server events arrive as ISFSObject payloads
 * through the public event methods, and callMethod can hold one back until dialogGames exists.
 * Each event sets gameState, updates the shared userList, card references and timers, and hands
 * the drawing to GameBoardView, GameInfoView and the dialog components. Player actions go the
 * other way: most request methods stamp the room name, game type, category and tournament id onto
 * a parameter object and pass it to ServerManager.Instance. userList is kept rotated so that the
 * current user comes first, and seat mapping depends on that. setGameRecord must be called before
 * Start, and countdowns run as coroutines on other components, so they are stopped explicitly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using Sfs2X;
using Sfs2X.Util;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Logging;
using Sfs2X.Requests;
using Sfs2X.Core;
using UnityEngine.UI;
using DG.Tweening;
using Sfs2X.Entities.Variables;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;

/// <summary>
/// Unity component that sits on the same GameObject as GameBoardView, CutForSeatView,
/// DialogsGamePlay and DialogBottomChats, which Start fetches with GetComponent. Its event methods
/// and request methods share the private state below, so the order in which the server delivers
/// events decides what each method finds in userList, the card fields and gameState.
/// </summary>
public class GameBoardController : MonoBehaviour
{

    const string TAG = "GameBoardController ";

    public GameObject tournaDetailDialogView = null;
    /// <summary>
    /// Taken from tournaDetailDialogView in Start. tournamentLevelDataEvent feeds it the level data
    /// for each tournament level.
    /// </summary>
    private TournaDetailDialog tournaDetailDialog;

    /// <summary>
    /// GameBoardView found on this GameObject in Start. Almost every event forwards drawing to it,
    /// and waitForReSetupWindow waits until it is non-null before doing anything.
    /// </summary>
    [HideInInspector]
    private GameBoardView view;
    public CutForSeatView cutView;

    public DialogsGamePlay dialogGames;

    private DialogBottomChats dialogBottomChats;

    private GameRecord gameRecord;
    private int timerSeconds = 0;
    /// <summary>
    /// Countdown coroutine run on Animations.Instance by waitForGameStartEvent. State changes and
    /// OnDestroy stop it through this handle, because it does not belong to this component.
    /// </summary>
    private Coroutine timerCoroutine;
    /// <summary>
    /// Stopped on DashboardView.Instance whenever the table moves to a new waiting, cut, validating
    /// or result state, and also in OnDestroy.
    /// </summary>
    public Coroutine timerCoroutineForAddTable;
    /// <summary>
    /// Elapsed-game clock shown as mm:ss. It is restarted from zero on card distribution and from
    /// TOTAL_GAME_TIMER on reconnect.
    /// </summary>
    public Coroutine topLeftTimerCoroutine;

    /// <summary>
    /// Player rows from the server's GAME_USER_LIST. rearrangeUserList rotates it so the current
    /// user comes first. Waiting and list-update events replace it, and playerListUpdateDataEvent
    /// merges fields into the existing rows in place.
    /// </summary>
    private ISFSArray userList;
    /// <summary>
    /// The current user's dealt hand (CARD_LIST_FOR_PLAY) from the latest distribution. It is
    /// returned unchanged by getCurrentUserCards.
    /// </summary>
    private ISFSArray cards;

    /// <summary>
    /// Index of the current user in the server's original ordering. rearrangeUserList writes it
    /// only when that index is not 0. cutForSeatCardsReorder writes it when the user is found and
    /// then rotates the cut cards by it.
    /// </summary>
    private int userPositionAtServerList = 0;

    

    private ISFSObject cutCardObj = null;
    private ISFSObject dummyCard;
    private ISFSObject deckCardForPick;
    /// <summary>
    /// Last discarded card reported by the server. It is sent back with finishPlayerTurnRequest,
    /// and in the non-default turn mode it decides whether the discard animation is shown.
    /// </summary>
    private ISFSObject lastDiscardedCard = null;
    /// <summary>
    /// Card object supplied by setCurrentPickedCard. pickDeckCard, pickDiscardCard,
    /// finishPlayerTurnRequest and showCardRequest attach it to their requests, and some of them
    /// write the user name into it, so it must be set before any of them runs.
    /// </summary>
    private ISFSObject currentPickedCard;
    private GameObject cardSelected = null;
    /// <summary>
    /// Cards the user has tapped, kept in tap order. userCardsClick toggles entries. Pack, finish
    /// turn, drag start and removeSelectedCard clear it.
    /// </summary>
    private ArrayList cardSelectedList;

    private string roomName;
    /// <summary>
    /// Set when the current user declares a show. validatingCardEvent then skips its own validation
    /// display.
    /// </summary>
    private bool isShowCardByCurrentUser = false;

    public delegate void CallMethodDelegate(ISFSObject sfsObject);

    public delegate void DiscardedCardEvent(ISFSObject param);
    private DiscardedCardEvent discardedCardsCallback;

    public SaveBetSplitView saveBetSplitView = null;

    public GameObject gameInfo = null;
    public GameObject[] playerSeat;

    public GameInfoView gameInfoView = null;
    public GameObject settingViewGameObject;
    public SettingView settingView;

    /// <summary>
    /// Byte state code from Constants.GameState. Each event overwrites it. seattingPlayerUpdate
    /// reads it to decide whether other players' names are hidden.
    /// </summary>
    private byte gameState = Constants.GameState.WAITING_FOR_PLAYER;

    /// <summary>
    /// The payload set by setSpectatorISFSObject. Whenever it is non-null the controller treats the
    /// user as a spectator and suppresses the player-only dialogs.
    /// </summary>
    private ISFSObject spectatorIsfsObject;

    public User currentUser;

    public GameObject discardCardOpen;

    public delegate void TimerSecondsEvent(int seconds);
    public event TimerSecondsEvent timerSecondsEvent;

    private bool tabEnable = false;

    /// <summary>
    /// Raw lag from the most recent legValueEvent. The signal icon level is derived from it.
    /// </summary>
    public int lastLagValue = 0;

    /// <summary>
    /// One countdown handle shared by the rematch, rematch-accept and rejoin dialogs. It is stopped
    /// before a new countdown starts so that two countdowns never write into the same dialog text.
    /// </summary>
    private Coroutine dialogTimerCoroutine;

    /// <summary>
    /// Retry count for callMethod's wait on dialogGames. It is reset on every call.
    /// </summary>
    private int counter;

    void Start()
    {
        
        view = GetComponent<GameBoardView>();
        cutView = GetComponent<CutForSeatView>();
        dialogGames = GetComponent<DialogsGamePlay>();
        settingView = settingViewGameObject.GetComponent<SettingView>();
        gameInfoView = gameInfo.GetComponent<GameInfoView>();
        dialogBottomChats = GetComponent<DialogBottomChats>();
        tournaDetailDialog = tournaDetailDialogView.GetComponent<TournaDetailDialog>();

        // Reads gameRecord directly, so setGameRecord must have run before Unity calls Start;
        // otherwise these calls dereference null.
        gameInfoView.setBet(gameRecord.bet);
        gameInfoView.setGameId(gameRecord.gameId);
        gameInfoView.setGameSubType(gameRecord.gameSubType);
        gameInfoView.setGameType(gameRecord.gameType);
        gameInfoView.setPrize("");
        gameInfoView.setTimer("00:00");

        // Only the "PFC" game type shows the account's real chips in the info panel.
        if (gameRecord.gameType == "PFC")
        {
            gameInfoView.enableAccountRealChips(true);
            gameInfoView.setAccountRealChips();
        }
        else
        {
            gameInfoView.enableAccountRealChips(false);
        }

        // Cached User from the dashboard. gameResultEvent and the show and pick requests compare
        // against or copy its userName.
        currentUser = view.dashView.controller.getUser();

        if (gameRecord.gameSubType == Constants.Application.PROJAPOT)
        {
            gameInfoView.prizeEnable(false);
        }
        else
        {
            gameInfoView.prizeEnable(true);

        }

        cardSelectedList = new ArrayList();

        // Every seat starts hidden. seattingPlayerUpdate later activates one seat per entry in
        // userList.
        for (int i = 0; i < playerSeat.Length; i++)
        {
            playerSeat[i].SetActive(false);
        }


        view.init(gameRecord);

        updateGameId("Initialize");


        // Blocks touches on the board until a game event replaces the dialog.
        dialogGames.openUnTouchable();

        new WaitForSeconds(0.5f);
        dialogGames.openUnTouchable();

        // These server events stay subscribed for the object's whole lifetime and are removed in
        // OnDestroy. Card click and drag handlers are instead tied to enable and disable.
        ServerManager.JoinBackEventer += joinBackEvent;
        ServerManager.LegValueEventer += legValueEvent;

        ServerManager.LobbyUserInfoEventer += lobbyUserInfoEvent;

    }

  
    void Update()
    {

    }
    /// <summary>
    /// The countdowns were started on Animations.Instance or DashboardView.Instance, so destroying
    /// this component alone does not stop them. Each one is stopped on its host here before the
    /// server events are unsubscribed.
    /// </summary>
    public void OnDestroy()
    {
        CardClick.OnCardClickEventer -= userCardsClick;

        if (timerCoroutine != null && Animations.Instance != null)
        {
            Animations.Instance.StopCoroutine(timerCoroutine);
        }
        if (topLeftTimerCoroutine != null && Animations.Instance != null)
        {
            Animations.Instance.StopCoroutine(topLeftTimerCoroutine);
        }
        if (timerCoroutineForAddTable != null)
        {
            DashboardView.Instance.StopCoroutine(timerCoroutineForAddTable);
        }

        ServerManager.JoinBackEventer -= joinBackEvent;
        ServerManager.LegValueEventer -= legValueEvent;
        ServerManager.LobbyUserInfoEventer -= lobbyUserInfoEvent;
    }

    /// <summary>
    /// Refreshes the real-chips figure whenever the lobby sends new user info. The User argument is
    /// not read.
    /// </summary>
    private void lobbyUserInfoEvent(User user)
    {
        gameInfoView.setAccountRealChips();
    }

    

    /// <summary>
    /// Card taps and drag starts reach this table only while it is enabled. That keeps inactive
    /// table windows from reacting to card input.
    /// </summary>
    public void OnEnable()
    {
        CardClick.OnCardClickEventer += userCardsClick;
        DragOrderObject.DragStartEventer += dragStartEvent;
        Debug.Log("Enable From GameBoardController******************************************");
        tabEnable = true;
        // Both enable and disable set runInBackground to true, so the app keeps running its
        // coroutines and server traffic while unfocused.
        Application.runInBackground = true;
    }


    public void OnDisable()
    {
        CardClick.OnCardClickEventer -= userCardsClick;
        DragOrderObject.DragStartEventer -= dragStartEvent;
        Debug.Log("Disable From GameBoardController******************************************");

        tabEnable = false;
        Application.runInBackground = true;
    }

    /// <summary>
    /// Leaves using the active game window id and the logged-in user's id, not this controller's
    /// roomName.
    /// </summary>
    public void leaveTable()
    {
        ServerManager.Instance.leaveTable(gameRecord, GameWindowsController.activeGameWindowId, ApplicationModel.user.userid);
    }

    /// <summary>
    /// Maps lag to four signal bars using thirds of MAX_LAG_VALUE, with integer division. If the
    /// maximum were 900, third would be 300: lag 950 gives 1 bar, 650 gives 2, 400 gives 3 and 100
    /// gives 4.
    /// </summary>
    public void legValueEvent(int lagValue)
    {
        lastLagValue = lagValue;
        int third= Constants.Application.MAX_LAG_VALUE / 3;
        if (lagValue >= Constants.Application.MAX_LAG_VALUE)
        {
            view.updateSignal(1);
        }
        else if (lagValue >= (third*2))
        {
            view.updateSignal(2);
        }
        else if (lagValue >= third)
        {
            view.updateSignal(3);
        }
        else
        {
            view.updateSignal(4);
        }
    }

    public void leaveTableResponse()
    {
    }

    /// <summary>
    /// Handles the reply to a join-back attempt. On success with IS_JOIN_BACK "0" it shows the
    /// slow-network dialog, whose callback sets ServerManager.Instance.joinBack. On success with
    /// "1" it closes that dialog. Any other opcode is ignored.
    /// </summary>
    public void joinBackEvent(ISFSObject param)
    {
        Debug.Log("Join Res============" + param.GetDump());

        // Spectators never see the join-back dialogs.
        if (isSpectatorUser())
        {
            return;
        }
        if (param.GetUtfString(Constants.Application.OPCODE) == Constants.StatusCode.SUCCESS && param.GetUtfString("IS_JOIN_BACK") == "0")
        {

            dialogGames.openSelfDialog(
                    delegate
                    {
                        ServerManager.Instance.joinBack = true;
                    },
                    Constants.Messages.NETWORK_SLOW,
                    false,
                    false,
                    false,
                    null
            );
            
        }
        else if (param.GetUtfString(Constants.Application.OPCODE) == Constants.StatusCode.SUCCESS && param.GetUtfString("IS_JOIN_BACK") == "1")
        {
            dialogGames.closeSelfDialog();
        }
    }


    public void setGameRecord(GameRecord gameRecord)
    {
        this.gameRecord = gameRecord;
     }


    /// <summary>
    /// Stores the room name and asks the server for the table settings of this room, user, game
    /// type, category and tournament. Several state events call it again each time they arrive, so
    /// the settings request is repeated per event.
    /// </summary>
    public void setRoomId(string roomName)
    {
        this.roomName = roomName;
        ISFSObject param = new SFSObject();
        param.PutUtfString("ROOM_NAME", roomName);
        param.PutUtfString("USER_ID", ApplicationModel.user.userid);
        param.PutUtfString("GAME_TYPE", gameRecord.gameType);
        param.PutUtfString("GAME_CATEGORY_TYPE", gameRecord.gameCategoryType);
        param.PutUtfString("TOURNAMENT_ID", gameRecord.tournaId);
        Debug.Log("setRoomId "+param.GetDump());
        updateGameId("Initialize");
        ServerManager.Instance.getGameSettingRequest(param);
    }

    public string getRoomName()
    {
        return roomName;
    }

    public GameRecord getGameRecord()
    {
        return gameRecord;
    }

    public GameBoardView getGameBoardView()
    {
        return view;
    }

    /// <summary>
    /// Endless elapsed-time coroutine. It writes the label, then adds one second and waits one real
    /// second. Only stopping topLeftTimerCoroutine ends it.
    /// </summary>
    private IEnumerator Timer(int startFromSeconds = 0)
    {
        while (true)
        {
            int min = startFromSeconds / 60;
            int sec = startFromSeconds % 60;
            // Pads minutes and seconds to two digits. For example, 75 seconds gives min 1 and sec
            // 15, which becomes "01:15". Past 99 minutes the minutes simply grow to three digits.
            gameInfoView.setTimer((min <= 9 ? "0" + min.ToString() : min.ToString()) + ":" + (sec <= 9 ? "0" + sec.ToString() : sec.ToString()));

            startFromSeconds+=1;
            yield return new WaitForSeconds(1f);
        }
    }

    public void setInitTimer(int time)
    {
        timerSeconds = time;
    }

    /// <summary>
    /// Lets an event handler run only once dialogGames exists. If ServerManager.Instance is null,
    /// the handler is never called.
    /// </summary>
    public IEnumerator callMethod(CallMethodDelegate methodname, ISFSObject obj)
    {
        counter = 0;
        if (ServerManager.Instance != null)
        {
            // Polls every 2 seconds. After the 10th failed check, about 20 seconds, it gives up
            // and the handler is dropped.
            while (dialogGames == null)
            {
                yield return new WaitForSeconds(2f);
                counter++;
                Debug.Log("dialogGames= Is Null=" + counter.ToString());
                if (counter >= 10)
                {
                    break;
                }
            }
            if (dialogGames == null)
            {
                yield break;
            }
            methodname(obj);
           
            string gameCategoryType = obj.GetUtfString("GAME_CATEGORY_TYPE");
            string roomName = obj.GetUtfString("ROOM_NAME");
            if(gameCategoryType== Constants.Application.TOURNAMENT)
            {
                string tournaId = obj.GetUtfString("TOURNAMENT_ID");
            }
        }
        else
        {
            yield return null;
        }
    }

    //  =============================================handling on Events from Server | Listerner ============================

    //  WAITING_FOR_PLAYER_EVENT
    public void waitForPlayerEvent(ISFSObject obj)
    {
        // Puts the table back into the waiting-for-players state. It stops the running countdowns,
        // reloads the room and player list, and hands the dialog and reset work to a coroutine.
        // During a tournament level gap it also starts the break countdown.
        gameState = Constants.GameState.WAITING_FOR_PLAYER;

        deckCardForPick = null;
        if (timerCoroutine != null)
        {
            Animations.Instance.StopCoroutine(timerCoroutine);
        }
        if (timerCoroutineForAddTable != null)
        {
            DashboardView.Instance.StopCoroutine(timerCoroutineForAddTable);
        }
        // Resets the countdown field that checkDialogGameForWaitForGameStartEvent also uses.
        seconds = 20;
        new WaitForSeconds(1);
        setRoomId(obj.GetUtfString(Constants.ApiKey.GameApi.ROOM_NAME));
        gameRecord.roomName = obj.GetUtfString(Constants.ApiKey.GameApi.ROOM_NAME);
        userList = obj.GetSFSArray(Constants.ApiKey.GameApi.GAME_USER_LIST);
        Animations.Instance.StartCoroutine(checkDialogGameForWaitForPlayerEvent(obj.GetUtfString(Constants.Application.RESULT_MESSAGE)));

        if (obj.GetUtfString(Constants.ApiKey.GameApi.GAME_CATEGORY_TYPE) == Constants.Application.TOURNAMENT
                && obj.GetUtfString(Constants.ApiKey.RequestParam.STATE_MODE) == Constants.GameState.TOURNAMENT_LEVEL_GAP)
        {
            // Prefixing "0" turns a null or empty value into "0" and leaves numbers intact. For
            // example, "15" becomes "015", which parses as 15.
            int maxStateTime = int.Parse("0" + obj.GetUtfString(Constants.ApiKey.RequestParam.STATE_MODE_MAX_TIME));
            // This return also skips the enableTableMiddleItem(false) call at the end of the
            // method.
            if (maxStateTime < 1)
            {
                return;
            }

            gameInfoView.setCurrentLevel("Break");

            int sec = int.Parse("0" + obj.GetUtfString(Constants.ApiKey.RequestParam.STATE_TIMER));
            Debug.Log("Break Start......" + (maxStateTime - sec).ToString());

            // Remaining break time is the maximum minus the elapsed STATE_TIMER. For example, 300
            // and 120 give a 180-second level timer.
            Animations.Instance.StartCoroutine(gameInfoView.startTimerLevel(maxStateTime - sec));
        }
        view.enableTableMiddleItem(false);
    }

    /// <summary>
    /// For a spectator, first offers the table-ended dialog. yield return null only waits one
    /// frame, so the coroutine then goes on to the reset and waiting message below.
    /// </summary>
    private IEnumerator checkDialogGameForWaitForPlayerEvent(string msg)
    {
        if (isSpectatorUser())
        {
            dialogGames.openConfirmDialog(
                    delegate   // YES  
                    {
                        view.leaveTable();
                    },
                    Constants.Message.TABLE_END, false, false, false, null, Constants.Messages.HEADER_GAME_FINISH
            );
            yield return null;
        }

        while (dialogGames == null)
        {
            yield return new WaitForSeconds(0.5f);
        }
        // Falls back to the stock waiting text only when the server sent no RESULT_MESSAGE; an
        // empty string is shown as is.
        string messageStr = msg == null ? Constants.Messages.WAITING_FOR_PLAYER : msg; // "Please wait till another player(s) joins.";

        view.resetView();
        seattingPlayerUpdate();
        dialogGames.openMobSimpleMessageDialog(messageStr, false, false, true);
        cutView.hideCards();

        // Resets the round id so that the info panel and tab show the initial id until a new game
        // starts.
        gameRecord.gameUniqueId = "Initialize";
        updateGameId(gameRecord.gameUniqueId);
        gameInfoView.setPrize("");
        gameInfoView.setTimer("00:00");

        dialogBottomChats.hideAllDialog();

    }

    /// <summary>
    /// Replaces the player list and re-seats everyone. For a spectator it redraws the cards already
    /// on the table and then records NOT_STARTED in the spectator payload.
    /// </summary>
    public void playerListUpdateEvent(ISFSObject obj)
    {
        userList = obj.GetSFSArray(Constants.ApiKey.GameApi.GAME_USER_LIST);
        seattingPlayerUpdate();
        spectatorSetup(spectatorIsfsObject);
        if (spectatorIsfsObject != null)
        {
            spectatorIsfsObject.PutUtfString(Constants.ApiKey.GameApi.CURRENT_GAME_STATE, Constants.Application.SPECTATOR_GAME_STATE.NOT_STARTED.ToString());
        }

    }
    /// <summary>
    /// Merges a partial list into userList. It matches rows by USER_NAME, overwrites the listed
    /// string fields on the first match, and skips incoming users that have no row yet. Seats are
    /// then refreshed by name, without re-sorting.
    /// </summary>
    public void playerListUpdateDataEvent(ISFSObject obj)
    {
        Debug.Log("GameBoardController waitForPlayerEvent=" + obj);
        ISFSArray userListData = obj.GetSFSArray(Constants.ApiKey.GameApi.GAME_USER_LIST);

        for (int i = 0; i < userListData.Count; i++)
        {
            ISFSObject user = userListData.GetSFSObject(i);
            string userName = user.GetUtfString("USER_NAME");
            // With no list yet, the incoming array itself becomes userList, so each row matches
            // itself.
            if(userList == null)
            {
                userList = userListData;
            }
            for (int j = 0; j < userList.Count; j++)
            {
                if (userName == (userList.GetSFSObject(j)).GetUtfString("USER_NAME"))
                {
                    userList.GetSFSObject(j).PutUtfString("TOURNAMENT_PLAYER_CHIPS", user.GetUtfString("TOURNAMENT_PLAYER_CHIPS"));
                    userList.GetSFSObject(j).PutUtfString("USER_STATUS", user.GetUtfString("USER_STATUS"));
                    userList.GetSFSObject(j).PutUtfString("REALS_CHIPS", user.GetUtfString("REALS_CHIPS"));
                    userList.GetSFSObject(j).PutUtfString("TOURNAMENT_PLAYER_STATUS", user.GetUtfString("TOURNAMENT_PLAYER_STATUS"));
                    userList.GetSFSObject(j).PutUtfString("IS_DEALER", user.GetUtfString("IS_DEALER"));
                    userList.GetSFSObject(j).PutUtfString("USER_ID", user.GetUtfString("USER_ID"));
                    userList.GetSFSObject(j).PutUtfString("USER_NAME", user.GetUtfString("USER_NAME"));
                    userList.GetSFSObject(j).PutUtfString("USER_PROFILE_PIC_URL", user.GetUtfString("USER_PROFILE_PIC_URL"));
                    userList.GetSFSObject(j).PutUtfString("TOURNAMENT_PLAYER_RANK", user.GetUtfString("TOURNAMENT_PLAYER_RANK"));
                    userList.GetSFSObject(j).PutUtfString("PLAY_CHIPS", user.GetUtfString("PLAY_CHIPS"));
                    userList.GetSFSObject(j).PutUtfString("USER_INDEX", user.GetUtfString("USER_INDEX"));
                    userList.GetSFSObject(j).PutUtfString("TOURNAMENT_USER_REG_DATE", user.GetUtfString("TOURNAMENT_USER_REG_DATE"));
                    userList.GetSFSObject(j).PutUtfString("TABLE_CHIPS", user.GetUtfString("TABLE_CHIPS"));
                    userList.GetSFSObject(j).PutUtfString("RESULT_TEXT", user.GetUtfString("RESULT_TEXT"));
                    userList.GetSFSObject(j).PutUtfString("USER_LEVEL", user.GetUtfString("USER_LEVEL"));

                    break;
                }
            }
        }
        updatePlayerInfo();
        spectatorSetup(spectatorIsfsObject);
        if (spectatorIsfsObject != null)
        {
            spectatorIsfsObject.PutUtfString(Constants.ApiKey.GameApi.CURRENT_GAME_STATE, Constants.Application.SPECTATOR_GAME_STATE.NOT_STARTED.ToString());
        }
    }
    /// <summary>
    /// Refreshes each seat found by user name. A missing IS_DEALER counts as "false", and a missing
    /// rank shows as an empty string.
    /// </summary>
    public void updatePlayerInfo()
    {
        ISFSObject user=null ;
        for (int i = 0; i < userList.Size(); i++)
        {
            user = userList.GetSFSObject(i);
            GameObject seat = view.userSeatByName(user.GetUtfString("USER_NAME"));
            GameUserView userComp = seat.GetComponent<GameUserView>();
            userComp.setUserFullName(user.GetUtfString("USER_FULL_NAME"));
            userComp.setUserName(user.GetUtfString("USER_NAME"));
            userComp.setProfileUrl(user.GetUtfString("USER_PROFILE_PIC_URL"));
            userComp.setUserTableChips(user.GetUtfString("TABLE_CHIPS"));
            userComp.setDealer(bool.Parse(user.GetUtfString("IS_DEALER") == null ? "false" : user.GetUtfString("IS_DEALER")));
            userComp.setUserRank(user.GetUtfString("TOURNAMENT_PLAYER_RANK")!=null?user.GetUtfString("TOURNAMENT_PLAYER_RANK"):"");
        }

    }

    //  ISFSObject [ ROOT_ID, GAME_TYPE, GAME_CATEGORY_TYPE, STATE_TIMER, STATE_MODE_MAX_TIME, CURRENT_STATE_MODE_TIME, ROOM_NAME, GAME_STATE]

    public void waitForGameStartEvent(ISFSObject obj)
    {
        // Enters the pre-game countdown. It stops the older timers, reloads the room, and starts a
        // countdown coroutine that the next state change can stop through timerCoroutine.
        gameState = Constants.GameState.WAITING_FOR_GAME_START;

        deckCardForPick = null;
        if (timerCoroutine != null)
        {
            Animations.Instance.StopCoroutine(timerCoroutine);
        }
        if (timerCoroutineForAddTable != null)
        {
            DashboardView.Instance.StopCoroutine(timerCoroutineForAddTable);
        }

        setRoomId(obj.GetUtfString(Constants.ApiKey.GameApi.ROOM_NAME));
        gameRecord.roomName = obj.GetUtfString(Constants.ApiKey.GameApi.ROOM_NAME);

        ISFSArray aList = obj.GetSFSArray(Constants.ApiKey.GameApi.GAME_USER_LIST);

        // A missing or empty list in this payload keeps the previous userList rather than clearing
        // the seats.
        if (aList != null && aList.Size() > 0)
        {
            userList = aList;
        }
        // The elapsed STATE_TIMER is parsed as sent, while a missing STATE_MODE_MAX_TIME defaults
        // to 20 seconds.
        timerCoroutine = Animations.Instance.StartCoroutine(checkDialogGameForWaitForGameStartEvent(int.Parse(obj.GetUtfString(Constants.ApiKey.RequestParam.STATE_TIMER)),
                int.Parse(obj.GetUtfString(Constants.ApiKey.RequestParam.STATE_MODE_MAX_TIME)!=null? obj.GetUtfString(Constants.ApiKey.RequestParam.STATE_MODE_MAX_TIME):"20"),obj.GetUtfString(Constants.ApiKey.RequestParam.RESULT_MESSAGE)));

        if (cutView != null)
        {
            cutView.hideCards();
        }
        view.enableTableMiddleItem(false);
    }

    /// <summary>
    /// Waits for dialogGames, resets the board and seats, then shows "message N second(s)" once a
    /// second until the time runs out, and finally hides the dialogs.
    /// </summary>
    private IEnumerator checkDialogGameForWaitForGameStartEvent(long sec, long maxStateTime = 20, string msg = "")
    {
        while (dialogGames == null)
        {
            yield return new WaitForSeconds(0.5f);
        }

        dialogBottomChats.hideAllDialog();

        gameRecord.gameUniqueId = "Initialize";
        updateGameId(gameRecord.gameUniqueId);
        gameInfoView.setPrize("");
        gameInfoView.setTimer("00:00");

        string messageStr = msg==null || msg=="" ? Constants.Messages.GAME_STATR_IN : msg; // "Game will start in";

        view.resetView();

        seattingPlayerUpdate();
        dialogGames.hideAllDialog();

        // Remaining time is the maximum minus the elapsed time. For example, max 20 and elapsed 5
        // give 15 seconds, and the target becomes now plus 15000 ms.
        seconds = maxStateTime - sec;
        long targetTime =  GameUtil.milliSecond() + (seconds * 1000); 
        while (seconds > 0)
        {
            // Above 3 seconds the dialog is opened with its last flag true. In the last 3 seconds
            // the dashboard's standard dialog is closed first and the flag is false.
            if (seconds > 3)
            {
                dialogGames.openMobSimpleMessageDialog(messageStr + " " + seconds.ToString() + " second(s)", false, false, true);
            }
            else
            {
                view.dashView.hideDialogStanderd();
                dialogGames.openMobSimpleMessageDialog(messageStr + " " + seconds.ToString() + " second(s)", false, false, false);
            }

            // Recomputes the remaining time from the wall-clock target, so frame delays do not
            // stretch the countdown. Integer division rounds down: 2.6 seconds left shows as 2.
            seconds = (targetTime - GameUtil.milliSecond()) / 1000;
            yield return new WaitForSeconds(1f);
        }

        dialogGames.hideAllDialog();
        dialogBottomChats.hideAllDialog();

    }


    /// <summary>
    /// Rebuilds every seat from userList. It rotates the list first, hides all seats, then fills
    /// and shows one seat per player and updates the table's tab indicator.
    /// </summary>
    private void seattingPlayerUpdate()
    {
        rearrangeUserList();

        // Assumes at least six seat objects in playerSeat.
        for (int i = 0; i < 6; i++)
        {
            playerSeat[i].SetActive(false);
        }

        // On a two-player table the second player sits in seat 3, not seat 1;
        // activeUserGameObjects uses the same 0 and 3 mapping.
        if (gameRecord.maxPlayer == "2")
        {

            for (int i = 0; i < userList.Size(); i++)
            {
                GameObject seat = null;
                if (i == 1)
                {
                    seat = playerSeat[3];
                }
                else
                {
                    seat = playerSeat[i];
                }
                GameUserView userView = seat.GetComponent<GameUserView>();

                ISFSObject user = userList.GetSFSObject(i);
                // The seat is shown as active only for the PLAY, FINISH_RESULT, WINNER and
                // WRONG_SHOW statuses; any other status, including null, greys it out.
                if (user.GetUtfString(Constants.ApiKey.GameApi.USER_STATUS) == Constants.Application.PLAYING.PLAY ||
                        user.GetUtfString(Constants.ApiKey.GameApi.USER_STATUS) == Constants.Application.PLAYING.FINISH_RESULT ||
                        user.GetUtfString(Constants.ApiKey.GameApi.USER_STATUS) == Constants.Application.PLAYING.WINNER ||
                         user.GetUtfString(Constants.ApiKey.GameApi.USER_STATUS) == Constants.Application.PLAYING.WRONG_SHOW
                   )
                {
                    userView.setUserEnable(true);
                }
                else
                {
                    userView.setUserEnable(false);
                }
                Debug.Log("player status ============="+ user.GetUtfString(Constants.ApiKey.GameApi.USER_STATUS));
                // Before a game starts, other players show the PLAYER_JOINED text instead of their
                // names, while the current user sees their own name.
                if (gameState == Constants.GameState.WAITING_FOR_PLAYER || gameState == Constants.GameState.WAITING_FOR_NEXT_GAME ||
                        gameState == Constants.GameState.WAITING_FOR_GAME_START)
                {
                    if (user.GetUtfString(Constants.ApiKey.GameApi.USER_NAME) != DashboardController.getUserStatic().userName)
                    {
                        userView.setUserFullName(Constants.Messages.PLAYER_JOINED);
                    }
                    else
                    {
                        // A blank full name falls back to the user name passed through
                        // GameUtil.mobileNoMasking.
                        userView.setUserFullName( user.GetUtfString(Constants.ApiKey.GameApi.USER_FULL_NAME).Trim()== "" ?
                        GameUtil.mobileNoMasking(user.GetUtfString(Constants.ApiKey.GameApi.USER_NAME)) : user.GetUtfString(Constants.ApiKey.GameApi.USER_FULL_NAME).Trim());
                    }
                }
                else
                {
                    userView.setUserFullName(user.GetUtfString(Constants.ApiKey.GameApi.USER_FULL_NAME).Trim() == "" ?
                        GameUtil.mobileNoMasking(user.GetUtfString(Constants.ApiKey.GameApi.USER_NAME)) : user.GetUtfString(Constants.ApiKey.GameApi.USER_FULL_NAME).Trim());
                }
                userView.setUserName(user.GetUtfString(Constants.ApiKey.GameApi.USER_NAME));
                userView.setProfileUrl(user.GetUtfString(Constants.ApiKey.GameApi.USER_PROFILE_PIC_URL));
                userView.setUserTableChips(user.GetUtfString(Constants.ApiKey.GameApi.TABLE_CHIPS));
                userView.setDealer(bool.Parse(user.GetUtfString(Constants.ApiKey.GameApi.IS_DEALER) == null ? "false" : user.GetUtfString(Constants.ApiKey.GameApi.IS_DEALER)));
                // Ranks are only written at tournament tables; elsewhere a seat keeps whatever
                // rank it last had.
                if (gameRecord != null && gameRecord.gameCategoryType != null && gameRecord.gameCategoryType == Constants.Application.TOURNAMENT)
                {
                    userView.setUserRank(user.GetUtfString(Constants.ApiKey.Tournament.TOURNAMENT_PLAYER_RANK));
                }

                seat.SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < userList.Size(); i++)
            {
                GameObject seat = playerSeat[i];
                GameUserView userView = seat.GetComponent<GameUserView>();

                ISFSObject user = userList.GetSFSObject(i);
                if (user.GetUtfString(Constants.ApiKey.GameApi.USER_STATUS) == Constants.Application.PLAYING.PLAY ||
                        user.GetUtfString(Constants.ApiKey.GameApi.USER_STATUS) == Constants.Application.PLAYING.FINISH_RESULT ||
                        user.GetUtfString(Constants.ApiKey.GameApi.USER_STATUS) == Constants.Application.PLAYING.WINNER ||
                        user.GetUtfString(Constants.ApiKey.GameApi.USER_STATUS) == Constants.Application.PLAYING.WRONG_SHOW
                        )
                {
                   
                    userView.setUserEnable(true);
                }
                else
                {
                    userView.setUserEnable(false);
                }

                if (gameState == Constants.GameState.WAITING_FOR_PLAYER || gameState == Constants.GameState.WAITING_FOR_NEXT_GAME || gameState == Constants.GameState.WAITING_FOR_GAME_START)
                {
                    if (user.GetUtfString(Constants.ApiKey.GameApi.USER_NAME) != DashboardController.getUserStatic().userName)
                    {
                        userView.setUserFullName(Constants.Messages.PLAYER_JOINED);
                    }
                    else
                    {
                        userView.setUserFullName(user.GetUtfString(Constants.ApiKey.GameApi.USER_FULL_NAME).Trim() == "" ?
                        GameUtil.mobileNoMasking(user.GetUtfString(Constants.ApiKey.GameApi.USER_NAME)) : user.GetUtfString(Constants.ApiKey.GameApi.USER_FULL_NAME).Trim());
                    }
                }
                else
                {
                    userView.setUserFullName(user.GetUtfString(Constants.ApiKey.GameApi.USER_FULL_NAME).Trim() == "" ?
                        GameUtil.mobileNoMasking(user.GetUtfString(Constants.ApiKey.GameApi.USER_NAME)) : user.GetUtfString(Constants.ApiKey.GameApi.USER_FULL_NAME).Trim());
                }
                userView.setUserName(user.GetUtfString(Constants.ApiKey.GameApi.USER_NAME));
                userView.setProfileUrl(user.GetUtfString(Constants.ApiKey.GameApi.USER_PROFILE_PIC_URL));
                userView.setUserTableChips(user.GetUtfString(Constants.ApiKey.GameApi.TABLE_CHIPS));
                userView.setDealer(bool.Parse(user.GetUtfString(Constants.ApiKey.GameApi.IS_DEALER) == null ? "false" : user.GetUtfString(Constants.ApiKey.GameApi.IS_DEALER)));
                if (gameRecord != null && gameRecord.gameCategoryType != null && gameRecord.gameCategoryType == Constants.Application.TOURNAMENT)
                {
                    userView.setUserRank(user.GetUtfString(Constants.ApiKey.Tournament.TOURNAMENT_PLAYER_RANK));
                }
                seat.SetActive(true);
            }
        }
        // Tells the tab for this room whether the table is two-player and how many players it has.
        GameObject tabObj = GameWindowsController.getGameWindowTab(roomName);

        if (tabObj != null)
        {
            tabObj.GetComponent<TableTurnIndicateView>().updatePlayer(gameRecord.maxPlayer == "2", userList.Size());
        }
    }

    /// <summary>
    /// Rotates userList so the current user comes first while keeping the server's circular order.
    /// For example, [A, B, Me, C] becomes [Me, C, A, B]. If the current user is absent, every row
    /// goes to the second list and the order stays as it was.
    /// </summary>
    private void rearrangeUserList()
    {
        ISFSArray rearrayFirst = new SFSArray();
        ISFSArray rearrayLast = new SFSArray();
        bool first = false;
        ISFSObject user;
        for (int i = 0; userList != null && i < userList.Size(); i++)
        {

            user = userList.GetSFSObject(i);

            // Once the current user has been found, first stays true, so every later row goes into
            // the leading list too.
            if (user.GetUtfString(Constants.ApiKey.GameApi.USER_NAME) == DashboardController.getUserStatic().userName || first)
            {
                if (!first)
                {
                    // A user already at index 0 leaves userPositionAtServerList unchanged.
                    if (i != 0)
                    {
                        userPositionAtServerList = i;

                    }
                }
                first = true;
                rearrayFirst.AddSFSObject(user);
            }
            else
            {
                rearrayLast.AddSFSObject(user);

            }
        }

        for (int i = 0; i < rearrayLast.Size(); i++)
        {
            rearrayFirst.AddSFSObject(rearrayLast.GetSFSObject(i));
        }

        userList = rearrayFirst;
    }

    //Constants.Events.CUT_FOR_SEAT
    public void cutForSeatEvent(ISFSObject obj)
    {
        // Begins a new deal with cut-for-seat. It clears the previous round's timers, dialogs and
        // ids, announces the toss winner, re-seats the players, and deals the cut cards after a
        // short delay. It also blocks touches and records the new game unique id.
        if (timerCoroutine != null)
        {
            Animations.Instance.StopCoroutine(timerCoroutine);
        }
        if (timerCoroutineForAddTable != null)
        {
            DashboardView.Instance.StopCoroutine(timerCoroutineForAddTable);
        }
        dialogGames.hideAllDialog();
        view.resetView();
        setRoomId(obj.GetUtfString(Constants.ApiKey.GameApi.ROOM_NAME));
        gameRecord.roomName = obj.GetUtfString(Constants.ApiKey.GameApi.ROOM_NAME);
        // The counter is reset to "0" here, so the round label restarts until gameValuesEvent
        // brings the server's count.
        gameRecord.counter = "0";
        gameRecord.gameUniqueId = "Initialize";
        updateGameId(gameRecord.gameUniqueId);
        gameInfoView.setPrize("");
        gameInfoView.setTimer("00:00");

        gameInfoView.setAccountRealChips();


        if (gameRecord.gameCategoryType != null && gameRecord.gameCategoryType == Constants.Application.TOURNAMENT)
        {
            gameInfoView.setActiveTournaBox(true);
            gameInfoView.setTournaId(gameRecord.tournaId);
            gameInfoView.setCurrentLevel(gameRecord.currentLevel);
        }

        view.dashView.hideDialogStanderd();

        gameState = Constants.GameState.CUT_FOR_SEAT;
        string name = obj.GetUtfString(Constants.Application.USER_FULL_NAME);
        // Toast names the toss winner by full name, or by USER_NAME when the full name is blank.
        view.toastShow((name.Trim() == "" ? obj.GetUtfString(Constants.ApiKey.GameApi.USER_NAME) : name) + " " + Constants.Messages.PLAYER_WON_TOSS, Constants.Time.HIDE_TOAST_TIMER);
        deckCardForPick = null;
        dialogGames.hideAllDialog();
        dialogBottomChats.hideAllDialog();
        view.dashView.hideDialogStanderd();
        seattingPlayerUpdate();

        cutCardObj = obj;

        view.cardsDistributeForCutSeat();

        if (waitToCutCards(obj) != null)
        {
            Animations.Instance.StartCoroutine(waitToCutCards(obj));
        }
       

        dialogGames.openUnTouchable();

        gameRecord.gameUniqueId = obj.GetUtfString(Constants.ApiKey.GameApi.GAME_UNIQUE_ID);
        updateGameId(gameRecord.gameUniqueId);

        seattingPlayerUpdate();
    }

    /// <summary>
    /// After 0.2 s it rewrites CARD_LIST_CUT_FOR_SEAT in the payload into the current-user-first
    /// order. After another 0.4 s it passes that payload to cutView.
    /// </summary>
    private IEnumerator waitToCutCards(ISFSObject obj)
    {
        yield return new WaitForSeconds(0.2f);

        obj.PutSFSArray(Constants.ApiKey.GameApi.CARD_LIST_CUT_FOR_SEAT,
                cutForSeatCardsReorder(obj.GetSFSArray(Constants.ApiKey.GameApi.CARD_LIST_CUT_FOR_SEAT)));

        yield return new WaitForSeconds(0.4f);
        cutView.distributCards(obj);
    }
    /// <summary>
    /// Rotates the cut cards so the current user's card comes first. For example, users [A, Me, B]
    /// give [Me, B, A] and set the index to 1. If the user is not found, the rotation uses the
    /// index left from earlier calls.
    /// </summary>
    private ISFSArray cutForSeatCardsReorder(ISFSArray cutCardList)
    {
        ISFSArray array;

        for (int x = 0; x < cutCardList.Size(); x++)
        {
            if ((cutCardList.GetSFSObject(x)).GetUtfString(Constants.ApiKey.Event.USER_NAME) == DashboardController.getUserStatic().userName)
            {
                userPositionAtServerList = x;
                break;
            }
        }

        array = new SFSArray();

        for (int i = userPositionAtServerList; i < cutCardList.Size(); i++)
        {
            array.AddSFSObject(cutCardList.GetSFSObject(i));
        }
        for (int i = 0; i < userPositionAtServerList; i++)
        {
            array.AddSFSObject(cutCardList.GetSFSObject(i));
        }


        return array;

    }

    //Constants.Events.REMATCH
    public void rematchEvent(ISFSObject obj)
    {
        // Offers a rematch. Yes and No both send reMatchRequest, with IS_REMATCH true or false.
        // Each answer stops the dialog countdown and shows the result dialog without payload.
        DialogJoinConfirm dialogJoinConfirm = dialogGames.openConfirmDialog(
          delegate
          {
              ISFSObject paramRematch = new SFSObject();
              paramRematch.PutUtfString(Constants.ApiKey.GameApi.ROOM_NAME, roomName);
              paramRematch.PutUtfString(Constants.ApiKey.GameApi.GAME_TYPE, gameRecord.gameType);
              paramRematch.PutUtfString(Constants.ApiKey.GameApi.GAME_CATEGORY_TYPE, gameRecord.gameCategoryType);
              paramRematch.PutUtfString(Constants.ApiKey.GameApi.TOURNAMENT_ID, gameRecord.tournaId);
              paramRematch.PutUtfString(Constants.ApiKey.RequestParam.IS_REMATCH, Constants.Application.TRUE);

                if (dialogTimerCoroutine != null)
                {
                    Animations.Instance.StopCoroutine(dialogTimerCoroutine);
                    dialogTimerCoroutine = null;
                }
              dialogGames.hideAllDialog();
              dialogGames.openResultDialog(null, gameRecord, false, false);
              ServerManager.Instance.reMatchRequest(paramRematch);
          },
          obj.GetUtfString(Constants.Application.RESULT_MESSAGE), true, false, false,
          delegate
          {
              ISFSObject paramRematch = new SFSObject();
              paramRematch.PutUtfString(Constants.ApiKey.GameApi.ROOM_NAME, roomName);
              paramRematch.PutUtfString(Constants.ApiKey.GameApi.GAME_TYPE, gameRecord.gameType);
              paramRematch.PutUtfString(Constants.ApiKey.GameApi.GAME_CATEGORY_TYPE, gameRecord.gameCategoryType);
              paramRematch.PutUtfString(Constants.ApiKey.GameApi.TOURNAMENT_ID, gameRecord.tournaId);
              paramRematch.PutUtfString(Constants.ApiKey.RequestParam.IS_REMATCH, Constants.Application.FALSE);


               if (dialogTimerCoroutine != null)
                {
                  Animations.Instance.StopCoroutine(dialogTimerCoroutine);
                  dialogTimerCoroutine = null;
                }
                dialogGames.hideAllDialog();
                dialogGames.openResultDialog(null, gameRecord, false, false);
                ServerManager.Instance.reMatchRequest(paramRematch);
            },
            Constants.Messages.HEADER_REMATCH
        );
        // Countdown text runs down from the remaining time. For example, max 30 and current 10
        // show 20 and stop after 0.
        int maxStateTime = int.Parse(obj.GetUtfString(Constants.ApiKey.RequestParam.STATE_MODE_MAX_TIME));
        int sec = int.Parse(obj.GetUtfString(Constants.ApiKey.RequestParam.CURRENT_STATE_MODE_TIME));

        if (dialogTimerCoroutine != null)
        {
            Animations.Instance.StopCoroutine(dialogTimerCoroutine);
            dialogTimerCoroutine = null;
        }


        dialogTimerCoroutine = Animations.Instance.StartCoroutine(timer(dialogJoinConfirm.temp, maxStateTime, maxStateTime - sec, false));
    }

    //Constants.Events.REMATCH_ACCEPT
    public void rematchAcceptEvent(ISFSObject obj)
    {
        // Same flow as rematchEvent, but it answers another player's rematch request through
        // IS_REMATCH_REQUEST_ACCEPTED and acceptReMatchRequest.
        DialogJoinConfirm dialogJoinConfirm = dialogGames.openConfirmDialog(
            delegate
            {
                ISFSObject paramRematch = new SFSObject();
                paramRematch.PutUtfString(Constants.ApiKey.GameApi.ROOM_NAME, roomName);
                paramRematch.PutUtfString(Constants.ApiKey.GameApi.GAME_TYPE, gameRecord.gameType);
                paramRematch.PutUtfString(Constants.ApiKey.GameApi.GAME_CATEGORY_TYPE, gameRecord.gameCategoryType);
                paramRematch.PutUtfString(Constants.ApiKey.GameApi.TOURNAMENT_ID, gameRecord.tournaId);
                paramRematch.PutUtfString(Constants.ApiKey.RequestParam.IS_REMATCH_REQUEST_ACCEPTED, Constants.Application.TRUE);
                if (dialogTimerCoroutine != null)
                {
                    Animations.Instance.StopCoroutine(dialogTimerCoroutine);
                    dialogTimerCoroutine = null;
                }
                dialogGames.hideAllDialog();
                dialogGames.openResultDialog(null, gameRecord, false, false);
                ServerManager.Instance.acceptReMatchRequest(paramRematch);
            },
            obj.GetUtfString(Constants.Application.RESULT_MESSAGE), true, false, false,
            delegate
            {
                ISFSObject paramRematch = new SFSObject();
                paramRematch.PutUtfString(Constants.ApiKey.GameApi.ROOM_NAME, roomName);
                paramRematch.PutUtfString(Constants.ApiKey.GameApi.GAME_TYPE, gameRecord.gameType);
                paramRematch.PutUtfString(Constants.ApiKey.GameApi.GAME_CATEGORY_TYPE, gameRecord.gameCategoryType);
                paramRematch.PutUtfString(Constants.ApiKey.GameApi.TOURNAMENT_ID, gameRecord.tournaId);
                paramRematch.PutUtfString(Constants.ApiKey.RequestParam.IS_REMATCH_REQUEST_ACCEPTED, Constants.Application.FALSE);

                if (dialogTimerCoroutine != null)
                {
                    Animations.Instance.StopCoroutine(dialogTimerCoroutine);
                    dialogTimerCoroutine = null;
                }
                dialogGames.hideAllDialog();
                dialogGames.openResultDialog(null, gameRecord, false, false);
                ServerManager.Instance.acceptReMatchRequest(paramRematch);
            },
            Constants.Messages.HEADER_REMATCH
        );

        int maxStateTime = int.Parse(obj.GetUtfString(Constants.ApiKey.RequestParam.STATE_MODE_MAX_TIME));
        int sec = int.Parse(obj.GetUtfString(Constants.ApiKey.RequestParam.CURRENT_STATE_MODE_TIME));

        if (dialogTimerCoroutine != null)
        {
            Animations.Instance.StopCoroutine(dialogTimerCoroutine);
            dialogTimerCoroutine = null;
        }


        dialogTimerCoroutine = Animations.Instance.StartCoroutine(timer(dialogJoinConfirm.temp, maxStateTime, maxStateTime - sec, false));


    }


    /// <summary>
    /// Replaces any open save or split dialog with a new one built from the payload. The flag
    /// chooses which table and texts it shows, and only SAVE_SPLIT turns the option buttons on. A
    /// single countdown runs through saveBetSplitCoroutine.
    /// </summary>
    public void saveBetAndSplitEvent(ISFSObject obj)
    {
        if (saveBetSplitView != null)
        {
            saveBetSplitView.close();
        }
        saveBetSplitView = DialogController.openSaveBetSplitDialog().GetComponent<SaveBetSplitView>();
        saveBetSplitView.optionButtonsEnable(false);
        saveBetSplitView.setData(obj);
        saveBetSplitView.setGameRecord(gameRecord);

        if (obj.GetUtfString(Constants.ApiKey.RequestParam.SAVE_SPLIT_FLAG) == Constants.SaveSplitFlag.SAVE_BET)
        {
            saveBetSplitView.enableSaveBetTable(true);
            saveBetSplitView.setTitle(Constants.Messages.HEADER_SAVE_REQUEST);
            saveBetSplitView.setRequestInfo(Constants.Messages.SAVE_BET_MSG);
            saveBetSplitView.setMessage(Constants.Messages.SAVE_INCREMENT_MSG + " " + obj.GetUtfString(Constants.ApiKey.GameApi.REMAINING_POOL_PRIZE));
        }
        else if (obj.GetUtfString(Constants.ApiKey.RequestParam.SAVE_SPLIT_FLAG) == Constants.SaveSplitFlag.MANUAL_SPLIT)
        {
            saveBetSplitView.enableSplitTable(true);
            saveBetSplitView.setTitle(Constants.Messages.HEADER_SPLIT_REQUEST);
            saveBetSplitView.setRequestInfo(Constants.Messages.SPLIT_MSG);

        }
        else if (obj.GetUtfString(Constants.ApiKey.RequestParam.SAVE_SPLIT_FLAG) == Constants.SaveSplitFlag.SAVE_SPLIT)
        {
            saveBetSplitView.optionButtonsEnable(true);
            saveBetSplitView.setTitle(Constants.Messages.HEADER_SAVE_SPLIT);
            saveBetSplitView.setRequestInfo(Constants.Messages.SAVE_SPLIT_MSG);
            saveBetSplitView.setMessage(Constants.Messages.SAVE_INCREMENT_MSG + " " + obj.GetUtfString(Constants.ApiKey.GameApi.REMAINING_POOL_PRIZE));
        }

        if (saveBetSplitCoroutine != null)
        {
            Animations.Instance.StopCoroutine(saveBetSplitCoroutine);

        }
        saveBetSplitCoroutine = Animations.Instance.StartCoroutine(saveBetSplitView.timer(
             int.Parse(obj.GetUtfString(Constants.ApiKey.RequestParam.STATE_MODE_MAX_TIME))));

        saveBetSplitView.update();
    }
    /// <summary>
    /// Handle of the save/split dialog countdown. It is stopped before a new dialog's countdown
    /// starts.
    /// </summary>
    private Coroutine saveBetSplitCoroutine;
    public void saveBetAndSplitChoiceEvent(ISFSObject obj)
    {
        // Choices that arrive with no save or split dialog open are dropped.
        if (saveBetSplitView == null)
        {
            return;
        }

        string userName = obj.GetUtfString(Constants.ApiKey.GameApi.USER_NAME);

        // The dialog's stored payload is edited in place: the matching user's row gets the new
        // PLAYER_CHOICE, and update() then redraws from it. Only the first row with that user name
        // changes.
        ISFSObject loadDataObj = saveBetSplitView.getData();

        if (obj.GetUtfString(Constants.ApiKey.RequestParam.SAVE_SPLIT_FLAG) == Constants.SaveSplitFlag.MANUAL_SPLIT)
        {
            ISFSArray splitData = loadDataObj.GetSFSArray(Constants.ApiKey.GameApi.SPLIT_DATA);
            if (splitData != null)
            {
                ISFSObject row;
                for (int i = 0; i < splitData.Count; i++)
                {
                    row = splitData.GetSFSObject(i);

                    if (row.GetUtfString(Constants.ApiKey.GameApi.USER_NAME) == userName)
                    {
                        row.PutUtfString(Constants.ApiKey.RequestParam.PLAYER_CHOICE,
                                obj.GetUtfString(Constants.ApiKey.RequestParam.PLAYER_CHOICE));
                        break;
                    }
                }
            }
        }
        else if (obj.GetUtfString(Constants.ApiKey.RequestParam.SAVE_SPLIT_FLAG) == Constants.SaveSplitFlag.SAVE_BET)
        {
            ISFSArray saveBetData = loadDataObj.GetSFSArray(Constants.ApiKey.RequestParam.SAVE_BET_DATA);
            if (saveBetData != null)
            {
                ISFSObject row;
                for (int i = 0; i < saveBetData.Count; i++)
                {
                    row = saveBetData.GetSFSObject(i);

                    if (row.GetUtfString(Constants.ApiKey.GameApi.USER_NAME) == userName)
                    {
                        row.PutUtfString(Constants.ApiKey.RequestParam.PLAYER_CHOICE,
                                obj.GetUtfString(Constants.ApiKey.RequestParam.PLAYER_CHOICE));
                        break;
                    }
                }
            }
        }

        else if (obj.GetUtfString(Constants.ApiKey.RequestParam.SAVE_SPLIT_FLAG) == Constants.SaveSplitFlag.OK_FOR_ANY_THING)
        {
            // This branch reads its array under the literal key "OK_FOR_ANY_THING" rather than a
            // constant.
            ISFSArray okForAnyThing = loadDataObj.GetSFSArray("OK_FOR_ANY_THING");
            if (okForAnyThing != null)
            {
                ISFSObject row;
                for (int i = 0; i < okForAnyThing.Count; i++)
                {
                    row = okForAnyThing.GetSFSObject(i);

                    if (row.GetUtfString(Constants.ApiKey.GameApi.USER_NAME) == userName)
                    {
                        row.PutUtfString(Constants.ApiKey.RequestParam.PLAYER_CHOICE,
                                obj.GetUtfString(Constants.ApiKey.RequestParam.PLAYER_CHOICE));
                        break;
                    }
                }
            }
        }


        saveBetSplitView.update();
    }

    /// <summary>
    /// Stores the win prize and the round counter from the server and redraws the game id, round
    /// and prize labels from them.
    /// </summary>
    public void gameValuesEvent(ISFSObject obj)
    {
        gameRecord.winPrize = obj.GetUtfString(Constants.ApiKey.GameApi.WIN_PRIZE);
        gameRecord.counter = obj.GetUtfString(Constants.ApiKey.GameApi.USER_CURRENT_GAME_COUNTER);
        Debug.Log("pool Game Value Event GameId=" + gameRecord.gameUniqueId);
        Debug.Log("pool Game Value Event Counter=" + (gameRecord.counter==null ? "0" : gameRecord.counter));
        updateGameId(gameRecord.gameUniqueId);
        if (gameInfoView != null)
        {
            gameInfoView.setPrize(gameRecord.winPrize);
        }
        Debug.Log("poolGameValuesEvent-------------------------------------------------------------------------------");
    }

    /// <summary>
    /// Starts play: it resets the board and sets the CARD_DISTRIBUTE state, deals the hand with the
    /// dummy and discarded cards, and restarts the elapsed clock from zero.
    /// </summary>
    public void cardDistributetEvent(ISFSObject obj)
    {
        view.resetView();
        setRoomId(obj.GetUtfString(Constants.ApiKey.GameApi.ROOM_NAME));
        gameRecord.roomName = obj.GetUtfString(Constants.ApiKey.GameApi.ROOM_NAME);
        gameInfoView.setAccountRealChips();

        if (gameRecord.gameCategoryType != null && gameRecord.gameCategoryType == Constants.Application.TOURNAMENT)
        {
            gameInfoView.setActiveTournaBox(true);
            gameInfoView.setTournaId(gameRecord.tournaId);
            gameInfoView.setCurrentLevel(gameRecord.currentLevel);
        }
        if (settingView.isAudio())
        {
            SoundManager.Instance.playDistributeAndResufflingAudio();
        }
        gameState = Constants.GameState.CARD_DISTRIBUTE;
        deckCardForPick = null;
        isShowCardByCurrentUser = false;
        view.resetView();
        dialogGames.hideAllDialog();
        dialogBottomChats.hideAllDialog();
        seattingPlayerUpdate();
        dialogGames.openUnTouchable();
        cutView.hideCards();

        view.cardsDistribute(obj);

        gameRecord.gameUniqueId = obj.GetUtfString(Constants.ApiKey.GameApi.GAME_UNIQUE_ID);
        updateGameId(gameRecord.gameUniqueId);

        // Kept as the current user's hand for getCurrentUserCards.
        cards = obj.GetSFSArray(Constants.ApiKey.GameApi.CARD_LIST_FOR_PLAY);

        ArrayList cardArray = new ArrayList();
        for (int i = 0; i < cards.Size(); i++)
        {
            cardArray.Add(cards.GetSFSObject(i));
        }

        // Two extra slots hold the dummy card at index 13 and the discarded card at index 14. With
        // a 13-card hand that makes a 15-element array whose last two slots are those cards.
        ISFSObject[] cardsForPlay = new SFSObject[cardArray.Count + 2];

        for (int i = 0; i < cardArray.Count; i++)
        {
            cardsForPlay[i] = (ISFSObject)cardArray[i];
        }
        cardsForPlay[13] = obj.GetSFSObject(Constants.ApiKey.GameApi.DUMMY_CARD);
        cardsForPlay[14] = obj.GetSFSObject(Constants.ApiKey.GameApi.DISCARDED_CARD);
        dummyCard = cardsForPlay[13];

        view.cardsDistributeForPlay(cardsForPlay);
        if (topLeftTimerCoroutine != null)
        {
            Animations.Instance.StopCoroutine(topLeftTimerCoroutine);
        }
        topLeftTimerCoroutine =  Animations.Instance.StartCoroutine(Timer());

    }

    

    public ISFSObject getDummyCard()
    {
        return dummyCard;
    }
    public bool getIsShowCardByCurrentUser()
    {
        return isShowCardByCurrentUser;
    }

    /// <summary>
    /// Picks the seat objects in use. Two-player tables use slots 0 and 3, and other tables use the
    /// first userList.Size() slots in order.
    /// </summary>
    public GameObject[] activeUserGameObjects(GameObject[] destinations)
    {
        GameObject[] seats = null;
        if (this.gameRecord.maxPlayer == "2")
        {
            seats = new GameObject[2];
            seats[0] = destinations[0];
            seats[1] = destinations[3];
        }
        else
        {
            seats = new GameObject[userList.Size()];

            for (int i = 0; i < userList.Size(); i++)
            {
                seats[i] = destinations[i];
            }
        }
        return seats;
    }

    public void setTabEnable(bool enable)
    {
        tabEnable = enable;
    }
    public bool isTabEnable()
    {
        return tabEnable;
    }

    
    /// <summary>
    /// Looks up a name in the rotated userList. An unknown name, or a null list, returns 0, which
    /// is the current user's position after rotation.
    /// </summary>
    public int findPlayerIndex(string name)
    {
        for (int i = 0; userList != null && i < userList.Size(); i++)
        {
            if (userList.GetSFSObject(i).GetUtfString(Constants.ApiKey.GameApi.USER_NAME) == name)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Countdown value shared between waitForPlayerEvent and the game-start countdown.
    /// </summary>
    private long seconds;

    //Constants.Events.PLAYER_TURN
    public void playerTurnEvent(ISFSObject obj)
    {
        // Handles the start of a turn. It first repeats the last discard-pile request so that the
        // open discard view refreshes, then stores the server's discard and pick cards. In the
        // default turn-timer mode it starts the turn display and highlights the player on the tab;
        // otherwise it only shows another player's discard and clears the user timer. In both
        // cases the card action buttons are hidden.
        requestDiscardCards(discardTabIndex, discardedCardsCallback);
        if (settingView.isAudio())
        {
            SoundManager.Instance.playCardMoveAudio();
        }

        if (gameRecord.gameCategoryType != null && gameRecord.gameCategoryType == Constants.Application.TOURNAMENT)
        {
            gameInfoView.setActiveTournaBox(true);
            gameInfoView.setTournaId(gameRecord.tournaId);
            gameInfoView.setCurrentLevel(gameRecord.currentLevel);
        }

        updateGameId(obj.GetUtfString(Constants.ApiKey.GameApi.GAME_UNIQUE_ID));
        gameState = Constants.GameState.PLAYER_TURN;
        dialogGames.hideAllDialog();
        lastDiscardedCard = obj.GetSFSObject(Constants.ApiKey.GameApi.DISCARDED_CARD);
        deckCardForPick = obj.GetSFSObject(Constants.ApiKey.GameApi.PICKED_CARD);
        // Only DEFAULT_USER_TURN_TIMER starts a normal turn; any other mode is handled in the else
        // branch below.
        if (obj.GetUtfString(Constants.ApiKey.RequestParam.STATE_MODE) .Equals( Constants.GameState.DEFAULT_USER_TURN_TIMER))
        {
            Debug.Log("playerTurnEvent=" + obj.GetUtfString(Constants.ApiKey.RequestParam.STATE_MODE));
            view.playerTurnEvent(obj, settingView);
            view.showDiscardCardFrom(obj,
                   deckCardForPick,
                   lastDiscardedCard,
                   int.Parse(obj.GetUtfString(Constants.ApiKey.GameApi.PLAYER_TURN_TIME_OUT)),
                   int.Parse(obj.GetUtfString(Constants.ApiKey.RequestParam.CURRENT_STATE_MODE_TIME))
                   );

            view.toastHide( );

            GameObject tabObj = GameWindowsController.getGameWindowTab(roomName);

            if (tabObj != null)
            {
                // The highlighted index comes from the PICKED_CARD owner's position in the rotated
                // list.
                tabObj.GetComponent<TableTurnIndicateView>().activePlayer(gameRecord.maxPlayer == "2", findPlayerIndex(deckCardForPick.GetUtfString(Constants.ApiKey.Event.USER_NAME)));
            }

        }
        else
        {
            Debug.Log("Else playerTurnEvent=" + obj.GetUtfString(Constants.ApiKey.RequestParam.STATE_MODE));
            // The discard animation is skipped when the last discard was the current user's own
            // card.
            if (lastDiscardedCard.GetUtfString(Constants.ApiKey.Event.USER_NAME) != view.dashView.controller.getUser().userName)
            {
                view.showDiscardCardFrom(obj,
                       deckCardForPick,
                       lastDiscardedCard,
                       int.Parse(obj.GetUtfString(Constants.ApiKey.GameApi.PLAYER_TURN_TIME_OUT)),
                       int.Parse(obj.GetUtfString(Constants.ApiKey.RequestParam.CURRENT_STATE_MODE_TIME))
                       );
            }
            
            // "NONE_USER" marks the pick card as owned by no one. playerPackEvent writes the same
            // marker.
            deckCardForPick.PutUtfString(Constants.ApiKey.Event.USER_NAME, "NONE_USER");
            view.resetUserTimer();
        }




        view.setEnableShow(false);
        view.cardDiscardButtonSetup(null, false);
        view.openAddButtons(null, false);



    }

    //Constants.Events.TIMER_TURN
    public void bankTimerEvent(ISFSObject obj)
    {
        // Turn running on the extra timer. It refreshes the discard and pick references and
        // restarts the named user's timer from the elapsed time. Events that come before
        // dialogGames exists are ignored.
        if (dialogGames == null)
        {
            return;
        }

        gameState = Constants.GameState.TIMER_TURN;

        lastDiscardedCard = obj.GetSFSObject(Constants.ApiKey.GameApi.DISCARDED_CARD);
        deckCardForPick = obj.GetSFSObject(Constants.ApiKey.GameApi.PICKED_CARD);

        view.TimerTurnEvent(obj, settingView);

        view.startTimerFor(obj, obj.GetUtfString(Constants.ApiKey.GameApi.USER_NAME),
                int.Parse(obj.GetUtfString(Constants.ApiKey.GameApi.PLAYER_TURN_TIME_OUT)),
                int.Parse(obj.GetUtfString(Constants.ApiKey.RequestParam.CURRENT_STATE_MODE_TIME))
                );

    }

    //Constants.Events.PICK_CARD
    public void cardPickEvent(ISFSObject obj)
    {
        // Animates a pick by the named user from the location in CARD_LOCATION and updates the
        // closed-deck count.
        if (settingView.isAudio())
        {
            SoundManager.Instance.playCardMoveAudio();

        }
        dialogGames.hideAllDialog();
        gameState = Constants.GameState.PICK_CARD;
        Debug.Log(TAG + " cardPickEvent=" + obj.GetDump());
        view.cardPickEvent(obj.GetUtfString(Constants.ApiKey.Event.USER_NAME), obj.GetUtfString(Constants.ApiKey.GameApi.CARD_LOCATION));
        view.setDeckRemainingSize(obj.GetUtfString(Constants.ApiKey.GameApi.CLOSE_DECK_CARD_SIZE));
    }
    //Constants.Events.PACK
    public void playerPackEvent(ISFSObject obj)
    {
        // Handles a player dropping out. It releases the pick card, clears the current user's
        // selection and plays the pack animation on that player's seat.
        dialogGames.hideAllDialog();
        gameState = Constants.GameState.PLAYER_PACK;
        if (deckCardForPick != null)
        {
            deckCardForPick.PutUtfString(Constants.ApiKey.Event.USER_NAME, "NONE_USER");
        }

        view.setCardSelectedEnable(false);
        cardSelectedList.Clear();

        view.packAnimation(obj.GetUtfString(Constants.ApiKey.Event.USER_NAME));
    }

    //Constants.Events.DISCONNECT_PLAYER
    public void disconnectPlayerEvent(ISFSObject obj)
    {
        dialogGames.hideAllDialog();
        gameState = Constants.GameState.DISCONNECT_PLAYER;

        view.disconnectPlayerEvent(obj.GetUtfString(Constants.ApiKey.Event.USER_NAME));
    }

    /// <summary>
    /// Adds the room data and the picked and discarded cards, then sends the end of turn. If
    /// IS_SHOW contains the TRUE constant, the turn is also a show: the picked card is tagged with
    /// the current user and isShowCardByCurrentUser is set before sending.
    /// </summary>
    public void finishPlayerTurnRequest(ISFSObject param)
    {
        param.PutUtfString(Constants.ApiKey.GameApi.ROOM_NAME, roomName);
        param.PutUtfString(Constants.ApiKey.GameApi.GAME_TYPE, gameRecord.gameType);
        param.PutUtfString(Constants.ApiKey.GameApi.GAME_CATEGORY_TYPE, gameRecord.gameCategoryType);
        param.PutUtfString(Constants.ApiKey.GameApi.TOURNAMENT_ID, gameRecord.tournaId);
        param.PutSFSObject(Constants.ApiKey.RequestParam.PICKED_CARD, currentPickedCard);
        param.PutSFSObject(Constants.ApiKey.GameApi.DISCARDED_CARD, lastDiscardedCard);

        Debug.Log("Discard......Request Data=" + param.GetDump());

        if (param.GetUtfString(Constants.ApiKey.RequestParam.IS_SHOW).Contains(Constants.Application.TRUE))
        {
            currentPickedCard.PutUtfString(Constants.ApiKey.RequestParam.USER_NAME, currentUser.userName);
            isShowCardByCurrentUser = true;
            Debug.Log("showCardRequest.......... " + param.GetDump());
        }
        ServerManager.Instance.finishPlayerTurn(param);
        // Selection is cleared once the turn is sent, so the next turn starts with no cards
        // chosen.
        view.setCardSelectedEnable(false);
        cardSelectedList.Clear();
    }


    public void showCardEvent(ISFSObject obj)
    {
        dialogGames.hideAllDialog();
        gameState = Constants.GameState.SHOW_CARD;

        ISFSObject card = new SFSObject();
        if (settingView.isAudio())
        {
            SoundManager.Instance.playDeclareGameAudio();

        }
        view.showCardEvent(obj);
    }


    /// <summary>
    /// When the current user made the show, this skips the view's validation step, since that user
    /// already has their own show flow.
    /// </summary>
    public void validatingCardEvent(ISFSObject obj)
    {
        dialogGames.hideAllDialog();
        gameState = Constants.GameState.VALIDATING_CARD;

        if (timerCoroutineForAddTable != null)
        {
            DashboardView.Instance.StopCoroutine(timerCoroutineForAddTable);
        }
        if (!isShowCardByCurrentUser)
        {
            view.validatingCardEvent(obj);
        }

    }


    /// <summary>
    /// Sends the declared hand only when the six group arrays add up to exactly 13 cards. For
    /// example, groups of 3, 3, 4, 3, 0 and 0 are sent, while a total of 12 sends nothing and gives
    /// no message.
    /// </summary>
    public void requestResultCard(ISFSObject param)
    {
        param.PutUtfString(Constants.ApiKey.GameApi.ROOM_NAME, roomName);
        param.PutUtfString(Constants.ApiKey.GameApi.GAME_TYPE, gameRecord.gameType);
        param.PutUtfString(Constants.ApiKey.GameApi.GAME_CATEGORY_TYPE, gameRecord.gameCategoryType);
        param.PutUtfString(Constants.ApiKey.GameApi.TOURNAMENT_ID, gameRecord.tournaId);

        int cardCount = param.GetSFSArray(Constants.ApiKey.RequestParam.GROUP_1).Size();
        cardCount = cardCount + param.GetSFSArray(Constants.ApiKey.RequestParam.GROUP_2).Size();
        cardCount = cardCount + param.GetSFSArray(Constants.ApiKey.RequestParam.GROUP_3).Size();
        cardCount = cardCount + param.GetSFSArray(Constants.ApiKey.RequestParam.GROUP_4).Size();
        cardCount = cardCount + param.GetSFSArray(Constants.ApiKey.RequestParam.GROUP_5).Size();
        cardCount = cardCount + param.GetSFSArray(Constants.ApiKey.RequestParam.GROUP_6).Size();

        Debug.Log("Cards=" + cardCount);

        if (cardCount == 13)
        {
            ServerManager.Instance.requestResultCard(param);
        }
    }
    /// <summary>
    /// Adds the room, type, category and tournament id to the caller's parameter object and sends
    /// the rebuy.
    /// </summary>
    public void reBuyChipsRequest(ISFSObject param)
    {
        param.PutUtfString(Constants.ApiKey.GameApi.ROOM_NAME, roomName);
        param.PutUtfString(Constants.ApiKey.GameApi.GAME_TYPE, gameRecord.gameType);
        param.PutUtfString(Constants.ApiKey.GameApi.GAME_CATEGORY_TYPE, gameRecord.gameCategoryType);
        param.PutUtfString(Constants.ApiKey.GameApi.TOURNAMENT_ID, gameRecord.tournaId);
        ServerManager.Instance.reBuyChipsRequest(param);
    }

    

    /// <summary>
    /// Builds a fresh parameter object for this table and sends the drop request.
    /// </summary>
    public void gameDropRequest()
    {
        ISFSObject param = new SFSObject();
        param.PutUtfString(Constants.ApiKey.GameApi.ROOM_NAME, roomName);
        param.PutUtfString(Constants.ApiKey.GameApi.GAME_TYPE, gameRecord.gameType);
        param.PutUtfString(Constants.ApiKey.GameApi.GAME_CATEGORY_TYPE, gameRecord.gameCategoryType);
        param.PutUtfString(Constants.ApiKey.GameApi.TOURNAMENT_ID, gameRecord.tournaId);
        ServerManager.Instance.gameDropRequest(param);

    }

    //Constants.Events.WAITING_GAME_RESULT
    public void waittingGameResultEvent(ISFSObject param)
    {
        // Clears the pick card and shows the result dialog with the server's interim result
        // payload.
        dialogGames.hideAllDialog();
        gameState = Constants.GameState.WAITING_GAME_RESULT;
        deckCardForPick = null;

        view.waittingGameResultEvent(param);
        dialogGames.openResultDialog(param, gameRecord, false, false);
    }

    //Constants.Events.GAME_RESULT
    public void gameResultEvent(ISFSObject param)
    {
        // Shows the final result, stops the add-table countdown and clears the pick card. The win
        // sound plays only when the current user is listed with WINNER status.
        if (dialogGames == null)
        {
            return;
        }
        if (timerCoroutineForAddTable != null)
        {
            DashboardView.Instance.StopCoroutine(timerCoroutineForAddTable);
        }
        dialogGames.hideAllDialog();
        gameState = Constants.GameState.GAME_RESULT;


        view.waittingGameResultEvent(param);
        dialogGames.openResultDialog(param, gameRecord, false, false);

        deckCardForPick = null;

        ISFSArray userResultList = param.GetSFSArray(Constants.ApiKey.GameApi.GAME_RESULT_USER_LIST);

        for (int i = 0; i < userResultList.Size(); i++)
        {
            ISFSObject user = userResultList.GetSFSObject(i);
            Debug.Log("RoomName" + param.GetUtfString(Constants.ApiKey.GameApi.ROOM_NAME));

            if (user.GetUtfString(Constants.ApiKey.GameApi.USER_STATUS) == Constants.Application.PLAYING.WINNER &&
                    user.GetUtfString(Constants.ApiKey.GameApi.USER_NAME) == currentUser.userName)
            {
                if (settingView.isAudio())
                {
                    SoundManager.Instance.playWinAudio();
                }
            }
        }
    }

    //Constants.Events.WAITIN_NEXT_GAME
    public void waittingNextGameEvent(ISFSObject param)
    {
        // The state and pick card are updated even when dialogGames is missing. Only the result
        // dialog and view update are skipped.
        gameState = Constants.GameState.WAITING_FOR_NEXT_GAME;
        deckCardForPick = null;
        if (dialogGames == null)
        {
            return;
        }

        dialogGames.hideAllDialog();
        dialogGames.openResultDialog(param, gameRecord, true, true);
        view.waittingNextGameEvent(param);
    }


    /// <summary>
    /// Passes the server's table settings to settingView when it exists.
    /// </summary>
    public void getSettingEvent(ISFSObject param)
    {
        if (settingView != null)
        {
            settingView.setSetting(param);
        }
    }

    /// <summary>
    /// State and timer cleanup happen before the spectator check, so spectators also stop the
    /// countdown but get no quit dialog. Confirming leaves the table and, at a tournament table,
    /// opens the tournament window.
    /// </summary>
    public void quitFromGameEvent(ISFSObject param)
    {
        gameState = Constants.GameState.IN_GAME_LEVE;
        deckCardForPick = null;

        if (timerCoroutine != null)
        {
            Animations.Instance.StopCoroutine(timerCoroutine);
        }

        if (isSpectatorUser())
        {
            return;
        }

        if (dialogGames == null)
        {
            return;
        }

        dialogGames.openQuitDialog(
                delegate
                {
                    dialogGames.dialogQuitMessage.SetActive(false);
                    GameWindowsController.leaveTable();

                    if (gameRecord.gameCategoryType == Constants.Application.TOURNAMENT)
                    {
                        view.openTurnamentWindow();
                    }
                },
                param.GetUtfString(Constants.ApiKey.RequestParam.RESULT_MESSAGE),
                false,
                false,
                false,
                null
        );
    }


    /// <summary>
    /// Reopens the result dialog with the previous hand's payload.
    /// </summary>
    public void lastHandEvent(ISFSObject param)
    {
        if (dialogGames == null)
        {
            return;
        }
        dialogGames.openResultDialog(param, gameRecord, false, true);
    }

    public void getHistoryEvent(ISFSObject param)
    {
        if (dialogGames == null)
        {
            return;
        }
        view.UpdateHistory(param);
    }

    /// <summary>
    /// Shows a chat message on the sender's seat, which is looked up by USER_NAME.
    /// </summary>
    public void receiveChatMessage(ISFSObject param)
    {
        GameObject seat = view.userSeatByName(param.GetUtfString(Constants.ApiKey.GameApi.USER_NAME));
        seat.GetComponent<GameUserView>().showMessage(param.GetUtfString(Constants.ApiKey.RequestParam.CHAT_MESSAGE));
    }

    /// <summary>
    /// Writes the new table chips into row 0, the current user after rotation, then rebuilds all
    /// the seats.
    /// </summary>
    public void updateUserChipsEvent(ISFSObject param)
    {
        userList.GetSFSObject(0).PutUtfString(Constants.ApiKey.GameApi.TABLE_CHIPS, param.GetUtfString(Constants.ApiKey.GameApi.TABLE_CHIPS));
        seattingPlayerUpdate();
    }


    /// <summary>
    /// Asks the player to add chips. Yes sends a rebuy for the needed amount, and both answers go
    /// back to the result dialog. Spectators see nothing. The countdown here is started without a
    /// stored handle.
    /// </summary>
    public void chipsNeededEvent(ISFSObject param)
    {
        string amount = param.GetUtfString(Constants.ApiKey.GameApi.CHIPS_NEEDED);

        if (isSpectatorUser())
        {
            return;
        }
        DialogJoinConfirm dialogJoinConfirm = dialogGames.openConfirmDialog(
                   delegate
                   {
                       ISFSObject paramBuy = new SFSObject();
                       // The amount is written into the incoming payload, which reBuyChipsRequest
                       // then completes and sends; a null amount becomes "".
                       param.PutUtfString(Constants.ApiKey.GameApi.CHIPS_NEEDED, amount ?? "");
                       reBuyChipsRequest(param);
                       dialogGames.openResultDialog(null, gameRecord, false, true);
                   },
                   Constants.Messages.CASH_LOW_MSF+ amount + " " + Constants.Messages.CASH_MORE + ", " + Constants.Messages.ADD_IT,
                   true, false, false,
                   delegate
                   {
                       dialogGames.openResultDialog(null, gameRecord, false, true);
                   },
                   Constants.Messages.HEADER_INSUF_CASH

        );

        int maxStateTime = int.Parse(param.GetUtfString(Constants.ApiKey.RequestParam.STATE_MODE_MAX_TIME));
        int sec = int.Parse(param.GetUtfString(Constants.ApiKey.RequestParam.CURRENT_STATE_MODE_TIME));
        Animations.Instance.StartCoroutine(timer(dialogJoinConfirm.temp, maxStateTime, maxStateTime - sec, false));

    }

    //Constants.Events.ELIMINATE_PLAYER
    public void playerEliminatedEvent(ISFSObject param)
    {

        // After elimination the player can start a new table through joinTable or leave the
        // window.
        if (isSpectatorUser())
        {
            return;
        }
        deckCardForPick = null;

        dialogGames.openConfirmDialog(
               delegate
               {
                   joinTable(gameRecord);
               },
               Constants.Messages.ELIMINATED,
               true, false, false,
               delegate
               {
                   GameWindowsController.leaveTable();
               },
               Constants.Messages.REJOIN
        );
    }



    /// <summary>
    /// The shuffle sound plays before the dialogGames check, so it still plays when the dialog is
    /// skipped.
    /// </summary>
    public void deckShuffledEventer(ISFSObject param)
    {
        if (settingView.isAudio())
        {
            SoundManager.Instance.playDistributeAndResufflingAudio();
        }
        if (dialogGames == null)
        {
            return;
        }

        view.deckShuffledEventer(param);

        dialogGames.openConfirmDialog(
                delegate
                {
                    dialogGames.hideAllDialog();
                },
                param.GetUtfString(Constants.ApiKey.RequestParam.RESULT_MESSAGE),
                false, false, false,
                null ,Constants.Messages.HEADER_GAMER_CLUSTER
        );
    }


    /// <summary>
    /// Offers to rejoin. Both answers send reJoinRequest with IS_REJOIN set, and declining also
    /// leaves the table. Spectators are not asked. The countdown shares dialogTimerCoroutine with
    /// the rematch dialogs.
    /// </summary>
    public void reJoinGameEvent(ISFSObject param)
    {

        if (isSpectatorUser())
        {
            return;
        }

        DialogJoinConfirm dialogJoinConfirm = dialogGames.openConfirmDialog(
               delegate
               {
                   param.PutUtfString(Constants.ApiKey.GameApi.ROOM_NAME, roomName);
                   param.PutUtfString(Constants.ApiKey.GameApi.GAME_TYPE, gameRecord.gameType);
                   param.PutUtfString(Constants.ApiKey.RequestParam.IS_REJOIN, Constants.Application.TRUE);
                   ServerManager.Instance.reJoinRequest(param);
                   dialogGames.hideAllDialog();
                   dialogGames.openResultDialog(null, gameRecord, false, false);
                   if (dialogTimerCoroutine != null)
                   {
                       Animations.Instance.StopCoroutine(dialogTimerCoroutine);
                       dialogTimerCoroutine = null;
                   }
               },
               param.GetUtfString(Constants.ApiKey.RequestParam.RESULT_MESSAGE),
               true, false, false,
               delegate
               {
                   param.PutUtfString(Constants.ApiKey.GameApi.ROOM_NAME, roomName);
                   param.PutUtfString(Constants.ApiKey.GameApi.GAME_TYPE, gameRecord.gameType);
                   param.PutUtfString(Constants.ApiKey.RequestParam.IS_REJOIN, Constants.Application.FALSE);
                   ServerManager.Instance.reJoinRequest(param);
                   GameWindowsController.leaveTable();
                   dialogGames.hideAllDialog();
                   dialogGames.openResultDialog(null, gameRecord, false, false);
                   if (dialogTimerCoroutine != null)
                   {
                       Animations.Instance.StopCoroutine(dialogTimerCoroutine);
                       dialogTimerCoroutine = null;
                   }
               },
               Constants.Messages.HEADER_REJOIN
       );



        int maxStateTime = int.Parse(param.GetUtfString(Constants.ApiKey.RequestParam.STATE_MODE_MAX_TIME));
        int sec = int.Parse(param.GetUtfString(Constants.ApiKey.RequestParam.CURRENT_STATE_MODE_TIME));

        Debug.Log("max=" + maxStateTime + " crnt=" + sec);

        if (dialogTimerCoroutine != null)
        {
            Animations.Instance.StopCoroutine(dialogTimerCoroutine);
            dialogTimerCoroutine = null;
        }

        dialogTimerCoroutine = Animations.Instance.StartCoroutine(timer(dialogJoinConfirm.temp, maxStateTime, maxStateTime - sec, false));
    }

    /// <summary>
    /// Writes "N Seconds" once a second, counting by +1 or -1, while N stays between 0 and max,
    /// then clears the text. For example, counting down from 3 shows 3, 2, 1 and 0 and then "".
    /// </summary>
    private IEnumerator timer(Text text, int max, int start, bool isAssending = true)
    {
        int change = 0;
        if (isAssending)
        {
            change = 1;
        }
        else
        {
            change = -1;
        }

        while (start <= max && start > -1)
        {
            if (text != null)
            {
                text.text = start.ToString() + " Seconds";
            }
            start = start + change;
            yield return new WaitForSeconds(1f);
        }

        if (text != null)
        {
            text.text = "";
        }


    }


    /// <summary>
    /// After a win, the confirm dialog offers a new table through joinTable; there is no negative
    /// option.
    /// </summary>
    public void playerWinGameEvent(ISFSObject param)
    {
        if (isSpectatorUser())
        {
            return;
        }
        dialogGames.openConfirmDialog(
               delegate
               {
                   joinTable(gameRecord);
               },
               param.GetUtfString(Constants.ApiKey.RequestParam.RESULT_MESSAGE),
               false, false, false,
               null ,Constants.Messages.HEADER_REJOIN
       );
    }

    /// <summary>
    /// Shows a server message in a dialog that closes every dialog when confirmed. Spectators do
    /// not see it.
    /// </summary>
    public void gameMessageEvent(ISFSObject param)
    {
        if (isSpectatorUser())
        {
            return;
        }
        dialogGames.openConfirmDialog(
              delegate
              {
                  dialogGames.hideAllDialog();
              },
               param.GetUtfString(Constants.ApiKey.RequestParam.RESULT_MESSAGE),
              false, false, false,
              null , Constants.Messages.HEADER_GAMER_CLUSTER
      );
    }

    public void reportProblemEvent(ISFSObject param)
    {
        if (isSpectatorUser())
        {
            return;
        }
        dialogGames.openSimpleMessageDialog(param.GetUtfString(Constants.ApiKey.RequestParam.RESULT_MESSAGE), true, false, false);
    }


    /// <summary>
    /// Updates the tournament level, bet and id labels and restarts the level timer. The duration
    /// and current time are in milliseconds: 600000 and 120000 give (600000 - 120000) / 1000 = 480
    /// seconds.
    /// </summary>
    public void tournamentLevelDataEvent(ISFSObject param)
    {
        tournaDetailDialog.setData(param);
        if (gameRecord != null)
        {
            gameRecord.currentLevel = param.GetUtfString(Constants.ApiKey.Tournament.TOURNAMENT_LEVEL_TITLE);
            gameRecord.bet = param.GetUtfString(Constants.ApiKey.Tournament.TOURNAMENT_LEVEL_BET);
            gameInfoView.setBet(gameRecord.bet);
            gameInfoView.setCurrentLevel(gameRecord.currentLevel);
            gameInfoView.setTournaId(gameRecord.tournaId);

            int maxStateTime = int.Parse("0" + param.GetUtfString(Constants.ApiKey.Tournament.TOURNAMENT_LEVEL_DURATION));
            int sec = int.Parse("0" + param.GetUtfString(Constants.ApiKey.Tournament.TOURNAMENT_LEVEL_CURRENT_TIME));
            Animations.Instance.StartCoroutine(gameInfoView.startTimerLevel((maxStateTime - sec)/1000));
        }
    }

    /// <summary>
    /// Opens the separate info dialog with only a close button and also shows the same text as a
    /// simple message dialog.
    /// </summary>
    public void infoMessageEvent(ISFSObject param)
    {
        DialogJoinConfirm infoDialog = DialogController.openGameInfoDialog().GetComponent<DialogJoinConfirm>();

        infoDialog.setMessage(param.GetUtfString(Constants.ApiKey.RequestParam.RESULT_MESSAGE));
        infoDialog.positiveEnable(false);
        infoDialog.negativeEnable(false);
        infoDialog.enableCloseButton(true);
        dialogGames.openSimpleMessageDialog(param.GetUtfString(Constants.ApiKey.RequestParam.RESULT_MESSAGE), true, false, false);
    }

    //  Getter Setter part


    public void setLastDiscardedCard(ISFSObject card)
    {
        // Plain accessors for the card references that the view reads and writes during a turn.
        lastDiscardedCard = card;
    }

    public ISFSObject getLastDiscardedCard()
    {
        return lastDiscardedCard;
    }

    public void setCurrentPickedCard(ISFSObject card)
    {
        currentPickedCard = card;
    }

    public ISFSObject getDeckCardForPick()
    {
        return deckCardForPick;
    }

    public ISFSArray getCurrentUserCards()
    {
        return cards;
    }

    /// <summary>
    /// Reports a problem with the room name, game type, sub type and current unique id, not the
    /// category or tournament id.
    /// </summary>
    public void reportProblem(ISFSObject param)
    {
        param.PutUtfString(Constants.ApiKey.GameApi.ROOM_NAME, roomName);
        param.PutUtfString(Constants.ApiKey.GameApi.GAME_TYPE, gameRecord.gameType);
        param.PutUtfString(Constants.ApiKey.GameApi.GAME_SUB_TYPE, gameRecord.gameSubType);
        param.PutUtfString(Constants.ApiKey.GameApi.GAME_UNIQUE_ID, gameRecord.gameUniqueId);
        ServerManager.Instance.reportProblemRequest(param);
    }



    //CARD CLICK AND SELECTED LIST    =============================================
    public void userCardsClick(GameObject card)
    {
        // Toggles the tapped card in the selection. Exactly one selected card enables show, add
        // and discard. Two or more enable grouping while there is room for another group. Any
        // selection at all enables the selected-cards state.
        bool cardFind = false;
        for (int i = 0; i < cardSelectedList.Count; i++)
        {
            if ((GameObject)cardSelectedList[i] == card)
            {
                cardFind = true;
                break;
            }
        }

        if (cardFind)
        {
            view.deSelectCard(card);
            cardSelectedList.Remove(card);
        }
        else
        {
            cardSelectedList.Add(card);
            view.selectCard(card);
        }

        if (cardSelectedList.Count == 1)
        {
            cardSelected = (GameObject)cardSelectedList[0];
            view.setEnableShow(true);
            view.openAddButtons(cardSelected, true);
            view.cardDiscardButtonSetup(cardSelected, true);
        }
        else
        {
            cardSelected = null;
            view.setEnableShow(false);
            view.openAddButtons(null, false);
            view.cardDiscardButtonSetup(null, false);
        }

        // Room for a group allows 8 children, or 9 when unvisibleDestination is empty. For
        // example, with two cards chosen, an empty unvisibleDestination and 8 groups, 8 < 9 shows
        // the group button.
        int maxGroup = 8 + (view.unvisibleDestination.transform.childCount == 0 ? 1 : 0);
        Debug.Log("maxGroup=" + maxGroup);
        if (cardSelectedList.Count > 1 && view.unvisibleDestination.transform.parent.transform.childCount < maxGroup)
        {
            Debug.Log("maxGroup Inner=" + maxGroup);
            view.cardGroupButtonSetup((GameObject)cardSelectedList[cardSelectedList.Count - 1], true);
        }
        else
        {
            view.cardGroupButtonSetup(null, false);
        }

        if (cardSelectedList.Count > 0)
        {
            view.setCardSelectedEnable(true);
        }
        else
        {
            view.setCardSelectedEnable(false);
        }
        Debug.Log(cardSelectedList.Count + " clicked Card=" + card.GetComponent<CardProperty>().cardNo + " cardSelected=" + cardSelected);
    }

    /// <summary>
    /// A drag starts from a clean state: the selection list is emptied and every selection button
    /// is hidden.
    /// </summary>
    public void dragStartEvent()
    {
        cardSelectedList.Clear();
        view.setCardSelectedEnable(false);
        view.cardGroupButtonSetup(null, false);
        view.openAddButtons(null, false);
        view.cardDiscardButtonSetup(null, false);
        view.setEnableShow(false);
    }

    public GameObject getSelectedCard()
    {
        return cardSelected;
    }

    /// <summary>
    /// Only clears cardSelected when the given card is the selected one; any other card leaves it
    /// as it was.
    /// </summary>
    public void setSelectedCard(GameObject cardGo)
    {
        if (cardSelected == cardGo)
        {
            cardSelected = null;
        }

    }

    /// <summary>
    /// Sets the card used as the finishing card directly.
    /// </summary>
    public void setFinishCard(GameObject cardGo)
    {
        cardSelected = cardGo;
    }
    //Constants.Events.SHOW_CARD
    public void showCardRequest(ISFSObject param)
    {
        // Tags the picked card with the current user, marks the show as the current user's and
        // sends it with the room data.
        currentPickedCard.PutUtfString(Constants.ApiKey.RequestParam.USER_NAME, currentUser.userName);
        isShowCardByCurrentUser = true;
        param.PutUtfString(Constants.ApiKey.GameApi.ROOM_NAME, roomName);
        param.PutUtfString(Constants.ApiKey.GameApi.GAME_TYPE, gameRecord.gameType);
        param.PutUtfString(Constants.ApiKey.GameApi.GAME_CATEGORY_TYPE, gameRecord.gameCategoryType);
        param.PutUtfString(Constants.ApiKey.GameApi.TOURNAMENT_ID, gameRecord.tournaId);
        Debug.Log("showCardRequest.......... " + param.GetDump());
        ServerManager.Instance.requestShowCard(param);
    }

    /// <summary>
    /// Tags the picked card with the current user and asks to pick from the closed deck.
    /// </summary>
    public void pickDeckCard()
    {
        currentPickedCard.PutUtfString(Constants.ApiKey.GameApi.USER_NAME, currentUser.userName);
        ISFSObject pickCard = new SFSObject();
        pickCard.PutUtfString(Constants.ApiKey.GameApi.ROOM_NAME, roomName);
        pickCard.PutUtfString(Constants.ApiKey.GameApi.GAME_TYPE, gameRecord.gameType);
        pickCard.PutUtfString(Constants.ApiKey.GameApi.GAME_CATEGORY_TYPE, gameRecord.gameCategoryType);
        pickCard.PutUtfString(Constants.ApiKey.GameApi.TOURNAMENT_ID, gameRecord.tournaId);
        pickCard.PutUtfString(Constants.ApiKey.GameApi.CARD_LOCATION, Constants.GamePosition.DECK_LOCALION);
        pickCard.PutSFSObject(Constants.ApiKey.RequestParam.PICKED_CARD, currentPickedCard);
        ServerManager.Instance.requestPickCard(pickCard);
    }

    /// <summary>
    /// Asks to take the open discard; unlike pickDeckCard, the picked card is sent without a user
    /// name added.
    /// </summary>
    public void pickDiscardCard()
    {
        ISFSObject pickCard = new SFSObject();
        pickCard.PutUtfString(Constants.ApiKey.GameApi.ROOM_NAME, roomName);
        pickCard.PutUtfString(Constants.ApiKey.GameApi.GAME_TYPE, gameRecord.gameType);
        pickCard.PutUtfString(Constants.ApiKey.GameApi.GAME_CATEGORY_TYPE, gameRecord.gameCategoryType);
        pickCard.PutUtfString(Constants.ApiKey.GameApi.TOURNAMENT_ID, gameRecord.tournaId);
        pickCard.PutUtfString(Constants.ApiKey.GameApi.CARD_LOCATION, Constants.GamePosition.DISCARD_LOCALION);
        pickCard.PutSFSObject(Constants.ApiKey.RequestParam.PICKED_CARD, currentPickedCard);
        ServerManager.Instance.requestPickCard(pickCard);
    }

    /// <summary>
    /// Player index and callback from the last discard-pile request, kept so that playerTurnEvent
    /// can repeat it each turn.
    /// </summary>
    int discardTabIndex;
    /// <summary>
    /// Stores the callback and index first, so they are kept even when userList is still null. It
    /// then asks for the discards of the player at that index in the rotated list. discardCardEvent
    /// passes the reply to the callback.
    /// </summary>
    public void requestDiscardCards(int index, DiscardedCardEvent discarded)
    {
        discardedCardsCallback = discarded;

        discardTabIndex = index;
        if (userList == null)
        {
            return;
        }
        ISFSObject user = userList.GetSFSObject(index);

        ISFSObject param = new SFSObject();
        param.PutUtfString(Constants.ApiKey.GameApi.ROOM_NAME, roomName);
        param.PutUtfString(Constants.ApiKey.GameApi.GAME_TYPE, gameRecord.gameType);
        param.PutUtfString(Constants.ApiKey.GameApi.GAME_CATEGORY_TYPE, gameRecord.gameCategoryType);
        param.PutUtfString(Constants.ApiKey.GameApi.TOURNAMENT_ID, gameRecord.tournaId);
        param.PutUtfString(Constants.ApiKey.RequestParam.DISCARDED_CARD_USER_NAME, user.GetUtfString(Constants.ApiKey.GameApi.USER_NAME));

        ServerManager.Instance.getDiscardCards(param);
    }
    public void discardCardEvent(ISFSObject param)
    {
        if (settingView.isAudio())
        {
            SoundManager.Instance.playCardMoveAudio();

        }
        if (discardedCardsCallback != null)
        {
            discardedCardsCallback(param);
        }
    }

    public ArrayList getCardSelectedList()
    {
        return cardSelectedList;
    }

    public ISFSArray getUserList()
    {
        return userList;
    }

    /// <summary>
    /// The view deselects the cards before the list is emptied, so it still has the list to work
    /// with.
    /// </summary>
    public void removeSelectedCard()
    {
        view.deselectAllCard(cardSelectedList);
        cardSelectedList.Clear();
    }

    public void updateTableSetting(ISFSObject param)
    {
        param.PutUtfString(Constants.ApiKey.GameApi.ROOM_NAME, roomName);
        param.PutUtfString(Constants.ApiKey.GameApi.GAME_TYPE, gameRecord.gameType);
        param.PutUtfString(Constants.ApiKey.GameApi.GAME_CATEGORY_TYPE, gameRecord.gameCategoryType);
        param.PutUtfString(Constants.ApiKey.GameApi.TOURNAMENT_ID, gameRecord.tournaId);
        ServerManager.Instance.updateTableSettingRequest(param);
    }

    public byte getGameState()
    {
        return gameState;
    }

    /// <summary>
    /// Returns 0 before any list arrives, so callers need no null check.
    /// </summary>
    public int activeUserSize()
    {
        if (userList == null)
        {
            return 0;
        }
        return userList.Size();
    }

    /// <summary>
    /// Waits until settingView exists and has settings data, retrying every 2 seconds and applying
    /// the auto-buy flag on each try.
    /// </summary>
    public void setAutoBuy(bool enable)
    {
        Animations.Instance.StartCoroutine(waitForSettingData(enable));
    }
    IEnumerator waitForSettingData(bool enable)
    {
        ISFSObject data = null;
        while (data == null)
        {
            yield return new WaitForSeconds(2f);
            if (settingView != null)
            {
                data = settingView.getSettingISFSobject();
                settingView.setAutoBuy(enable);
            }

        }
    }

    /// <summary>
    /// Marks this window as a spectator view from then on and shows the game id from the spectator
    /// payload.
    /// </summary>
    public void setSpectatorISFSObject(ISFSObject obj)
    {
        spectatorIsfsObject = obj;
        updateGameId(obj.GetUtfString(Constants.ApiKey.GameApi.GAME_UNIQUE_ID));
    }


    public bool isSpectatorUser()
    {
        if (spectatorIsfsObject != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// When the spectator joined after cut-for-seat, it draws the dummy card, the discarded card
    /// and the hands already on the table.
    /// </summary>
    public void spectatorSetup(ISFSObject obj)
    {
        if (obj == null)
        {
            return;
        }
        int state = int.Parse(obj.GetUtfString(Constants.ApiKey.GameApi.CURRENT_GAME_STATE));
        if (state > Constants.GameState.CUT_FOR_SEAT)
        {
            ISFSObject dummyCard = obj.GetSFSObject(Constants.ApiKey.GameApi.DUMMY_CARD);
            view.setDummyCard(dummyCard);

            ISFSObject discardcard = obj.GetSFSObject(Constants.ApiKey.GameApi.DISCARDED_CARD);
            view.setDiscardCard(discardcard);

            view.userCardsSetup();

        }
    }

    /// <summary>
    /// Adds the sender's user name and the room data and sends the chat message.
    /// </summary>
    public void chatMessageRequest(ISFSObject param)
    {
        param.PutUtfString(Constants.ApiKey.GameApi.USER_NAME, ApplicationModel.user.userName);
        param.PutUtfString(Constants.ApiKey.GameApi.ROOM_NAME, roomName);
        param.PutUtfString(Constants.ApiKey.GameApi.GAME_TYPE, gameRecord.gameType);
        param.PutUtfString(Constants.ApiKey.GameApi.GAME_CATEGORY_TYPE, gameRecord.gameCategoryType);
        param.PutUtfString(Constants.ApiKey.GameApi.TOURNAMENT_ID, gameRecord.tournaId);

        ServerManager.Instance.chatMessageRequest(param);


    }

    /// <summary>
    /// These request methods each build a fresh payload with the four room keys and send one server
    /// request.
    /// </summary>
    public void getHistoryRequest()
    {
        ISFSObject param = new SFSObject();
        param.PutUtfString(Constants.ApiKey.GameApi.ROOM_NAME, roomName);
        param.PutUtfString(Constants.ApiKey.GameApi.GAME_TYPE, gameRecord.gameType);
        param.PutUtfString(Constants.ApiKey.GameApi.GAME_CATEGORY_TYPE, gameRecord.gameCategoryType);
        param.PutUtfString(Constants.ApiKey.GameApi.TOURNAMENT_ID, gameRecord.tournaId);
        ServerManager.Instance.getHistoryRequest(param);
    }

    public void getTournaLevelDataRequest()
    {
        ISFSObject paramObj = new SFSObject();
        paramObj.PutUtfString(Constants.ApiKey.GameApi.ROOM_NAME, roomName);
        paramObj.PutUtfString(Constants.ApiKey.GameApi.GAME_TYPE, gameRecord.gameType);
        paramObj.PutUtfString(Constants.ApiKey.GameApi.GAME_CATEGORY_TYPE, gameRecord.gameCategoryType);
        paramObj.PutUtfString(Constants.ApiKey.GameApi.TOURNAMENT_ID, gameRecord.tournaId);
        ServerManager.Instance.tournaLevelDataRequest(paramObj);
    }

    public void getLastHandRequest()
    {
        ISFSObject param = new SFSObject();
        param.PutUtfString(Constants.ApiKey.GameApi.ROOM_NAME, roomName);
        param.PutUtfString(Constants.ApiKey.GameApi.GAME_TYPE, gameRecord.gameType);
        param.PutUtfString(Constants.ApiKey.GameApi.GAME_CATEGORY_TYPE, gameRecord.gameCategoryType);
        param.PutUtfString(Constants.ApiKey.GameApi.TOURNAMENT_ID, gameRecord.tournaId);
        ServerManager.Instance.lastHandRequest(param);
    }

    /// <summary>
    /// Runs the reconnect rebuild on Animations.Instance so that it can wait for this component's
    /// view.
    /// </summary>
    public void reSetupWindow(ISFSObject obj)
    {
        Animations.Instance.StartCoroutine(waitForReSetupWindow(obj));
    }
    /// <summary>
    /// Rebuilds a table after reconnecting. Step by step it resets the board, restores the dummy
    /// and discard, re-seats the players, restores the current user's card groups, shows a setup
    /// message, replays the drops, asks the server for the last event, and restarts the elapsed
    /// clock from the server's total time.
    /// </summary>
    IEnumerator waitForReSetupWindow(ISFSObject obj)
    {
        // The view is assigned in Start, so a reconnect payload can arrive first and must wait
        // here.
        yield return new WaitWhile(() => view == null);

        view.resetView();
        ISFSObject dummyCardObj = obj.GetSFSObject(Constants.ApiKey.GameApi.DUMMY_CARD);
        this.dummyCard = dummyCardObj;

        yield return new WaitForSeconds(0.2f);
        if (dummyCardObj != null)
        {
            view.setDummyCard(dummyCardObj);

            view.setDiscardCard(obj.GetSFSObject(Constants.ApiKey.GameApi.DISCARDED_CARD));
        }


        // gameState is set to CUT_FOR_SEAT while the table is rebuilt.
        gameState = Constants.GameState.CUT_FOR_SEAT;


        playerListUpdateEvent(obj);
        ISFSObject gameGroupData = obj.GetSFSObject(Constants.ApiKey.RequestParam.DISCONNECTED_USER_CARD_GROUPS);
        // The hand is only rebuilt when the payload has a dummy card, meaning cards have been
        // dealt.
        if (dummyCardObj != null)
        {
            view.setup13Cards(gameGroupData);

            view.userCardsSetup();

        }
        int sec = int.Parse(obj.GetUtfString(Constants.ApiKey.GameApi.STATE_TIMER));


        deckCardForPick = obj.GetSFSObject(Constants.ApiKey.GameApi.PICKED_CARD);
        lastDiscardedCard =  obj.GetSFSObject(Constants.ApiKey.GameApi.DISCARDED_CARD);



        dialogGames.openSimpleMessageDialog(Constants.Messages.WAITING_TABLE_SETUP, false, false, false);

        // The delay before replaying the pack animations for players whose status is DROP or
        // MIDDLE_DROP.
        yield return new WaitForSeconds(2f);

        ISFSObject user;
        for (int i = 0; i < userList.Size(); i++)
        {
            user = userList.GetSFSObject(i);
            Debug.Log("User Status:="+ user.GetUtfString(Constants.ApiKey.GameApi.USER_STATUS));
            if (user.GetUtfString(Constants.ApiKey.GameApi.USER_STATUS) == Constants.Application.PLAYING.DROP || user.GetUtfString(Constants.ApiKey.GameApi.USER_STATUS) == Constants.Application.PLAYING.MIDDLE_DROP)
            {
                view.packAnimation(user.GetUtfString(Constants.ApiKey.GameApi.USER_NAME));
            }
        }

        updateGameId(obj.GetUtfString(Constants.ApiKey.GameApi.GAME_UNIQUE_ID));

        ISFSObject param = new SFSObject();
        param.PutUtfString(Constants.ApiKey.GameApi.ROOM_NAME, roomName);
        param.PutUtfString(Constants.ApiKey.GameApi.GAME_TYPE, gameRecord.gameType);
        param.PutUtfString(Constants.ApiKey.GameApi.GAME_CATEGORY_TYPE, gameRecord.gameCategoryType);
        param.PutUtfString(Constants.ApiKey.GameApi.TOURNAMENT_ID, gameRecord.tournaId);
        // Asks the server to resend the latest event so that the current turn or result is shown
        // on top of the rebuilt board.
        ServerManager.Instance.getLastEvent(param);



        dialogBottomChats.hideAllDialog();

        gameRecord.gameUniqueId = obj.GetUtfString(Constants.ApiKey.GameApi.GAME_UNIQUE_ID);
        gameRecord.counter = obj.GetUtfString(Constants.ApiKey.GameApi.USER_CURRENT_GAME_COUNTER);
        gameRecord.winPrize = obj.GetUtfString(Constants.ApiKey.GameApi.WIN_PRIZE);
        updateGameId(gameRecord.gameUniqueId);

        if (topLeftTimerCoroutine != null)
        {
            Animations.Instance.StopCoroutine(topLeftTimerCoroutine);
        }
        // The "0" prefix lets a missing TOTAL_GAME_TIMER start the clock at zero.
        topLeftTimerCoroutine =Animations.Instance.StartCoroutine(Timer(int.Parse("0"+obj.GetUtfString(Constants.ApiKey.GameApi.TOTAL_GAME_TIMER))));

        
        DialogDisconnectView.interactable(true);
        cutView.hideCards();

        if (gameRecord.gameCategoryType != null && gameRecord.gameCategoryType == Constants.Application.TOURNAMENT)
        {
            getTournaLevelDataRequest();
            gameInfoView.setActiveTournaBox(true);
        }
    }

    /// <summary>
    /// Asks whether to join a new table with the same sub type, player count and bet. Yes sends the
    /// join and No leaves this window. It returns true in every case, and a null record skips the
    /// dialog.
    /// </summary>
    public bool joinTable(GameRecord gr)
    {
        if (gr == null)
        {
            return true;
        }
        dialogGames.openConfirmDialog(
               delegate
               {
                   dialogGames.hideAllDialog();
                   ServerManager.Instance.joinTable(gr, view.dashView.controller.getUser().userid, 0f, joinResponse);
                   view.dashView.openSimpleMessageDialog(Constants.Messages.JOINING + gr.gameSubType + " | " + gr.maxPlayer + " Player | " + gr.bet + " Bet Table...", false, true);
               },
               Constants.Messages.JOIN_PLAY_CASH + gr.gameSubType + " | " + gr.maxPlayer + " Player | " + gr.bet + " " + Constants.Messages.BET_TABLE + "?",
               true, false, false,
               delegate
               {
                   dialogGames.hideAllDialog();
                   GameWindowsController.leaveTable();
               },
               Constants.Messages.HEADER_NEW_GAME

       );
        return true;
    }
    /// <summary>
    /// On success it closes this window and opens one for the new room, using this controller's
    /// gameRecord rather than the grc argument. On an error it only closes the window.
    /// </summary>
    public void joinResponse(string groupid, string roomname, string error, GameRecord grc)
    {
        if (error == null)
        {
            GameRecord gameRecord = this.gameRecord;
            view.dashView.hideDialogStanderd();
            GameWindowsController.leaveTable();
            GameWindowsController.openGameWindow(roomname, gameRecord, null);
        }
        else
        {
            view.dashView.hideDialogStanderd();
            GameWindowsController.leaveTable();
        }
    }


    /// <summary>
    /// Redraws the game id, tab id, prize and round label from gameRecord; the argument is only
    /// passed to the deferred path when gameRecord or gameInfoView is not ready.
    /// </summary>
    private void updateGameId(string gameUniqueId)
    {
        if (gameRecord != null && gameInfoView != null)
        {
            // A null unique id becomes the INITIALIZE constant before it is shown.
            gameRecord.gameUniqueId = gameRecord.gameUniqueId == null ? Constants.GameState.INITIALIZE: gameRecord.gameUniqueId;
            Debug.Log("GameCounter=" + gameRecord.counter);
            Debug.Log("gameUniqueId=" + gameRecord.gameUniqueId);
            Debug.Log("winPrize=" + gameRecord.winPrize);
            gameInfoView.setGameId(gameRecord.roomName);
             // The tab id is "uniqueId-counter", with "/2" or "/3" added for the two pool sub
             // types. For example, id G1 with counter 3 in POINT_POOL_2 gives "G1-3/2". A null or
             // blank counter gives "G1-0" without a suffix.
             GameWindowsController.setGameId(roomName, gameRecord.gameUniqueId + "-" + (gameRecord.counter == null ? "0" : gameRecord.counter.Trim() == "" ? "0": 
                   gameRecord.counter+( gameRecord.gameSubType== Constants.Application.POINT_POOL_2?"/2": gameRecord.gameSubType == Constants.Application.POINT_POOL_3 ? "/3":"") ));//  add counter
            gameInfoView.setPrize(gameRecord.winPrize);

            // Pool rounds read "Deal 3/2". A blank counter gives "Deal 0/2" and a null counter
            // gives "Deal -".
            if (gameRecord.gameSubType == Constants.Application.POINT_POOL_2)
            {
                gameInfoView.setRound("Deal " + (gameRecord.counter == null ? "-" : gameRecord.counter.Trim() == "" ? "0/2" : gameRecord.counter + "/2"));
            }
            else if (gameRecord.gameSubType == Constants.Application.POINT_POOL_3)
            {
                gameInfoView.setRound("Deal " + (gameRecord.counter == null ? "-" : gameRecord.counter.Trim() == "" ? "0/3" : gameRecord.counter + "/3"));
            }else if (gameRecord.gameSubType == Constants.Application.PROJAPOT || gameRecord.gameSubType == Constants.Application.GUN)
            {
                // For these two sub types the info panel and the tab show the bare unique id and
                // the round label is empty.
                gameInfoView.setGameId(gameRecord.gameUniqueId);
                GameWindowsController.setGameId(roomName, gameRecord.gameUniqueId );
                gameInfoView.setRound("");
            }
            else
            {
                // Other sub types show the counter alone. A null or blank counter gives "Deal -".
                gameInfoView.setRound("Deal " + (gameRecord.counter == null ? "-" : gameRecord.counter.Trim() == "" ? "-" : gameRecord.counter));
            }
        }
        else
        {
            Animations.Instance.StartCoroutine(waitForGameInfoView(gameUniqueId));
        }
    }

    /// <summary>
    /// Waits until both gameInfoView and gameRecord exist, then redraws the same labels as
    /// updateGameId.
    /// </summary>
    IEnumerator waitForGameInfoView(string gameUniqueId)
    {
        yield return new WaitWhile(() => gameInfoView == null || gameRecord == null);
        if (gameRecord != null && gameInfoView != null)
        {
            gameRecord.gameUniqueId = gameRecord.gameUniqueId == null ? Constants.GameState.INITIALIZE : gameRecord.gameUniqueId;
            Debug.Log("GameCounter=" + gameRecord.counter);
            Debug.Log("gameUniqueId=" + gameRecord.gameUniqueId);
            Debug.Log("winPrize=" + gameRecord.winPrize);
            gameInfoView.setGameId(gameRecord.roomName);
            // This deferred path builds the tab id without the "/2" or "/3" pool suffix.
            GameWindowsController.setGameId(roomName, gameRecord.gameUniqueId + "-" + (gameRecord.counter == null ? "0" : gameRecord.counter.Trim() == "" ? "0" : gameRecord.counter));
            gameInfoView.setPrize(gameRecord.winPrize);

            if (gameRecord.gameSubType == Constants.Application.POINT_POOL_2)
            {
                gameInfoView.setRound("Deal " + (gameRecord.counter == null ? "-" : gameRecord.counter.Trim() == "" ? "0/2" : gameRecord.counter + "/2"));
            }
            else if (gameRecord.gameSubType == Constants.Application.POINT_POOL_3)
            {
                gameInfoView.setRound("Deal " + (gameRecord.counter == null ? "-" : gameRecord.counter.Trim() == "" ? "0/3" : gameRecord.counter + "/3"));
            }
            else if (gameRecord.gameSubType == Constants.Application.PROJAPOT || gameRecord.gameSubType == Constants.Application.GUN)
            {
                gameInfoView.setGameId(gameRecord.gameUniqueId);
                GameWindowsController.setGameId(roomName, gameRecord.gameUniqueId);
                gameInfoView.setRound("");
            }
            else
            {
                gameInfoView.setRound("Deal " + (gameRecord.counter == null ? "-" : gameRecord.counter.Trim() == "" ? "-" : gameRecord.counter));
            }

         
        }
    }
}
