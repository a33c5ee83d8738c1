/*
 * Drives the lobby screen: it shows user details and connection state, switches game tabs and list
 * filters, and opens and closes the popup dialogs. Start caches the tab sprites, subscribes to six
 * static ServerManager events and hands this view to DashboardController. Server events then come
 * back into the handlers here, and OnDestroy removes the same six subscriptions. Every filter
 * toggle updates its own fields and then calls TableView again with the combined state, so the
 * list always shows all the current choices together. Each dialog opener first hides the standard
 * set through hideDialogStanderd, then turns on dialogParent and its own panel.
 */
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Sfs2X.Entities;
using UnityEngine.Windows;
using System.IO;
using Sfs2X;
using UnityEngine.EventSystems;
using System;
using UnityEngine.Networking;
using Sfs2X.Entities.Variables;
using System.Linq;
using DG.Tweening;
using UnityEngine.Events;

public class DashboardView : MonoBehaviour
{
    public Image userImage;
    public DashboardController controller;
    TableView tableView;

    public Image signalOn;
    public GameObject signalOff;
    public GameObject loggedIn;
    public GameObject guest;
    public GameObject login;
    public GameObject logoutView;

    //----------  All Child GameObject which are popups -------

    public GameObject dialogAccountOptions;
    public GameObject dialogMoreOptions;
    public GameObject outSideOfDialog;
    public GameObject dialogParent;
    public GameObject dialogLogin;
    public GameObject dialogSignUp;
    public GameObject dialogMessage;
    public GameObject dialogForgot;
    public GameObject dialogSimpleMessage;
    public GameObject dialogInput;
    public GameObject dialogGameRules;
    public GameObject dialogGameHistory;
    public GameObject dialogPasswordChange;
    public GameObject dialogReferNEarn;
    public GameObject dialogBuyIn;
    public GameObject dialogCreateTable;
    public GameObject dialogInvitePlayers;


    /// <summary>
    /// Filled once in Start from the Image sprites of buttons whose scene state is known. Every tab
    /// method later swaps these four sprites to show which button is selected.
    /// </summary>
    Sprite selected, unselected, subButtonSelected, subButtonUnselected;

    public Button payForCash, tournaments, payForFun, privateTable;

    public GameObject payForCashWindow, tournamentsWindow, payForFunWindow, privateWindow;

    public Button scoreGame, pool201, dealGame, pool101, gunShot;

    public Button cash, freeEntry, gifts, damaka, fstrummyPoints;

    //--------------------- All Filter sub button on screen ---------------------------
    public Button fPointsRummy, fPool201, fBestOfx, fPool101, fGunShot;

    public Button pPointsRummy, pPool201, pBestOfx, pPool101, pGunShot;

    public Text txtDateTime;
    public Image adImage;



    public GameObject listItemPlayMinContainer;
    public GameObject listItemPlayContainer;
    public GameObject listItemTournamentContainer;

    public GameObject listItemPlayMinPrefab;
    public GameObject listItemPlayPrefab;
    public GameObject listItemTournamentPrefab;

    public Text userType;
    public Text userName;
    public Text realChips;
    public Text playChips;
    public Text playChipsValueRight;
    public Text bonusChips;
    public GameObject userPointsSlider;

    public GameObject fBestFilter;
    public GameObject fPlayerFilter;

    public GameObject cashBestFilter;
    public GameObject cashPlayerFilter;

    public GameObject row3_MinFun;
    public GameObject row3_MinFunCash;

    public GameObject leftMenu;
    public GameObject rightMenu;


    /// <summary>
    /// Current game type for the play-for-fun list. The sub-tabs set it to a base code, and the
    /// best-of toggles can replace it with one of their codes.
    /// </summary>
    string selectedGameType = "PRJ";
    string selectedGameTypeCash = "PRJ";
    string selectedGameTypeTourna = "cash";

    //------------------------ Max player option ------------------
    string selectedMaxPlayer;
    /// <summary>
    /// Each field holds its code while its toggle is on and null while it is off. The Changed
    /// handlers combine them into selectedMaxPlayer and selectedGameType.
    /// </summary>
    string maxPlayer2 = null, maxPlayer6 = null;
    string bestOf2 = null, bestOf3 = null;
    bool viewAll = false;
    /// <summary>
    /// Sum of the low (+1), medium (+3) and high (+5) bet toggles. Every combination gives a
    /// different total, 0 to 9, so TableView receives a single number that encodes which toggles
    /// are on.
    /// </summary>
    int betFilterValue = 0;

    //------------------------ Cash Table filter option --------------------

    string selectedMaxPlayerCash, maxPlayer2Cash, maxPlayer6Cash, bestOf2Cash, bestOf3Cash;
    bool viewAllCash = false;
    int betFilterValueCash = 0;

    //------------------------ Tournament Table filter option --------------------
    bool viewAllTourna = false;
    int entryFilterValue = 0;

    /// <summary>
    /// Private tables parsed from the last server list. The created and invited toggles redraw from
    /// this cache without asking the server again.
    /// </summary>
    ArrayList tableList = new ArrayList();
    /// <summary>
    /// Created toggle adds 1 and invited adds 2, so 0 means neither, 1 created only, 2 invited only
    /// and 3 both.
    /// </summary>
    int selectedPrivateType = 0;

    /// <summary>
    /// Set in Awake, which runs before any Start, so other scripts can reach this view from their
    /// own Start.
    /// </summary>
    public static DashboardView Instance;



    /// <summary>
    /// Text of the connecting dialog. connectionLostEvent replaces it, so later reconnect attempts
    /// show the disconnect text instead.
    /// </summary>
    string connection_Message = "Connecting to server. \n";
    private void Awake()
    {
        Instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        selectedGameType = "PRJ";
        controller = GetComponent<DashboardController>();
        tableView = GetComponent<TableView>();

        // payForCash and scoreGame must show their selected sprite in the scene, and tournaments
        // and pool101 their unselected one, because the four sprites are read from them here.
        selected = payForCash.GetComponent<Image>().sprite;
        unselected = tournaments.GetComponent<Image>().sprite;

        subButtonSelected = scoreGame.GetComponent<Image>().sprite;
        subButtonUnselected = pool101.GetComponent<Image>().sprite;

        // Gives the controller a callback to push formatted time text into txtDateTime.
        controller.updateTime(updateDateTime);

        // These subscriptions are on static events, so they outlive this object unless OnDestroy
        // removes each one.
        ServerManager.PrivateTableListEventer += privateTableListEvent;
        ServerManager.BannerEventer += bannerEvent;
        ServerManager.LegValueEventer += legValueEvent;
        ServerManager.ConnectionLostEventer += connectionLostEvent;
        ServerManager.OnCustomLoginEventer += OnCustomLoginEvent;
        ServerManager.LobbyUserInfoEventer += lobbyUserInfoEvent;

        Application.runInBackground = true;
        // The view is handed to the controller before setUser, so the controller has a view to
        // update when the user is set.
        controller.setView(this);

        controller.setUser(ApplicationModel.user);



        // Registers the success and error handlers with ServerManager without opening a new
        // connection, which is left to connectToServer.
        ServerManager.Instance.SfsCallback(connectionSuccess, connectionError);
        
        // After half a second, wait marks the server as connected and replays the login response
        // for the stored user.
        StartCoroutine(wait());
    }

    private float second;
    // Update is called once per frame
    void Update()
    {
        // Time builds up every frame, but the check below only resets it when the device is
        // offline. While the device stays unreachable, the dialog reopens about every two seconds.
        // After a long online period, the first offline frame shows it at once.
        second += Time.deltaTime;
        if (second > 2 && Application.internetReachability == NetworkReachability.NotReachable)
        {
            second = 0;
            DialogJoinConfirm dcg = openMessageDialog(() =>
            {
                hideDialogs();
                hideDialogStanderd();
                connectToServer();
            }, "Please connect to internet.\nTry again?", () =>
            {
                Application.Quit();
            }, "Connetion Lost");
            // Labels are set after openMessageDialog, because that method resets them to Ok and
            // Cancel each time it runs.
            dcg.setPositiveName("Connect");
            dcg.setNegativeName("Close");
        }
    }
	private void OnDestroy()
	{
        ServerManager.PrivateTableListEventer -= privateTableListEvent;
        ServerManager.BannerEventer -= bannerEvent;
        ServerManager.LegValueEventer -= legValueEvent;
        ServerManager.ConnectionLostEventer -= connectionLostEvent;
        ServerManager.OnCustomLoginEventer -= OnCustomLoginEvent;
        ServerManager.LobbyUserInfoEventer -= lobbyUserInfoEvent;
    }
    /// <summary>
    /// Ignores the user it receives and redraws from ApplicationModel.user, which is taken to hold
    /// the latest data by the time this event fires.
    /// </summary>
    private void lobbyUserInfoEvent(User user)
    {
        displayUser(ApplicationModel.user);
        controller.setUser(ApplicationModel.user);
    }

    private void OnCustomLoginEvent(ISFSObject objIn)
    {
        // A USER_INFO object in the response counts as a successful login: dialogs close and the
        // stored user is shown again. Any other response sends the player back to the login scene.
        if (objIn.GetSFSObject("USER_INFO") != null)
        {
            hideDialogs();
            hideDialogStanderd();
            controller.setUser(ApplicationModel.user);
            LoginRegistrationView.instance.loginResponse(ApplicationModel.user, null, true);
            return;
        }
        SceneManager.LoadSceneAsync(Constants.Scenes.Login);
    }

    public void connectionLostEvent()
    {
        // Clears the controller's user and login flag, so features that need a user, such as
        // private tables and table creation, fall back to the logged-out path.
        controller.setUser(null);
        controller.setLogin(false);
        connection_Message = "You have disconnected from server.";
        Debug.Log("You have disconnected from server.");
    }

    /// <summary>
    /// Waits 0.5 s, then does the same connected-state work as connectionSuccess without going
    /// through ServerManager. It also replays the login response for ApplicationModel.user.
    /// </summary>
    IEnumerator wait()
    {
        yield return new WaitForSeconds(.5f);

        tableView.onServerConnected();
        signalOff.SetActive(false);
        if (signalOn != null)
        {
            signalOn.gameObject.SetActive(true);
        }
        LoginRegistrationView.instance.loginResponse(ApplicationModel.user, null, true);
    }
    public void connectToServer()
    {
        Debug.Log("Connection Start.........................");
        // The connection runs asynchronously. The message dialog opened right after it, with no
        // close button and the default spinner, stays up until connectionSuccess hides it or
        // connectionError replaces it.
        ServerManager.Instance.ConnectToSfs(connectionSuccess, connectionError);
        openSimpleMessageDialog(connection_Message, false);
    }
    public void connectionSuccess(string message)
    {
        // Tells the table list that the server is up, closes every dialog including the connecting
        // message, then swaps the signal icons.
        tableView.onServerConnected();
        hideDialogs();
        hideDialogStanderd();
        Debug.Log("UserId=" + PlayerPrefs.GetString(Constants.PrefsKey.USER_ID));

        if (signalOn != null)
        {
            signalOff.SetActive(false);
        }
        if (signalOn != null)
        {
            signalOn.gameObject.SetActive(true);
        }
    }
    public void connectionError(string error)
    {
        // checkNetwork shows its own offline dialog and returns false when there is no
        // connectivity. So the slow-network dialog below appears only when the device is reachable
        // but the connection still failed.
        if (checkNetwork())
        {
            DialogJoinConfirm dcg = openMessageDialog(() =>
            {
                hideDialogs();
                hideDialogStanderd();
                connectToServer();
            }, "Network is slow. Kindly check your network.\nTry again?", () =>
            {
                Application.Quit();
            }, "Network slow");
            dcg.setPositiveName("Connect");
            dcg.setNegativeName("Close");   
        }
    }

    /// <summary>
    /// Waits one second, then starts a new connection attempt.
    /// </summary>
    IEnumerator startServerAfterSecond()
    {
        yield return new WaitForSeconds(1);
        connectToServer();
    }
    /// <summary>
    /// Returns true when Unity reports any network reachability. Otherwise it returns false and has
    /// already opened a Connect/Close dialog whose Connect button calls connectToServer again.
    /// </summary>
    public bool checkNetwork()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            DialogJoinConfirm dcg = openMessageDialog(()=> {
                hideDialogs();
                hideDialogStanderd();
                connectToServer();
            }, "Please connect to internet.\nTry again?", ()=> {
                Application.Quit();
            }, "Network Lost");
            dcg.setPositiveName("Connect");
            dcg.setNegativeName("Close");

            return false;
        }
        return true;
    }
	/// <summary>
	/// Maps lag to a signal icon from 1 (worst) to 4 (best) using thirds of MAX_LAG_VALUE, where
	/// integer division rounds the third down. For example, with a maximum of 300 the third is 100,
	/// so a lag of 350 gives 1, 250 gives 2, 150 gives 3 and 50 gives 4.
	/// </summary>
	public void legValueEvent(int lagValue)
	{
        int twoThird = Constants.Application.MAX_LAG_VALUE / 3;

        if(lagValue >= Constants.Application.MAX_LAG_VALUE)
        {
            updateSignal(1);
        }else if(lagValue >= twoThird * 2)
        {
            updateSignal(2);
        }else if(lagValue >= twoThird)
        {
            updateSignal(3);
        }else
        {
            updateSignal(4);
        }
	}

	public void bannerEvent(ISFSObject param)
	{
        // The coroutine runs on the Animations instance, so the download keeps going even if this
        // component is disabled.
        Animations.Instance.StartCoroutine(loadAd(param));
    }
    public IEnumerator loadAd(ISFSObject param)
    {
        // Without a BANNER_IMAGE string nothing is downloaded and the current ad image and link
        // stay as they are.
        if (param.GetUtfString("BANNER_IMAGE") != null)
        {
            using (UnityWebRequest www = UnityWebRequest.Get(param.GetUtfString("BANNER_IMAGE")))
            {
                if (param.GetUtfString("BANNER_LINK") != null)
                {
                    // The link is stored before the download, so it is updated even when the image
                    // fails to load.
                    DashboardController.adLinkUrl = param.GetUtfString("BANNER_LINK");
                }

                // The 4x4 texture is only a placeholder. LoadImage resizes it and replaces its
                // contents with the decoded image.
                Texture2D tex = new Texture2D(4, 4, TextureFormat.DXT1, false);
                yield return www.SendWebRequest();

                if (www.isNetworkError)
                {
                    Debug.Log("Error Downloading=" + www.error);
                }
                else
                {
                    byte[] results = www.downloadHandler.data;

                    // The sprite covers the whole texture with a centered pivot at 10 pixels per
                    // unit, the same settings the profile image loaders use.
                    tex.LoadImage(results);
                    Rect rec = new Rect(0, 0, tex.width, tex.height);

                    adImage.GetComponent<Image>().sprite = Sprite.Create(tex, rec, new Vector2(.5f, .5f), 10);
                }
            }
        }
    }
    public void adOpen()
    {
        controller.adOpen();
    }
    public void updateSignal(int no)
	{
        if (signalOn != null)
        {
            // Expects sprites named by number under a Resources "signal" folder. Resources.Load
            // returns null for a missing name, which would leave the icon with no sprite.
            var sprite = Resources.Load("signal/" + no, typeof(Sprite)) as Sprite;

            signalOn.sprite = sprite;
        }
    }

	public void privateTableListEvent(ISFSObject param)
    {
        // A null payload leaves an empty array, so the cached list is cleared and an empty private
        // list is drawn.
        ISFSArray gameList = new SFSArray();
        if (param != null)
        {
            gameList = param.GetSFSArray("PRIVATE_TABLE_LIST");
        }

        tableList.Clear();

        for (int i = 0; i < gameList.Size(); i++)
        {
            ISFSObject item = gameList.GetSFSObject(i);
            GameRecord gr = new GameRecord();

            gr.gameId = item.GetUtfString("GAME_ID");
            gr.minPlayer = item.GetUtfString("MIN_PLAYERS");
            gr.totalPlayer = item.GetUtfString("TOTAL_PLAYER_COUNT");
            gr.gameSubType = item.GetUtfString("GAME_SUB_TYPE");
            gr.roomName = item.GetUtfString("ROOM_NAME");
            gr.minBuyin = item.GetUtfString("MIN_BUY_IN");
            gr.gameType = item.GetUtfString("GAME_TYPE");
            gr.winPrize = item.GetUtfString("WIN_PRIZE");
            gr.createdByUser = item.GetUtfString("USER_NAME");
            // Start time is the creation time plus the start delay, added as longs and stored as a
            // string. For example, "1000" and "30" give "1030". Either field missing or
            // non-numeric makes long.Parse throw and stops the whole list update.
            gr.gameStartTime = ((long.Parse(item.GetUtfString("CREATED_TIME")) + long.Parse(item.GetUtfString("GAME_START_DELAY_TIME"))).ToString() + "");
            gr.gameStartDelayTime = item.GetUtfString("GAME_START_DELAY_TIME");
            gr.bet = item.GetUtfString("BET");
            gr.maxPlayer = item.GetUtfString("MAX_PLAYERS");
            gr.regTable = item.GetUtfString("REG_TABLE");
            gr.status = item.GetUtfString("GAME_STATUS");
            gr.tableStatus = item.GetUtfString("TABLE_STATUS");
            gr.maxBuyin = item.GetUtfString("MAX_BUY_IN");

            tableList.Add(gr);
        }
        // Draws using the created/invited mask the toggles currently hold.
        tableView.drawListForPrivate(tableList, selectedPrivateType);
    }

	public void OnEnable()
	{
        // Both enabling and disabling this view leave the app running in the background.
        Application.runInBackground = true;
    }

    public void OnDisable()
	{
        Application.runInBackground = true;

    }
    /// <summary>
    /// The backdrop is turned on together with each menu, so hideDialogs can close any of them by
    /// turning it off.
    /// </summary>
    public void showMoreOptions()
	{
        outSideOfDialog.SetActive(true);
        dialogMoreOptions.SetActive(true);
    }
    public void showAccountOptions()
	{
        outSideOfDialog.SetActive(true);
        dialogAccountOptions.SetActive(true);
    }
    public void hideDialogs()
	{
        // Returns early when the backdrop is not assigned in this scene. dialogMoreOptions is
        // checked separately because it may be unassigned even when the backdrop exists.
        if (outSideOfDialog == null) { return; }
        outSideOfDialog.SetActive(false);
        dialogAccountOptions.SetActive(false);
        if (dialogMoreOptions != null)
        {
            dialogMoreOptions.SetActive(false);
        }
    }

    /// <summary>
    /// Each main tab resets all four tab sprites and hides all four windows first, so only one tab
    /// and one window are ever active after a call.
    /// </summary>
    public void payForCashOpen()
    {
        makeAllTabRedGame();
        deselectAllWindowGame();
        payForCash.GetComponent<Image>().sprite = selected;

        payForCashWindow.SetActive(true);
    }
    public void tournamentsOpen()
    {
        makeAllTabRedGame();
        deselectAllWindowGame();
        tournaments.GetComponent<Image>().sprite = selected;

        tournamentsWindow.SetActive(true);
    }
    public void payForFunOpen()
    {
        makeAllTabRedGame();
        deselectAllWindowGame();
        payForFun.GetComponent<Image>().sprite = selected;

        payForFunWindow.SetActive(true);
    }
    public void privateOpen()
    {
        makeAllTabRedGame();
        deselectAllWindowGame();
        privateTable.GetComponent<Image>().sprite = selected;

        privateWindow.SetActive(true);

        // The private list is requested only for a logged-in user. The reply comes back through
        // privateTableListEvent.
        if (controller.getUser() != null)
        {
            ServerManager.Instance.getPrivateTableList();
        }
    }
    private void makeAllTabRedGame()
	{
        payForCash.GetComponent<Image>().sprite = unselected;
        tournaments.GetComponent<Image>().sprite = unselected;
        payForFun.GetComponent<Image>().sprite = unselected;
        privateTable.GetComponent<Image>().sprite = unselected;
    }
    private void deselectAllWindowGame()
	{
        payForCashWindow.SetActive(false);
        tournamentsWindow.SetActive(false);
        payForFunWindow.SetActive(false);
        privateWindow.SetActive(false);
    }


    /// <summary>
    /// The cash sub-tabs set the base game type, choose which filter rows are visible, and redraw
    /// with the filters already stored. Choosing a tab replaces any best-of code held in
    /// selectedGameTypeCash.
    /// </summary>
    public void scoreGameOpen()
    {
        makeAllTabRedPayForCash();
        scoreGame.GetComponent<Image>().sprite = subButtonSelected;

        selectedGameTypeCash = "PRJ";
        row3_MinFunCash.SetActive(true);
        cashPlayerFilter.SetActive(true);
        cashBestFilter.SetActive(false);
        tableView.drawListForCash(selectedGameTypeCash, selectedMaxPlayerCash, betFilterValueCash + "", viewAllCash);
    }
    public void pool201Open()
    {
        makeAllTabRedPayForCash();
        pool201.GetComponent<Image>().sprite = subButtonSelected;

        selectedGameTypeCash = "201";
        row3_MinFunCash.SetActive(false);
        cashPlayerFilter.SetActive(true);
        cashBestFilter.SetActive(false);
        tableView.drawListForCash(selectedGameTypeCash, selectedMaxPlayerCash, betFilterValueCash + "", viewAllCash);
    }
    public void dealGameOpen()
    {
        makeAllTabRedPayForCash();
        dealGame.GetComponent<Image>().sprite = subButtonSelected;

        // Best-of tables show the best-of filter instead of the player-count filter and hide the
        // third row.
        selectedGameTypeCash = "BT";
        row3_MinFunCash.SetActive(false);
        cashPlayerFilter.SetActive(false);
        cashBestFilter.SetActive(true);
        tableView.drawListForCash(selectedGameTypeCash, selectedMaxPlayerCash, betFilterValueCash + "", viewAllCash);
    }
    public void pool101Open()
    {
        makeAllTabRedPayForCash();
        pool101.GetComponent<Image>().sprite = subButtonSelected;

        selectedGameTypeCash = "101";
        row3_MinFunCash.SetActive(false);
        cashPlayerFilter.SetActive(true);
        cashBestFilter.SetActive(false);
        tableView.drawListForCash(selectedGameTypeCash, selectedMaxPlayerCash, betFilterValueCash + "", viewAllCash);
    }
    public void gunShotOpen()
    {
        makeAllTabRedPayForCash();
        gunShot.GetComponent<Image>().sprite = subButtonSelected;

        selectedGameTypeCash = "GUN";
        row3_MinFunCash.SetActive(true);
        cashPlayerFilter.SetActive(true);
        cashBestFilter.SetActive(false);
        tableView.drawListForCash(selectedGameTypeCash, selectedMaxPlayerCash, betFilterValueCash + "", viewAllCash);
    }
    private void makeAllTabRedPayForCash()
    {
        scoreGame.GetComponent<Image>().sprite = subButtonUnselected;
        pool201.GetComponent<Image>().sprite = subButtonUnselected;
        dealGame.GetComponent<Image>().sprite = subButtonUnselected;
        pool101.GetComponent<Image>().sprite = subButtonUnselected;
        gunShot.GetComponent<Image>().sprite = subButtonUnselected;
    }

    // Tournaments Butoon open
    public void cashOpen()
    {
        selectedGameTypeTourna = "cash";
        makeAllTabRedTournament();
        cash.GetComponent<Image>().sprite = subButtonSelected;

        tableView.drawListForTourna(selectedGameTypeTourna, selectedMaxPlayer, entryFilterValue + "", viewAllTourna);
    }
    public void freeEntryOpen()
    {
        selectedGameTypeTourna = "free";
        makeAllTabRedTournament();
        freeEntry.GetComponent<Image>().sprite = subButtonSelected;

        tableView.drawListForTourna(selectedGameTypeTourna, selectedMaxPlayer, entryFilterValue + "", viewAllTourna);
    }
    public void giftsOpen()
    {
        selectedGameTypeTourna = "gift";
        makeAllTabRedTournament();
        gifts.GetComponent<Image>().sprite = subButtonSelected;

        tableView.drawListForTourna(selectedGameTypeTourna, selectedMaxPlayer, entryFilterValue + "", viewAllTourna);
    }
    public void damakaOpen()
    {
        selectedGameTypeTourna = "damaka";
        makeAllTabRedTournament();
        damaka.GetComponent<Image>().sprite = subButtonSelected;

        tableView.drawListForTourna(selectedGameTypeTourna, selectedMaxPlayer, entryFilterValue + "", viewAllTourna);
    }
    public void fstrummyPointsOpen()
    {
        selectedGameTypeTourna = "prirato";
        makeAllTabRedTournament();
        fstrummyPoints.GetComponent<Image>().sprite = subButtonSelected;
        tableView.drawListForTourna(selectedGameTypeTourna, selectedMaxPlayer, entryFilterValue + "", viewAllTourna);
    }

    private void makeAllTabRedTournament()
    {
        cash.GetComponent<Image>().sprite = subButtonUnselected;
        freeEntry.GetComponent<Image>().sprite = subButtonUnselected;
        gifts.GetComponent<Image>().sprite = subButtonUnselected;
        damaka.GetComponent<Image>().sprite = subButtonUnselected;
        fstrummyPoints.GetComponent<Image>().sprite = subButtonUnselected;
    }


    //Pay for fun tab
    public void fPointsRummyOpen()
    {
        selectedGameType = "PRJ";
        row3_MinFun.SetActive(true);
        fPlayerFilter.SetActive(true);
        fBestFilter.SetActive(false);
        makeAllTabRedPayOfFun();

        fPointsRummy.GetComponent<Image>().sprite = subButtonSelected;
        tableView.drawListForFun(selectedGameType, selectedMaxPlayer, betFilterValue + "", viewAll);
    }
    public void fPool201Open()
    {
        selectedGameType = "201";
        row3_MinFun.SetActive(false);
        fPlayerFilter.SetActive(true);
        fBestFilter.SetActive(false);
        makeAllTabRedPayOfFun();

        fPool201.GetComponent<Image>().sprite = subButtonSelected;
        tableView.drawListForFun(selectedGameType, selectedMaxPlayer, betFilterValue + "", viewAll);
    }
    public void fBestOfxOpen()
    {
        selectedGameType = "BT";
        row3_MinFun.SetActive(false);
        fPlayerFilter.SetActive(false);
        fBestFilter.SetActive(true);
        makeAllTabRedPayOfFun();

        fBestOfx.GetComponent<Image>().sprite = subButtonSelected;
        tableView.drawListForFun(selectedGameType, selectedMaxPlayer, betFilterValue + "", viewAll);
    }
    public void fPool101Open()
    {
        selectedGameType = "101";
        row3_MinFun.SetActive(false);
        fPlayerFilter.SetActive(true);
        fBestFilter.SetActive(false);
        makeAllTabRedPayOfFun();

        fPool101.GetComponent<Image>().sprite = subButtonSelected;
        tableView.drawListForFun(selectedGameType, selectedMaxPlayer, betFilterValue + "", viewAll);
    }
    public void fGunShotOpen()
    {
        selectedGameType = "GUN";
        row3_MinFun.SetActive(true);
        fPlayerFilter.SetActive(true);
        fBestFilter.SetActive(false);
        makeAllTabRedPayOfFun();

        fGunShot.GetComponent<Image>().sprite = subButtonSelected;
        tableView.drawListForFun(selectedGameType, selectedMaxPlayer, betFilterValue + "", viewAll);
    }
    private void makeAllTabRedPayOfFun()
	{
        fPointsRummy.GetComponent<Image>().sprite = subButtonUnselected;
        fPool201.GetComponent<Image>().sprite = subButtonUnselected;
        fBestOfx.GetComponent<Image>().sprite = subButtonUnselected;
        fPool101.GetComponent<Image>().sprite = subButtonUnselected;
        fGunShot.GetComponent<Image>().sprite = subButtonUnselected;
    }


    //Private table tab
    public void pPointsRummyOpen()
    {
        makeAllTabRedPayOfPrivate();
        pPointsRummy.GetComponent<Image>().sprite = selected;
    }
    public void pPool201Open()
    {
        makeAllTabRedPayOfPrivate();
        pPool201.GetComponent<Image>().sprite = selected;
    }
    public void pBestOfxOpen()
    {
        makeAllTabRedPayOfPrivate();
        pBestOfx.GetComponent<Image>().sprite = selected;
    }
    public void pPool101Open()
    {
        makeAllTabRedPayOfPrivate();
        pPool101.GetComponent<Image>().sprite = selected;
    }
    public void pGunShotOpen()
    {
        makeAllTabRedPayOfPrivate();
        pGunShot.GetComponent<Image>().sprite = selected;
    }
    private void makeAllTabRedPayOfPrivate()
    {
        pPointsRummy.GetComponent<Image>().sprite = unselected;
        pPool201.GetComponent<Image>().sprite = unselected;
        pBestOfx.GetComponent<Image>().sprite = unselected;
        pPool101.GetComponent<Image>().sprite = unselected;
        pGunShot.GetComponent<Image>().sprite = unselected;
    }



    //-------------------- Cash Table Filter option ---------------
    public void cashPlayer2Changed(bool selected)
    {
        selectedMaxPlayerCash = null;
        if (selected)
        {
            maxPlayer2Cash = "2";
            selectedMaxPlayerCash = maxPlayer2Cash;
        }
        else if (maxPlayer6Cash != null)
        {
            maxPlayer2Cash = null;
            selectedMaxPlayerCash = maxPlayer6Cash;
        }
        else
        {
            maxPlayer2Cash = null;
        }

        if (maxPlayer2Cash != null && maxPlayer6Cash != null)
        {
            selectedMaxPlayerCash = null;
        }
        tableView.drawListForCash(selectedGameTypeCash, selectedMaxPlayerCash, betFilterValueCash + "", viewAllCash);
    }
    public void cashPlayer6Changed(bool selected)
    {
        selectedMaxPlayerCash = null;
        if (selected)
        {
            maxPlayer6Cash = "6";
            selectedMaxPlayerCash = maxPlayer6Cash;
        }
        else if (maxPlayer2Cash != null)
        {
            maxPlayer6Cash = null;
            selectedMaxPlayerCash = maxPlayer2Cash;
        }
        else
        {
            maxPlayer6Cash = null;
        }
        if (maxPlayer6Cash != null && maxPlayer2Cash != null)
        {
            selectedMaxPlayerCash = null;
        }
        tableView.drawListForCash(selectedGameTypeCash, selectedMaxPlayerCash, betFilterValueCash + "", viewAllCash);
    }
    /// <summary>
    /// A best-of toggle replaces the cash game type: one on gives its code, and both on or both off
    /// fall back to "BT". For example, with 2 and 3 on, turning 3 off passes "BT2".
    /// </summary>
    public void cashBest2Changed(bool selected)
    {
        selectedGameTypeCash = "BT";

        if (selected)
        {
            bestOf2Cash = "BT2";
            selectedGameTypeCash = bestOf2Cash;
        }
        else
        {
            if (bestOf3Cash != null)
            {
                bestOf2Cash = null;
                selectedGameTypeCash = bestOf3Cash;
            }
            else
            {
                bestOf2Cash = null;
            }
        }
        if (bestOf2Cash != null && bestOf3Cash != null)
        {
            selectedGameTypeCash = "BT";
        }
        tableView.drawListForCash(selectedGameTypeCash, selectedMaxPlayerCash, betFilterValueCash + "", viewAllCash);
    }
    public void cashBest3Changed(bool selected)
    {
        selectedGameTypeCash = "BT";

        if (selected)
        {
            bestOf3Cash = "BT3";
            selectedGameTypeCash = bestOf3Cash;
        }
        else
        {
            if (bestOf2Cash != null)
            {
                bestOf3Cash = null;
                selectedGameTypeCash = bestOf2Cash;
            }
            else
            {
                bestOf3Cash = null;
            }
        }
        if (bestOf3Cash != null && bestOf2Cash != null)
        {
            selectedGameTypeCash = "BT";
        }
        tableView.drawListForCash(selectedGameTypeCash, selectedMaxPlayerCash, betFilterValueCash + "", viewAllCash);
    }
    /// <summary>
    /// A bet toggle adds its weight when turned on and subtracts it when turned off. Starting from
    /// 0, turning on low and high gives 6, and turning high off gives 1.
    /// </summary>
    public void cashBetLawChanged(bool selected)
    {
        if (selected)
        {
            betFilterValueCash++;
        }
        else
        {
            betFilterValueCash--;
        }
        tableView.drawListForCash(selectedGameTypeCash, selectedMaxPlayerCash, betFilterValueCash + "", viewAllCash);
    }
    public void cashBetMediumChanged(bool selected)
    {
        if (selected)
        {
            betFilterValueCash += 3;
        }
        else
        {
            betFilterValueCash -= 3;
        }
        tableView.drawListForCash(selectedGameTypeCash, selectedMaxPlayerCash, betFilterValueCash + "", viewAllCash);
    }
    public void cashBetHeighChanged(bool selected)
    {
        if (selected)
        {
            betFilterValueCash += 5;
        }
        else
        {
            betFilterValueCash -= 5;
        }
        tableView.drawListForCash(selectedGameTypeCash, selectedMaxPlayerCash, betFilterValueCash + "", viewAllCash);
    }
    /// <summary>
    /// Stores the flag and redraws. The other filter values are kept and passed along with it.
    /// </summary>
    public void cashViewAllChanged(bool selected)
    {
        viewAllCash = selected;
        tableView.drawListForCash(selectedGameTypeCash, selectedMaxPlayerCash, betFilterValueCash + "", viewAllCash);
    }
    // ------------------- Pay for fun table filter ---------------
    public void fPlayer2Changed(bool selected)
    {
        selectedMaxPlayer = null;
        if (selected)
        {
            maxPlayer2 = "2";
            selectedMaxPlayer = maxPlayer2;
        }
        else if (maxPlayer6 != null)
        {
            maxPlayer2 = null;
            selectedMaxPlayer = maxPlayer6;
        }
        else
        {
            maxPlayer2 = null;
        }

        if (maxPlayer2 != null && maxPlayer6 != null)
        {
            selectedMaxPlayer = null;
        }
        tableView.drawListForFun(selectedGameType, selectedMaxPlayer, betFilterValue + "", viewAll);
    }
    public void fPlayer6Changed(bool selected)
    {
        selectedMaxPlayer = null;
        if (selected)
        {
            maxPlayer6 = "6";
            selectedMaxPlayer = maxPlayer6;
        }
        else if (maxPlayer2 != null)
        {
            maxPlayer6 = null;
            selectedMaxPlayer = maxPlayer2;
        }
        else
        {
            maxPlayer6 = null;
        }

        if (maxPlayer6 != null && maxPlayer2 != null)
        {
            selectedMaxPlayer = null;
        }
        tableView.drawListForFun(selectedGameType, selectedMaxPlayer, betFilterValue + "", viewAll);
    }
    /// <summary>
    /// Same fallback rule as the cash best-of toggles, written into selectedGameType for the
    /// play-for-fun list.
    /// </summary>
    public void fBest2Changed(bool selected)
    {
        selectedGameType = "BT";

        if (selected)
        {
            bestOf2 = "BT2";
            selectedGameType = bestOf2;
        }
        else
        {
            if (bestOf3 != null)
            {
                bestOf2 = null;
                selectedGameType = bestOf3;
            }
            else
            {
                bestOf2 = null;
            }
        }
        if (bestOf2 != null && bestOf3 != null)
        {
            selectedGameType = "BT";
        }
        tableView.drawListForFun(selectedGameType, selectedMaxPlayer, betFilterValue + "", viewAll);
    }
    public void fBest3Changed(bool selected)
    {
        selectedGameType = "BT";

        if (selected)
        {
            bestOf3 = "BT3";
            selectedGameType = bestOf3;
        }
        else
        {
            if (bestOf2 != null)
            {
                bestOf3 = null;
                selectedGameType = bestOf2;
            }
            else
            {
                bestOf3 = null;
            }
        }
        if (bestOf3 != null && bestOf2 != null)
        {
            selectedGameType = "BT";
        }
        tableView.drawListForFun(selectedGameType, selectedMaxPlayer, betFilterValue + "", viewAll);
    }
    /// <summary>
    /// Play-for-fun bet weights are 1, 3 and 5, the same as on the cash list, so each on/off
    /// combination sums to a different number.
    /// </summary>
    public void fBetLawChanged(bool selected)
    {
        if (selected)
        {
            betFilterValue++;
        }
        else
        {
            betFilterValue--;
        }
        tableView.drawListForFun(selectedGameType, selectedMaxPlayer, betFilterValue + "", viewAll);
    }
    public void fBetMediumChanged(bool selected)
    {
        if (selected)
        {
            betFilterValue += 3;
        }
        else
        {
            betFilterValue -= 3;
        }
        tableView.drawListForFun(selectedGameType, selectedMaxPlayer, betFilterValue + "", viewAll);
    }
    public void fBetHeighChanged(bool selected)
    {
        if (selected)
        {
            betFilterValue += 5;
        }
        else
        {
            betFilterValue -= 5;
        }
        tableView.drawListForFun(selectedGameType, selectedMaxPlayer, betFilterValue + "", viewAll);
    }
    public void fViewAllChanged(bool selected)
	{
        viewAll = selected;
        tableView.drawListForFun(selectedGameType, selectedMaxPlayer, betFilterValue + "", viewAll);
    }
    /// <summary>
    /// Adds or removes 1 in the private mask. Redrawing from the cached tableList means no server
    /// request is made.
    /// </summary>
    public void createdChanged(bool selected)
	{
        if (selected)
        {
            selectedPrivateType++;
        }
        else
        {
            selectedPrivateType--;
        }
        tableView.drawListForPrivate(tableList, selectedPrivateType);
    }
    /// <summary>
    /// Adds or removes 2, the invited part of the private mask.
    /// </summary>
    public void invitedChanged(bool selected)
    {
        if (selected)
        {
            selectedPrivateType = selectedPrivateType + 2;
        }
        else
        {
            selectedPrivateType = selectedPrivateType - 2;
        }
        tableView.drawListForPrivate(tableList, selectedPrivateType);
    }

    // ------------------- Tournas table filter ---------------
    public void tEntryLawChanged(bool selected)
    {
        if (selected)
        {
            entryFilterValue++;
        }
        else
        {
            entryFilterValue--;
        }
        tableView.drawListForTourna(selectedGameTypeTourna, selectedMaxPlayer, entryFilterValue + "", viewAllTourna);
    }
    public void tEntryMediumChanged(bool selected)
    {
        if (selected)
        {
            entryFilterValue += 3;
        }
        else
        {
            entryFilterValue -= 3;
        }
        tableView.drawListForTourna(selectedGameTypeTourna, selectedMaxPlayer, entryFilterValue + "", viewAllTourna);
    }
    public void tEntryHeighChanged(bool selected)
    {
        if (selected)
        {
            entryFilterValue += 5;
        }
        else
        {
            entryFilterValue -= 5;
        }
        tableView.drawListForTourna(selectedGameTypeTourna, selectedMaxPlayer, entryFilterValue + "", viewAllTourna);
    }
    public void tViewAllChanged(bool selected)
    {
        viewAllTourna = selected;
        tableView.drawListForTourna(selectedGameTypeTourna, selectedMaxPlayer, entryFilterValue + "", viewAllTourna);
    }
    public void loadGameBoard()
    {
        // Loads the scene at build index 2 asynchronously.
        SceneManager.LoadSceneAsync(2);//Go to Game Screen
    }

    public void updateDateTime(string dateTime)
    {
        txtDateTime.text = dateTime;
    }

    /// <summary>
    /// The menu actions below call the controller first and then close the menus through
    /// hideDialogs.
    /// </summary>
    public void watchDemo()
    {
        controller.watchVideo();
        hideDialogs();
    }

    public void gameRules()
    {
        controller.gameRules();
        hideDialogs();
    }

    public void message()
    {
        controller.messageUrl();
        hideDialogs();
    }
    public void myAccount()
    {
        controller.myAccountUrl();
        hideDialogs();
    }
    public void kyc()
    {
        controller.kycUrl();
        hideDialogs();
    }

    public void referAndEarn()
    {
        controller.referAndEarn();
        hideDialogs();
    }
    public void promotion()
    {
        controller.promotion();
        hideDialogs();
    }
    public void changePassword()
    {
        hideDialogs();
        openChangePasswordDialog();
    }
    public void buyChips()
    {
        // Appends "/" and the user's token, or nothing after the slash when there is no token.
        // ApplicationModel.user must not be null here.
        Application.OpenURL(Constants.SiteUrl.BUY_CHIP_URL + "/" + (ApplicationModel.user.token != null ? ApplicationModel.user.token : ""));
    }
    public void bonusDetail()
    {
        controller.bonusDetailUrl();
    }
    public void acePointsSummary()
    {
        controller.acePointsUrl();
    }
    public void howDiscardUrl()
    {
        controller.howDiscardUrl();
        hideDialogs();
    }
    public void howShowUrl()
    {
        controller.howShowUrl();
        hideDialogs();
    }
    public void howDrawUrl()
    {
        controller.howDrawUrl();
        hideDialogs();
    }
    public void howGroupUrl()
    {
        controller.howGroupUrl();
        hideDialogs();
    }
    public void logout()
    {
        hideDialogs();
        // Passes no cancel callback, so the No button runs only whatever the dialog does by
        // default.
        openMessageDialog(logoutOperation, "Are you sure you want to logout?", null, "Rummy Cluster");
    }
    private void logoutOperation()
	{
        hideDialogStanderd();
        // Both the logout controller and the view that gets its callback are read from this same
        // GameObject.
        GetComponent<LoginRegController>().logout(GetComponent<LoginRegistrationView>().regResponseLogout);
    }
    public void showLoginViews(bool logined)
    {
        // Returns early when the logged-in panel is not assigned in this scene. Otherwise the
        // logged-in and logged-out pairs are switched on and off opposite each other.
        if (loggedIn == null) { return; }
        if (logined)
        {
            loggedIn.SetActive(true);
            login.SetActive(false);

            logoutView.SetActive(true);
            guest.SetActive(false);
        }
        else
        {
            loggedIn.SetActive(false);
            login.SetActive(true);

            logoutView.SetActive(false);
            guest.SetActive(true);
            if (userPointsSlider != null)
            {
                // A logged-out user shows an empty points bar.
                userPointsSlider.GetComponent<Slider>().value = 0;
            }
        }
    }
    public void hideDialogStanderd()
	{
        // Hides only the standard dialogs under dialogParent. The login and sign-up panels stay as
        // they are and are closed through hideLogin.
        if (dialogParent == null) { return;  }
        dialogParent.SetActive(false);
        dialogPasswordChange.SetActive(false);
        dialogMessage.SetActive(false);
        dialogSimpleMessage.SetActive(false);
        dialogInput.SetActive(false);
        dialogForgot.SetActive(false);
        dialogBuyIn.SetActive(false);
        dialogCreateTable.SetActive(false);
        dialogInvitePlayers.SetActive(false);
        dialogReferNEarn.SetActive(false);
        dialogGameRules.SetActive(false);
        dialogGameHistory.SetActive(false);
    }
    public void hideLogin()
	{
        dialogLogin.SetActive(false);
        dialogSignUp.SetActive(false);
        // The login panel's parent is also turned off, which hides the sign-up panel that shares
        // it.
        dialogLogin.transform.parent.gameObject.SetActive(false);
    }
    public void openLoginDialog()
    {
        hideDialogStanderd();
        dialogLogin.transform.parent.gameObject.SetActive(true);
        // The shared parent is turned on, then sign-up is hidden and login shown, so only the
        // login form is visible.
        dialogSignUp.SetActive(false);
        dialogLogin.SetActive(true);
    }

    public void openSignUpDialog()
    {
        hideDialogStanderd();
        dialogLogin.transform.parent.gameObject.SetActive(true);
        // Turns on only the sign-up panel under the shared parent and leaves dialogLogin as it
        // was.
        dialogSignUp.SetActive(true);
    }
    public GameObject openChangePasswordDialog()
    {
        hideDialogStanderd();
        dialogParent.SetActive(true);
        dialogPasswordChange.SetActive(true);
        // Clears any error text left from an earlier login or registration attempt before the form
        // appears.
        LoginRegistrationView.instance.error.text = "";
        scaleAnimation(dialogPasswordChange);
        return dialogPasswordChange;
    }

    /// <summary>
    /// Snaps to 75% scale at once (zero duration), grows to 110% over 0.2 s, then settles at full
    /// size over 0.1 s, a pop-in effect.
    /// </summary>
    private void scaleAnimation(GameObject go)
	{
        go.transform.DOScale(new Vector3(.75f, .75f, 1), 0);
        go.transform.DOScale(new Vector3(1.1f, 1.1f, 1), .2f).OnComplete(() =>
        {
            go.transform.DOScale(new Vector3(1, 1, 1), .1f);
        });
    }

    public void openReferNEarnDialog()
	{
        hideDialogStanderd();
        dialogParent.SetActive(true);
        dialogReferNEarn.SetActive(true);
        scaleAnimation(dialogReferNEarn);
    }
    public CreateTableView openCreateTableDialog()
	{
        // A guest is sent to the login dialog instead. The null return tells callers that no
        // create-table view was opened.
        if (controller.getUser() == null)
        {
            openLoginDialog();
            return null;
        }

        hideDialogStanderd();
        dialogParent.SetActive(true);
        dialogCreateTable.SetActive(true);
        scaleAnimation(dialogCreateTable);
        return dialogCreateTable.GetComponent<CreateTableView>();
    }
    public GameObject openInvitePlayerDialog()
    {
        hideDialogStanderd();
        dialogParent.SetActive(true);
        dialogInvitePlayers.SetActive(true);
        scaleAnimation(dialogInvitePlayers);
        return dialogInvitePlayers;
    }

    public void openBuyInDialog(DialogBuyIn.DialogCallback dialogCallback, GameRecord gr, User user)
	{
        hideDialogStanderd();
        dialogParent.SetActive(true);
        dialogBuyIn.SetActive(true);
        DialogBuyIn dialogBuyInObj = dialogBuyIn.GetComponent<DialogBuyIn>();
        // The callback is set before setData, so it is already in place if setting the data leads
        // straight to a callback.
        dialogBuyInObj.dialogCallback = dialogCallback;
        dialogBuyInObj.setData(gr, user);
        scaleAnimation(dialogBuyIn);
    }
    public void join()
    {
        openMessageDialog(loadGameBoard);
    }
    /// <summary>
    /// Every call resets the labels to Ok and Cancel and sets new yes and no callbacks. Callers
    /// that want other labels change them on the returned object afterwards.
    /// </summary>
    public DialogJoinConfirm openMessageDialog(UnityEngine.Events.UnityAction dialogCallback, string message = "Do you want to join Play Cash Table?", UnityEngine.Events.UnityAction dialogNoCallback = null, string title = "Rummy Cluster")
    {
        hideDialogStanderd();
        dialogParent.SetActive(true);
        dialogMessage.SetActive(true);
        DialogJoinConfirm dci = dialogMessage.GetComponent<DialogJoinConfirm>();
        dci.setPositiveName("Ok");
        dci.setNegativeName("Cancel");
        dci.title.text = title;
        dci.SetupDelegateCallback(dialogCallback);
        dci.SetupDelegateCallbackNo(dialogNoCallback);

        // Finds the body text by the child name "Message", so that child name must stay the same
        // in the prefab.
        GameUtil.findGameObject(dialogMessage, "Message").GetComponent<Text>().text = message;

        Button noButton = GameUtil.findGameObject(dialogMessage, "No").GetComponent<Button>();
        return dci;
    }
    /// <summary>
    /// close shows or hides the close button, and progress shows or hides the loading image.
    /// connectToServer passes close=false so the user can't dismiss the connecting message.
    /// </summary>
    public void openSimpleMessageDialog(string message = "Do you want to join Play Cash Table?", bool close = false, bool progress = true)
    {
        hideDialogStanderd();
        dialogParent.SetActive(true);
        dialogSimpleMessage.SetActive(true);

        DialogSimpleMessageView dsmv = dialogSimpleMessage.GetComponent<DialogSimpleMessageView>();
        dsmv.setMessage(message);
        dsmv.closeActive(close);
        dsmv.loadinImageActive(progress);
        scaleAnimation(dialogSimpleMessage);
        Debug.Log("Close=" + close);
    }
    /// <summary>
    /// Kept static so the Close child found on an earlier call is still used if a later lookup
    /// returns null.
    /// </summary>
    static GameObject closeButton;
    static GameObject loadinImage;
    public DialogInputView openInputDialog(string message = "Do you want to join Play Cash Table?", string labelText = "Enter", bool close = false)
    {
        hideDialogStanderd();
        dialogParent.SetActive(true);
        dialogInput.SetActive(true);

        DialogInputView inputDialog = dialogInput.GetComponent<DialogInputView>();
        inputDialog.setBodyMessage(message);
        inputDialog.setInputLabel(labelText);

        if (GameUtil.findGameObject(dialogInput, "Close") != null)
        {
            closeButton = GameUtil.findGameObject(dialogInput, "Close");
        }

        // Shows or hides the cached close button according to the close argument. A Close child
        // must have been found at least once.
        if (close)
        {
            closeButton.SetActive(true);
        }
        else
        {
            closeButton.SetActive(false);
        }
        scaleAnimation(dialogInput);

        return inputDialog;
    }
    /// <summary>
    /// Unlike the other openers, this one doesn't call hideDialogStanderd first, so any dialog
    /// already open stays active.
    /// </summary>
    public void openGameRules()
    {
        dialogParent.SetActive(true);
        dialogGameRules.SetActive(true);
    }
    public void openGameHistory()
    {
        dialogParent.SetActive(true);
        dialogGameHistory.SetActive(true);
    }
    public void openForgotDialog()
    {
        hideDialogStanderd();
        dialogParent.SetActive(true);
        dialogForgot.SetActive(true);
    }

    public void addListItemPlayMin()
    {
        Vector3 scale = new Vector3(0, 0);
        Vector3 position = new Vector3(0, 0);

        // Instantiate is given a position and rotation but no parent, so the new item is placed at
        // the container's position at the scene root.
        GameObject o = Instantiate(listItemPlayMinPrefab, listItemPlayMinContainer.transform.position, listItemPlayMinContainer.transform.rotation);
    }
    public void displayUser(User user)
    {
        // Shows details only for a non-null user while the SmartFox client is connected. Any other
        // case shows the logged-out layout with empty names and zero chips.
        if (user != null && ServerManager.Instance.getSmartFox().IsConnected)
        {
            userType.text = Constants.KeyValue.value(user.userLevel);
            
            // Writes back into the user object: a null full name is replaced by the user name, and
            // a blank one is shown as the user name.
            user.fullName = (user.fullName == null ? user.userName : user.fullName);
            userName.text = (user.fullName.Trim() == "" ? user.userName : user.fullName.Trim());
            realChips.text = "₹ " + user.realChips;
            playChips.text = (user.playChips + "");
            bonusChips.text = (user.bonusChips + "");

            if (userPointsSlider != null)
            {
                // The cast to float avoids integer division. For example, 250 points with
                // MAX_POINTS 1000 gives 0.25 on the bar.
                userPointsSlider.GetComponent<Slider>().value = ((float)user.points / Constants.UserLevel.MAX_POINTS);
                userPointsSlider.transform.parent.GetComponent<ToolTipView>().toolTipText = user.points + " priraTo Points";
            }

            hideDialogStanderd();
            showLoginViews(true);
            if (userImage != null)
            {
                loadImage(user.profilePic, userImage);
            }
            
        }
        else
        {
            userType.text = "";
            userName.text = "";
            realChips.text = 0 + "";
            playChips.text = 0 + "";
            bonusChips.text = "0";
            showLoginViews(false);
            hideDialogStanderd();
        }
    }

    /// <summary>
    /// Shortens a chip count with two decimals above 10^7, 10^5 and 10^3. For example, 25,000,000
    /// gives "2.50Cr", 250,000 gives "2.50Lc", 2,500 gives "2.50K", and 999 gives "999".
    /// </summary>
    public string getChipFormat(double chips)
    {
        string message = chips + "";
        double newValue = 0;
        if (chips >= 10000000) {
            newValue = chips / 10000000;
            message = newValue.ToString("0.00") + "Cr";
        }else if(chips >= 100000)
		{
            newValue = chips / 100000;
            message = newValue.ToString("0.00") + "Lc";
        }else if(chips >= 1000)
		{
            newValue = chips / 1000;
            message = newValue.ToString("0.00") + "K";
        }

        return message;
    }
    /// <summary>
    /// The refresh methods redraw each list using the filter state it already holds. They are for
    /// callers outside this view.
    /// </summary>
    public void refreshCashList()
    {
        tableView.drawListForCash(selectedGameTypeCash, selectedMaxPlayerCash, betFilterValueCash + "", viewAllCash);
    }
    public void refreshFunList()
    {
        tableView.drawListForFun(selectedGameType, selectedMaxPlayer, betFilterValue + "", viewAll);
    }
    public void refreshTournaList()
    {
        tableView.drawListForTourna(selectedGameTypeTourna, selectedMaxPlayer, entryFilterValue + "", viewAllTourna);
    }

    public void refreshPlayChips()
    {
        controller.refreshPlayChips();
    }



    /// <summary>
    /// The slide coroutines run on the Animations instance rather than on this component.
    /// </summary>
    public void openLeftMenu()
	{
        Animations.Instance.StartCoroutine(Animations.Instance.slideRightOpen(leftMenu));
    }
    public void closeLeftMenu()
    {
        Animations.Instance.StartCoroutine(Animations.Instance.slideRightClose(leftMenu));
    }
    public void openRightMenu()
    {
        Animations.Instance.StartCoroutine(Animations.Instance.slideLeftOpen(rightMenu));
    }
    public void closeRightMenu()
    {
        Animations.Instance.StartCoroutine(Animations.Instance.slideLeftClose(rightMenu));
    }



    /// <summary>
    /// A static method can't start a coroutine on this component, so the ServerManager instance
    /// runs the download.
    /// </summary>
    public static void loadImage(string url, Image image, Action<bool> callback = null)
    {
        ServerManager.Instance.StartCoroutine(loadProfile(url, image, callback));
    }


    private static IEnumerator loadProfile(string url, Image image, Action<bool> callback = null)
    {
        // Adds a random number from 1 to 999,999,999 as a query parameter, so each request has a
        // different URL and a cache is unlikely to return an old picture.
        using (UnityWebRequest www = UnityWebRequest.Get(url + "?t=" + UnityEngine.Random.Range(1, 1000000000)))
        {
            Texture2D tex = new Texture2D(4, 4, TextureFormat.DXT1, false);
            yield return www.Send();
            
            Debug.Log("::::::::::::::::::::::::Start");
            // The callback runs only when a 200 response finishes. It gets false for content that
            // is not PNG or JPEG and true after a successful load. Network errors and other status
            // codes never invoke it.
            if (www.isNetworkError)
            {
                Debug.Log("Error Downloading=" + www.error);
            }else if(www.responseCode == 200)
            {
                var contentType = www.GetResponseHeaders()["Content-Type"];

                Debug.Log("Image contentType=" + contentType);

                if(!(contentType == "image/png" || contentType == "image/jpeg"))
                {
                    callback?.Invoke(false);
                    yield break;
                }

                byte[] results = www.downloadHandler.data;

                tex.LoadImage(results);
                Rect rec = new Rect(0, 0, tex.width, tex.height);

                // With a null image the texture is still decoded and the callback still reports
                // true, which lets callers only test that the URL holds an image.
                if (image != null)
                {
                    image.sprite = Sprite.Create(tex, rec, new Vector2(.5f, .5f), 10);
                }
                callback?.Invoke(true);
                Debug.Log("Image Load Successfully..........");
            }
        }
    }

    public static void loadImageFromFile(string path, Image output)
    {
        ServerManager.Instance.StartCoroutine(LoadImageFile(path, output));
    }
    private static IEnumerator LoadImageFile(string path, Image output)
    {
        Debug.Log("LoadImage path=" + path);
        // Adds the file scheme to a local path so WWW can read it. If no texture can be made, the
        // method logs the URL and leaves the output unchanged.
        string url = "file://" + path;
        WWW www = new WWW(url);
        yield return www;
        Texture2D texture = www.texture;
        if (texture == null)
        {
            Debug.Log("Failed to load texture url:" + url);
            yield break;
        }
        Rect rec = new Rect(0, 0, texture.width, texture.height);

        Debug.Log("Loading texture url:" + url);

        output.GetComponent<Image>().sprite = Sprite.Create(texture, rec, new Vector2(.5f, .5f), 10);
    }

    /// <summary>
    /// Like buyChips, adds "/" and the token, or nothing after the slash, to the URL before opening
    /// it in the system browser.
    /// </summary>
    public void loadUrl(string url)
    {
        Debug.Log("Token set=" + (ApplicationModel.user.token != null));
        url = (url + "/" + (ApplicationModel.user.token != null ? ApplicationModel.user.token : ""));
        Application.OpenURL(url);
    }
    public IEnumerator ImageArcFill(GameObject userSeat, int totalTime, int completeTime, string useName, string roomName)
	{
        Debug.Log("ImageArcFill=" + totalTime + " completeTime=" + completeTime);
        float deltaTime = 0;
        // Seconds left in the turn. For example, a total of 30 with 10 already used starts the
        // timer at 20 seconds.
        float remainingTime = totalTime - completeTime + 1;
        ValueWrapper<bool> wrappedBool = new ValueWrapper<bool>(true);

        bool wrapperOn = wrappedBool;
        // The timer coroutine flips the shared wrapper to false after the remaining whole seconds.
        // The loop below checks it every frame and stops once it is false.
        StartCoroutine(timer(totalTime - completeTime, wrappedBool));


        GameUserView gameUser = userSeat.GetComponent<GameUserView>();
        Text timeDisplay = null;
        if (gameUser != null)
        {
            timeDisplay = gameUser.getTimerTextObject();
        }

        // The explicit cast goes through the implicit operator, reading Value again on each frame.
        while ((bool)wrappedBool)
        {
            deltaTime = Time.deltaTime;
            remainingTime -= deltaTime;

            yield return null;
        }
    }

    /// <summary>
    /// A reference box for a value. Iterator methods can't take ref parameters, so this lets one
    /// coroutine change a flag that another coroutine reads.
    /// </summary>
    public class ValueWrapper<T>
    {
        public ValueWrapper() { }

        public ValueWrapper(T value)
        {
            Value = value;
        }

        /// <summary>
        /// Converting a null wrapper gives default(T), false for bool, so a loop that tests a
        /// missing wrapper ends at once.
        /// </summary>
        public static implicit operator T(ValueWrapper<T> wrapper)
        {
            if (wrapper == null)
            {
                return default(T);
            }

            return wrapper.Value;
        }

        public T Value { get; set; }
    }


    /// <summary>
    /// Waits one second per count, then clears the flag. A count of zero or less clears it without
    /// waiting.
    /// </summary>
    private IEnumerator timer(int seconds, ValueWrapper<bool> enable)
    {
        for (int i = 0; i < seconds; i++)
        {
            yield return new WaitForSeconds(1);
        }
        enable.Value = false;
    }
}
