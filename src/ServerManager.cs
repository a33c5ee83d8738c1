/*
 * Keeps one long-lived Sfs2X client connection for the whole app and turns its traffic into plain
 * C# callbacks and static events. Public request methods pack values into an ISFSObject and send
 * them as extension requests only while the client is connected. The server's replies all come
 * back through OnExtensionResponse, whose switch on the command string parses user, table and
 * tournament data into User and GameRecord objects, stores some of it in ApplicationModel and
 * PlayerPrefs, and raises the matching event or stored delegate. A connect builds a fresh client
 * and attaches listeners, OnConnection then logs into the zone under sfsUserName, and every zone
 * logout is answered by an immediate re-login, which is how a changed user name takes effect. A
 * fixed-step timer sends keep-alive requests and reports lost connections, while lag reports move
 * a running game in and out of an automatic mode through join-back requests.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Util;
using Sfs2X.Requests;
using Sfs2X.Logging;
using Sfs2X.Entities.Data;
using UnityEngine.Networking;
using Sfs2X.Entities;
using Sfs2X.Exceptions;
using System;
using Assets.Scripts;

/// <summary>
/// Singleton MonoBehaviour that owns the client, every stored callback and all the static events.
/// Awake keeps the first instance and destroys any later one, so Instance always points at the
/// object whose sfs field is actually connected. Because the object survives scene loads, its
/// callbacks and event subscribers also outlive the scenes that registered them.
/// </summary>
public class ServerManager : MonoBehaviour
{


    /// <summary>
    /// Must be assigned in the scene: Awake reads its activeSelf to decide whether Unity logging
    /// stays on, and with no object assigned Awake throws before it finishes.
    /// </summary>
    public GameObject reporter;

    /// <summary>
    /// Host used both for the socket connection in ConnectToSfs and ConnectToSfsFromLogInPanel and
    /// for building the HTTP upload address in UploadFile; getDefaultHost and getHost return it
    /// unchanged.
    /// </summary>
    [SerializeField] private string defaultHost = "203.0.113.10";
    /// <summary>
    /// TCP port copied into the static PORT by serverInit each time a new client is built; both
    /// connect methods read PORT rather than this field.
    /// </summary>
    private int defaultTcpPort = Constants.ServerConfig.TCP_PORT;
    /// <summary>
    /// Used only to build the HTTP upload address in UploadFile, not for the socket connection.
    /// </summary>
    private int defaultWsPort = Constants.ServerConfig.WS_PORT;
    [SerializeField][Multiline] private string temp;
    /// <summary>
    /// Only reported through isSSLEnabled; neither connect method reads it.
    /// </summary>
    [SerializeField] private bool isSSL;
    /// <summary>
    /// Single shared success callback, replaced by LoginWithDetails, ConnectToSfs and SfsCallback.
    /// OnLogin calls it with "Successfully Connected" after every zone login, including the
    /// automatic re-logins that follow a zone logout.
    /// </summary>
    public OnSuccess successCallback;
    /// <summary>
    /// Shared failure callback: called with "Connection Failed" 1.5 seconds after a failed connect,
    /// and with an empty message each time a lost connection is handled while the app has focus.
    /// </summary>
    public OnFailure failurCallback;
    /// <summary>
    /// One shared slot for every login, registration, user-info and logout reply. Each request
    /// method that takes a LoginResponse overwrites it, so the most recent caller receives all
    /// later replies, including the user-info refreshes started internally after game results, room
    /// joins, room leaves and chip refreshes.
    /// </summary>
    public LoginResponse loginResponse;
    /// <summary>
    /// Stored by listPlayForFun and called with the combined fun list once a GET_PLAY_FOR_FUN_LIST
    /// reply has been parsed.
    /// </summary>
    public FunList funList;
    /// <summary>
    /// Stored by listPlayForTurna; called with the combined tournament list on success or with a
    /// null list and the server message on failure.
    /// </summary>
    public TournaList tournaList;
    /// <summary>
    /// Stored by listPlayForCash and called with the combined cash list after a successful
    /// GET_PLAY_FOR_CASH_LIST reply; a failed reply does not call it.
    /// </summary>
    public CashList cashList;
    /// <summary>
    /// Set by joinTable, joinTournaTable and joinPrivateTable, but invoked only by JOIN_ROOM and
    /// JOIN_PRIVATE_TABLE replies, with either a group id, room name and GameRecord or an error
    /// message.
    /// </summary>
    public OnTableJoin onTableJoin;
    /// <summary>
    /// Must be set by changePasswordRequest before a CHANGE_PASSWORD reply arrives, because both
    /// branches of that reply invoke it without a null check.
    /// </summary>
    public ChangePasswordDelegate changePasswordDelegate;
    /// <summary>
    /// Zone user object taken from the LOGIN event parameters in OnLogin.
    /// </summary>
    private Sfs2X.Entities.User sfsUser;
    /// <summary>
    /// OnLogin stops this coroutine if one is stored; no method shown here starts it.
    /// </summary>
    private Coroutine pingCoroutine;
    /// <summary>
    /// True while the client has switched a running game to automatic play because lag exceeded the
    /// limit. OnPingPong sets and clears it, and OnRoomJoin repeats the join-back request with
    /// IS_JOIN_BACK "0" while it is set.
    /// </summary>
    private bool automode;
    /// <summary>
    /// Set in OnLogin from whether the zone user's string contains "Guest"; while it is true
    /// OnPingPong never enters or leaves automatic mode.
    /// </summary>
    private bool guest;
    /// <summary>
    /// Permission to leave automatic mode. OnPingPong clears it at the end of every lag report, so
    /// other code has to set it to true between two reports for the next low-lag report to send the
    /// rejoin request with IS_JOIN_BACK "1".
    /// </summary>
    [HideInInspector]
    public bool joinBack;

    /// <summary>
    /// Static so getDefaultPort can report it; it stays 0 until serverInit has run once, after
    /// which it holds the TCP port.
    /// </summary>
    private static int PORT;
    /// <summary>
    /// Current client, or null before the first connect and after reset. Nearly every sender checks
    /// it together with IsConnected, so requests made while it is null are dropped without an
    /// error.
    /// </summary>
    public SmartFox sfs;
    /// <summary>
    /// Period in seconds of the keep-alive and connection check that FixedUpdate runs.
    /// </summary>
    private float pingResetTimeSec = 5f;
    static string lastZoneName;
    /// <summary>
    /// Lets the welcome banner be raised once per run: the first WELCOME_BANNER_EVENT reply that
    /// finds a subscriber clears it, and later banners are only stored in welcomeSfsObject.
    /// </summary>
    [HideInInspector]
    public bool firstLoad = true;

    /// <summary>
    /// Backing field for Instance; Awake assigns it once and compares later instances against it.
    /// </summary>
    private static ServerManager _instance;


    /// <summary>
    /// Name sent with every zone LoginRequest from OnConnection, OnLogout and SfsCustomSignUp.
    /// Start loads it from PlayerPrefs, login and registration replies replace it, logout clears
    /// it, and setSfsUserName sets it directly.
    /// </summary>
    string sfsUserName;

    /// <summary>
    /// Millisecond time of the most recent lag report, as returned by GameUtil.milliSecond.
    /// </summary>
    private long lastPongTime;
    /// <summary>
    /// Fixed-step time gathered since the last keep-alive tick; FixedUpdate resets it to 0 once it
    /// reaches pingResetTimeSec.
    /// </summary>
    private float tempElapsedTime;
    private bool isStopPing;

    /// <summary>
    /// Returns the surviving singleton; it is null only before the first Awake has run.
    /// </summary>
    public static ServerManager Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Callback shapes used by the request methods. LoginResponse's hideDailog flag is passed as
    /// true by the login, registration, logout and reconnect paths and as false by user-info
    /// replies, so receivers can tell a background refresh from a login result.
    /// </summary>
    public delegate void OnSuccess(string message);
    public delegate void OnFailure(string message);
    public delegate void LoginResponse(User user, string error, bool hideDailog = true);
    public delegate void FunList(ArrayList list, string error);
    public delegate void TournaList(ArrayList list, string error);
    public delegate void CashList(ArrayList list, string error);
    public delegate void OnTableJoin(string groupid, string roomname, string error, GameRecord gr);
    public delegate void ChangePasswordDelegate(ISFSObject obj);

    /// <summary>
    /// Static events raised from OnExtensionResponse and the connection handlers, almost always
    /// with the server's response object as received. Being static, they keep their subscribers
    /// alive across scene loads, so a component that subscribes must remove itself before it is
    /// destroyed. Every raise is guarded by a null check, so a reply that arrives with no
    /// subscriber is simply dropped.
    /// </summary>
    public static event MobileLoginEvent OnMobileLoginEvent;
    public delegate void MobileLoginEvent(ISFSObject param);
    public static event InPLayChipsEvent InPLayChipsEventer;
    public delegate void InPLayChipsEvent(ISFSObject obj);

    public static event PrivateTableListEvent PrivateTableListEventer;
    public delegate void PrivateTableListEvent(ISFSObject obj);
    public static event PrivateGameListEvent PrivateGameListEventer;
    /// <summary>
    /// The four lists come from splitting private-table rows by game sub-type: PRJ rows, 101 and
    /// 201 rows, BT2 and BT3 rows, and GUN rows, in that parameter order.
    /// </summary>
    public delegate void PrivateGameListEvent(List<GameRecord> pointList, List<GameRecord> cashPoolList, List<GameRecord> dealList, List<GameRecord> gunList);
    public static event CashGameListEvent CashGameListEventer;
    /// <summary>
    /// Receives the cash rows grouped by the array they arrived in: GAME_LIST_PRJ, then
    /// GAME_LIST_201 and GAME_LIST_101 together, then GAME_LIST_BEST_OF_X, then GAME_LIST_GUN_SHOT.
    /// </summary>
    public delegate void CashGameListEvent(List<GameRecord> pointList, List<GameRecord> cashPoolList, List<GameRecord> dealList, List<GameRecord> gunList);
    public static event FunGameListEvent FunGameListEventer;
    /// <summary>
    /// Same grouping as the cash event, filled from a GET_PLAY_FOR_FUN_LIST reply with records
    /// typed PLAY_FOR_FUN.
    /// </summary>
    public delegate void FunGameListEvent(List<GameRecord> pointList, List<GameRecord> cashPoolList, List<GameRecord> dealList, List<GameRecord> gunList);
    public static event TournaGameListEvent TournaGameListEventer;
    /// <summary>
    /// Tournament rows split by sub-type "cash", "free" and "damaka"; rows with any other sub-type
    /// appear in none of the three lists.
    /// </summary>
    public delegate void TournaGameListEvent(List<GameRecord> tournaCashList, List<GameRecord> tournaFreeList, List<GameRecord> tournaDhamakaList);
    public static event ConnectionLostEvent ConnectionLostEventer;
    public delegate void ConnectionLostEvent();
    public static event GuestUserLoginEvent GuestUserLoginEventer;
    public delegate void GuestUserLoginEvent();
    public static event DeckShuffledEvent DeckShuffledEventer;
    public delegate void DeckShuffledEvent(ISFSObject sfsObject);
    public static event BannerEvent BannerEventer;
    public delegate void BannerEvent(ISFSObject param);
    public static event WelcomeBannerEvent WelcomeBannerEventer;
    public delegate void WelcomeBannerEvent(ISFSObject param);
    public static event TablePlayerCountEvent TablePlayerCounter;
    /// <summary>
    /// Both counts are passed as the strings the server sent, after they have been stored in
    /// PlayerPrefs.
    /// </summary>
    public delegate void TablePlayerCountEvent(string playerCounter, string tableCounter);
    public static event GameRecordUpdateEvent GameRecordUpdate;
    /// <summary>
    /// Takes the concrete SFSObject type, which is why the GET_GROUP_AND_AVAILABLE_ROOM_INFO case
    /// casts the raw params instead of passing the interface-typed responseParam.
    /// </summary>
    public delegate void GameRecordUpdateEvent(SFSObject sfsObject);
    public static event GameRecordTournaUpdateEvent GameRecordTournaUpdate;
    public delegate void GameRecordTournaUpdateEvent(ISFSObject sfsObject);
    public static event WaitingForPlayerEvent WaitingForPlayerEventer;
    public delegate void WaitingForPlayerEvent(ISFSObject sfsObject);
    public static event WaitingForGameStartEvent WaitingForGameStartEventer;
    public delegate void WaitingForGameStartEvent(ISFSObject sfsObject);
    public static event CutForSeatEvent CutForSeatEventer;
    public delegate void CutForSeatEvent(ISFSObject sfsObject);
    public static event CardDistributetEvent CardDistributetEventer;
    public delegate void CardDistributetEvent(ISFSObject sfsObject);
    public static event ImageUploadEvent ImageUploadEventer;
    public delegate void ImageUploadEvent(ISFSObject sfsObject);
    public static event LobbyUserInfoEvent LobbyUserInfoEventer;
    /// <summary>
    /// Receives ApplicationModel.user after every GET_USER_INFO reply, success or failure, so the
    /// value can be null or the previous user on failure.
    /// </summary>
    public delegate void LobbyUserInfoEvent(User user);
    public static event UserKycDetailEvent UserKycDetailEventer;
    public delegate void UserKycDetailEvent(ISFSObject param);
    public static event UserAddresssEvent UserAddresssEventer;
    public delegate void UserAddresssEvent(ISFSObject param);
    public static event StateCityListEvent StateCityListEventer;
    public delegate void StateCityListEvent(ISFSObject param);
    public static event UpdateAddressEvent UpdateAddressEventer;
    public delegate void UpdateAddressEvent(ISFSObject param);
    public static event UserKycUpdateEvent UserKycUpdateEventer;
    public delegate void UserKycUpdateEvent(ISFSObject param);
    public static event GetRewardPointsHistoryEvent OnGetRewardPointsHistoryEvent;
    public delegate void GetRewardPointsHistoryEvent(ISFSObject param);
    public static event GetInviteHistoryEvent OnGetInviteHistoryEvent;
    public delegate void GetInviteHistoryEvent(ISFSObject param);
    public static event CollectRewardEvent OnCollectRewardEvent;
    public delegate void CollectRewardEvent(ISFSObject param);
    public static event UserPanUpdateEvent UserPanUpdateEventer;
    public delegate void UserPanUpdateEvent(ISFSObject param);
    public static event UserBankDetailEvent UserBankDetailEventer;
    public delegate void UserBankDetailEvent(ISFSObject param);
    public static event UpdateUserBankDetailEvent UpdateUserBankDetailEventer;
    public delegate void UpdateUserBankDetailEvent(ISFSObject param);
    public static event UserDailyChipsEvent OnUserDailyChipsEvent;
    public delegate void UserDailyChipsEvent(ISFSObject param);
    public static event UpiUpdateEvent OnUpiUpdateEvent;
    public delegate void UpiUpdateEvent(ISFSObject param);

    public static event UserProfileUpdateEvent UserProfileUpdateEventer;
    public delegate void UserProfileUpdateEvent(ISFSObject param);
    public static event RedeemEvent RedeemEventer;
    public delegate void RedeemEvent(ISFSObject param);
    public static event RedeemHistoryEvent RedeemHistoryEventer;
    public delegate void RedeemHistoryEvent(ISFSObject param);
    public static event TransactionHistoryEvent OnTransactionHistoryEvent;
    public delegate void TransactionHistoryEvent(ISFSObject param);
    public static event DepositHistoryEvent DepositHistoryEventer;
    public delegate void DepositHistoryEvent(ISFSObject param);
    public static event BonusHistoryEventer OnBonusHistoryEventer;
    public delegate void BonusHistoryEventer(ISFSObject param);
    public static event GameHistoryEvent GameHistoryEventer;
    public delegate void GameHistoryEvent(ISFSObject param);
    public static event PlayerTurnEvent PlayerTurnEventer;
    public delegate void PlayerTurnEvent(ISFSObject sfsObject);
    public static event BankTimerEvent BankTimerEventer;
    public delegate void BankTimerEvent(ISFSObject sfsObject);
    public static event PlayerPackEvent PlayerPackEventer;
    public delegate void PlayerPackEvent(ISFSObject sfsObject);
    public static event CardPickEvent CardPickEventer;
    public delegate void CardPickEvent(ISFSObject sfsObject);
    public static event DisconnectEvent DisconnectEventer;
    public delegate void DisconnectEvent(ISFSObject sfsObject);
    public static event ShowCardEvent ShowCardEventer;
    public delegate void ShowCardEvent(ISFSObject sfsObject);
    public static event WaittingGameResultEvent WaittingGameResultEventer;
    public delegate void WaittingGameResultEvent(ISFSObject sfsObject);
    public static event GameResultEvent GameResultEventer;
    public delegate void GameResultEvent(ISFSObject sfsObject);
    public static event WaittingNextGameEvent WaittingNextGameEventer;
    public delegate void WaittingNextGameEvent(ISFSObject sfsObject);
    public static event DiscardCardEvent DiscardCardEventer;
    public delegate void DiscardCardEvent(ISFSObject sfsObject);
    public static event ValidatingCardEvent ValidatingCardEventer;
    public delegate void ValidatingCardEvent(ISFSObject sfsObject);
    public static event GetGameSettingEvent GetGameSettingEventer;
    public delegate void GetGameSettingEvent(ISFSObject sfsObject);
    public static event ChipsNeededEvent ChipsNeededEventer;
    public delegate void ChipsNeededEvent(ISFSObject sfsObject);
    public static event ReBuyChipsEvent ReBuyChipsEventer;
    public delegate void ReBuyChipsEvent(ISFSObject sfsObject);
    public static event ReJoinGameEvent ReJoinGameEventer;
    public delegate void ReJoinGameEvent(ISFSObject sfsObject);
    public static event UserSeatedOutEvent UserSeatedOutEventer;
    public delegate void UserSeatedOutEvent(ISFSObject sfsObject);
    public static event QuitFromGameEvent QuitFromGameEventer;
    public delegate void QuitFromGameEvent(ISFSObject sfsObject);
    public static event UpdateProfileRequestEvent UpdateProfileRequestEventer;
    public delegate void UpdateProfileRequestEvent(ISFSObject sfsObject);
    public static event UpdateUserChipsEvent UpdateUserChipsEventer;
    public delegate void UpdateUserChipsEvent(ISFSObject sfsObject);
    public static event PlayerListUpdateEvent PlayerListUpdateEventer;
    public delegate void PlayerListUpdateEvent(ISFSObject sfsObject);
    public static event UserLeaveRoomEvent UserLeaveRoomEventer;
    public delegate void UserLeaveRoomEvent(ISFSObject sfsObject);
    public static event WatchTableEvent WatchTableEventer;
    public delegate void WatchTableEvent(ISFSObject sfsObject);
    public static event PoolGameValueEvent PoolGameValueEventer;
    public delegate void PoolGameValueEvent(ISFSObject sfsObject);
    public static event ChatMessageEvent ChatMessageEventer;
    public delegate void ChatMessageEvent(ISFSObject sfsObject);
    public static event AvatarListEvent AvatarListEventer;
    public delegate void AvatarListEvent(ISFSObject sfsObject);
    public static event TabletMessageEvent TabletMessageEventer;
    public delegate void TabletMessageEvent(ISFSObject sfsObject);
    public static event ReportProblemEvent ReportProblemEventer;
    public delegate void ReportProblemEvent(ISFSObject sfsObject);
    public static event LastHandEvent LastHandEventer;
    public delegate void LastHandEvent(ISFSObject sfsObject);
    public static event GetHistoryEvent GetHistoryEventer;
    public delegate void GetHistoryEvent(ISFSObject sfsObject);
    public static event ReConnectTablesEvent ReConnectTablesEventer;
    public delegate void ReConnectTablesEvent(ISFSObject sfsObject);
    public static event InfoMessageEvent InfoMessageEventer;
    public delegate void InfoMessageEvent(ISFSObject sfsObject);
    public static event SaveBetAndSplitEvent SaveBetAndSplitEventer;
    public delegate void SaveBetAndSplitEvent(ISFSObject sfsObject);
    public static event SaveBetAndSplitChoiceEvent SaveBetAndSplitChoiceEventer;
    public delegate void SaveBetAndSplitChoiceEvent(ISFSObject sfsObject);
    public static event RematchEvent RematchEventer;
    public delegate void RematchEvent(ISFSObject sfsObject);
    public static event RematchAcceptEvent RematchAcceptEventer;
    public delegate void RematchAcceptEvent(ISFSObject sfsObject);
    public static event JoinTournaTableEvent JoinTournaTableEventer;
    public delegate void JoinTournaTableEvent(ISFSObject sfsObject);
    public static event PlayerEliminatedEvent PlayerEliminatedEventer;
    public delegate void PlayerEliminatedEvent(ISFSObject sfsObject);
    public static event PlayerWinGameEvent PlayerWinGameEventer;
    public delegate void PlayerWinGameEvent(ISFSObject sfsObject);
    public static event GameMessageEvent GameMessageEventer;
    public delegate void GameMessageEvent(ISFSObject sfsObject);
    public static event PrivateTableCreateEvent PrivateTableCreateEventer;
    public delegate void PrivateTableCreateEvent(ISFSObject sfsObject);
    public static event InviteUserEvent InviteUserEventer;
    public delegate void InviteUserEvent(ISFSObject sfsObject);
    public static event JoinBackEvent JoinBackEventer;
    public delegate void JoinBackEvent(ISFSObject sfsObject);
    public static event LegValueEvent LegValueEventer;
    /// <summary>
    /// Receives the lag value from each PING_PONG lag report rather than a server reply object.
    /// </summary>
    public delegate void LegValueEvent(int legValue);
    public static event RegisterTournaPlayerEvent RegisterTournaPlayerEventer;
    public delegate void RegisterTournaPlayerEvent(ISFSObject sfsObject);
    public static event CancelTournaPlayerEvent CancelTournaPlayerEventer;
    public delegate void CancelTournaPlayerEvent(ISFSObject sfsObject);
    public static event TournaLeaderBoardEvent TournaLeaderBoardEventer;
    public delegate void TournaLeaderBoardEvent(ISFSObject sfsObject);
    public static event TournaTableInfoEvent TournaTableInfoEventer;
    public delegate void TournaTableInfoEvent(ISFSObject sfsObject);
    public static event TournaDetailEvent TournaDetailEventer;
    public delegate void TournaDetailEvent(ISFSObject sfsObject);
    public static event TournamentLevelDataEvent TournamentLevelDataEventer;
    public delegate void TournamentLevelDataEvent(ISFSObject sfsObject);
    public static event PlayerListUpdateDataEvent PlayerListUpdateDataEventer;
    public delegate void PlayerListUpdateDataEvent(ISFSObject sfsObject);
    public static event logoutEvent LogoutEventer;
    public delegate void logoutEvent(ISFSObject sfsObject);
    public static event OnCustomLoginEvent OnCustomLoginEventer;
    public delegate void OnCustomLoginEvent(ISFSObject sfsObject);
    public static event OnCustomRegEvent OnCustomRegEventer;
    public delegate void OnCustomRegEvent(ISFSObject sfsObject);
    public static event OnUserInfoEvent OnUserInfoEventer;
    public delegate void OnUserInfoEvent(ISFSObject sfsObject);

    public static event ResendOtpEvent ResendOtpEventer;
    public delegate void ResendOtpEvent(ISFSObject param);

    public static event VerifyOtpEvent VerifyOtpEventer;
    public delegate void VerifyOtpEvent(ISFSObject param);

    public static event LeaderBoardLobbyEvent LeaderBoardLobbyEventer;
    public delegate void LeaderBoardLobbyEvent(ISFSObject sfsObject);
    /// <summary>
    /// Runs before Start on every ServerManager; it decides which instance survives and sets
    /// process-wide settings.
    /// </summary>
    void Awake()
    {
        // Cleared here and reloaded from PlayerPrefs in Start, so only the surviving instance ends
        // up with the stored name.
        sfsUserName = "";
        // A second ServerManager, for example one in a scene loaded again later, destroys its
        // whole game object and stops here, so the original keeps its client and callbacks.
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        _instance = this;
        // Keeps the owning game object, and with it the connection, alive across scene loads.
        DontDestroyOnLoad(this.gameObject);
        // Lets Update, and so event pumping, keep running when the app is not in front on
        // platforms that support it; the screen is kept awake until OnDestroy restores the system
        // setting.
        Application.runInBackground = true;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Unity logging is switched off for the whole app and only switched back on when the
        // reporter object starts active.
        Debug.unityLogger.logEnabled = false;
        if (reporter.activeSelf)
        {
            Debug.unityLogger.logEnabled = true;
        }
    }

    /// <summary>
    /// Only stores the two callbacks; the user name and password are not sent anywhere by this
    /// method, so a connect or login call has to follow.
    /// </summary>
    public void LoginWithDetails(string username, string password, OnSuccess Success, OnFailure Failure)
    {
        successCallback = Success;
        failurCallback = Failure;
    }

    /// <summary>
    /// Runs after Awake on the surviving instance and prepares the stored identity for the first
    /// zone login.
    /// </summary>
    void Start()
    {
        // Clears the stored user id on every launch, so USER_ID stays empty until a login,
        // registration or user-info reply writes it.
        PlayerPrefs.SetString(Constants.PrefsKey.USER_ID, "");
        Application.runInBackground = true;
        // Restores the last zone name under the "r_username" key; OnConnection logs in with this
        // value once a connection succeeds.
        sfsUserName = PlayerPrefs.GetString("r_username", "");
    }
    /// <summary>
    /// Builds a brand-new client on each call and replaces sfs with it; the previous client object
    /// is not disconnected here. PORT is refreshed at the same time.
    /// </summary>
    void serverInit()
    {
        PORT = defaultTcpPort;
        sfs = new SmartFox();
    }

    /// <summary>
    /// True only while a client exists and reports itself connected; used by the OTP, UPI and
    /// location senders.
    /// </summary>
    public bool isConnected()
    {
        if (sfs == null)
        {
            return false;
        }
        return sfs.IsConnected;

    }
    // Update is called once per frame
    void Update()
    {
        // The client is created with ThreadSafeMode on, so its events are queued and only
        // delivered here, on the main thread, once per frame; without this call no handler in this
        // class would ever run.
        if (sfs != null)
            sfs.ProcessEvents();

    }

    /// <summary>
    /// Keep-alive and connection watchdog driven by fixed-step time. The check runs before the
    /// increment, so with a fixed step of 0.02 s the counter reaches 5 after 250 steps and the tick
    /// fires on the next step, roughly every five seconds.
    /// </summary>
    void FixedUpdate()
    {



        if (tempElapsedTime >= pingResetTimeSec)
        {
            tempElapsedTime = 0;

            // While connected, each tick sends an empty PING_PONG extension request so the server
            // sees regular traffic.
            if (sfs != null && sfs.IsConnected)
            {
                ISFSObject param = new SFSObject();
                if (sfs != null && sfs.IsConnected)
                {
                    sfs.Send(new ExtensionRequest(Constants.ClientRequestType.PING_PONG, param));
                }

            }
            else
            {
                // With no client or a disconnected one, every tick reports a lost connection.
                // OnConnectionLost returns early without focus, so while the app is in front and
                // disconnected the lost-connection event and failure callback repeat every tick.
                OnConnectionLost(null);

            }

            // Falls back to loading the first scene in the build if there is no singleton.
            if (Instance == null)
            {
                Application.LoadLevelAsync(0);
            }
        }
        // Fixed-step time is added on every call, whether or not a tick just fired.
        tempElapsedTime += Time.fixedDeltaTime;


    }



    /// <summary>
    /// Closes the socket when the manager goes away and gives screen sleep back to the system.
    /// </summary>
    void OnDestroy()
    {
        if (this.sfs != null)
            this.sfs.Disconnect();
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }



    /// <summary>
    /// Sends only a zone logout. The resulting LOGOUT event reaches OnLogout, which logs in again
    /// under the current sfsUserName, so this restarts the zone session rather than ending it.
    /// </summary>
    public void logOutFromServer()
    {
        if (sfs != null)
        {
            sfs.Send(new LogoutRequest());
        }
    }

    /// <summary>
    /// Has to run after serverInit and before Connect so the CONNECTION event finds OnConnection.
    /// reset later removes most of these listeners, but not the retry, resume or room-join ones,
    /// which stay attached to the dropped client.
    /// </summary>
    void addSfsEventListener()
    {
        sfs.AddEventListener(SFSEvent.CONNECTION, OnConnection);
        sfs.AddEventListener(SFSEvent.LOGOUT, OnLogout);
        sfs.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
        sfs.AddEventListener(SFSEvent.CONNECTION_RETRY, OnConnectionRetry);
        sfs.AddEventListener(SFSEvent.CONNECTION_RESUME, OnConnectionResume);
        sfs.AddEventListener(SFSEvent.PING_PONG, OnPingPong);
        sfs.AddEventListener(SFSEvent.LOGIN, OnLogin);
        sfs.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
        sfs.AddEventListener(SFSEvent.ROOM_JOIN, OnRoomJoin);
        sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }

    /// <summary>
    /// On each room join while automatic mode is on, sends the join-back request again with
    /// IS_JOIN_BACK "0", so a table joined during high lag also starts in automatic play.
    /// </summary>
    public void OnRoomJoin(BaseEvent evt)
    {
        ISFSObject sfsObject = new SFSObject();
        if (automode)
        {
            sfsObject.PutUtfString("IS_JOIN_BACK", "0");
            joinBackRequest(sfsObject);

        }
    }


    /// <summary>
    /// Handles the client's periodic lag report. High lag with an open game board turns automatic
    /// mode on; once lag is back within the limit and joinBack has been set, automatic mode is
    /// turned off with a rejoin request. Guest sessions take neither branch.
    /// </summary>
    public void OnPingPong(BaseEvent evt)
    {
        // Records when the last report arrived.
        lastPongTime = GameUtil.milliSecond();
        // The lagValue parameter is cast straight to int and also forwarded to LegValueEventer
        // listeners for display.
        int lagValue = (int) evt.Params["lagValue"];
        Debug.Log(@"Pingpong lagValue: " + lagValue);
        if (LegValueEventer != null)
        {
            LegValueEventer(lagValue);
        }

        // Entering automatic mode needs all four: not already in it, not a guest, lag strictly
        // above MAX_LAG_VALUE, and, checked next, at least one game board open.
        if (!automode && !guest && lagValue > Constants.Application.MAX_LAG_VALUE)
        {
            // With no game boards open, high lag changes nothing, and automode stays false so the
            // next high report checks again.
            if (ApplicationModel.gameBoards > 0)
            {
                automode = true;
                ISFSObject sfsObject = new SFSObject();
                sfsObject.PutUtfString("IS_JOIN_BACK", "0");
                joinBackRequest(sfsObject);
                // After the request is sent, the same object is tagged with a success opcode and
                // handed to JoinBackEventer, so local listeners react at once as if the server had
                // already confirmed.
                sfsObject.PutUtfString(Constants.JsonField.OPCODE, Constants.StatusCode.SUCCESS);
                if (JoinBackEventer != null)
                    JoinBackEventer(sfsObject);
            }
        }
        else if (automode && !guest && lagValue <= Constants.Application.MAX_LAG_VALUE)
        {
            // Leaving automatic mode needs lag at or under the limit, an open game board and
            // joinBack set since the previous report; otherwise the client stays in automatic
            // mode.
            if (ApplicationModel.gameBoards > 0 && joinBack)
            {
                automode = false;
                joinBack = false;
                ISFSObject sfsObject = new SFSObject();
                sfsObject.PutUtfString("IS_JOIN_BACK", "1");
                joinBackRequest(sfsObject);
            }
        }
        // Cleared on every report, whatever branch ran, so joinBack only ever covers the gap up to
        // the next lag report.
        joinBack = false;
    }
    /// <summary>
    /// Same sequence as ConnectToSfs but leaves the stored success and failure callbacks as they
    /// are.
    /// </summary>
    public void ConnectToSfsFromLogInPanel()
    {
        serverInit();

        // Events are queued until Update calls ProcessEvents, which keeps every handler on Unity's
        // main thread.
        sfs.ThreadSafeMode = true;
        Debug.Log("Connecting from login panel..." + defaultHost);
        addSfsEventListener();
        sfs.Connect(defaultHost, ServerManager.PORT);


    }

    /// <summary>
    /// Starts a fresh connection. Null arguments keep the callbacks already stored, so a retry can
    /// reuse the callbacks from an earlier call.
    /// </summary>
    public void ConnectToSfs(OnSuccess onSuccess = null, OnFailure onFailure = null)
    {
        serverInit();

        if (onSuccess != null)
            successCallback = onSuccess;
        if (onFailure != null)
            failurCallback = onFailure;
        // Must be set before Connect so that even the CONNECTION event is queued for Update.
        sfs.ThreadSafeMode = true;
        Debug.Log("Connecting..'''''''''''''."+ defaultHost);
        addSfsEventListener();
        sfs.Connect(defaultHost, ServerManager.PORT);
    }

    /// <summary>
    /// Replaces the stored callbacks without connecting; null arguments leave the current ones in
    /// place.
    /// </summary>
    public void SfsCallback(OnSuccess onSuccess = null, OnFailure onFailure = null)
    {
        if (onSuccess != null)
            successCallback = onSuccess;
        if (onFailure != null)
            failurCallback = onFailure;
    }

    /// <summary>
    /// Log-only handler; reset removes it from the client's ERROR log level.
    /// </summary>
    void OnErrorMessage(BaseEvent evt)
    {
        Debug.Log("ERRORYYYYYYYYYYYYYYYYYYYYYYYYYYYYYY CONNECTION" + evt);
    }

    /// <summary>
    /// Only logs; automatic reconnect attempts change no state here.
    /// </summary>
    void OnConnectionRetry(BaseEvent evt)
    {
        Debug.Log("RETRYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYY CONNECTION");
    }

    /// <summary>
    /// Only logs; a resumed connection does not re-send any login or table request.
    /// </summary>
    void OnConnectionResume(BaseEvent evt)
    {
        Debug.Log("RESUMEEEEEEEEEEEEEEEEEEEEEEEEEEEEE CONNECTION");
    }

    /// <summary>
    /// First event after Connect. On success it logs into the zone under sfsUserName; on failure it
    /// drops the client and reports the failure after a short delay.
    /// </summary>
    void OnConnection(BaseEvent e)
    {
        if ((Boolean)e.Params["success"])
        {
            Debug.Log("Successfully Connected");
            Debug.Log("SFS2X Version" + sfs.Version);
            // Raised here with null, before the zone login, and again in OnLogin with the LOGIN
            // event, so subscribers must accept a null argument.
            if (OnSfsLoginEvent != null)
            {
                OnSfsLoginEvent(null);
            }
            if (sfs != null && sfs.IsConnected)
            {
                // Zone login uses the fixed guest password from the constants together with
                // whatever sfsUserName holds at this moment.
                sfs.Send(new LoginRequest(sfsUserName, Constants.ServerConfig.GUEST_TEMP_PASSWORD, Constants.ServerConfig.ZoneName));
            }
            Debug.Log("SfsLogin with " + sfsUserName);
        }
        else
        {
            Debug.Log("Connection Failed ");
            // reset sets sfs to null, so isConnected turns false and the next connect builds a new
            // client.
            reset();
            // The failure callback is delayed through a coroutine instead of being called here.
            StartCoroutine(Wait());
        }

    }
    /// <summary>
    /// Waits 1.5 seconds and then calls the failure callback, if one is set, with "Connection
    /// Failed".
    /// </summary>
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(1.5f);
        if (failurCallback != null)
            failurCallback("Connection Failed");
    }
    /// <summary>
    /// Handles both a real CONNECTION_LOST event and the null argument passed by the watchdog,
    /// focus changes and the account senders. With focus it logs out if still connected, drops the
    /// client, and notifies both the event and the failure callback.
    /// </summary>
    void OnConnectionLost(BaseEvent evt)
    {
        Debug.Log("Connection Lost From Sfs Server");
        if (evt != null)
        {
            // Only a real event carries parameters; the null calls skip straight to the focus
            // check.
            Debug.Log("reason=" + evt.Params["reason"]);
            foreach (string key in evt.Params.Keys)
            {
                Debug.Log("Key=" + key);
            }
        }
        // focus starts false and is only changed by OnApplicationFocus, so a loss reported while
        // the app is in the background, or before the first focus callback, is ignored completely,
        // with no reset and no events.
        if (!focus)
        {
            Debug.Log("Connection Lost From Sfs Server****Focus Not Found");
            return;
        }
        if (sfs != null && sfs.IsConnected)
        {
            // A zone logout is attempted first when the socket still reports connected, for
            // example when this is reached from a focus change.
            sfs.Send(new LogoutRequest());
        }

        if (sfs != null)
        {
            // Only reset when a client exists; with sfs already null the events below still fire.
            reset();
        }
        if (ServerManager.ConnectionLostEventer != null)
        {
            // Static listeners are told before the instance failure callback, which receives an
            // empty message.
            ServerManager.ConnectionLostEventer();
        }
        if (failurCallback != null)
            failurCallback("");
    }

    /// <summary>
    /// Tracks whether the app is in front; OnConnectionLost returns early while it is false.
    /// </summary>
    internal bool focus;
    /// <summary>
    /// Unity focus callback. Gaining focus reattaches the lag listener and checks the connection;
    /// losing it detaches the lag listener so no automatic-mode decisions happen in the background.
    /// </summary>
    public void OnApplicationFocus(bool isfocus)
    {
        focus = isfocus;
        if (isfocus)
        {
            if (sfs != null)
            {
                // Removing before adding prevents a second registration, which would run
                // OnPingPong twice per lag report.
                sfs.RemoveEventListener(SFSEvent.PING_PONG, OnPingPong);
                sfs.AddEventListener(SFSEvent.PING_PONG, OnPingPong);
            }
            // A connection that dropped while in the background is reported as soon as focus
            // returns, because focus is already true at this point.
            if (sfs == null || !sfs.IsConnected)
            {
                OnConnectionLost(null);
                Debug.Log("Disconnect OnApplicationFocus=" + focus);
            }
        }
        else
        {
            if (sfs != null)
            {
                // The client itself stays connected; only lag handling stops.
                sfs.RemoveEventListener(SFSEvent.PING_PONG, OnPingPong);
            }
        }
    }




    public void restartCurrentScene()
    {
    }


    /// <summary>
    /// Reports the serialized flag only.
    /// </summary>
    public bool isSSLEnabled()
    {
        return isSSL;
    }

    /// <summary>
    /// Returns the serialized host unchanged.
    /// </summary>
    public string getDefaultHost()
    {
        return defaultHost;
    }

    /// <summary>
    /// Returns the port last set by serverInit, or 0 before any connect.
    /// </summary>
    public int getDefaultPort()
    {
        return PORT;
    }

    /// <summary>
    /// Returns the live client or null; callers must check it before use.
    /// </summary>
    public SmartFox getSmartFox()
    {
        return sfs;
    }

    /// <summary>
    /// Zone login succeeded. Notifies the success callback, classifies the session as guest or
    /// user, starts lag monitoring and raises OnSfsLoginEvent with the event.
    /// </summary>
    void OnLogin(BaseEvent e)
    {
        Debug.Log("Logged In: " + e.Params["user"]);
        Debug.Log("Zone Name: " + sfs.CurrentZone);


        if (successCallback != null)
            successCallback("Successfully Connected");
        // Kept so the zone user object is available after login.
        sfsUser = (Sfs2X.Entities.User)e.Params[@"user"];

        if (pingCoroutine != null)
        {
            StopCoroutine(pingCoroutine);
        }

        // Guest detection depends only on whether the user's string form contains "Guest".
        if (e.Params["user"].ToString().Contains("Guest"))
        {
            Debug.Log("Guest Find");
            if (ServerManager.GuestUserLoginEventer != null)
            {
                ServerManager.GuestUserLoginEventer();
            }
            guest = true;
        }
        else
        {
            guest = false;
            // Non-guest sessions immediately send the stored location, if a latitude has been
            // saved and a user model exists.
            currentLocationRequest();
        }
        if (OnSfsLoginEvent != null)
        {
            OnSfsLoginEvent(e);
        }
        // Turns on the client's lag monitor, whose periodic PING_PONG events drive OnPingPong. It
        // runs on every zone login, including the automatic re-logins after OnLogout.
        sfs.EnableLagMonitor(true, 4, 10);
    }
    /// <summary>
    /// Signature shared by both raises of OnSfsLoginEvent: null from OnConnection and the LOGIN
    /// event from OnLogin.
    /// </summary>
    public delegate void SfsLoginEvent(BaseEvent e);
    public static event SfsLoginEvent OnSfsLoginEvent;


    /// <summary>
    /// Server confirmed a zone logout. The logouts sent by logOutFromServer, logout and the LOGIN,
    /// REGISTRATION and LOGOUT replies all end here, and the handler logs straight back in with
    /// whatever sfsUserName now holds. This is how a name changed by a login or registration reply
    /// becomes the zone identity.
    /// </summary>
    void OnLogout(BaseEvent e)
    {

        Debug.Log("Logout: " + e.Params["user"]);
        Debug.Log("Logout reason=" + e.Params["reason"]);
        Debug.Log("Zonesssss Name: " + sfs.CurrentZone);
        Debug.Log("sfsUserName NOw go to Login with Name: " + sfsUserName);
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new LoginRequest(sfsUserName, Constants.ServerConfig.GUEST_TEMP_PASSWORD, Constants.ServerConfig.ZoneName));
        }
        if (PrivateTableListEventer != null)
        {
            // Private-table listeners get null, signalling that any shown list belongs to the
            // previous session.
            PrivateTableListEventer(null);
        }
    }

    /// <summary>
    /// Login errors are only logged; the "already logged" text is recognised but triggers no retry
    /// or logout.
    /// </summary>
    void OnLoginError(BaseEvent e)
    {
        Debug.Log(@"Logged In: " + e.Params["erorCode"] + "): " + e.Params["errorMessage"]);
        if (e.Params["errorMessage"].ToString().Contains("already logged"))
        {
            Debug.Log("already logged");
        }
    }

    /// <summary>
    /// Detaches the connection, logout, loss, ping, login, login-error and extension listeners,
    /// writes "0" as the stored user id and drops the client. After this isConnected is false and
    /// every sender skips until a new connect.
    /// </summary>
    private void reset()
    {
        sfs.RemoveEventListener(SFSEvent.CONNECTION, OnConnection);
        sfs.RemoveEventListener(SFSEvent.LOGOUT, OnLogout);
        sfs.RemoveEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
        sfs.RemoveLogListener(LogLevel.ERROR, OnErrorMessage);
        sfs.RemoveEventListener(SFSEvent.PING_PONG, OnPingPong);
        sfs.RemoveEventListener(SFSEvent.LOGIN, OnLogin);
        sfs.RemoveEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
        sfs.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
        PlayerPrefs.SetString(Constants.PrefsKey.USER_ID, "0");
        // Clearing the field is what makes later isConnected calls false and lets serverInit start
        // from scratch.
        sfs = null;

    }

    /// <summary>
    /// Raises LogoutEventer three seconds after the coroutine is started; the LOGOUT reply case
    /// raises it directly instead.
    /// </summary>
    private IEnumerator logoutEventCoroutine(ISFSObject objIn)
    {
        yield return new WaitForSeconds(3);
        if (LogoutEventer != null)
        {
            LogoutEventer(objIn);
        }
    }

    /// <summary>
    /// Raises the welcome-banner event three seconds after starting, bypassing the firstLoad check
    /// used by the reply case.
    /// </summary>
    private IEnumerator WelcomeBannerCoroutine(ISFSObject objIn)
    {
        yield return new WaitForSeconds(3);
        if (ServerManager.WelcomeBannerEventer != null)
        {
            ServerManager.WelcomeBannerEventer(objIn);
        }
    }

    /// <summary>
    /// Last welcome banner payload, stored even when no listener was raised, so UI opened later can
    /// still read it.
    /// </summary>
    public ISFSObject welcomeSfsObject;

    /// <summary>
    /// Single entry point for every extension reply and server push. The command string picks the
    /// case; most cases forward the response object to one static event, while login, user info,
    /// table joins and game lists parse the payload first and may send follow-up requests.
    /// </summary>
    void OnExtensionResponse(BaseEvent e)
    {
        string responseCmd = (string)e.Params[@"cmd"];
        // The params are cast to the concrete SFSObject; the same object is then passed on to
        // every listener.
        ISFSObject responseParam = (SFSObject)e.Params[@"params"];

        Debug.Log("<color=green>Responce===== </color>" + responseCmd + "======" + responseParam.GetDump());
        // A reply without a command is logged and dropped.
        if (responseCmd == null)
        {
            Debug.Log("Event Received Failed \"" + responseCmd + "\"");
            Debug.Log("Event Received Failed Values=" + responseParam.GetDump());
            return;
        }
        switch (responseCmd)
        {
            case Constants.ClientRequestType.MOBILE_LOGIN:
                Debug.Log("Constants.ClientRequestType.MOBILE_LOGIN=" + responseParam.GetDump());
                if (OnMobileLoginEvent != null)
                {
                    OnMobileLoginEvent(responseParam);
                }
                break;
            // Custom login reply. On success it stores the user id, switches the zone identity
            // when the server's user name differs, builds the User model and refreshes chips or
            // user info; login listeners are notified whether or not it succeeded.
            case Constants.ClientRequestType.LOGIN:
                if (responseParam.GetUtfString(Constants.JsonField.OPCODE) == Constants.StatusCode.SUCCESS)
                {
                    // The user id is written here from the top level of the reply and again below
                    // from the user-info object.
                    PlayerPrefs.SetString(Constants.PrefsKey.USER_ID, responseParam.GetUtfString(Constants.JsonField.USER_ID));
                    // When the server's name differs from the zone name, the new name is stored
                    // and a zone logout is sent; OnLogout then logs in again under this name.
                    if (sfsUserName != responseParam.GetUtfString(Constants.JsonField.USER_NAME))
                    {
                        sfsUserName = responseParam.GetUtfString(Constants.JsonField.USER_NAME);
                        sfs.Send(new LogoutRequest());
                    }
                    // All user parsing is skipped when the reply has no user-info object, and the
                    // login callback below then receives a null user.
                    ISFSObject userObj = responseParam.GetSFSObject(Constants.JsonField.USER_INFO);
                    if (userObj != null)
                    {
                        User user = new User();
                        user.userid = userObj.GetUtfString(Constants.JsonField.USER_ID);
                        user.userName = userObj.GetUtfString(Constants.JsonField.USER_NAME);
                        user.profilePic = userObj.GetUtfString(Constants.JsonField.USER_PROFILE_PIC_URL);
                        string tempName = userObj.GetUtfString(Constants.JsonField.USER_FULL_NAME);
                        // A null or blank full name falls back to the user name: "  " becomes the
                        // user name, while "A B" is kept as is.
                        user.fullName = (tempName == null || tempName.Trim() == "") ? user.userName : tempName;
                        user.userLevel = userObj.GetUtfString(Constants.JsonField.USER_LEVEL);
                        user.token = userObj.GetUtfString(Constants.JsonField.TOKEN);
                        // Only the exact FALSE response value marks an existing user; any other
                        // value, including a missing field, sets IS_NEW to true.
                        user.IS_NEW = userObj.GetUtfString(Constants.JsonField.IS_NEW) == Constants.ResponseValue.FALSE ? false : true;
                        user.referCode = userObj.GetUtfString(Constants.JsonField.REFERAL_CODE);
                        Debug.Log("user.token received");
                        user.playChipsStr = userObj.GetUtfString(Constants.JsonField.PLAY_CHIPS);
                        user.realChipsStr = userObj.GetUtfString(Constants.JsonField.REALS_CHIPS);
                        user.bonusChips = userObj.GetUtfString(Constants.JsonField.BONUS_CHIPS);
                        // Blank chip strings are replaced with "0.00" so the conversions below get
                        // a number; a string of spaces becomes 0.0.
                        if (user.playChipsStr.Trim() == "")
                        {
                            user.playChipsStr = "0.00";
                        }
                        if (user.realChipsStr.Trim() == "")
                        {
                            user.realChipsStr = "0.00";
                        }
                        if (user.bonusChips.Trim() == "")
                        {
                            user.bonusChips = "0.00";
                        }
                        user.playChips = Convert.ToDouble(user.playChipsStr);
                        user.realChips = Convert.ToDouble(user.realChipsStr);
                        user.points = Convert.ToDouble(userObj.GetUtfString(Constants.JsonField.POINT_CHIPS));
                        Debug.Log("*********Play Chips= " + user.playChipsStr);
                        Debug.Log("*********realChipsStr Chips= " + user.realChipsStr);
                        // From here on ApplicationModel.user is the shared model that the
                        // GET_USER_INFO case updates in place.
                        ApplicationModel.user = user;
                        PlayerPrefs.SetString(Constants.PrefsKey.USER_ID, userObj.GetUtfString(Constants.JsonField.USER_ID));
                        Debug.Log("refreshChipsRequest on login before == " + user.playChips);
                        // Chooses the follow-up request: a play-chip balance of 500 is below 800
                        // and sends REFRESH_PLAY_CHIPS, whose reply in turn asks for user info,
                        // while 1000 asks for user info straight away. Both paths end in the
                        // GET_USER_INFO case.
                        if (user.playChips < 800)
                        {
                            Debug.Log("refreshChipsRequest on login == " + user.playChips);
                            refreshChipsRequest(user.userid);
                        }
                        else getUserInfo(user.userid, this.loginResponse);
                    }
                }
                Debug.Log("OnCustomLoginEventer=" + responseParam.GetDump());
                if (OnCustomLoginEventer != null)
                {
                    // Raised with the raw reply on both success and failure, before the login
                    // callback.
                    OnCustomLoginEventer(responseParam);
                }
                // The login callback gets the parsed user only when a user-info object was
                // present, the server's result message either way, and true as the third argument.
                if (this.loginResponse != null)
                    loginResponse(responseParam.GetSFSObject(Constants.JsonField.USER_INFO) != null ? ApplicationModel.user : null, responseParam.GetUtfString(Constants.JsonField.RESULT_MESSAGE), true);
                break;
            // Registration reply. It works like the login case, but a successful registration
            // always sends a zone logout so the re-login uses the newly registered name.
            case Constants.ClientRequestType.REGISTRATION:
                Debug.Log("Constants.ClientRequestType.REGISTRATION=" + responseParam.GetDump());
                if (responseParam.GetUtfString(Constants.JsonField.OPCODE) == Constants.StatusCode.SUCCESS)
                {
                    PlayerPrefs.SetString(Constants.PrefsKey.USER_ID, responseParam.GetUtfString(Constants.JsonField.USER_ID));
                    // Unlike the login case, the name is replaced and the zone logout sent even
                    // when the name is unchanged.
                    sfsUserName = responseParam.GetUtfString(Constants.JsonField.USER_NAME);
                    sfs.Send(new LogoutRequest());
                    ISFSObject userObj = responseParam.GetSFSObject(Constants.JsonField.USER_INFO);
                    if (userObj != null)
                    {
                        User user = new User();
                        user.userid = userObj.GetUtfString(Constants.JsonField.USER_ID);
                        user.userName = userObj.GetUtfString(Constants.JsonField.USER_NAME);
                        user.profilePic = userObj.GetUtfString(Constants.JsonField.USER_PROFILE_PIC_URL);
                        string tempName = userObj.GetUtfString(Constants.JsonField.USER_FULL_NAME);
                        user.fullName = (tempName == null || tempName.Trim() == "") ? user.userName : tempName;
                        user.userLevel = userObj.GetUtfString(Constants.JsonField.USER_LEVEL);
                        user.token = userObj.GetUtfString(Constants.JsonField.TOKEN);
                        user.IS_NEW = userObj.GetUtfString(Constants.JsonField.IS_NEW) == Constants.ResponseValue.FALSE ? false : true;
                        user.referCode = userObj.GetUtfString(Constants.JsonField.REFERAL_CODE);
                        Debug.Log("Register user.token received");
                        user.playChipsStr = userObj.GetUtfString(Constants.JsonField.PLAY_CHIPS);
                        user.realChipsStr = userObj.GetUtfString(Constants.JsonField.REALS_CHIPS);
                        user.bonusChips = userObj.GetUtfString(Constants.JsonField.BONUS_CHIPS);
                        if (user.playChipsStr.Trim() == "")
                        {
                            user.playChipsStr = "0.00";
                        }
                        if (user.realChipsStr.Trim() == "")
                        {
                            user.realChipsStr = "0.00";
                        }
                        if (user.bonusChips.Trim() == "")
                        {
                            user.bonusChips = "0.00";
                        }
                        user.playChips = Convert.ToDouble(user.playChipsStr);
                        user.realChips = Convert.ToDouble(user.realChipsStr);
                        user.points = Convert.ToDouble(userObj.GetUtfString(Constants.JsonField.POINT_CHIPS));
                        Debug.Log("*********Play Chips= " + user.playChipsStr);
                        Debug.Log("*********realChipsStr Chips= " + user.realChipsStr);
                        ApplicationModel.user = user;
                        PlayerPrefs.SetString(Constants.PrefsKey.USER_ID, userObj.GetUtfString(Constants.JsonField.USER_ID));
                        // A balance below 800 sends REFRESH_PLAY_CHIPS as in the login case; at
                        // 800 or more no follow-up request is sent here.
                        if (user.playChips < 800)
                        {
                            Debug.Log("refreshChipsRequest registration");
                            refreshChipsRequest(user.userid);
                        }
                       
                    }
                }
                // Registration listeners see the raw reply on success and failure alike.
                if (OnCustomRegEventer != null)
                {
                    OnCustomRegEventer(responseParam);
                }
                if (this.loginResponse != null)
                    loginResponse(responseParam.GetSFSObject(Constants.JsonField.USER_INFO) != null ? ApplicationModel.user : null, responseParam.GetUtfString(Constants.JsonField.RESULT_MESSAGE), true);
                break;

            // User-info reply. On success it updates the existing ApplicationModel.user in place,
            // or a new one if none exists, converts the balances and hands the user to the login
            // callback with false as the third argument.
            case Constants.ClientRequestType.GET_USER_INFO:
                Debug.Log("Constants.ClientRequestType.GET_USER_INFO=" + responseParam.GetDump());
                if (responseParam.GetUtfString(Constants.JsonField.OPCODE) == Constants.StatusCode.SUCCESS)
                {
                    // Reusing the existing model keeps fields this reply does not carry, such as
                    // IS_NEW, from the earlier login.
                    User user = ApplicationModel.user;
                    if (user == null)
                    {
                        user = new User();
                    }
                    user.userid = responseParam.GetUtfString(Constants.JsonField.USER_ID);
                    user.userName = responseParam.GetUtfString(Constants.JsonField.USER_NAME);
                    user.userLevel = responseParam.GetUtfString(Constants.JsonField.USER_LEVEL);
                    user.profilePic = responseParam.GetUtfString(Constants.JsonField.USER_PROFILE_PIC_URL);
                    string tempName = responseParam.GetUtfString(Constants.JsonField.USER_FULL_NAME);
                    user.fullName = (tempName == null || tempName.Trim() == "") ? user.userName : tempName;
                    user.playChipsStr = responseParam.GetUtfString(Constants.JsonField.PLAY_CHIPS);
                    user.realChipsStr = responseParam.GetUtfString(Constants.JsonField.REALS_CHIPS);
                    user.bonusChips = responseParam.GetUtfString(Constants.JsonField.BONUS_CHIPS);
                    user.winning = responseParam.GetUtfString(Constants.JsonField.WINNING);
                    user.token = responseParam.GetUtfString(Constants.JsonField.TOKEN);
                    user.referCode = responseParam.GetUtfString(Constants.JsonField.REFERAL_CODE);
                    user.firstName = responseParam.GetUtfString(Constants.JsonField.FIRST_NAME);
                    user.lastName = responseParam.GetUtfString(Constants.JsonField.LAST_NAME);
                    user.fullName = responseParam.GetUtfString(Constants.JsonField.USER_FULL_NAME);
                    user.emailId = responseParam.GetUtfString(Constants.JsonField.EMAIL);
                    user.mobileNo = responseParam.GetUtfString(Constants.Param.PHONE_NO);
                    user.mobileVerify = responseParam.GetUtfString(Constants.JsonField.PHONE_ID_VERIFIED);
                    user.emailVerify = responseParam.GetUtfString(Constants.JsonField.EMAIL_ID_VERIFIED);
                    // Blank balances become "0" here rather than the "0.00" used by login and
                    // registration; both convert to 0.0.
                    if (user.playChipsStr.Trim() == "")
                    {
                        user.playChipsStr = "0";
                    }
                    if (user.realChipsStr.Trim() == "")
                    {
                        user.realChipsStr = "0";
                    }
                    if (user.bonusChips.Trim() == "")
                    {
                        user.bonusChips = "0";
                    }
                    user.playChips = Convert.ToDouble(user.playChipsStr);
                    user.realChips = Convert.ToDouble(user.realChipsStr);
                    user.points = Convert.ToDouble(responseParam.GetUtfString(Constants.JsonField.POINT_CHIPS));
                    // The stored user id is refreshed from every successful user-info reply.
                    PlayerPrefs.SetString(Constants.PrefsKey.USER_ID, responseParam.GetUtfString(Constants.JsonField.USER_ID));
                    ApplicationModel.user = user;
                    Debug.Log("refresh chips response in get user info==" + user.playChips);
                    if (this.loginResponse != null)
                        loginResponse(user, null, false);
                }
                else
                {
                    // On failure only the result message is passed on, with a null user.
                    string err = responseParam.GetUtfString(Constants.JsonField.RESULT_MESSAGE);
                    if (this.loginResponse != null)
                        loginResponse(null, err, false);
                }
                // Raised on success and failure alike with whatever ApplicationModel.user holds,
                // which can be null if no login reply has built one.
                if (LobbyUserInfoEventer != null)
                {
                    LobbyUserInfoEventer(ApplicationModel.user);
                }
                break;
            // Server-initiated and requested logouts share one path.
            case Constants.EventType.LOG_OUT_USER:
            case Constants.ClientRequestType.LOGOUT:
                Debug.Log("Constants.ClientRequestType.LOGOUT=" + responseParam.GetDump());
                if (responseParam.GetUtfString(Constants.JsonField.OPCODE) == Constants.StatusCode.SUCCESS)
                {
                    // The zone name is cleared before the zone logout, so the re-login that
                    // OnLogout performs uses the cleared name rather than the old user's.
                    sfsUserName = "";
                    if (sfs != null && sfs.IsConnected)
                    {
                        sfs.Send(new LogoutRequest());
                    }
                    // Clearing the stored id keeps later getUserInfo calls that read USER_ID from
                    // asking about the old user.
                    PlayerPrefs.SetString(Constants.PrefsKey.USER_ID, "");
                    if (LogoutEventer != null)
                    {
                        LogoutEventer(responseParam);
                    }
                    // The login callback receives a null user with the server's message and true
                    // as the third argument.
                    if (this.loginResponse != null)
                        loginResponse(null, responseParam.GetUtfString(Constants.JsonField.RESULT_MESSAGE), true);
                    if (PrivateTableListEventer != null)
                    {
                        PrivateTableListEventer(null);
                    }
                }
                else
                {
                    // A failed logout is only logged; the zone session and stored id stay as they
                    // were.
                    Debug.Log("LogoutRequest Failed");
                }
                break;
            // The following account and history cases only forward the reply to one static event
            // each, with no parsing or state change; the matching senders are further down.
            case Constants.ClientRequestType.USER_PROFILE_UPDATION:
                Debug.Log("Constants.ClientRequestType.USER_PROFILE_UPDATION=" + responseParam.GetDump());
                if (UserProfileUpdateEventer != null)
                {
                    UserProfileUpdateEventer(responseParam);
                }
                break;
            case Constants.ClientRequestType.USER_KYC_DETAILS:
                Debug.Log("Constants.ClientRequestType.USER_KYC_DETAILS=" + responseParam.GetDump());
                if (UserKycDetailEventer != null)
                {
                    UserKycDetailEventer(responseParam);
                }
                break;
            case Constants.ClientRequestType.GET_ADDRESS_REQUEST:
                Debug.Log("Constants.ClientRequestType.GET_ADDRESS_REQUEST=" + responseParam.GetDump());
                if (UserAddresssEventer != null)
                {
                    UserAddresssEventer(responseParam);
                }
                break;
            case Constants.ClientRequestType.CITIES_LIST_REQUEST:
                Debug.Log("Constants.ClientRequestType.CITIES_LIST_REQUEST=" + responseParam.GetDump());
                if (StateCityListEventer != null)
                {
                    StateCityListEventer(responseParam);
                }
                break;
            case Constants.ClientRequestType.UPDATE_ADDRESS_REQUEST:
                Debug.Log("Constants.ClientRequestType.UPDATE_ADDRESS_REQUEST=" + responseParam.GetDump());
                if (UpdateAddressEventer != null)
                {
                    UpdateAddressEventer(responseParam);
                }
                break;
            case Constants.ClientRequestType.USER_KYC_UPDATION:
                Debug.Log("Constants.ClientRequestType.USER_KYC_UPDATION=" + responseParam.GetDump());
                if (UserKycUpdateEventer != null)
                {
                    UserKycUpdateEventer(responseParam);
                }
                break;
            case Constants.ClientRequestType.GET_REWARD_POINTS_HISTORY:
                Debug.Log("Constants.ClientRequestType.GET_REWARD_POINTS_HISTORY=" + responseParam.GetDump());
                if (OnGetRewardPointsHistoryEvent != null)
                {
                    OnGetRewardPointsHistoryEvent(responseParam);
                }
                break;
            case Constants.ClientRequestType.USER_INVITE_FRIEND_REQUEST:
                Debug.Log("Constants.ClientRequestType.USER_INVITE_FRIEND_REQUEST=" + responseParam.GetDump());
                if (OnGetInviteHistoryEvent != null)
                {
                    OnGetInviteHistoryEvent(responseParam);
                }
                break;
            case Constants.ClientRequestType.COLLECT_REWARD_POINTS:
                Debug.Log("Constants.ClientRequestType.COLLECT_REWARD_POINTS=" + responseParam.GetDump());
                if (OnCollectRewardEvent != null)
                {
                    OnCollectRewardEvent(responseParam);
                }
                break;
            case Constants.ClientRequestType.USER_PAN_UPDATION:
                Debug.Log("Constants.ClientRequestType.USER_PAN_UPDATION=" + responseParam.GetDump());
                if (UserPanUpdateEventer != null)
                {
                    UserPanUpdateEventer(responseParam);
                }
                break;
            case Constants.ClientRequestType.USER_BANK_DETAILS:
                Debug.Log("Constants.ClientRequestType.USER_BANK_DETAILS=" + responseParam.GetDump());
                if (UserBankDetailEventer != null)
                {
                    UserBankDetailEventer(responseParam);
                }
                break;
            case Constants.ClientRequestType.UPDATE_USER_BANK_DETAILS:
                Debug.Log("Constants.ClientRequestType.UPDATE_USER_BANK_DETAILS=" + responseParam.GetDump());
                if (UpdateUserBankDetailEventer != null)
                {
                    UpdateUserBankDetailEventer(responseParam);
                }
                break;
            case Constants.ClientRequestType.USER_DAILY_FUNCHIPS_REQUEST:
                Debug.Log("Constants.ClientRequestType.USER_DAILY_FUNCHIPS_REQUEST=" + responseParam.GetDump());
                if (OnUserDailyChipsEvent != null)
                {
                    OnUserDailyChipsEvent(responseParam);
                }
                break;
            case Constants.ClientRequestType.USER_UPI_UPDATION:
                Debug.Log("Constants.ClientRequestType.USER_UPI_UPDATION =" + responseParam.GetDump());
                if (OnUpiUpdateEvent != null)
                {
                    OnUpiUpdateEvent(responseParam);
                }
                break;
            case Constants.ClientRequestType.REDEEM_USER_CHIPS:
                Debug.Log("Constants.ClientRequestType.REDEEM_USER_CHIPS=" + responseParam.GetDump());
                if (RedeemEventer != null)
                {
                    RedeemEventer(responseParam);
                }
                break;
            case Constants.ClientRequestType.CHIPS_REDEEM_HISTORY:
                Debug.Log("Constants.ClientRequestType.CHIPS_REDEEM_HISTORY=" + responseParam.GetDump());
                if (RedeemHistoryEventer != null)
                {
                    RedeemHistoryEventer(responseParam);
                }
                break;
            case Constants.ClientRequestType.USER_TRASACTION_REQUEST:
                Debug.Log("Constants.ClientRequestType.USER_TRASACTION_REQUEST=" + responseParam.GetDump());
                if (OnTransactionHistoryEvent != null)
                {
                    OnTransactionHistoryEvent(responseParam);
                }
                break;
            case Constants.ClientRequestType.DEPOSIT_REDEEM_HISTORY:
                Debug.Log("Constants.ClientRequestType.DEPOSIT_REDEEM_HISTORY=" + responseParam.GetDump());
                if (DepositHistoryEventer != null)
                {
                    DepositHistoryEventer(responseParam);
                }
                break;
            case Constants.ClientRequestType.BONUS_HISTORY_REQUEST:
                Debug.Log("Constants.ClientRequestType.BONUS_HISTORY_REQUEST=" + responseParam.GetDump());
                if (OnBonusHistoryEventer != null)
                {
                    OnBonusHistoryEventer(responseParam);
                }
                break;
            case Constants.ClientRequestType.GAME_HISTORY:
                Debug.Log("Constants.ClientRequestType.GAME_HISTORY=" + responseParam.GetDump());
                if (GameHistoryEventer != null)
                {
                    GameHistoryEventer(responseParam);
                }
                break;
            // Server push listing games the user can reconnect to.
            case Constants.EventType.RECONNECT_USER_GAME_LIST:
                Debug.Log("Constants.EventType.RECONNECT_USER_GAME_LIST=" + responseParam.GetDump());
                // Reconnect listeners are called two seconds later through delayImp, with the
                // reply captured in the closure, while the login callback below runs at once;
                // login handling therefore happens before table restoration.
                delayImp(() =>
                {
                    if (ReConnectTablesEventer != null)
                    {
                        ReConnectTablesEventer(responseParam);
                    }
                }, 2);
                // Called with no user and no message, signalling only that the login flow can
                // continue.
                if (this.loginResponse != null)
                    loginResponse(null, null, true);
                break;
            case Constants.ClientRequestType.JOIN_TOURNAMENT:
                Debug.Log("Constants.ClientRequestType.JOIN_TOURNAMENT=" + responseParam.GetDump());
                if (JoinTournaTableEventer != null)
                {
                    JoinTournaTableEventer(responseParam);
                }
                break;
            // Both outcomes are passed to the same delegate, which reads the opcode itself; a
            // failure is also logged here.
            case Constants.ClientRequestType.CHANGE_PASSWORD:
                Debug.Log("Constants.ClientRequestType.CHANGE_PASSWORD=" + responseParam.GetDump());
                if (responseParam.GetUtfString(Constants.JsonField.OPCODE) == Constants.StatusCode.SUCCESS)
                {
                    changePasswordDelegate(responseParam);
                }
                else
                {
                    Debug.Log("CHANGE_PASSWORD Failed");
                    changePasswordDelegate(responseParam);
                }
                break;


            case Constants.EventType.IMAGE_UPLOAD_EVENT:
                Debug.Log("Constants.EventType.IMAGE_UPLOAD_EVENT=" + responseParam.GetDump());
                if (ImageUploadEventer != null)
                {
                    ImageUploadEventer(responseParam);
                }
                break;
            case Constants.ClientRequestType.SPECTATOR_JOIN_ROOM:
                Debug.Log("Constants.ClientRequestType.SPECTATOR_JOIN_ROOM=" + responseParam.GetDump());
                if (WatchTableEventer != null)
                {
                    WatchTableEventer(responseParam);
                }
                break;
            // Forwarded as is; unlike the welcome banner below, nothing is stored.
            case Constants.EventType.BANNER_EVENT:
                Debug.Log("Constants.EventType.BANNER_EVENT=" + responseParam.GetDump());
                if (BannerEventer != null)
                {
                    BannerEventer(responseParam);
                }
                break;
            // Welcome banner: always stored, but raised only once per run, and only when a
            // subscriber exists at that moment. If none is subscribed yet, firstLoad stays true
            // and the next banner reply gets another chance.
            case Constants.EventType.WELCOME_BANNER_EVENT:
                Debug.Log("Constants.EventType.WELCOME_BANNER_EVENT=" + responseParam.GetDump());
                welcomeSfsObject = responseParam;
                if (ServerManager.WelcomeBannerEventer != null && firstLoad)
                {
                    // Records in PlayerPrefs that the banner has been shown in this run.
                    PlayerPrefs.SetString("Load", "true");
                    firstLoad = false;
                    ServerManager.WelcomeBannerEventer(responseParam);

                }
                break;
            // Forwarded unchanged to pool game-value listeners.
            case Constants.EventType.GAME_VALUES:
                Debug.Log("Constants.EventType.GAME_VALUES=" + responseParam.GetDump());
                if (ServerManager.PoolGameValueEventer != null)
                {
                    ServerManager.PoolGameValueEventer(responseParam);
                }
                break;
            // Private and public table joins share the parsing. On success any tables listed in
            // DROP_ROOM_LIST are closed first, then a GameRecord for the joined table is built and
            // handed to the stored onTableJoin.
            case Constants.ClientRequestType.JOIN_PRIVATE_TABLE:
            case Constants.ClientRequestType.JOIN_ROOM:
                Debug.Log("Constants.ClientRequestType.JOIN_ROOM=" + responseParam.GetDump());
                if (responseParam.GetUtfString(Constants.JsonField.OPCODE) == Constants.StatusCode.SUCCESS)
                {
                    // The list is optional: a missing array skips the loop, and each entry is a
                    // room name passed to GameWindowsController.leaveTable.
                    ISFSArray tableIdArray = responseParam.GetSFSArray("DROP_ROOM_LIST");
                    for (int i = 0; tableIdArray != null && i < tableIdArray.Count; i++)
                    {
                        GameWindowsController.leaveTable(tableIdArray.GetUtfString(i));
                    }
                    GameRecord gr = new GameRecord();
                    gr.minPlayer = responseParam.GetUtfString(Constants.JsonField.MIN_PLAYERS);
                    gr.totalPlayer = responseParam.GetUtfString(Constants.JsonField.TOTAL_PLAYER_COUNT);
                    gr.gameType = responseParam.GetUtfString(Constants.JsonField.GAME_TYPE);
                    gr.gameId = responseParam.GetUtfString(Constants.JsonField.GAME_ID);
                    gr.bet = responseParam.GetUtfString(Constants.JsonField.BET);
                    gr.gameSubType = responseParam.GetUtfString(Constants.JsonField.GAME_SUB_TYPE);
                    gr.maxPlayer = responseParam.GetUtfString(Constants.JsonField.MAX_PLAYERS);
                    gr.minBuyin = responseParam.GetUtfString(Constants.JsonField.MIN_BUY_IN);
                    gr.maxBuyin = responseParam.GetUtfString(Constants.JsonField.MAX_BUY_IN);
                    gr.winPrize = responseParam.GetUtfString(Constants.JsonField.WIN_PRIZE);
                    // A joined table is never marked as registered, whatever the reply holds.
                    gr.regTable = "0";
                    gr.status = responseParam.GetUtfString(Constants.JsonField.TABLE_STATUS);
                    gr.gameCategoryType = responseParam.GetUtfString(Constants.JsonField.GAME_CATEGORY_TYPE);
                    gr.tournaId = responseParam.GetUtfString(Constants.JsonField.TOURNAMENT_ID);
                    gr.roomName = responseParam.GetUtfString(Constants.JsonField.ROOM_NAME);
                    gr.gameUniqueId = responseParam.GetUtfString(Constants.JsonField.GAME_UNIQUE_ID);
                    gr.winPrize = responseParam.GetUtfString(Constants.JsonField.WIN_PRIZE);
                    // Success callback: group id and room name from the reply, no error, and the
                    // new record.
                    if (this.onTableJoin != null)
                        this.onTableJoin(responseParam.GetUtfString(Constants.JsonField.GROUP_ID), responseParam.GetUtfString(Constants.JsonField.ROOM_NAME), null, gr);
                }
                else
                {
                    // Failure callback: only the server message is passed; group, room and record
                    // are null.
                    if (this.onTableJoin != null)
                        this.onTableJoin(null, null, responseParam.GetUtfString(Constants.JsonField.RESULT_MESSAGE), null);
                }
                break;
            case Constants.ClientRequestType.CREATE_PRIVATE_TABLE:
                if (PrivateTableCreateEventer != null)
                {
                    PrivateTableCreateEventer(responseParam);
                }
                Debug.Log("CREATE_PRIVATE_TABLE=" + responseParam.GetDump());
                break;
            case Constants.ClientRequestType.GET_IN_PLAY_CHIPS:
                if (InPLayChipsEventer != null)
                {
                    InPLayChipsEventer(responseParam);
                }
                Debug.Log("GET_IN_PLAY_CHIPS=" + responseParam.GetDump());
                break; 
            case Constants.ClientRequestType.INVITE_USERS_IN_PRIVATE_TABLE:
                if (InviteUserEventer != null)
                {
                    InviteUserEventer(responseParam);
                }
                break;
            // Someone joined a room. The client asks for fresh group and room information for the
            // same game and refreshes its own user info, so the lobby's counts and the chip
            // balance follow the join.
            case Constants.EventType.USER_JOIN_ROOM:
                Debug.Log("Constants.EventType.USER_JOIN_ROOM " + responseParam.GetDump());
                
                ISFSObject gameNbetObj1 = new SFSObject();

                // The request carries the model's user id with the game fields copied from the
                // push.
                gameNbetObj1.PutUtfString(Constants.JsonField.USER_ID, ApplicationModel.userId);
                gameNbetObj1.PutUtfString(Constants.JsonField.GAME_ID, responseParam.GetUtfString(Constants.JsonField.GAME_ID));
                gameNbetObj1.PutUtfString(Constants.JsonField.GAME_TYPE, responseParam.GetUtfString(Constants.JsonField.GAME_TYPE));
                gameNbetObj1.PutUtfString(Constants.JsonField.GAME_SUB_TYPE, responseParam.GetUtfString(Constants.JsonField.GAME_SUB_TYPE));
                gameNbetObj1.PutUtfString(Constants.JsonField.BET, responseParam.GetUtfString(Constants.JsonField.BET));
                gameNbetObj1.PutUtfString(Constants.JsonField.MAX_PLAYERS, responseParam.GetUtfString(Constants.JsonField.MAX_PLAYERS));
                gameNbetObj1.PutUtfString(Constants.JsonField.GROUP_ID, responseParam.GetUtfString(Constants.JsonField.GROUP_ID));
                if (sfs != null && sfs.IsConnected)
                {
                    // Its reply returns through the GET_GROUP_AND_AVAILABLE_ROOM_INFO case.
                    sfs.Send(new ExtensionRequest(Constants.ClientRequestType.GET_GROUP_AND_AVAILABLE_ROOM_INFO, gameNbetObj1));
                }
                // The user id comes from PlayerPrefs, and the current login callback is kept by
                // passing it back in.
                getUserInfo(PlayerPrefs.GetString(Constants.PrefsKey.USER_ID), this.loginResponse);
                break;
            // The game-flow cases from here on forward the push to one event each; a few share an
            // event as noted.
            case Constants.EventType.WAITING_FOR_PLAYER:
                Debug.Log("Constants.EventType.WAITING_FOR_PLAYER=" + responseParam.GetDump());
                if (WaitingForPlayerEventer != null)
                {
                    WaitingForPlayerEventer(responseParam);
                }
                break;
            case Constants.EventType.WAITING_FOR_GAME_TO_START:
                Debug.Log("Constants.EventType.WAITING_FOR_GAME_TO_START=" + responseParam.GetDump());
                if (WaitingForGameStartEventer != null)
                {
                    WaitingForGameStartEventer(responseParam);
                }
                break;
            case Constants.EventType.GAME_PLAYER_LIST_UPDATED:
                Debug.Log("Constants.EventType.GAME_PLAYER_LIST_UPDATED=" + responseParam.GetDump());
                if (PlayerListUpdateEventer != null)
                {
                    PlayerListUpdateEventer(responseParam);
                }
                break;

            case Constants.EventType.CUT_FOR_SEAT:
                Debug.Log("Constants.EventType.CUT_FOR_SEAT=" + responseParam.GetDump());
                if (CutForSeatEventer != null)
                {
                    CutForSeatEventer(responseParam);
                }
                break;

            case Constants.ClientRequestType.DISCARDED_CARDS:
                Debug.Log("Constants.ClientRequestType.DISCARDED_CARDS=" + responseParam.GetDump());
                if (DiscardCardEventer != null)
                {
                    DiscardCardEventer(responseParam);
                }
                break;

            case Constants.EventType.DISTRIBUTE_CARD:
                Debug.Log("Constants.EventType.DISTRIBUTE_CARD=" + responseParam.GetDump());
                if (CardDistributetEventer != null)
                {
                    CardDistributetEventer(responseParam);
                }
                break;
            case Constants.EventType.PLAYER_TURN:
                Debug.Log("Constants.EventType.PLAYER_TURN=" + responseParam.GetDump());
                if (PlayerTurnEventer != null)
                {
                    PlayerTurnEventer(responseParam);
                }
                break;
            case Constants.EventType.BANK_TIMER:
                Debug.Log("Constants.EventType.BANK_TIMER=" + responseParam.GetDump());
                if (BankTimerEventer != null)
                {
                    BankTimerEventer(responseParam);
                }
                break;
            case Constants.EventType.UPDATED_USER_CHIPS_EVENT:
                Debug.Log("Constants.EventType.UPDATED_USER_CHIPS_EVENT=" + responseParam.GetDump());
                if (UpdateUserChipsEventer != null)
                {
                    UpdateUserChipsEventer(responseParam);
                }
                break;

            // Drop and pack pushes share one case and one event, so listeners cannot tell them
            // apart by event alone.
            case Constants.EventType.PLAYER_DROP:
            case Constants.EventType.PLAYER_PACKED:
                Debug.Log("Constants.EventType.PLAYER_PACKED=" + responseParam.GetDump());
                if (PlayerPackEventer != null)
                {
                    PlayerPackEventer(responseParam);
                }
                break;
            case Constants.EventType.PLAYER_DISCONNECTED:
                Debug.Log("Constants.EventType.PLAYER_DISCONNECTED=" + responseParam.GetDump());
                if (DisconnectEventer != null)
                {
                    DisconnectEventer(responseParam);
                }
                break;
            // A player who left is reported through the same event as a disconnected one.
            case Constants.EventType.PLAYER_LEAVED:
                Debug.Log("Constants.EventType.PLAYER_LEAVED=" + responseParam.GetDump());
                if (DisconnectEventer != null)
                {
                    DisconnectEventer(responseParam);
                }
                break;
            case Constants.ClientRequestType.CARD_PICKED_BY_USER:
                Debug.Log("Constants.ClientRequestType.CARD_PICKED_BY_USER=" + responseParam.GetDump());
                if (CardPickEventer != null)
                {
                    CardPickEventer(responseParam);
                }
                break;
            // Only logged; the move itself is confirmed through other pushes.
            case Constants.ClientRequestType.FINISH_PLAYER_TURN:
                Debug.Log("Constants.ClientRequestType.FINISH_PLAYER_TURN=" + responseParam.GetDump());
                break;
            case Constants.ClientRequestType.REQUSET_SHOW_CARD:
                Debug.Log("Constants.ClientRequestType.REQUSET_SHOW_CARD=" + responseParam.GetDump());
                if (ShowCardEventer != null)
                {
                    ShowCardEventer(responseParam);
                }
                break;
            case Constants.EventType.VALIDATING_CARDS:
                Debug.Log("Constants.EventType.VALIDATING_CARDS=" + responseParam.GetDump());
                if (ValidatingCardEventer != null)
                {
                    ValidatingCardEventer(responseParam);
                }
                break;
            // Only logged; no event is raised for result-card replies.
            case Constants.EventType.RESULT_CARD:
                Debug.Log("Constants.EventType.RESULT_CARD=" + responseParam.GetDump());
                break;
            // Forwarded to listeners waiting for the game result.
            case Constants.EventType.WAITING_GAME_RESULT:
                Debug.Log("Room Joined by other user");
                Debug.Log("Constants.EventType.WAITING_GAME_RESULT=" + responseParam.GetDump());
                if (WaittingGameResultEventer != null)
                {
                    WaittingGameResultEventer(responseParam);
                }
                break;
            // After the result is forwarded, user info is requested again so balances reflect the
            // finished game.
            case Constants.EventType.GAME_RESULT:
                Debug.Log("Constants.EventType.GAME_RESULT=" + responseParam.GetDump());
                if (GameResultEventer != null)
                {
                    GameResultEventer(responseParam);
                }
                getUserInfo(PlayerPrefs.GetString(Constants.PrefsKey.USER_ID), this.loginResponse);
                break;
            case Constants.EventType.REJOIN_GAME_EVENT:
                Debug.Log("Constants.EventType.REJOIN_GAME_EVENT=" + responseParam.GetDump());
                if (ReJoinGameEventer != null)
                {
                    ReJoinGameEventer(responseParam);
                }
                break;
            case Constants.EventType.QUIT_FROM_GAME:
                Debug.Log("Constants.EventType.QUIT_FROM_GAME=" + responseParam.GetDump());
                if (QuitFromGameEventer != null)
                {
                    QuitFromGameEventer(responseParam);
                }
                break;
            // Seated-out pushes go to the quit-from-game event, not to UserSeatedOutEventer.
            case Constants.EventType.USER_SEATED_OUT:
                Debug.Log("Constants.EventType.USER_SEATED_OUT=" + responseParam.GetDump());
                if (QuitFromGameEventer != null)
                {
                    QuitFromGameEventer(responseParam);
                }
                break;
            case Constants.EventType.WAITING_NEXT_GAME:
                Debug.Log("Constants.EventType.WAITING_NEXT_GAME=" + responseParam.GetDump());
                if (WaittingNextGameEventer != null)
                {
                    WaittingNextGameEventer(responseParam);
                }
                break;
            // Table-settings replies are delivered through PlayerTurnEventer, so those listeners
            // must check the reply's contents.
            case Constants.ClientRequestType.GET_USER_TABLE_SETTINGS:
                Debug.Log("Constants.ClientRequestType.GET_USER_TABLE_SETTINGS=" + responseParam.GetDump());
                if (PlayerTurnEventer != null)
                {
                    PlayerTurnEventer(responseParam);
                }
                break;
            case Constants.ClientRequestType.GET_GAME_SETTINGS:
                Debug.Log("Constants.ClientRequestType.GET_GAME_SETTINGS=" + responseParam.GetDump());
                if (GetGameSettingEventer != null)
                {
                    GetGameSettingEventer(responseParam);
                }
                break;
            case Constants.EventType.CHIPS_NEEDED:
                Debug.Log("Constants.EventType.CHIPS_NEEDED=" + responseParam.GetDump());
                if (ChipsNeededEventer != null)
                {
                    ChipsNeededEventer(responseParam);
                }
                break;
            case Constants.ClientRequestType.RE_BUY_CHIPS:
                Debug.Log("Constants.ClientRequestType.RE_BUY_CHIPS=" + responseParam.GetDump());
                if (ReBuyChipsEventer != null)
                {
                    ReBuyChipsEventer(responseParam);
                }
                break;
            case Constants.EventType.TABLE_MESSAGE:
                Debug.Log("Constants.EventType.TABLE_MESSAGE=" + responseParam.GetDump());
                if (TabletMessageEventer != null)
                {
                    TabletMessageEventer(responseParam);
                }
                break;
            case Constants.ClientRequestType.REPORT_A_PROBLEM:
                Debug.Log("Constants.ClientRequestType.REPORT_A_PROBLEM=" + responseParam.GetDump());
                if (ReportProblemEventer != null)
                {
                    ReportProblemEventer(responseParam);
                }
                break;
            case Constants.ClientRequestType.GET_HISTORY:
                Debug.Log("Constants.ClientRequestType.GET_HISTORY=" + responseParam.GetDump());
                if (GetHistoryEventer != null)
                {
                    GetHistoryEventer(responseParam);
                }
                break;
            case Constants.ClientRequestType.GET_LAST_HAND:
                Debug.Log("Constants.ClientRequestType.GET_LAST_HAND=" + responseParam.GetDump());
                if (LastHandEventer != null)
                {
                    LastHandEventer(responseParam);
                }
                break;
            // Confirmed room leave: closes the table window, asks for fresh group and room info,
            // refreshes user info and then tells leave listeners. A reply without the success
            // opcode is ignored.
            case Constants.EventType.USER_LEAVE_ROOM:
                Debug.Log("Constants.EventType.USER_LEAVE_ROOM=" + responseParam.GetDump());
                if (responseParam.GetUtfString(Constants.JsonField.OPCODE) == Constants.StatusCode.SUCCESS)
                {
                    // The window is looked up by the room name in the reply.
                    GameWindowsController.leaveTable(responseParam.GetUtfString(Constants.JsonField.ROOM_NAME));
                    ISFSObject gameNbetObj = new SFSObject();

                    gameNbetObj.PutUtfString(Constants.JsonField.USER_ID, ApplicationModel.userId);
                    gameNbetObj.PutUtfString(Constants.JsonField.GAME_ID, responseParam.GetUtfString(Constants.JsonField.GAME_ID));
                    gameNbetObj.PutUtfString(Constants.JsonField.GAME_TYPE, responseParam.GetUtfString(Constants.JsonField.GAME_TYPE));
                    gameNbetObj.PutUtfString(Constants.JsonField.GAME_SUB_TYPE, responseParam.GetUtfString(Constants.JsonField.GAME_SUB_TYPE));
                    gameNbetObj.PutUtfString(Constants.JsonField.BET, responseParam.GetUtfString(Constants.JsonField.BET));
                    gameNbetObj.PutUtfString(Constants.JsonField.MAX_PLAYERS, responseParam.GetUtfString(Constants.JsonField.MAX_PLAYERS));
                    gameNbetObj.PutUtfString(Constants.JsonField.GROUP_ID, responseParam.GetUtfString(Constants.JsonField.GROUP_ID));
                    if (sfs != null && sfs.IsConnected)
                    {
                        sfs.Send(new ExtensionRequest(Constants.ClientRequestType.GET_GROUP_AND_AVAILABLE_ROOM_INFO, gameNbetObj));
                    }
                    new WaitForSeconds(5);
                    // Uses the stored user id and keeps the current login callback.
                    getUserInfo(PlayerPrefs.GetString(Constants.PrefsKey.USER_ID), this.loginResponse);
                    if (UserLeaveRoomEventer != null)
                    {
                        UserLeaveRoomEventer(responseParam);
                    }
                }
                break;
            // Forwarded as the concrete SFSObject cast from the raw params, because
            // GameRecordUpdate requires that type.
            case Constants.ClientRequestType.GET_GROUP_AND_AVAILABLE_ROOM_INFO:
                Debug.Log(" Constants.ClientRequestType.GET_GROUP_AND_AVAILABLE_ROOM_INFO   :- " + responseParam.GetDump());
                if (GameRecordUpdate != null)
                {
                    GameRecordUpdate((SFSObject)e.Params[@"params"]);
                }
                break;
            // Global counts are kept in PlayerPrefs so screens opened later can read them, then
            // sent to the counter event as strings.
            case Constants.EventType.TOTAL_USER_AND_TABLE_COUNT:
                Debug.Log("Constants.EventType.TOTAL_USER_AND_TABLE_COUNT =" + responseParam.GetDump());
                PlayerPrefs.SetString("TOTAL_PLAYER_COUNT", responseParam.GetUtfString(Constants.JsonField.TOTAL_PLAYER_COUNT));
                PlayerPrefs.SetString("TOTAL_TABLE_COUNT", responseParam.GetUtfString(Constants.JsonField.TOTAL_TABLE_COUNT));
                if (TablePlayerCounter != null)
                {
                    TablePlayerCounter(responseParam.GetUtfString(Constants.JsonField.TOTAL_PLAYER_COUNT), responseParam.GetUtfString(Constants.JsonField.TOTAL_TABLE_COUNT));
                }
                break;
            // Reply to leaveTable. On success the matching table window is closed; failures are
            // ignored.
            case Constants.ClientRequestType.LEAVE_ROOM:
                Debug.Log("LeaveRoomRequest response=" + responseParam.GetDump());
                if (responseParam.GetUtfString(Constants.JsonField.OPCODE) == Constants.StatusCode.SUCCESS)
                {
                    string cateType = responseParam.GetUtfString(Constants.JsonField.GAME_CATEGORY_TYPE);
                    string roomname = responseParam.GetUtfString(Constants.JsonField.ROOM_NAME);
                    // Tournament tables are keyed by tournament id: a reply with category
                    // TOURNAMENT and tournament id T1 closes the window "T1", any other category
                    // closes the one named by ROOM_NAME.
                    if (cateType != null && cateType == "TOURNAMENT")
                    {
                        roomname = responseParam.GetUtfString(Constants.JsonField.TOURNAMENT_ID);
                    }
                    GameWindowsController.leaveTable(roomname);
                }
                break;
            // The new balance in the reply is only logged; a user-info request follows so the
            // model is updated through the GET_USER_INFO case.
            case Constants.ClientRequestType.REFRESH_PLAY_CHIPS:
                Debug.Log("RefreshPlayChipsRequest response=" + responseParam.GetDump());
                Debug.Log("RefreshPlayChipsRequest @@@@@==" + responseParam.GetUtfString(Constants.JsonField.PLAY_CHIPS));
                getUserInfo(PlayerPrefs.GetString(Constants.PrefsKey.USER_ID), this.loginResponse);
                break;
            case Constants.ClientRequestType.UPDATE_PROFILE_REQUEST:
                Debug.Log("UPDATE_PROFILE_REQUEST response=" + responseParam.GetDump());
                if (UpdateProfileRequestEventer != null)
                {
                    UpdateProfileRequestEventer(responseParam);
                }
                break;
            case Constants.ClientRequestType.AVATAR_LIST_REQUEST:
                Debug.Log("AVATAR_LIST_REQUEST response=" + responseParam.GetDump());
                if (AvatarListEventer != null)
                {
                    AvatarListEventer(responseParam);
                }
                break;
            case Constants.ClientRequestType.CHAT_MESSAGE:
                Debug.Log("Constants.ClientRequestType.CHAT_MESSAGE =" + responseParam.GetDump());
                if (ChatMessageEventer != null)
                {
                    ChatMessageEventer(responseParam);
                }
                break;

            case Constants.EventType.PLAYER_ELIMINATED_FROM_GAME:
                Debug.Log("Constants.EventType.PLAYER_ELIMINATED_FROM_GAME =" + responseParam.GetDump());
                if (PlayerEliminatedEventer != null)
                {
                    PlayerEliminatedEventer(responseParam);
                }
                break;
            case Constants.EventType.PLAYER_WIN_GAME_EVENT:
                Debug.Log("Constants.EventType.PLAYER_WIN_GAME_EVENT =" + responseParam.GetDump());
                if (PlayerWinGameEventer != null)
                {
                    PlayerWinGameEventer(responseParam);
                }
                break;
            case Constants.EventType.GAME_MESSAGE_EVENT:
                Debug.Log("Constants.EventType.GAME_MESSAGE_EVENT =" + responseParam.GetDump());
                if (GameMessageEventer != null)
                {
                    GameMessageEventer(responseParam);
                }
                break;
            case Constants.EventType.REMATCH_REQUEST:
                Debug.Log("Constants.EventType.REMATCH_REQUEST =" + responseParam.GetDump());
                if (RematchEventer != null)
                {
                    RematchEventer(responseParam);
                }
                break;
            case Constants.EventType.REMATCH_REQUEST_ACCEPTED:
                Debug.Log("Constants.EventType.REMATCH_REQUEST_ACCEPTED =" + responseParam.GetDump());
                if (RematchAcceptEventer != null)
                {
                    RematchAcceptEventer(responseParam);
                }
                break;

            case Constants.EventType.DECK_SHUFFLED:
                Debug.Log("Constants.EventType.DECK_SHUFFLED=" + responseParam.GetDump());
                if (ServerManager.DeckShuffledEventer != null)
                {
                    ServerManager.DeckShuffledEventer(responseParam);
                }
                break;
            case Constants.ClientRequestType.JOIN_BACK:
                Debug.Log("Constants.ClientRequestType.JOIN_BACK =" + responseParam.GetDump());
                if (JoinBackEventer != null)
                {
                    JoinBackEventer(responseParam);
                }
                break;
            case Constants.ClientRequestType.REGISTER_PLAYER_IN_TOURNAMENT:
                Debug.Log("Constants.ClientRequestType.REGISTER_PLAYER_IN_TOURNAMENT =" + responseParam.GetDump());
                if (RegisterTournaPlayerEventer != null)
                {
                    RegisterTournaPlayerEventer(responseParam);
                }
                break;
            // Unregister replies go to the register event, so those listeners must tell the two
            // apart from the reply.
            case Constants.ClientRequestType.UN_REGISTER_PLAYER_IN_TOURNAMENT:
                Debug.Log("Constants.ClientRequestType.UN_REGISTER_PLAYER_IN_TOURNAMENT =" + responseParam.GetDump());
                if (RegisterTournaPlayerEventer != null)
                {
                    RegisterTournaPlayerEventer(responseParam);
                }
                break;
            // Cancel replies have their own event, unlike unregister.
            case Constants.ClientRequestType.CANCEL_TOURNAMENT_REGISTRATION:
                Debug.Log("Constants.ClientRequestType.CANCEL_TOURNAMENT_REGISTRATION =" + responseParam.GetDump());
                if (CancelTournaPlayerEventer != null)
                {
                    CancelTournaPlayerEventer(responseParam);
                }
                break;
            case Constants.ClientRequestType.TOURNAMENT_LEADER_BOARD:
                if (TournaLeaderBoardEventer != null)
                {
                    TournaLeaderBoardEventer(responseParam);
                }
                break;
            case Constants.ClientRequestType.TOURNAMENT_TABLES_INFO:
                if (TournaTableInfoEventer != null)
                {
                    TournaTableInfoEventer(responseParam);
                }
                break;
            // Tournament detail replies feed two events, the detail view and the lobby record
            // updater.
            case Constants.ClientRequestType.TOURNAMENT_MODEL_DATA:
                if (TournaDetailEventer != null)
                {
                    TournaDetailEventer(responseParam);
                }
                if (GameRecordTournaUpdate != null)
                {
                    GameRecordTournaUpdate(responseParam);
                }
                break;
            case Constants.ClientRequestType.TOURNAMEMT_LEVEL_DATA_EVENT:
                if (TournamentLevelDataEventer != null)
                {
                    TournamentLevelDataEventer(responseParam);
                }
                break;
            case Constants.EventType.INFO_MSG:
                Debug.Log("Constants.EventType.INFO_MSG =" + responseParam.GetDump());
                if (InfoMessageEventer != null)
                {
                    InfoMessageEventer(responseParam);
                }
                break;
            // Server push of the save-bet-and-split offer; the user's answer is sent with
            // saveBetAndSplitChoiceRequest and comes back in the next case.
            case Constants.EventType.SAVE_BET_AND_SPLIT:
                Debug.Log("Constants.EventType.SAVE_BET_AND_SPLIT =" + responseParam.GetDump());
                if (SaveBetAndSplitEventer != null)
                {
                    SaveBetAndSplitEventer(responseParam);
                }
                break;
            case Constants.ClientRequestType.SAVE_BET_AND_SPLIT_USER_CHOICE:
                Debug.Log("Constants.EventType.SAVE_BET_AND_SPLIT_USER_CHOICE =" + responseParam.GetDump());
                if (SaveBetAndSplitChoiceEventer != null)
                {
                    SaveBetAndSplitChoiceEventer(responseParam);
                }
                break;
            case Constants.ClientRequestType.LEADER_BOARD_REQUEST:
                Debug.Log("Constants.ClientRequestType.LEADER_BOARD_REQUEST=" + responseParam.GetDump());
                if (LeaderBoardLobbyEventer != null)
                {
                    LeaderBoardLobbyEventer(responseParam);
                }
                break;
            // OTP replies are forwarded without checks; listeners read the opcode themselves.
            case Constants.ClientRequestType.RESEND_OTP_REQUEST:
                if (ServerManager.ResendOtpEventer != null)
                {
                    ServerManager.ResendOtpEventer(responseParam);
                }
                break;
            case Constants.ClientRequestType.VERIFY_OTP_REQUEST:
                if (VerifyOtpEventer != null)
                {
                    VerifyOtpEventer(responseParam);
                }
                break;
            case Constants.EventType.GAME_PLAYER_LIST_UPDATED_DATA:
                Debug.Log("Constants.EventType.GAME_PLAYER_LIST_UPDATED_DATA =" + responseParam.GetDump());
                if (PlayerListUpdateDataEventer != null)
                {
                    PlayerListUpdateDataEventer(responseParam);
                }
                break;
            // Private table lists, whether fetched whole or searched, are parsed the same way:
            // each row becomes a GameRecord sorted into one of four lists by sub-type, then both
            // the grouped lists and the raw reply are handed to listeners.
            case Constants.ClientRequestType.FIND_PRIVATE_TABLE_LIST:
            case Constants.ClientRequestType.GET_PRIVATE_TABLE_LIST:
                Debug.Log("Constants.ClientRequestType.GET_PRIVATE_TABLE_LIST =" + responseParam.GetDump());
                if (responseParam.GetUtfString(Constants.JsonField.OPCODE) == Constants.StatusCode.SUCCESS)
                {
                    List<GameRecord> pointList = new List<GameRecord>();
                    List<GameRecord> poolList = new List<GameRecord>();
                    List<GameRecord> dealList = new List<GameRecord>();
                    List<GameRecord> gunList = new List<GameRecord>();
                    // A successful reply must contain PRIVATE_TABLE_LIST, because its Count is
                    // read without a null check.
                    ISFSArray list = responseParam.GetSFSArray("PRIVATE_TABLE_LIST");
                    ISFSObject obj = null;
                    GameRecord g = null;
                    for (int i = 0; i < list.Count; i++)
                    {
                        obj = (SFSObject)list.GetSFSObject(i);
                        g = new GameRecord();
                        g.gameId = obj.GetUtfString("GAME_ID");
                        g.minPlayer = obj.GetUtfString("MIN_PLAYERS");
                        g.totalPlayer = obj.GetUtfString("TOTAL_PLAYER_COUNT");
                        g.gameSubType = obj.GetUtfString("GAME_SUB_TYPE");
                        g.roomName = obj.GetUtfString("ROOM_NAME");
                        g.minBuyin = obj.GetUtfString("MIN_BUY_IN");
                        g.gameType = obj.GetUtfString("GAME_TYPE");
                        g.winPrize = obj.GetUtfString("WIN_PRIZE");
                        g.createdByUser = obj.GetUtfString("USER_NAME");
                        // The start time is the sum of the creation time and the start delay,
                        // parsed as long and stored as a string: "1000" and "300" give "1300".
                        // Either value missing or not numeric makes long.Parse throw.
                        g.gameStartTime = (long.Parse(obj.GetUtfString("CREATED_TIME")) + long.Parse(obj.GetUtfString("GAME_START_DELAY_TIME"))) + "";
                        g.gameStartDelayTime = obj.GetUtfString("GAME_START_DELAY_TIME");
                        g.bet = obj.GetUtfString("BET");
                        g.maxPlayer = obj.GetUtfString("MAX_PLAYERS");
                        g.regTable = obj.GetUtfString("REG_TABLE");
                        g.status = obj.GetUtfString("GAME_STATUS");
                        g.tableStatus = obj.GetUtfString("TABLE_STATUS");
                        g.maxBuyin = obj.GetUtfString("MAX_BUY_IN");
                        // Sub-type decides the list: PRJ goes to points, 101 and 201 to pools, BT2
                        // and BT3 to deals, GUN to gun; rows with any other sub-type are left out
                        // of all four lists but stay in the raw reply given to
                        // PrivateTableListEventer.
                        if (g.gameSubType == "PRJ")
                        {
                            pointList.Add(g);
                        }
                        else if (g.gameSubType == "101")
                        {
                            poolList.Add(g);
                        }
                        else if (g.gameSubType == "201")
                        {
                            poolList.Add(g);
                        }
                        else if (g.gameSubType == "BT2")
                        {
                            dealList.Add(g);
                        }
                        else if (g.gameSubType == "BT3")
                        {
                            dealList.Add(g);
                        }
                        else if (g.gameSubType == "GUN")
                        {
                            gunList.Add(g);
                        }
                    }
                    if (PrivateGameListEventer != null)
                    {
                        PrivateGameListEventer(pointList, poolList, dealList, gunList);
                    }
                    if (PrivateTableListEventer != null)
                    {
                        PrivateTableListEventer(responseParam);
                    }
                }
                else
                {
                    // On failure the message is read and discarded; no listener is raised.
                    responseParam.GetUtfString(Constants.JsonField.RESULT_MESSAGE);
                }
                break;
            // Cash lobby list. Five arrays are parsed into records typed PLAY_FOR_CASH, the
            // lobby's player totals are updated per category and overall, and the grouped lists go
            // to the event while the combined list goes to the stored callback.
            case Constants.ClientRequestType.GET_PLAY_FOR_CASH_LIST:
                Debug.Log("Constants.ClientRequestType.GET_PLAY_FOR_CASH_LIST=" + responseParam.GetDump());
                if (responseParam.GetUtfString(Constants.JsonField.OPCODE) == Constants.StatusCode.SUCCESS)
                {
                    List<GameRecord> pointList = new List<GameRecord>();
                    List<GameRecord> poolList = new List<GameRecord>();
                    List<GameRecord> dealList = new List<GameRecord>();
                    List<GameRecord> gunList = new List<GameRecord>();
                    // All five arrays must be present in a success reply, since each loop reads
                    // Count without a null check.
                    ISFSArray pointArray = responseParam.GetSFSArray("GAME_LIST_PRJ");
                    ISFSArray pool201Array = responseParam.GetSFSArray("GAME_LIST_201");
                    ISFSArray pool101Array = responseParam.GetSFSArray("GAME_LIST_101");
                    ISFSArray bestOfXArray = responseParam.GetSFSArray("GAME_LIST_BEST_OF_X");
                    ISFSArray gunShotArray = responseParam.GetSFSArray("GAME_LIST_GUN_SHOT");
                    GameRecord record = null;
                    ISFSObject obj = null;
                    for (int i = 0; i < pointArray.Count; i++)
                    {
                        obj = (SFSObject)pointArray.GetSFSObject(i);
                        record = new GameRecord();
                        // Every record is typed by the request that produced it rather than by a
                        // field in the row.
                        record.gameType = Constants.ResponseValue.PLAY_FOR_CASH;
                        record.gameId = obj.GetUtfString("GAME_ID");
                        record.bet = obj.GetUtfString("BET");
                        record.gameSubType = obj.GetUtfString("GAME_SUB_TYPE");
                        record.maxPlayer = obj.GetUtfString("MAX_PLAYERS");
                        record.minBuyin = obj.GetUtfString("MIN_BUY_IN");
                        record.maxBuyin = obj.GetUtfString("MAX_BUY_IN");
                        record.minPlayer = obj.GetUtfString("MIN_PLAYERS");
                        record.winPrize = obj.GetUtfString("WIN_PRIZE");
                        record.regTable = "0";
                        record.status = obj.GetUtfString("TABLE_STATUS");
                        record.totalPlayer = obj.GetUtfString("GROUP_PLAYER_COUNT");
                        // Player names are copied by index into record.users, an array whose
                        // capacity is set by GameRecord.
                        ISFSArray sfsArray = (SFSArray)obj.GetSFSArray("GROUP_PLAYER_LIST");
                        for (int j = 0; j < sfsArray.Count; j++)
                        {
                            record.users[j] = sfsArray.GetUtfString(j);
                        }
                        pointList.Add(record);
                        // Totals are recalculated after every added row, so once the loop ends the
                        // counter reflects the whole category.
                        LobbyView.instance.SetTotalPlayersCountOnLobby(LobbyView.instance.cashPointTotalPlayer, pointList);
                    }
                    // The 201 and 101 arrays both feed poolList and the same pool counter.
                    for (int i = 0; i < pool201Array.Count; i++)
                    {
                        obj = (SFSObject)pool201Array.GetSFSObject(i);
                        record = new GameRecord();
                        record.gameType = Constants.ResponseValue.PLAY_FOR_CASH;
                        record.gameId = obj.GetUtfString("GAME_ID");
                        record.bet = obj.GetUtfString("BET");
                        record.gameSubType = obj.GetUtfString("GAME_SUB_TYPE");
                        record.maxPlayer = obj.GetUtfString("MAX_PLAYERS");
                        record.minBuyin = obj.GetUtfString("MIN_BUY_IN");
                        record.maxBuyin = obj.GetUtfString("MAX_BUY_IN");
                        record.minPlayer = obj.GetUtfString("MIN_PLAYERS");
                        record.winPrize = obj.GetUtfString("WIN_PRIZE");
                        record.regTable = "0";
                        record.status = obj.GetUtfString("TABLE_STATUS");
                        record.totalPlayer = obj.GetUtfString("GROUP_PLAYER_COUNT");
                        ISFSArray sfsArray = (SFSArray)obj.GetSFSArray("GROUP_PLAYER_LIST");
                        for (int j = 0; j < sfsArray.Count; j++)
                        {
                            record.users[j] = sfsArray.GetUtfString(j);
                        }
                        poolList.Add(record);
                        LobbyView.instance.SetTotalPlayersCountOnLobby(LobbyView.instance.cashPoolTotalPlayer, poolList);
                    }
                    for (int i = 0; i < pool101Array.Count; i++)
                    {
                        obj = (SFSObject)pool101Array.GetSFSObject(i);
                        record = new GameRecord();
                        record.gameType = Constants.ResponseValue.PLAY_FOR_CASH;
                        record.gameId = obj.GetUtfString("GAME_ID");
                        record.bet = obj.GetUtfString("BET");
                        record.gameSubType = obj.GetUtfString("GAME_SUB_TYPE");
                        record.maxPlayer = obj.GetUtfString("MAX_PLAYERS");
                        record.minBuyin = obj.GetUtfString("MIN_BUY_IN");
                        record.maxBuyin = obj.GetUtfString("MAX_BUY_IN");
                        record.minPlayer = obj.GetUtfString("MIN_PLAYERS");
                        record.winPrize = obj.GetUtfString("WIN_PRIZE");
                        record.regTable = "0";
                        record.status = obj.GetUtfString("TABLE_STATUS");
                        record.totalPlayer = obj.GetUtfString("GROUP_PLAYER_COUNT");
                        ISFSArray sfsArray = (SFSArray)obj.GetSFSArray("GROUP_PLAYER_LIST");
                        for (int j = 0; j < sfsArray.Count; j++)
                        {
                            record.users[j] = sfsArray.GetUtfString(j);
                        }
                        poolList.Add(record);
                        LobbyView.instance.SetTotalPlayersCountOnLobby(LobbyView.instance.cashPoolTotalPlayer, poolList);
                    }
                    for (int i = 0; i < bestOfXArray.Count; i++)
                    {
                        obj = (SFSObject)bestOfXArray.GetSFSObject(i);
                        record = new GameRecord();
                        record.gameType = Constants.ResponseValue.PLAY_FOR_CASH;
                        record.gameId = obj.GetUtfString("GAME_ID");
                        record.bet = obj.GetUtfString("BET");
                        record.gameSubType = obj.GetUtfString("GAME_SUB_TYPE");
                        record.maxPlayer = obj.GetUtfString("MAX_PLAYERS");
                        record.minBuyin = obj.GetUtfString("MIN_BUY_IN");
                        record.maxBuyin = obj.GetUtfString("MAX_BUY_IN");
                        record.minPlayer = obj.GetUtfString("MIN_PLAYERS");
                        record.winPrize = obj.GetUtfString("WIN_PRIZE");
                        record.regTable = "0";
                        record.status = obj.GetUtfString("TABLE_STATUS");
                        record.totalPlayer = obj.GetUtfString("GROUP_PLAYER_COUNT");
                        ISFSArray sfsArray = (SFSArray)obj.GetSFSArray("GROUP_PLAYER_LIST");
                        for (int j = 0; j < sfsArray.Count; j++)
                        {
                            record.users[j] = sfsArray.GetUtfString(j);
                        }
                        dealList.Add(record);
                        LobbyView.instance.SetTotalPlayersCountOnLobby(LobbyView.instance.cashDealTotalPlayer, dealList);
                    }
                    for (int i = 0; i < gunShotArray.Count; i++)
                    {
                        obj = (SFSObject)gunShotArray.GetSFSObject(i);
                        record = new GameRecord();
                        record.gameType = Constants.ResponseValue.PLAY_FOR_CASH;
                        record.gameId = obj.GetUtfString("GAME_ID");
                        record.bet = obj.GetUtfString("BET");
                        record.gameSubType = obj.GetUtfString("GAME_SUB_TYPE");
                        record.maxPlayer = obj.GetUtfString("MAX_PLAYERS");
                        record.minBuyin = obj.GetUtfString("MIN_BUY_IN");
                        record.maxBuyin = obj.GetUtfString("MAX_BUY_IN");
                        record.minPlayer = obj.GetUtfString("MIN_PLAYERS");
                        record.winPrize = obj.GetUtfString("WIN_PRIZE");
                        record.regTable = "0";
                        record.status = obj.GetUtfString("TABLE_STATUS");
                        record.totalPlayer = obj.GetUtfString("GROUP_PLAYER_COUNT");
                        ISFSArray sfsArray = (SFSArray)obj.GetSFSArray("GROUP_PLAYER_LIST");
                        for (int j = 0; j < sfsArray.Count; j++)
                        {
                            record.users[j] = sfsArray.GetUtfString(j);
                        }
                        gunList.Add(record);
                        LobbyView.instance.SetTotalPlayersCountOnLobby(LobbyView.instance.cashGunTotalPlayer, gunList);
                    }
                    obj = null;
                    record = null;
                    // The combined list keeps the order points, pools, deals, gun and drives the
                    // overall cash player total.
                    List<GameRecord> templist = new List<GameRecord>(pointList);
                    templist.AddRange(poolList);
                    templist.AddRange(dealList);
                    templist.AddRange(gunList);
                    LobbyView.instance.SetTotalPlayersCountOnLobby(LobbyView.instance.cashTotalPlayer, templist);
                    
                    if (ServerManager.CashGameListEventer != null)
                    {
                        ServerManager.CashGameListEventer(pointList, poolList, dealList, gunList);
                    }
                    // The callback receives a new ArrayList copy of the combined list and no
                    // error.
                    if (this.cashList != null)
                        this.cashList(new ArrayList(templist), null);
                }
                else
                {
                    // On failure the message is read and discarded, and neither the event nor
                    // cashList is called.
                    responseParam.GetUtfString(Constants.JsonField.RESULT_MESSAGE);
                }
                break;
            // Fun lobby list: same parsing as the cash list, except records are typed PLAY_FOR_FUN
            // and the Fun counters on the lobby are updated.
            case Constants.ClientRequestType.GET_PLAY_FOR_FUN_LIST:
                Debug.Log("Constants.ClientRequestType.GET_PLAY_FOR_FUN_LIST=" + responseParam.GetDump());
                if (responseParam.GetUtfString(Constants.JsonField.OPCODE) == Constants.StatusCode.SUCCESS)
                {
                    List<GameRecord> pointList = new List<GameRecord>();
                    List<GameRecord> poolList = new List<GameRecord>();
                    List<GameRecord> dealList = new List<GameRecord>();
                    List<GameRecord> gunList = new List<GameRecord>();
                    ISFSArray pointArray = responseParam.GetSFSArray("GAME_LIST_PRJ");
                    ISFSArray pool201Array = responseParam.GetSFSArray("GAME_LIST_201");
                    ISFSArray pool101Array = responseParam.GetSFSArray("GAME_LIST_101");
                    ISFSArray bestOfXArray = responseParam.GetSFSArray("GAME_LIST_BEST_OF_X");
                    ISFSArray gunShotArray = responseParam.GetSFSArray("GAME_LIST_GUN_SHOT");
                    GameRecord record = null;
                    ISFSObject obj = null;
                    for (int i = 0; i < pointArray.Count; i++)
                    {
                        obj = (SFSObject)pointArray.GetSFSObject(i);
                        record = new GameRecord();
                        record.gameType = Constants.ResponseValue.PLAY_FOR_FUN;
                        record.gameId = obj.GetUtfString("GAME_ID");
                        record.bet = obj.GetUtfString("BET");
                        record.gameSubType = obj.GetUtfString("GAME_SUB_TYPE");
                        record.maxPlayer = obj.GetUtfString("MAX_PLAYERS");
                        record.minBuyin = obj.GetUtfString("MIN_BUY_IN");
                        record.maxBuyin = obj.GetUtfString("MAX_BUY_IN");
                        record.minPlayer = obj.GetUtfString("MIN_PLAYERS");
                        record.winPrize = obj.GetUtfString("WIN_PRIZE");
                        record.regTable = "0";
                        record.status = obj.GetUtfString("TABLE_STATUS");
                        record.totalPlayer = obj.GetUtfString("GROUP_PLAYER_COUNT");
                        ISFSArray sfsArray = (SFSArray)obj.GetSFSArray("GROUP_PLAYER_LIST");
                        for (int j = 0; j < sfsArray.Count; j++)
                        {
                            record.users[j] = sfsArray.GetUtfString(j);
                        }
                        pointList.Add(record);
                        LobbyView.instance.SetTotalPlayersCountOnLobby(LobbyView.instance.FunPointTotalPlayer, pointList);
                    }
                    for (int i = 0; i < pool201Array.Count; i++)
                    {
                        obj = (SFSObject)pool201Array.GetSFSObject(i);
                        record = new GameRecord();
                        record.gameType = Constants.ResponseValue.PLAY_FOR_FUN;
                        record.gameId = obj.GetUtfString("GAME_ID");
                        record.bet = obj.GetUtfString("BET");
                        record.gameSubType = obj.GetUtfString("GAME_SUB_TYPE");
                        record.maxPlayer = obj.GetUtfString("MAX_PLAYERS");
                        record.minBuyin = obj.GetUtfString("MIN_BUY_IN");
                        record.maxBuyin = obj.GetUtfString("MAX_BUY_IN");
                        record.minPlayer = obj.GetUtfString("MIN_PLAYERS");
                        record.winPrize = obj.GetUtfString("WIN_PRIZE");
                        record.regTable = "0";
                        record.status = obj.GetUtfString("TABLE_STATUS");
                        record.totalPlayer = obj.GetUtfString("GROUP_PLAYER_COUNT");
                        ISFSArray sfsArray = (SFSArray)obj.GetSFSArray("GROUP_PLAYER_LIST");
                        for (int j = 0; j < sfsArray.Count; j++)
                        {
                            record.users[j] = sfsArray.GetUtfString(j);
                        }
                        poolList.Add(record);
                        LobbyView.instance.SetTotalPlayersCountOnLobby(LobbyView.instance.FunPoolTotalPlayer, poolList);
                    }
                    for (int i = 0; i < pool101Array.Count; i++)
                    {
                        obj = (SFSObject)pool101Array.GetSFSObject(i);
                        record = new GameRecord();
                        record.gameType = Constants.ResponseValue.PLAY_FOR_FUN;
                        record.gameId = obj.GetUtfString("GAME_ID");
                        record.bet = obj.GetUtfString("BET");
                        record.gameSubType = obj.GetUtfString("GAME_SUB_TYPE");
                        record.maxPlayer = obj.GetUtfString("MAX_PLAYERS");
                        record.minBuyin = obj.GetUtfString("MIN_BUY_IN");
                        record.maxBuyin = obj.GetUtfString("MAX_BUY_IN");
                        record.minPlayer = obj.GetUtfString("MIN_PLAYERS");
                        record.winPrize = obj.GetUtfString("WIN_PRIZE");
                        record.regTable = "0";
                        record.status = obj.GetUtfString("TABLE_STATUS");
                        record.totalPlayer = obj.GetUtfString("GROUP_PLAYER_COUNT");
                        ISFSArray sfsArray = (SFSArray)obj.GetSFSArray("GROUP_PLAYER_LIST");
                        for (int j = 0; j < sfsArray.Count; j++)
                        {
                            record.users[j] = sfsArray.GetUtfString(j);
                        }
                        poolList.Add(record);
                        LobbyView.instance.SetTotalPlayersCountOnLobby(LobbyView.instance.FunPoolTotalPlayer, poolList);
                    }
                    for (int i = 0; i < bestOfXArray.Count; i++)
                    {
                        obj = (SFSObject)bestOfXArray.GetSFSObject(i);
                        record = new GameRecord();
                        record.gameType = Constants.ResponseValue.PLAY_FOR_FUN;
                        record.gameId = obj.GetUtfString("GAME_ID");
                        record.bet = obj.GetUtfString("BET");
                        record.gameSubType = obj.GetUtfString("GAME_SUB_TYPE");
                        record.maxPlayer = obj.GetUtfString("MAX_PLAYERS");
                        record.minBuyin = obj.GetUtfString("MIN_BUY_IN");
                        record.maxBuyin = obj.GetUtfString("MAX_BUY_IN");
                        record.minPlayer = obj.GetUtfString("MIN_PLAYERS");
                        record.winPrize = obj.GetUtfString("WIN_PRIZE");
                        record.regTable = "0";
                        record.status = obj.GetUtfString("TABLE_STATUS");
                        record.totalPlayer = obj.GetUtfString("GROUP_PLAYER_COUNT");
                        ISFSArray sfsArray = (SFSArray)obj.GetSFSArray("GROUP_PLAYER_LIST");
                        for (int j = 0; j < sfsArray.Count; j++)
                        {
                            record.users[j] = sfsArray.GetUtfString(j);
                        }
                        dealList.Add(record);
                        LobbyView.instance.SetTotalPlayersCountOnLobby(LobbyView.instance.FunDealTotalPlayer, dealList);
                    }
                    for (int i = 0; i < gunShotArray.Count; i++)
                    {
                        obj = (SFSObject)gunShotArray.GetSFSObject(i);
                        record = new GameRecord();
                        record.gameType = Constants.ResponseValue.PLAY_FOR_FUN;
                        record.gameId = obj.GetUtfString("GAME_ID");
                        record.bet = obj.GetUtfString("BET");
                        record.gameSubType = obj.GetUtfString("GAME_SUB_TYPE");
                        record.maxPlayer = obj.GetUtfString("MAX_PLAYERS");
                        record.minBuyin = obj.GetUtfString("MIN_BUY_IN");
                        record.maxBuyin = obj.GetUtfString("MAX_BUY_IN");
                        record.minPlayer = obj.GetUtfString("MIN_PLAYERS");
                        record.winPrize = obj.GetUtfString("WIN_PRIZE");
                        record.regTable = "0";
                        record.status = obj.GetUtfString("TABLE_STATUS");
                        record.totalPlayer = obj.GetUtfString("GROUP_PLAYER_COUNT");
                        ISFSArray sfsArray = (SFSArray)obj.GetSFSArray("GROUP_PLAYER_LIST");
                        for (int j = 0; j < sfsArray.Count; j++)
                        {
                            record.users[j] = sfsArray.GetUtfString(j);
                        }
                        gunList.Add(record);
                        LobbyView.instance.SetTotalPlayersCountOnLobby(LobbyView.instance.FungunTotalPlayer, gunList);
                    }
                    // The combined fun list, in the order points, pools, deals, gun, drives the
                    // overall fun total and the callback.
                    List<GameRecord> funList = new List<GameRecord>(pointList);
                    funList.AddRange(poolList);
                    funList.AddRange(dealList);
                    funList.AddRange(gunList);
                    LobbyView.instance.SetTotalPlayersCountOnLobby(LobbyView.instance.FunTotalPlayer, funList);
                    if (ServerManager.FunGameListEventer != null)
                    {
                        ServerManager.FunGameListEventer(pointList, poolList, dealList, gunList);
                    }
                    if (this.funList != null)
                        this.funList(new ArrayList(funList), null);
                }
                else
                {
                    // As with cash, a failure produces no event or callback.
                    responseParam.GetUtfString(Constants.JsonField.RESULT_MESSAGE);
                }
                break;
            // Tournament list: each entry becomes a GameRecord typed "TOURNAMENT" with tournament
            // fields mapped onto the shared record, split into cash, free and damaka lists by
            // sub-type.
            case Constants.ClientRequestType.GET_TOURNAMENT_LIST:
                Debug.Log("Constants.ClientRequestType.GET_TOURNAMENT_LIST=" + responseParam.GetDump());
                if (responseParam.GetUtfString(Constants.JsonField.OPCODE) == Constants.StatusCode.SUCCESS)
                {
                    List<GameRecord> tournaCashList = new List<GameRecord>();
                    List<GameRecord> tournaFreeList = new List<GameRecord>();
                    List<GameRecord> tournaDhamakaList = new List<GameRecord>();
                    ISFSArray tournaList = responseParam.GetSFSArray("TOURNAMENT_LIST");
                    GameRecord tournaRecord = null;
                    ISFSObject objTournaIn = null;
                    // A successful reply must contain TOURNAMENT_LIST, because Size is called
                    // without a null check.
                    for (int i = 0; i < tournaList.Size(); i++)
                    {
                        objTournaIn = (SFSObject)tournaList.GetSFSObject(i);
                        tournaRecord = new GameRecord();
                        tournaRecord.gameType = "TOURNAMENT";
                        // The tournament id is stored as both gameId and tournaId, so code written
                        // for tables can still key records by gameId.
                        tournaRecord.gameId = objTournaIn.GetUtfString(Constants.JsonField.TOURNAMENT_ID);
                        tournaRecord.tournaId = objTournaIn.GetUtfString(Constants.JsonField.TOURNAMENT_ID);
                        tournaRecord.tournaTitle = objTournaIn.GetUtfString(Constants.JsonField.TOURNAMENT_TITLE);
                        tournaRecord.bet = objTournaIn.GetUtfString(Constants.JsonField.TOURNAMENT_ENTRY);
                        tournaRecord.gameSubType = objTournaIn.GetUtfString(Constants.JsonField.TOURNAMENT_TYPE);
                        tournaRecord.maxPlayer = objTournaIn.GetUtfString(Constants.JsonField.TOURNAMENT_MAX_PLAYERS);
                        // For tournaments regTable holds the registered-player count rather than
                        // the table registration flag used by lobby records.
                        tournaRecord.regTable = objTournaIn.GetUtfString(Constants.JsonField.TOURNAMENT_REGISTERED_PLAYER_COUNT);
                        tournaRecord.cashPrize = objTournaIn.GetUtfString(Constants.JsonField.TOURNAMENT_CASH_PRIZE);
                        tournaRecord.startDate = objTournaIn.GetUtfString(Constants.JsonField.TOURNAMENT_DATE_TIME);
                        tournaRecord.description = objTournaIn.GetUtfString(Constants.JsonField.TOURNAMENT_DESCRIPTION);
                        tournaRecord.noOfPrice = objTournaIn.GetUtfString(Constants.JsonField.TOURNAMENT_NUM_PRIZE);
                        tournaRecord.isRegistered = objTournaIn.GetUtfString(Constants.JsonField.IS_REGISTERED_IN_TOURNAMENT);
                        tournaRecord.status = objTournaIn.GetUtfString(Constants.JsonField.TOURNAMENT_STATUS);
                        tournaRecord.gameRegDate = objTournaIn.GetUtfString(Constants.JsonField.TOURNAMENT_REG_START_DATE);
                        tournaRecord.tournaLevel = objTournaIn.GetUtfString(Constants.JsonField.TOURNAMENT_NUM_LEVELS);
                        // The raw entry is kept on the record so detail screens can read fields
                        // not copied above.
                        tournaRecord.ISFSObject = objTournaIn;
                        // Matching is exact and case-sensitive: "Cash" would not match and the
                        // entry would be left out.
                        if (tournaRecord.gameSubType == "cash")
                        {
                            tournaCashList.Add(tournaRecord);
                        }
                        else if (tournaRecord.gameSubType == "free")
                        {
                            tournaFreeList.Add(tournaRecord);
                        }
                        else if (tournaRecord.gameSubType == "damaka")
                        {
                            tournaDhamakaList.Add(tournaRecord);
                        }
                    }
                    if (TournaGameListEventer != null)
                    {
                        TournaGameListEventer(tournaCashList, tournaFreeList, tournaDhamakaList);
                    }
                    // The callback receives the three lists joined in the order cash, free,
                    // damaka.
                    List<GameRecord> tournaAll = new List<GameRecord>(tournaCashList);
                    tournaAll.AddRange(tournaFreeList);
                    tournaAll.AddRange(tournaDhamakaList);
                    if (this.tournaList != null)
                        this.tournaList(new ArrayList(tournaAll), null);
                    tournaRecord = null;
                    objTournaIn = null;
                }

                else
                {
                    // Unlike the lobby lists, a failed tournament reply still reaches the
                    // callback, with a null list and the server message.
                    string err = responseParam.GetUtfString(Constants.JsonField.RESULT_MESSAGE);
                    if (this.tournaList != null)
                        this.tournaList(null, err);
                }
                break;
            // Unknown commands are logged with their payload and otherwise ignored.
            default:
                Debug.Log("Event Received Failed \"" + responseCmd + "\"");
                Debug.Log("Event Received Failed Values=" + responseParam.GetDump());
                break;
        }
    }

    /// <summary>
    /// Mobile login request: the number goes in the user-name field together with the referral code
    /// and Unity's device identifier; the reply arrives as MOBILE_LOGIN and is only forwarded to
    /// OnMobileLoginEvent.
    /// </summary>
    public void mobileLogin(string mobileno, string referralCode)
    {
        Debug.Log("mobileLogin for " + mobileno);
        ISFSObject param = new SFSObject();
        param.PutUtfString(Constants.JsonField.USER_NAME, mobileno);
        param.PutUtfString(Constants.JsonField.REFERAL_CODE, referralCode);
        param.PutUtfString(Constants.JsonField.DEVICE_ID, SystemInfo.deviceUniqueIdentifier);
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.MOBILE_LOGIN, param));
        }
    }

    /// <summary>
    /// Registration. It stores the callback and zone name, sends a zone login under the new name
    /// and then the REGISTRATION extension request; the reply is handled by the REGISTRATION case,
    /// which then sends a zone logout so OnLogout logs in again under the registered name.
    /// </summary>
    public void SfsCustomSignUp(string email, string username, string password, string regType, string session = "SESSION_ID_PLACEHOLDER", string referalcode = "", string name = "", string profileImage = "", LoginResponse res = null)
    {
        Debug.Log("SignUp= Start");
        this.loginResponse = res;
        sfsUserName = username;
        if (sfs != null && sfs.IsConnected)
        {
            // The zone login goes first so the session already carries the new name when the
            // registration is processed.
            sfs.Send(new LoginRequest(username, Constants.ServerConfig.GUEST_TEMP_PASSWORD, Constants.ServerConfig.ZoneName));
        }
        ISFSObject param = new SFSObject();
        param.PutUtfString(Constants.JsonField.EMAIL, email);
        param.PutUtfString(Constants.JsonField.PASSWORD, password);
        param.PutUtfString(Constants.JsonField.USER_NAME, username);
        param.PutUtfString(Constants.JsonField.REG_TYPE, regType);
        // The session value is sent as given, or the default literal when the caller passes none.
        param.PutUtfString(Constants.JsonField.SESSION_ID_PHP, session);
        param.PutUtfString(Constants.JsonField.REFERAL_CODE_PHP, referalcode);
        param.PutUtfString(Constants.JsonField.PLAYER_NAME, name);
        param.PutUtfString(Constants.JsonField.PLAYER_PICTURE, profileImage);
        Debug.Log("SignUp=" + username);
        if (sfs != null && sfs.IsConnected)
        {
            // Nothing is sent when the client is disconnected, and no callback is made in that
            // case.
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.REGISTRATION, param));
        }
        Debug.Log("Registration");
    }

    /// <summary>
    /// Custom login: stores the callback and zone name, then sends the LOGIN extension request. The
    /// zone session itself is only renamed if the reply reports a different user name.
    /// </summary>
    public void SfsCustomLogin(string username, string password, string session = "SESSION_ID_PLACEHOLDER", LoginResponse res = null)
    {
        this.loginResponse = res;
        sfsUserName = username;
        ISFSObject param = new SFSObject();
        param.PutUtfString(Constants.JsonField.PASSWORD, password);
        param.PutUtfString(Constants.JsonField.USER_NAME, username);
        param.PutUtfString(Constants.JsonField.SESSION_ID_PHP, session);
        Debug.Log("Login=" + username);
        if (sfs != null && sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.LOGIN, param));
        }
        Debug.Log("Login");
    }

    /// <summary>
    /// Login by session alone. sfsUserName is not changed here; the LOGIN reply switches it and
    /// re-logs the zone if the server's name differs.
    /// </summary>
    public void SfsCustomLoginViaSession(string session, LoginResponse res)
    {
        this.loginResponse = res;
        ISFSObject param = new SFSObject();
        param.PutUtfString(Constants.JsonField.SESSION_ID_PHP, session);
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.LOGIN, param));
        }
        Debug.Log("Login with session");
    }
    /// <summary>
    /// Asks for the full user record. It replaces the shared login callback, so internal callers
    /// pass this.loginResponse to keep it; the reply is parsed by the GET_USER_INFO case.
    /// </summary>
    public void getUserInfo(string userid, LoginResponse res)
    {
        ISFSObject param = new SFSObject();
        param.PutUtfString(Constants.JsonField.USER_ID, userid);
        this.loginResponse = res;
        if (sfs != null && sfs.IsConnected) sfs.Send(new ExtensionRequest(Constants.ClientRequestType.GET_USER_INFO, param));
        Debug.Log("GetUserInfo Request");
    }

    /// <summary>
    /// Local logout. It clears the zone name, sends a zone logout, clears the stored user id and
    /// calls the callback at once without waiting for the server.
    /// </summary>
    public void logout(string userid, LoginResponse res)
    {
        sfsUserName = "";
        this.loginResponse = res;
        Debug.Log("Logout user id=" + userid);
        ISFSObject param = new SFSObject();
        param.PutUtfString(Constants.JsonField.USER_ID, userid);
        sfsUserName = "";
        if (sfs != null && sfs.IsConnected)
        {
            // OnLogout answers this logout by logging in again under the now-cleared name.
            sfs.Send(new LogoutRequest());
        }
        PlayerPrefs.SetString(Constants.PrefsKey.USER_ID, "");
        // The callback gets a null user and no message, with true as the third argument.
        if (this.loginResponse != null)
            loginResponse(null, null, true);
        Debug.Log("LogoutRequest<>");
    }

    /// <summary>
    /// Stores the callback and asks for the cash list; the reply is parsed by the
    /// GET_PLAY_FOR_CASH_LIST case.
    /// </summary>
    public void listPlayForCash(CashList delCashList, string userid = "1")
    {
        this.cashList = delCashList;
        Debug.Log("Request for listPlayForCash");
        ISFSObject param = new SFSObject();
        param.PutUtfString(Constants.JsonField.USER_ID, userid);
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.GET_PLAY_FOR_CASH_LIST, param));
        }
    }

    /// <summary>
    /// Stores the callback and asks for the fun list; the reply is parsed by the
    /// GET_PLAY_FOR_FUN_LIST case.
    /// </summary>
    public void listPlayForFun(FunList delFunList, string userid = "1")
    {
        this.funList = delFunList;
        Debug.Log("Request for listPlayForFun");
        ISFSObject param = new SFSObject();
        param.PutUtfString(Constants.JsonField.USER_ID, userid);
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.GET_PLAY_FOR_FUN_LIST, param));
        }
    }

    /// <summary>
    /// Stores the callback and asks for tournaments; the reply is parsed by the GET_TOURNAMENT_LIST
    /// case.
    /// </summary>
    public void listPlayForTurna(TournaList delTournaList, string userid = "1")
    {
        this.tournaList = delTournaList;
        Debug.Log("Request for listPlayForTurna");
        ISFSObject param = new SFSObject();
        param.PutUtfString(Constants.JsonField.USER_ID, userid);
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.GET_TOURNAMENT_LIST, param));
        }
    }

    /// <summary>
    /// Joins a public table. A saved latitude is required: without one the location service is
    /// prompted again and the method returns without sending anything or calling onJoinTable.
    /// </summary>
    public void joinTable(GameRecord gr, string userid, float amount, OnTableJoin onJoinTable)
    {
        if (PlayerPrefs.GetString("LATITUDE", "").Trim() == "")
        {
            // Resetting the one-time flag and calling the pause handler with false makes the
            // location service request a fix again.
            TestLocationService.Instance.locationOnOneTime = false;
            TestLocationService.Instance.OnApplicationPause(false);
            return;
        }
        // The callback is stored only once the location check has passed.
        this.onTableJoin = onJoinTable;
        ISFSObject param = new SFSObject();
        param.PutUtfString(Constants.JsonField.USER_ID, userid);
        param.PutUtfString(Constants.JsonField.GAME_ID, gr.gameId);
        param.PutUtfString(Constants.JsonField.GAME_TYPE, gr.gameType);
        param.PutUtfString(Constants.JsonField.GAME_SUB_TYPE, gr.gameSubType);
        param.PutUtfString(Constants.JsonField.BET, gr.bet);
        // A missing win prize is sent as "0"; the other record fields are sent as they are.
        param.PutUtfString(Constants.JsonField.WIN_PRIZE, gr.winPrize == null ? "0" : gr.winPrize);
        param.PutUtfString(Constants.JsonField.MIN_PLAYERS, gr.minPlayer);
        param.PutUtfString(Constants.JsonField.MAX_PLAYERS, gr.maxPlayer);
        param.PutUtfString(Constants.JsonField.MIN_BUY_IN, gr.minBuyin);
        param.PutUtfString(Constants.JsonField.MAX_BUY_IN, gr.maxBuyin);
        // The buy-in is sent as the float's string form, so 150.5f becomes "150.5".
        param.PutUtfString(Constants.JsonField.TABLE_CHIPS, amount + "");
        Debug.Log("joinTable request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            // The reply returns through the JOIN_ROOM case, which calls onTableJoin.
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.JOIN_ROOM, param));
        }

    }

    /// <summary>
    /// Same fields as joinTable, sent as a spectator join without the location check or a callback;
    /// the reply goes to WatchTableEventer.
    /// </summary>
    public void watchTable(GameRecord gr, string userid, float amount)
    {
        ISFSObject param = new SFSObject();
        param.PutUtfString(Constants.JsonField.USER_ID, userid);
        param.PutUtfString(Constants.JsonField.GAME_ID, gr.gameId);
        param.PutUtfString(Constants.JsonField.GAME_TYPE, gr.gameType);
        param.PutUtfString(Constants.JsonField.GAME_SUB_TYPE, gr.gameSubType);
        param.PutUtfString(Constants.JsonField.BET, gr.bet);
        param.PutUtfString(Constants.JsonField.WIN_PRIZE, gr.winPrize == null ? "0" : gr.winPrize);
        param.PutUtfString(Constants.JsonField.MIN_PLAYERS, gr.minPlayer);
        param.PutUtfString(Constants.JsonField.MAX_PLAYERS, gr.maxPlayer);
        param.PutUtfString(Constants.JsonField.MIN_BUY_IN, gr.minBuyin);
        param.PutUtfString(Constants.JsonField.MAX_BUY_IN, gr.maxBuyin);
        param.PutUtfString(Constants.JsonField.TABLE_CHIPS, amount + "");
        Debug.Log("watchTable request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.SPECTATOR_JOIN_ROOM, param));
        }
    }

    /// <summary>
    /// Asks to leave a table. The category and tournament id let the LEAVE_ROOM reply pick the
    /// right window to close.
    /// </summary>
    public void leaveTable(GameRecord gr, string roomname, string userid)
    {
        ISFSObject param = new SFSObject();
        param.PutUtfString(Constants.JsonField.USER_ID, userid);
        param.PutUtfString(Constants.JsonField.GAME_ID, gr.gameId);
        param.PutUtfString(Constants.JsonField.GAME_TYPE, gr.gameType);
        param.PutUtfString(Constants.JsonField.GAME_SUB_TYPE, gr.gameSubType);
        param.PutUtfString(Constants.JsonField.GAME_CATEGORY_TYPE, gr.gameCategoryType);
        param.PutUtfString(Constants.JsonField.BET, gr.bet);
        param.PutUtfString(Constants.JsonField.WIN_PRIZE, gr.winPrize == null ? "0" : gr.winPrize);
        param.PutUtfString(Constants.JsonField.MAX_PLAYERS, gr.maxPlayer);
        param.PutUtfString(Constants.JsonField.ROOM_NAME, roomname);
        param.PutUtfString(Constants.JsonField.TOURNAMENT_ID, gr.tournaId);
        Debug.Log("leaveTable request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.LEAVE_ROOM, param));
        }
    }

    /// <summary>
    /// Tournament join. Unlike joinTable it has no latitude gate: it sends the location if one is
    /// saved and then the JOIN_TOURNAMENT request. The reply goes to JoinTournaTableEventer; the
    /// stored onTableJoin is only called by later JOIN_ROOM or JOIN_PRIVATE_TABLE replies.
    /// </summary>
    public void joinTournaTable(GameRecord gr, string userid, float amount, OnTableJoin onJoinTable)
    {
        // Does nothing when no latitude is saved or no user model exists.
        currentLocationRequest();
        this.onTableJoin = onJoinTable;
        ISFSObject param = new SFSObject();
        param.PutUtfString(Constants.JsonField.USER_ID, userid);
        param.PutUtfString(Constants.JsonField.GAME_ID, gr.gameId);
        param.PutUtfString(Constants.JsonField.GAME_TYPE, gr.gameType);
        param.PutUtfString(Constants.JsonField.GAME_SUB_TYPE, gr.gameSubType);
        param.PutUtfString(Constants.JsonField.BET, gr.bet);
        param.PutUtfString(Constants.JsonField.WIN_PRIZE, gr.winPrize == null ? "0" : gr.winPrize);
        param.PutUtfString(Constants.JsonField.MIN_PLAYERS, gr.minPlayer);
        param.PutUtfString(Constants.JsonField.MAX_PLAYERS, gr.maxPlayer);
        param.PutUtfString(Constants.JsonField.MIN_BUY_IN, gr.minBuyin);
        param.PutUtfString(Constants.JsonField.MAX_BUY_IN, gr.maxBuyin);
        param.PutUtfString(Constants.JsonField.TABLE_CHIPS, amount + "");
        Debug.Log("joinTournaTable request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.JOIN_TOURNAMENT, param));
        }
    }

    /// <summary>
    /// Sends only the user name; the reply goes to UpdateProfileRequestEventer.
    /// </summary>
    public void checkProfileUpdateForCashGameRequest(string userName)
    {
        Debug.Log("checkProfileUpdateForCashGameRequest for " + userName);
        ISFSObject param = new SFSObject();
        param.PutUtfString(Constants.JsonField.USER_NAME, userName);
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.UPDATE_PROFILE_REQUEST, param));
        }
    }

    /// <summary>
    /// Asks the server to refresh play chips; the REFRESH_PLAY_CHIPS reply triggers a user-info
    /// request that updates the model.
    /// </summary>
    public void refreshChipsRequest(string userid)
    {
        Debug.Log("refreshChipsRequest for " + userid);
        ISFSObject param = new SFSObject();
        param.PutUtfString(Constants.JsonField.USER_ID, userid);
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.REFRESH_PLAY_CHIPS, param));
        }
    }

    /// <summary>
    /// The game-table senders from here on pass the caller's object through unchanged and drop it
    /// silently when disconnected; replies come back under the same command in OnExtensionResponse.
    /// </summary>
    public void finishPlayerTurn(ISFSObject param)
    {
        Debug.Log("finishPlayerTurn Request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.FINISH_PLAYER_TURN, param));
        }
    }

    /// <summary>
    /// Sends an empty object; the reply goes to AvatarListEventer.
    /// </summary>
    public void avatarListRequest()
    {
        ISFSObject param = new SFSObject();
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.AVATAR_LIST_REQUEST, param));
        }
    }

    public void requestPickCard(ISFSObject param)
    {
        Debug.Log("requestPickCard Request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.CARD_PICKED_BY_USER, param));
        }
    }

    public void requestShowCard(ISFSObject param)
    {
        Debug.Log("requestShowCard Request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.REQUSET_SHOW_CARD, param));
        }
    }

    /// <summary>
    /// Its RESULT_CARD reply is only logged by OnExtensionResponse.
    /// </summary>
    public void requestResultCard(ISFSObject param)
    {
        Debug.Log("requestResultCard Request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.RESULT_CARD, param));
        }
    }

    public void gameDropRequest(ISFSObject param)
    {
        Debug.Log("gameDropRequest Request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.DROP_GAME, param));
        }
    }

    public void getTableSettingRequest(ISFSObject param)
    {
        Debug.Log("getTableSetting Request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.GET_USER_TABLE_SETTINGS, param));
        }
    }

    public void getDiscardCards(ISFSObject param)
    {
        Debug.Log("getDiscardCards Request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.DISCARDED_CARDS, param));
        }
    }

    /// <summary>
    /// Sent under the RECONNECT_IN_GAME command so the table can catch up after a reconnect.
    /// </summary>
    public void getLastEvent(ISFSObject param)
    {
        Debug.Log("getLastEvent Request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.RECONNECT_IN_GAME, param));
        }
    }

    public void getGameSettingRequest(ISFSObject param)
    {
        Debug.Log("GetGameSettingEventer=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.GET_GAME_SETTINGS, param));
        }
    }

    public void updateGameSettingRequest(ISFSObject param)
    {
        Debug.Log("updateGameSettingRequest=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.UPDATE_GAME_SETTINGS, param));
        }
    }


    public void updateTableSettingRequest(ISFSObject param)
    {
        Debug.Log("updateTableSettingRequest=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.UPDATE_USER_TABLE_SETTINGS, param));
        }
    }

    public void reportProblemRequest(ISFSObject param)
    {
        Debug.Log("reportProblemRequest=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.REPORT_A_PROBLEM, param));
        }
    }

    public void reBuyChipsRequest(ISFSObject param)
    {
        Debug.Log("reBuyChipsRequest=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.RE_BUY_CHIPS, param));
        }
    }

    /// <summary>
    /// Sent under REJOIN_POOL_GAME.
    /// </summary>
    public void reJoinRequest(ISFSObject param)
    {
        Debug.Log("reBuyChipsRequest=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.REJOIN_POOL_GAME, param));
        }
    }
    /// <summary>
    /// Chat replies come back to ChatMessageEventer.
    /// </summary>
    public void chatMessageRequest(ISFSObject param)
    {
        Debug.Log("chatMessageRequest=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.CHAT_MESSAGE, param));
        }
    }

    public void lastHandRequest(ISFSObject param)
    {
        Debug.Log("lastHandRequest=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.GET_LAST_HAND, param));
        }
    }

    public void getHistoryRequest(ISFSObject param)
    {
        Debug.Log("getHistoryRequest=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.GET_HISTORY, param));
        }
    }

    /// <summary>
    /// Stores the delegate before sending, so it is set even when the request is dropped because
    /// the client is disconnected.
    /// </summary>
    public void changePasswordRequest(ISFSObject param, ChangePasswordDelegate del)
    {
        changePasswordDelegate = del;
        Debug.Log("changePasswordRequest");
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.CHANGE_PASSWORD, param));
        }
    }
    public void createPrivateTable(ISFSObject param)
    {
        Debug.Log("Create Private Table request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.CREATE_PRIVATE_TABLE, param));
        }
    }
    /// <summary>
    /// Sends an empty object; the reply is parsed by the private-table list case.
    /// </summary>
    public void getPrivateTableList()
    {
        Debug.Log("get Private Table request=");
        ISFSObject param = new SFSObject();
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.GET_PRIVATE_TABLE_LIST, param));
        }
    }
    public void inviteUserPrivateTable(ISFSObject param)
    {
        Debug.Log("inviteUserPrivateTable request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.INVITE_USERS_IN_PRIVATE_TABLE, param));
        }
    }
    /// <summary>
    /// Searches share the parsing of the full private list, so both grouped and raw results reach
    /// the same listeners.
    /// </summary>
    public void searchPrivateTable(ISFSObject param)
    {
        Debug.Log("searchPrivateTable request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.FIND_PRIVATE_TABLE_LIST, param));
        }
    }

    public void lobbyLeaderBoardRequest(ISFSObject param)
    {
        Debug.Log("lobbyLeaderBoardRequest=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.LEADER_BOARD_REQUEST, param));
        }
    }
    /// <summary>
    /// Joins a private table by room name and passcode. A missing game id is sent as an empty
    /// string and a missing win prize as "0"; the reply goes through the JOIN_PRIVATE_TABLE case,
    /// which calls onTableJoin.
    /// </summary>
    public void joinPrivateTable(GameRecord gr, float amount, string passcode, OnTableJoin onJoinTable)
    {
        this.onTableJoin = onJoinTable;
        ISFSObject param = new SFSObject();
        param.PutUtfString(Constants.JsonField.GAME_ID, gr.gameId == null ? "" : gr.gameId);
        param.PutUtfString(Constants.JsonField.GAME_TYPE, gr.gameType);
        param.PutUtfString(Constants.JsonField.GAME_SUB_TYPE, gr.gameSubType);
        param.PutUtfString(Constants.JsonField.BET, gr.bet);
        param.PutUtfString(Constants.JsonField.WIN_PRIZE, gr.winPrize == null ? "0" : gr.winPrize);
        param.PutUtfString(Constants.JsonField.MIN_PLAYERS, gr.minPlayer);
        param.PutUtfString(Constants.JsonField.MAX_PLAYERS, gr.maxPlayer);
        param.PutUtfString(Constants.JsonField.MIN_BUY_IN, gr.minBuyin);
        param.PutUtfString(Constants.JsonField.MAX_BUY_IN, gr.maxBuyin);
        param.PutUtfString(Constants.JsonField.TABLE_CHIPS, amount + "");
        param.PutUtfString(Constants.JsonField.PRIVATE_TABLE_ID, gr.roomName);
        param.PutUtfString(Constants.JsonField.GAME_START_DELAY_TIME, gr.gameStartDelayTime);
        param.PutUtfString(Constants.JsonField.PASSCODE, passcode);
        Debug.Log("joinPrivateTable request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.JOIN_PRIVATE_TABLE, param));
        }

    }

    /// <summary>
    /// Sends an empty object; the reply goes to InPLayChipsEventer.
    /// </summary>
    public void getInPlayChipsRequest()
    {
        ISFSObject param = new SFSObject();
        Debug.Log("getInPlayChipsRequest=");
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.GET_IN_PLAY_CHIPS, param));
        }

    }
    /// <summary>
    /// Carries the IS_JOIN_BACK flag that OnPingPong and OnRoomJoin set; the reply is forwarded to
    /// JoinBackEventer.
    /// </summary>
    public void joinBackRequest(ISFSObject param)
    {
        Debug.Log("joinBackRequest=" + param.GetDump());
        Debug.Log("IsConnected=" + sfs.IsConnected);
        Debug.Log("IsConnecting=" + sfs.IsConnecting);
        Debug.Log("IsJoining=" + sfs.IsJoining);
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.JOIN_BACK, param));
        }
    }
    /// <summary>
    /// Rematch requests and acceptances come back to the two rematch events.
    /// </summary>
    public void reMatchRequest(ISFSObject param)
    {
        Debug.Log("reMatchRequest=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.RE_MATCH, param));
        }
    }
    public void acceptReMatchRequest(ISFSObject param)
    {
        Debug.Log("acceptReMatchRequest=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.ACCEPT_REMATCH, param));
        }
    }
    public void saveBetAndSplitChoiceRequest(ISFSObject param)
    {
        Debug.Log("saveBetAndSplitChoiceRequest=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.SAVE_BET_AND_SPLIT_USER_CHOICE, param));
        }
    }

    /// <summary>
    /// The account and history senders from here on differ from the table senders: when the client
    /// is missing or disconnected they report a lost connection instead of dropping silently, which
    /// with focus resets the client and notifies the lost-connection listeners.
    /// </summary>
    public void getUserKyc(ISFSObject param)
    {
        Debug.Log("getUserKyc request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.USER_KYC_DETAILS, param));
        }
        else
        {
            OnConnectionLost(null);
        }
    }

    public void getUserAddressRequest(ISFSObject param)
    {
        Debug.Log("getUserAddressRequest request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.GET_ADDRESS_REQUEST, param));
        }
        else
        {
            OnConnectionLost(null);
        }
    }
    public void getCityListRequest(ISFSObject param)
    {
        Debug.Log("getCityListRequest request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.CITIES_LIST_REQUEST, param));
        }
        else
        {
            OnConnectionLost(null);
        }
    }
    public void getUpdateAddressRequest(ISFSObject param)
    {
        Debug.Log("getUpdateAddressRequest request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.UPDATE_ADDRESS_REQUEST, param));
        }
        else
        {
            OnConnectionLost(null);
        }
    }
    public void updateUserKyc(ISFSObject param)
    {
        Debug.Log("USER_KYC_UPDATION request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.USER_KYC_UPDATION, param));
        }
        else
        {
            OnConnectionLost(null);
        }
    }

    /// <summary>
    /// Profile update under USER_PROFILE_UPDATION; userUpdateProfileRequest below sends
    /// UPDATE_PROFILE_REQUEST instead.
    /// </summary>
    public void userProfileUpdate(ISFSObject param)
    {
        Debug.Log("USER_PROFILE_UPDATION request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.USER_PROFILE_UPDATION, param));
        }
        else
        {
            OnConnectionLost(null);
        }
    }

    public void userUpdateProfileRequest(ISFSObject param)
    {
        Debug.Log("UPDATE_PROFILE_REQUEST request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.UPDATE_PROFILE_REQUEST, param));
        }
        else
        {
            OnConnectionLost(null);
        }
    }

    public void updateUserPan(ISFSObject param)
    {
        Debug.Log("USER_PAN_UPDATION request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.USER_PAN_UPDATION, param));
        }
        else
        {
            OnConnectionLost(null);
        }
    }

    public void getUserBankDetail(ISFSObject param)
    {
        Debug.Log("USER_BANK_DETAILS request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.USER_BANK_DETAILS, param));
        }
        else
        {
            OnConnectionLost(null);
        }
    }
    public void updateUserBankDetail(ISFSObject param)
    {
        Debug.Log("UPDATE_USER_BANK_DETAILS request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.UPDATE_USER_BANK_DETAILS, param));
        }
        else
        {
            OnConnectionLost(null);
        }
    }

    public void userDailyChipsRequest(ISFSObject param)
    {
        Debug.Log("USER_DAILY_FUNCHIPS_REQUEST request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.USER_DAILY_FUNCHIPS_REQUEST, param));
        }
        else
        {
            OnConnectionLost(null);
        }
    }

    public void redeemRequest(ISFSObject param)
    {
        Debug.Log("REDEEM_USER_CHIPS request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.REDEEM_USER_CHIPS, param));
        }
        else
        {
            OnConnectionLost(null);
        }
    }

    public void redeemHistoryRequest(ISFSObject param)
    {
        Debug.Log("CHIPS_REDEEM_HISTORY request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.CHIPS_REDEEM_HISTORY, param));
        }
        else
        {
            OnConnectionLost(null);
        }
    }
    public void gameHistoryRequest(ISFSObject param)
    {
        Debug.Log("GAME_HISTORY request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.GAME_HISTORY, param));
        }
        else
        {
            OnConnectionLost(null);
        }
    }

    public void depositHistoryRequest(ISFSObject param)
    {
        Debug.Log("DEPOSIT_REDEEM_HISTORY request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.DEPOSIT_REDEEM_HISTORY, param));
        }
        else
        {
            OnConnectionLost(null);
        }
    }
    public void getRewardPointsRequest(ISFSObject param)
    {
        Debug.Log("GET_REWARD_POINTS_HISTORY request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.GET_REWARD_POINTS_HISTORY, param));
        }
        else
        {
            OnConnectionLost(null);
        }

    }
    public void getInviteRequest(ISFSObject param)
    {
        Debug.Log("USER_INVITE_FRIEND_REQUEST request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.USER_INVITE_FRIEND_REQUEST, param));
        }
        else
        {
            OnConnectionLost(null);
        }

    }

    public void collectRewardPoints(ISFSObject param)
    {
        Debug.Log("COLLECT_REWARD_POINTS request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.COLLECT_REWARD_POINTS, param));
        }
        else
        {
            OnConnectionLost(null);
        }
    }
    public void bonusHistoryRequest(ISFSObject param)
    {
        Debug.Log("BONUS_HISTORY_REQUEST request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.BONUS_HISTORY_REQUEST, param));
        }
        else
        {
            OnConnectionLost(null);
        }
    }
    public void userTransactionRequest(ISFSObject param)
    {
        Debug.Log("userTransaction request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.USER_TRASACTION_REQUEST, param));
        }
        else
        {
            OnConnectionLost(null);
        }
    }
    /// <summary>
    /// Checks the connection through isConnected, which also covers a null client.
    /// </summary>
    public void resendOtpRequest(ISFSObject param)
    {
        Debug.Log("RESEND_OTP_REQUEST request=" + param.GetDump());
        if (sfs != null && isConnected())
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.RESEND_OTP_REQUEST, param));
        }
        else
        {
            OnConnectionLost(null);
        }
    }
    public void otpVerifyRequest(ISFSObject param)
    {
        Debug.Log("VERIFY_OTP_REQUEST request=" + param.GetDump());
        if (sfs != null && isConnected())
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.VERIFY_OTP_REQUEST, param));
        }
        else
        {
            OnConnectionLost(null);
        }
    }
    /// <summary>
    /// UPI changes use the same connection rule; the reply goes to OnUpiUpdateEvent.
    /// </summary>
    internal void updateUpiId(ISFSObject param)
    {
        Debug.Log("USER_UPI_UPDATION request=" + param.GetDump());
        if (sfs != null && isConnected())
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.USER_UPI_UPDATION, param));
        }
        else
        {
            OnConnectionLost(null);
        }
            
    }
    /// <summary>
    /// Sends a prepared location object; with no connection it reports a lost connection like the
    /// account senders.
    /// </summary>
    public void currentLocationRequest(ISFSObject param)
    {
        Debug.Log("CURRENT_LOCATION_REQUEST=" + param.GetDump());
        if (sfs != null && isConnected())
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.CURRENT_LOCATION_REQUEST, param));
        }
        else
        {
            OnConnectionLost(null);
        }
    }
    /// <summary>
    /// The tournament senders drop requests silently when disconnected; their replies go to the
    /// tournament events.
    /// </summary>
    public void registerTournament(ISFSObject param)
    {
        Debug.Log("registerTournament request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.REGISTER_PLAYER_IN_TOURNAMENT, param));
        }
    }
    public void joinTournamentRequest(ISFSObject param)
    {
        Debug.Log("joinTournamentRequest request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.JOIN_TOURNAMENT, param));
        }
    }
    public void cancelTournamentRequest(ISFSObject param)
    {
        Debug.Log("cancelTournamentRequest request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.CANCEL_TOURNAMENT_REGISTRATION, param));
        }
    }
    public void tournaLeaderBoardRequest(ISFSObject param)
    {
        Debug.Log("tournaLeaderBoardRequest=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.TOURNAMENT_LEADER_BOARD, param));
        }
    }
    public void tournaLevelDataRequest(ISFSObject param)
    {
        Debug.Log("tournaLevelDataRequest=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.TOURNAMEMT_LEVEL_DATA_EVENT, param));
        }
    }
    public void tournaTablesInfoRequest(ISFSObject param)
    {
        Debug.Log("tournaTablesInfoRequest=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.TOURNAMENT_TABLES_INFO, param));
        }
    }
    public void getTournaDetailRequest(ISFSObject param)
    {
        Debug.Log("getTournaDetailRequest=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.TOURNAMENT_MODEL_DATA, param));
        }
    }
    public void unregisterTournament(ISFSObject param)
    {
        Debug.Log("unregisterTournament request=" + param.GetDump());
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(Constants.ClientRequestType.UN_REGISTER_PLAYER_IN_TOURNAMENT, param));
        }
    }
    /// <summary>
    /// Uploads a local file over HTTP to the host's web port. The address carries the client's
    /// session token, so a client must exist; extra query text in param is appended as given.
    /// </summary>
    public void UploadFile(string localFileName, string fileNameForServer, string param = "")
    {
        StartCoroutine(UploadFileCo(localFileName, fileNameForServer, (@"http://" + defaultHost + ":" + defaultWsPort + @"/BlueBox/SFS2XFileUpload" + @"?sessHashId=" + sfs.SessionToken) + param));
    }

    /// <summary>
    /// Builds the location payload from the saved latitude and longitude and the logged-in user's
    /// name. It returns without sending when no latitude is saved, and sends nothing when no user
    /// model exists.
    /// </summary>
    public void currentLocationRequest()
    {
        Debug.Log("currentLocationRequest() =" + PlayerPrefs.GetString("LATITUDE", ""));
        if (PlayerPrefs.GetString("LATITUDE", "").Trim() == "")
        {
            return;
        }
        if (ApplicationModel.user != null)
        {
            ISFSObject param = new SFSObject();
            param.PutUtfString(Constants.JsonField.USER_NAME, ApplicationModel.user.userName);
            param.PutUtfString(Constants.JsonField.LATITUDE, PlayerPrefs.GetString("LATITUDE", ""));
            param.PutUtfString(Constants.JsonField.LONGITUDE, PlayerPrefs.GetString("LONGITUDE", ""));
            // Goes through the singleton's overload, which reports a lost connection if the client
            // is not connected.
            Instance.currentLocationRequest(param);
        }
    }

    /// <summary>
    /// Reads the file from disk, then posts it as a multipart form field named "theFile" under the
    /// given server file name.
    /// </summary>
    IEnumerator UploadFileCo(string localFileName, string fileNameForServer, string uploadURL)
    {
        // The local path is read through a file URL, so it must be absolute.
        WWW localFile = new WWW(@"file:///" + localFileName);
        yield return localFile;

        // A read error stops the coroutine and raises ImageUploadEventer with an empty object, so
        // upload listeners still hear back.
        if (localFile.error != null)
        {
            Debug.Log("Open file error: " + localFile.error);
            if (ImageUploadEventer != null)
            {
                ImageUploadEventer(new SFSObject());
            }
            yield break; // stop the coroutine here
        }
        Debug.LogError("UploadFileCo received now go to upload.......");
        Debug.LogError("localFileName=" + fileNameForServer);
        WWWForm postForm = new WWWForm();
        postForm.AddBinaryData("theFile", localFile.bytes, fileNameForServer, "multipart/form-data");
        WWW upload = new WWW(uploadURL, postForm);
        yield return upload;
        // The upload result is only logged; no event is raised from here.
        if (upload.error == null)
            Debug.Log("Upload done :" + upload.text);
        else
            Debug.LogWarning("Error during upload: " + upload.error);
    }

    /// <summary>
    /// Runs a form POST on this object's coroutine runner and passes the response text, or null on
    /// a network error, to the optional action.
    /// </summary>
    public void wsPost(string url, Dictionary<string, string> data, Action<string> action = null)
    {
        StartCoroutine(wsPostRequest(url, data, action));
    }

    IEnumerator wsPostRequest(string url, Dictionary<string, string> data, Action<string> action = null)
    {
        Debug.Log("wsPostRequest=" + url);
        foreach (KeyValuePair<string, string> entry in data)
        {
            Debug.Log(entry.Key + "=" + entry.Value);
        }
        UnityWebRequest www = UnityWebRequest.Post(url, data);
        // The form is sent as URL-encoded fields.
        www.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
        yield return www.SendWebRequest();

        // Only network failures give null; an HTTP error status still passes the response body to
        // the action.
        if (www.isNetworkError)
        {
            Debug.Log(www.error);
            if (action != null)
                action(null);
        }
        else
        {
            if (action != null)
                action(www.downloadHandler.text);
        }
    }

    /// <summary>
    /// GET counterpart of wsPost with the same result rule: text on any response, null only on a
    /// network error.
    /// </summary>
    public void wsGet(string url, Action<string> action = null)
    {
        Debug.Log("url=" + url);
        StartCoroutine(wsGetRequest(url, action));
    }

    IEnumerator wsGetRequest(string url, Action<string> action = null)
    {
        UnityWebRequest www = UnityWebRequest.Get(url);
        yield return www.Send();

        if (www.isNetworkError)
        {
            Debug.Log(www.error);
            if (action != null)
                action(null);
        }
        else
        {
            if (action != null)
                action(www.downloadHandler.text);
        }
    }

    /// <summary>
    /// Runs an action after a delay on this object, used by the reconnect case to defer table
    /// restoration by two seconds.
    /// </summary>
    public void delayImp(System.Action method, float seconds)
    {
        StartCoroutine(delay(method, seconds));
    }

    /// <summary>
    /// Waits the given seconds and then calls the action if it is not null; it does not run if this
    /// object is destroyed first.
    /// </summary>
    public IEnumerator delay(System.Action method, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        if (method != null)
            method();
    }

    /// <summary>
    /// Same value as getDefaultHost.
    /// </summary>
    public string getHost()
    {
        return defaultHost;
    }

    /// <summary>
    /// Changes the name for the next zone login only; the current session keeps its name until a
    /// logout causes OnLogout to log in again.
    /// </summary>
    public void setSfsUserName(string sfsUserName)
    {
        this.sfsUserName = sfsUserName;
    }
}
