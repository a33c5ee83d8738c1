/*
 * Runs the rummy lobby screen. It caches the game lists that ServerManager events push for cash,
 * practice (fun), private and tournament play, and shows the cached list that matches the menu and
 * tab the player last opened. Each open method records the active game type and sub type, so later
 * list pushes and per-table updates refresh only the view on screen. Start subscribes every
 * ServerManager handler and OnDestroy removes the same set, so the static events never call into a
 * destroyed view. Menus slide in with DOTween, and Escape or close step back toward the main menu
 * and then an exit prompt.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using DG.Tweening;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LobbyView : MonoBehaviour
{
    /// <summary>
    /// Used for the exit confirmation dialog and, after a tournament record changes, for
    /// refreshTournaList.
    /// </summary>
    public DashboardView dashView;
    /// <summary>
    /// Each cached list holds the last list the server pushed for one mode and sub type. It stays
    /// null until that push arrives, and the open methods pass it on as it is.
    /// </summary>
    private List<GameRecord> cashPointList;
    private List<GameRecord> cashPoolList;
    private List<GameRecord> cashDealList;
    private List<GameRecord> cashGunList;
    private List<GameRecord> funPointList;
    private List<GameRecord> funPoolList;
    private List<GameRecord> funDealList;
    private List<GameRecord> funGunList;
    private List<GameRecord> privatePointList;
    private List<GameRecord> privatePoolList;
    private List<GameRecord> privateDealList;
    private List<GameRecord> privateGunList;
    /// <summary>
    /// Holds the tournament tab method to run again when tournament data changes. Each tournament
    /// open method stores itself here. Awake, Escape and close clear it, so later pushes stop
    /// rebuilding a tournament view the player has left.
    /// </summary>
    private Action tournaListFunction;
    private List<GameRecord> tournaCashList;
    private List<GameRecord> tournaFreeList;
    private List<GameRecord> tournaDhamakaList;
    public GameObject mainMenu;

    public GameObject cashMenu;
    public GameObject practiceMenu;
    public GameObject tournamentMenu;
    public GameObject privateMenu;
    public GameObject profileDialog;
    public GameObject gameSelectionView;
    public GameObject tournaGameSelectionView;
    public GameObject welcomeView;
    /// <summary>
    /// Player count labels that SetTotalPlayersCountOnLobby rewrites after a cash or practice table
    /// update.
    /// </summary>
    public Text cashTotalPlayer;
    public Text FunTotalPlayer;
    public Text cashPointTotalPlayer;
    public Text cashPoolTotalPlayer;
    public Text cashDealTotalPlayer;
    public Text cashGunTotalPlayer;

    public Text FunPointTotalPlayer;
    public Text FunPoolTotalPlayer;
    public Text FunDealTotalPlayer;
    public Text FungunTotalPlayer;

    /// <summary>
    /// Assigned in Start, not Awake, so it is still null during other objects' Awake calls.
    /// </summary>
    internal static LobbyView instance = null;
    
    
    public Daily7View daily7View;
    public Button backButton;
    [Header("Tabs")]
    public TabView cashTabs;
    public TabView funTabs;
    public TabView privateTabs;
    public TabView tournaTabs;

    [Header("Orientation")]
    public Image orientationPopup;

    /// <summary>
    /// Together with GameType, picks which cached list the refresh handlers send to
    /// GameSelectionView.
    /// </summary>
    private enum GameSubType

    {

        POINT,
        POOL,
        DEAL,
        GUN,
    }

    private enum GameType
    {
        CASH,
        FUN,
        TOURNAMENT,
        PRIVATE
    }

    /// <summary>
    /// Before any open method runs, these hold the first enum members (POINT and CASH), so an early
    /// cash list push takes the cash point branch.
    /// </summary>
    private GameSubType activeGameSubType;
    private GameType activeGameType;
    private string welcomeClickUrl;
    private string welcomeImageUrl;

    /// <summary>
    /// Clears the tournament callback so that no tournament push can rebuild a tournament view
    /// before one has been opened.
    /// </summary>
    private void Awake()
    {
        tournaListFunction = null;
    }

    /// <summary>
    /// The "Load" pref defaults to "true", so the banner is tried on the first enable.
    /// welcomeBannerEvent stores "false" only after the image loads, and nothing in this class sets
    /// it back.
    /// </summary>
    private void OnEnable()
    {
        if(PlayerPrefs.GetString("Load", "true") == "true")
        {
           welcomeBannerEvent(ServerManager.Instance.welcomeSfsObject);
        }
    }

    /// <summary>
    /// The handlers are subscribed before the daily chips request is sent, so the reply cannot
    /// arrive while nothing is listening.
    /// </summary>
    private void Start()
    {
        instance = this;
        
        openMainManu();
        ServerManager.CashGameListEventer += cashGameListEvent;
        ServerManager.FunGameListEventer += funGameListEvent;
        ServerManager.PrivateGameListEventer += privateGameListEvent;
        ServerManager.TournaGameListEventer += tournaGameListEvent;
        ServerManager.GameRecordUpdate += gameRecordUpdateEvent;
        ServerManager.GameRecordTournaUpdate += ServerManager_GameRecordTournaUpdate;
        ServerManager.WelcomeBannerEventer += welcomeBannerEvent;
        ServerManager.UpdateProfileRequestEventer += updateProfileRequestEventer;
        ServerManager.OnUserDailyChipsEvent += ServerManager_OnUserDailyChipsEvent;
        
        ServerManager.Instance.userDailyChipsRequest(new SFSObject());
    }

    /// <summary>
    /// Set only when the welcome banner is clicked, to read the token.
    /// </summary>
    private User user;
    /// <summary>
    /// Keeps the last successful daily chips reply. A failed reply leaves it unchanged.
    /// </summary>
    internal ISFSObject userDailyChipsRes;

    private void OnDestroy()
    {
        ServerManager.CashGameListEventer -= cashGameListEvent;
        ServerManager.FunGameListEventer -= funGameListEvent;
        ServerManager.PrivateGameListEventer -= privateGameListEvent;
        ServerManager.TournaGameListEventer -= tournaGameListEvent;
        ServerManager.GameRecordUpdate -= gameRecordUpdateEvent;
        ServerManager.GameRecordTournaUpdate -= ServerManager_GameRecordTournaUpdate;
        ServerManager.WelcomeBannerEventer -= welcomeBannerEvent;
        ServerManager.UpdateProfileRequestEventer -= updateProfileRequestEventer;
        ServerManager.OnUserDailyChipsEvent -= ServerManager_OnUserDailyChipsEvent;
    }

    /// <summary>
    /// A success opcode shows the daily panel and marks the day from DAY_DIFF, which is read as
    /// 1-based. For example, "3" gives daysImage[2] the selected sprite and the text "Day 3 Claim".
    /// Any other opcode hides the panel. DAY_DIFF must be an integer string, or int.Parse throws.
    /// </summary>
    private void ServerManager_OnUserDailyChipsEvent(ISFSObject param)
    {
        if (param.GetUtfString("OPCODE") == Constants.Opcode.RESULT_SUCCESS)
        {
            userDailyChipsRes = param;
            daily7View.gameObject.SetActive(true);
            int day = int.Parse(param.GetUtfString("DAY_DIFF"));
            daily7View.daysImage[day - 1].sprite = daily7View.selectedSprite;
            daily7View.daysText.text = "Day " + day.ToString() + " Claim";
        }
        else
        {
            daily7View.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Stores all four private lists and redraws only while the private mode is active. The point
    /// branch reopens through privatePointOpen, which also sends the matching cash list. The pool
    /// and deal branches only replace the shown list.
    /// </summary>
    private void privateGameListEvent(List<GameRecord> pointList, List<GameRecord> poolList,
        List<GameRecord> dealList, List<GameRecord> gunList)
    {
        privatePointList = pointList;
        privatePoolList = poolList;
        privateDealList = dealList;
        privateGunList = gunList;
        if (activeGameType == GameType.PRIVATE)
        {
            if (activeGameSubType == GameSubType.POINT)
            {
                privatePointOpen();
            }
            else if (activeGameSubType == GameSubType.POOL)
            {
                GameSelectionView.updateList(privatePoolList);
            }
            else if (activeGameSubType == GameSubType.DEAL)
            {
                GameSelectionView.updateList(privateDealList);
            }
        }
    }

    /// <summary>
    /// The POINT branch both updates the list and reopens through cashPointOpen, which resets the
    /// title and mode. The other sub types only swap the list. The parameter named cashPoolList
    /// hides the field, so the field is assigned through this.
    /// </summary>
    private void cashGameListEvent(List<GameRecord> pointList, List<GameRecord> cashPoolList,
        List<GameRecord> dealList, List<GameRecord> gunList)
    {
        cashPointList = pointList;
        this.cashPoolList = cashPoolList;
        cashDealList = dealList;
        cashGunList = gunList;
        Debug.Log("activeGameType="+activeGameType.ToString());
        Debug.Log("activeGameSubType="+activeGameSubType.ToString());
        if (activeGameType == GameType.CASH)
        {
            if (activeGameSubType == GameSubType.POINT)
            {
                GameSelectionView.updateList(cashPointList);
                cashPointOpen();
            }
            else if (activeGameSubType == GameSubType.POOL)
            {
                GameSelectionView.updateList(cashPoolList);
            }
            else if (activeGameSubType == GameSubType.DEAL)
            {
                GameSelectionView.updateList(cashDealList);
            }
            else if (activeGameSubType == GameSubType.GUN)
            {
                GameSelectionView.updateList(cashGunList);
            }
        }
    }

    private void funGameListEvent(List<GameRecord> pointList, List<GameRecord> poolList, List<GameRecord> dealList,
        List<GameRecord> gunList)
    {
        funPointList = pointList;
        funPoolList = poolList;
        funDealList = dealList;
        funGunList = gunList;
        if (activeGameType == GameType.FUN)
        {
            if (activeGameSubType == GameSubType.POINT)
            {
                GameSelectionView.updateList(funPointList);
            }
            else if (activeGameSubType == GameSubType.POOL)
            {
                GameSelectionView.updateList(funPoolList);
            }
            else if (activeGameSubType == GameSubType.DEAL)
            {
                GameSelectionView.updateList(funDealList);
            }
            else if (activeGameSubType == GameSubType.GUN)
            {
                GameSelectionView.updateList(funGunList);
            }
        }
    }

    /// <summary>
    /// Called by gameRecordUpdateEvent with the lists it already holds, so the stores change
    /// nothing. It only swaps the shown list and never reopens the view, so the title and tab stay
    /// as they are.
    /// </summary>
    private void cashGameListUpdateEvent(List<GameRecord> pointList, List<GameRecord> cashPoolList, List<GameRecord> dealList,
        List<GameRecord> gunList)
    {
        cashPointList = pointList;
        this.cashPoolList = cashPoolList;
        cashDealList = dealList;
        cashGunList = gunList;
        Debug.Log("activeGameType="+activeGameType.ToString());
        Debug.Log("activeGameSubType="+activeGameSubType.ToString());
        if (activeGameType == GameType.CASH)
        {
            if (activeGameSubType == GameSubType.POINT)
            {
                GameSelectionView.updateList(cashPointList);
            }
            else if (activeGameSubType == GameSubType.POOL)
            {
                GameSelectionView.updateList(cashPoolList);
            }
            else if (activeGameSubType == GameSubType.DEAL)
            {
                GameSelectionView.updateList(cashDealList);
            }
            else if (activeGameSubType == GameSubType.GUN)
            {
                GameSelectionView.updateList(cashGunList);
            }
        }
    }

    /// <summary>
    /// This is the practice counterpart of cashGameListUpdateEvent. It redraws only when the fun
    /// mode is active.
    /// </summary>
    private void funGameListUpdateEvent(List<GameRecord> pointList, List<GameRecord> poolList, List<GameRecord> dealList,
        List<GameRecord> gunList)
    {
        funPointList = pointList;
        funPoolList = poolList;
        funDealList = dealList;
        funGunList = gunList;
        if (activeGameType == GameType.FUN)
        {
            if (activeGameSubType == GameSubType.POINT)
            {
                GameSelectionView.updateList(funPointList);
            }
            else if (activeGameSubType == GameSubType.POOL)
            {
                GameSelectionView.updateList(funPoolList);
            }
            else if (activeGameSubType == GameSubType.DEAL)
            {
                GameSelectionView.updateList(funDealList);
            }
            else if (activeGameSubType == GameSubType.GUN)
            {
                GameSelectionView.updateList(funGunList);
            }
        }
    }

    /// <summary>
    /// Sums the totalPlayer strings of a list with int.Parse and writes "N Players". For example,
    /// totals "2" and "4" give "6 Players". A null list gives "0 Players".
    /// </summary>
    public void SetTotalPlayersCountOnLobby(Text TotalPlayers,List<GameRecord> gameList) {
        int totalPlayer = 0;
        for (int i = 0; gameList != null && i < gameList.Count; i++) {
            totalPlayer += int.Parse (gameList [i].totalPlayer);
        }
        TotalPlayers.text = totalPlayer.ToString ()+" Players";
    }

    /// <summary>
    /// Caches the three tournament lists, then runs the remembered tab method so the visible
    /// tournament view is rebuilt from the new data. When no tournament tab is open, the callback
    /// is null and the data is only cached.
    /// </summary>
    private void tournaGameListEvent(List<GameRecord> tournaCashList, List<GameRecord> tournaFreeList,
        List<GameRecord> tournaDhamakaList)
    {
        this.tournaCashList = tournaCashList;
        this.tournaFreeList = tournaFreeList;
        this.tournaDhamakaList = tournaDhamakaList;

        if (tournaListFunction != null)
        {
            tournaListFunction();
        }
        
        Debug.Log("tournaGameListEvent...........");
    }

    /// <summary>
    /// A null object, such as a welcome object that has not yet arrived, is ignored. The banner
    /// image is loaded into the first child Image of welcomeView. Only a successful load shows the
    /// view and stores "false", so a failed load is tried again on the next enable.
    /// </summary>
    private void welcomeBannerEvent(ISFSObject param) {
        if (param != null)
        {
            welcomeClickUrl = param.GetUtfString("BANNER_LINK");
            welcomeImageUrl = param.GetUtfString("BANNER_IMAGE");
            Debug.Log("<color=green> Welcome Click Url == </color>" + welcomeClickUrl);
            DashboardView.loadImage(welcomeImageUrl, welcomeView.transform.GetChild(0).GetComponent<Image>(), isLoaded =>
            {
                if (isLoaded == true)
                {
                    welcomeView.SetActive(true);
                    PlayerPrefs.SetString("Load", "false");
                }
            });
        }
        
    }

    /// <summary>
    /// Opens BANNER_LINK followed by "/" and the user token. With no user, the link ends in a bare
    /// "/".
    /// </summary>
    public void welcomeClick()
    {
        user = DashboardController.getUserStatic();
        Application.OpenURL(welcomeClickUrl + "/" + (user != null ? user.token : ""));
    }

    /// <summary>
    /// The callback is cleared first, so a tournament push no longer rebuilds a view while the
    /// player navigates away. A hidden main menu is brought back. If it is already showing, the
    /// player is asked to confirm exit.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            tournaListFunction = null;
            if (mainMenu.activeSelf == false)
            {
                openMainManu();
            }
            else
            {
                dashView.openMessageDialog(() => { Application.Quit(); }, "Do you want to exit?", null,
                    "EvteRa");
            }
        }
    }

    /// <summary>
    /// Does what Escape does, but first returns from an open tournament game selection view to the
    /// tournament menu.
    /// </summary>
    public void close()
    {
        tournaListFunction = null;
        if (tournaGameSelectionView.activeSelf)
        {
            openTournamentManu();
        }
        else if (mainMenu.activeSelf == false)
        {
            openMainManu();
        }
        else
        {
            dashView.openMessageDialog(() => { Application.Quit(); }, "Do you want to exit?", null,
                "EvteRa");
        }
    }

    /// <summary>
    /// A TRUE result slides the cash menu in without selecting a tab or list, unlike openCashManu.
    /// Any other result shows the profile dialog.
    /// </summary>
    private void updateProfileRequestEventer(ISFSObject sfsObject)
    {
        Debug.Log("updateProfileRequestEventer recived");
        if (sfsObject.GetUtfString("RESULT") == Constants.ResultType.TRUE)
        {
            closeManues();
            cashMenu.SetActive(true);
            cashMenu.transform.DOLocalMoveX(1550, 0);
            cashMenu.transform.DOLocalMoveX(0, 0.5f);
        }
        else
        {
            profileDialog.SetActive(true);
        }
    }

    /// <summary>
    /// Hides the four mode menus and the tournament selection view. mainMenu and gameSelectionView
    /// are left unchanged.
    /// </summary>
    internal void closeManues()
    {
        cashMenu.SetActive(false);
        practiceMenu.SetActive(false);
        tournamentMenu.SetActive(false);
        privateMenu.SetActive(false);
        tournaGameSelectionView.SetActive(false);
    }

    /// <summary>
    /// The zero-duration tween places the panel at -1550 as its start. The second tween slides it
    /// to 0 over half a second, entering from the left.
    /// </summary>
    public void openMainManu()
    {
        mainMenu.SetActive(true);
        mainMenu.transform.DOLocalMoveX(-1550, 0);
        mainMenu.transform.DOLocalMoveX(0, 0.5f);
    }

    /// <summary>
    /// Mode menus enter from +1550 (the right). The first tab is selected and cashPointOpen runs,
    /// so the highlighted tab matches the list shown.
    /// </summary>
    public void openCashManu()
    {
        closeManues();
        cashMenu.SetActive(true);
        cashMenu.transform.DOLocalMoveX(1550, 0);
        cashMenu.transform.DOLocalMoveX(0, 0.5f);
        cashTabs.select(0);
        cashPointOpen();
        tournaGameSelectionView.SetActive(false);
    }

    public void openPracticeManu()
    {
        closeManues();
        practiceMenu.SetActive(true);
        practiceMenu.transform.DOLocalMoveX(1550, 0);
        practiceMenu.transform.DOLocalMoveX(0, 0.5f);
        funTabs.select(0);
        funPointOpen();
        tournaGameSelectionView.SetActive(false);
    }

    /// <summary>
    /// Hides the ordinary game selection view, because tournaments use their own view.
    /// allTournaOpen also registers the refresh callback.
    /// </summary>
    public void openTournamentManu()
    {
        closeManues();
        tournamentMenu.SetActive(true);
        tournamentMenu.transform.DOLocalMoveX(1550, 0);
        tournamentMenu.transform.DOLocalMoveX(0, 0.5f);
        tournaTabs.select(0);
        allTournaOpen();
        gameSelectionView.SetActive(false);
    }

    /// <summary>
    /// Asks for the private table list only when a user is logged in. The reply comes back through
    /// privateGameListEvent. Meanwhile privatePointOpen shows the cached list, which may still be
    /// null.
    /// </summary>
    public void openPrivateManu()
    {
        if(DashboardController.user != null)
            ServerManager.Instance.getPrivateTableList();
        closeManues();
        privateMenu.SetActive(true);
        privateMenu.transform.DOLocalMoveX(1550, 0);
        privateMenu.transform.DOLocalMoveX(0, 0.5f);
        privateTabs.select(0);
        privatePointOpen();
        tournaGameSelectionView.SetActive(false);
    }

    /// <summary>
    /// Type and sub type are set before the view opens, so list pushes that arrive later are routed
    /// to this tab.
    /// </summary>
    public void cashPointOpen()
    {
        activeGameSubType = GameSubType.POINT;
        activeGameType = GameType.CASH;
        GameSelectionView.open("Cash - Point Rummy", cashPointList, GameSelectionView.GameType.POINT,Constants.GameType.PLAY_FOR_CASH);
    }

    public void cashPoolOpen()
    {
        activeGameSubType = GameSubType.POOL;
        activeGameType = GameType.CASH;
        GameSelectionView.open("Cash - Pool Rummy", cashPoolList, GameSelectionView.GameType.POOL, Constants.GameType.PLAY_FOR_CASH);
    }

    public void cashDealOpen()
    {
        activeGameSubType = GameSubType.DEAL;
        activeGameType = GameType.CASH;
        GameSelectionView.open("Cash - Deal Rummy", cashDealList, GameSelectionView.GameType.DEAL,Constants.GameType.PLAY_FOR_CASH);
    }

    public void cashGunOpen()
    {
        activeGameSubType = GameSubType.GUN;
        activeGameType = GameType.CASH;
        GameSelectionView.open("Cash - GunShot Rummy", cashGunList, GameSelectionView.GameType.GUN,Constants.GameType.PLAY_FOR_CASH);
    }

    public void funPointOpen()
    {
        activeGameSubType = GameSubType.POINT;
        activeGameType = GameType.FUN;
        GameSelectionView.open("Practice - Point Rummy", funPointList, GameSelectionView.GameType.POINT, Constants.GameType.PLAY_FOR_FUN);
    }

    public void funPoolOpen()
    {
        activeGameSubType = GameSubType.POOL;
        activeGameType = GameType.FUN;
        GameSelectionView.open("Practice - Pool Rummy", funPoolList, GameSelectionView.GameType.POOL, Constants.GameType.PLAY_FOR_FUN);
    }

    public void funDealOpen()
    {
        activeGameSubType = GameSubType.DEAL;
        activeGameType = GameType.FUN;
        GameSelectionView.open("Practice - Deal Rummy", funDealList, GameSelectionView.GameType.DEAL, Constants.GameType.PLAY_FOR_FUN);
    }

    public void funGunOpen()
    {
        activeGameSubType = GameSubType.GUN;
        activeGameType = GameType.FUN;
        GameSelectionView.open("Practice - GunShot Rummy", funGunList, GameSelectionView.GameType.GUN, Constants.GameType.PLAY_FOR_FUN);
    }

    /// <summary>
    /// Besides the private list, the matching cash list is handed over through setCashPrivateList.
    /// The other private open methods pair their lists the same way.
    /// </summary>
    public void privatePointOpen()
    {
        activeGameSubType = GameSubType.POINT;
        activeGameType = GameType.PRIVATE;
        GameSelectionView.open("Private - Point Rummy", privatePointList, 
            GameSelectionView.GameType.POINT, Constants.GameType.PLAY_FOR_PRIVATE);
        GameSelectionView.setCashPrivateList(cashPointList);
    }

    public void privatePoolOpen()
    {
        activeGameSubType = GameSubType.POOL;
        activeGameType = GameType.PRIVATE;
        GameSelectionView.open("Private - Pool Rummy", privatePoolList, GameSelectionView.GameType.POOL, Constants.GameType.PLAY_FOR_PRIVATE);
        GameSelectionView.setCashPrivateList(cashPoolList);
    }

    public void privateDealOpen()
    {
        activeGameSubType = GameSubType.DEAL;
        activeGameType = GameType.PRIVATE;
        GameSelectionView.open("Private - Deal Rummy", privateDealList, GameSelectionView.GameType.DEAL, Constants.GameType.PLAY_FOR_PRIVATE);
        GameSelectionView.setCashPrivateList(cashDealList);
    }

    public void privateGunShotOpen()
    {
        activeGameSubType = GameSubType.GUN;
        activeGameType = GameType.PRIVATE;
        GameSelectionView.open("Private - GunShot Rummy", privateGunList, GameSelectionView.GameType.GUN, Constants.GameType.PLAY_FOR_PRIVATE);
        GameSelectionView.setCashPrivateList(cashGunList);
    }

    /// <summary>
    /// Registers itself as the callback so tournament pushes and record updates rebuild this tab.
    /// It shows the cash tournament list unfiltered.
    /// </summary>
    public void allTournaOpen()
    {
        tournaListFunction = allTournaOpen;
        Debug.Log("allTournaOpen Tourna..........");
        TournamentGameSelectView.open("All Tournaments", tournaCashList);
    }

    /// <summary>
    /// FindAll returns a new list, so filtering leaves the cache unchanged. This tab keeps
    /// tournaments that are open for registration or full.
    /// </summary>
    public void joinNowTournaOpen()
    {
        tournaListFunction = joinNowTournaOpen;
        Debug.Log("joinNowTournaOpen Tourna..........");
        List<GameRecord> joinNowList = tournaCashList.FindAll(x => (x.status == Constants.TournamentStatus.OPEN_FOR_REGISTRATION || x.status == Constants.TournamentStatus.FULL));
        TournamentGameSelectView.open("Join Now Tournaments", joinNowList);
    }

    /// <summary>
    /// Keeps only tournaments whose status is ANNOUNCED.
    /// </summary>
    public void upcomingTournaOpen()
    {
        tournaListFunction = upcomingTournaOpen;
        Debug.Log("joinNowTournaOpen Tourna..........");
        List<GameRecord> upcomingList = tournaCashList.FindAll(x => (x.status == Constants.TournamentStatus.ANNOUNCED));
        TournamentGameSelectView.open("Upcoming Tournaments", upcomingList);
    }

    /// <summary>
    /// Keeps only tournaments whose isRegistered value equals the TRUE result constant.
    /// </summary>
    public void myJoinedTournaOpen()
    {
        tournaListFunction = myJoinedTournaOpen;
        Debug.Log("joinNowTournaOpen Tourna..........");
        List<GameRecord> joinedList = tournaCashList.FindAll(x => (x.isRegistered == Constants.ResultType.TRUE));
        TournamentGameSelectView.open("My Joined Tournaments", joinedList);
    }

    /// <summary>
    /// Free and Dhamaka tabs show their own cached lists unfiltered.
    /// </summary>
    public void freeTournaOpen()
    {
        tournaListFunction = freeTournaOpen;
        TournamentGameSelectView.open("Free Tournament", tournaFreeList);
    }

    public void dhamakaTournaOpen()
    {
        tournaListFunction = dhamakaTournaOpen;
        TournamentGameSelectView.open("Tournament - Dhamaka Rummy", tournaDhamakaList);
    }

    /// <summary>
    /// Handles a single table change. GAME_TYPE picks the practice or cash set, and any other type
    /// is ignored. The four lists of that set are joined into one temporary list to search for
    /// GAME_ID. The first match gets its status, player count and names rewritten, and the view is
    /// refreshed. Afterwards the sub type label and the overall label are recounted.
    /// </summary>
    public void gameRecordUpdateEvent(SFSObject objIn)
    {
        ISFSObject sfsobject = objIn;
        String gameId = sfsobject.GetUtfString("GAME_ID");

        if (sfsobject.GetUtfString("GAME_TYPE") == Constants.GameType.PLAY_FOR_FUN)
        {
            List<GameRecord> listTemp = new List<GameRecord>(funPointList);
            listTemp.AddRange(funPoolList);
            listTemp.AddRange(funDealList);
            listTemp.AddRange(funGunList);

            for (int i = 0; listTemp != null && i < listTemp.Count; i++)
            {
                GameRecord gameRecord = listTemp[i];
                if (gameId == gameRecord.gameId)
                {
                    Debug.Log("Event CAlledDDDDDDDDDDDDDDDDSFFFFFFF");
                    gameRecord.status = sfsobject.GetUtfString("TABLE_STATUS") ?? "";
                    // regTable becomes the number of entries in GROUP_PLAYER_LIST, written as a
                    // string.
                    gameRecord.regTable = sfsobject.GetSFSArray("GROUP_PLAYER_LIST").Count.ToString() ?? "";
                    gameRecord.totalPlayer = sfsobject.GetUtfString("GROUP_PLAYER_COUNT") ?? "";
                    ISFSArray arrTemp = (SFSArray)sfsobject.GetSFSArray("GROUP_PLAYER_LIST");
                    // All six name slots are blanked before filling, so names from a larger
                    // earlier group do not remain. For example, four names earlier and two now
                    // leaves slots 2 to 5 empty.
                    for (int j = 0; j < 6; j++)
                    {
                        gameRecord.users[j] = "";
                    }

                    for (int j = 0; j < arrTemp.Count; j++)
                    {
                        gameRecord.users[j] = arrTemp.GetUtfString(j);
                    }

                    // Redraws the shown list only when the practice mode is active. break ends the
                    // search after the first matching id.
                    funGameListUpdateEvent(funPointList, funPoolList, funDealList, funGunList);
                    break;
                }
            }
            
            // The sub type picks the label. POINTS_RUMMY goes to point, POOL_101 and POOL_201 to
            // pool, BEST_OF_2 and BEST_OF_3 to deal, and GUN_SHOT to gun.
            if (sfsobject.GetUtfString("GAME_SUB_TYPE") == Constants.GameSubType.POINTS_RUMMY)
            {
                SetTotalPlayersCountOnLobby (FunPointTotalPlayer,funPointList);
            }
            else if (sfsobject.GetUtfString("GAME_SUB_TYPE") == Constants.GameSubType.POOL_101 || sfsobject.GetUtfString("GAME_SUB_TYPE") == Constants.GameSubType.POOL_201)
            {
                SetTotalPlayersCountOnLobby (FunPoolTotalPlayer,funPoolList);
            }
            else if (sfsobject.GetUtfString("GAME_SUB_TYPE") == Constants.GameSubType.BEST_OF_2 || sfsobject.GetUtfString("GAME_SUB_TYPE") == Constants.GameSubType.BEST_OF_3)
            {
                SetTotalPlayersCountOnLobby (FunDealTotalPlayer,funDealList);
            }
            else if (sfsobject.GetUtfString("GAME_SUB_TYPE") == Constants.GameSubType.GUN_SHOT)
            {
                SetTotalPlayersCountOnLobby (FungunTotalPlayer,funGunList); 
            }
            // The overall practice label counts all four sub types through the joined temporary
            // list.
            SetTotalPlayersCountOnLobby (FunTotalPlayer,listTemp);
        }       
        else if (sfsobject.GetUtfString("GAME_TYPE") == Constants.GameType.PLAY_FOR_CASH)
        {
            List<GameRecord> listTemp = new List<GameRecord>(cashPointList);
            listTemp.AddRange(cashPoolList);
            listTemp.AddRange(cashDealList);
            listTemp.AddRange(cashGunList);

            for (int i = 0; listTemp != null && i < listTemp.Count; i++)
            {
                GameRecord gameRecord = listTemp[i];
                if (gameId == gameRecord.gameId)
                {
                    gameRecord.status = sfsobject.GetUtfString("TABLE_STATUS") ?? "";
                    gameRecord.regTable = sfsobject.GetSFSArray("GROUP_PLAYER_LIST").Count.ToString() ?? "";
                    gameRecord.totalPlayer = sfsobject.GetUtfString("GROUP_PLAYER_COUNT") ?? "";
                    ISFSArray arrTemp = (SFSArray) sfsobject.GetSFSArray("GROUP_PLAYER_LIST");
                    for (int j = 0; j < 6; j++)
                    {
                        gameRecord.users[j] = "";
                    }

                    for (int j = 0; j < arrTemp.Count; j++)
                    {
                        gameRecord.users[j] = arrTemp.GetUtfString(j);
                    }

                    cashGameListUpdateEvent(cashPointList, cashPoolList, cashDealList, cashGunList);
                    break;
                }
            }

            if (sfsobject.GetUtfString("GAME_SUB_TYPE") == Constants.GameSubType.POINTS_RUMMY)
            {
                SetTotalPlayersCountOnLobby (cashPointTotalPlayer,cashPointList);
            }
            else if (sfsobject.GetUtfString("GAME_SUB_TYPE") == Constants.GameSubType.POOL_101 || sfsobject.GetUtfString("GAME_SUB_TYPE") == Constants.GameSubType.POOL_201)
            {
                SetTotalPlayersCountOnLobby (cashPoolTotalPlayer, cashPoolList);
            }
            else if (sfsobject.GetUtfString("GAME_SUB_TYPE") == Constants.GameSubType.BEST_OF_2 || sfsobject.GetUtfString("GAME_SUB_TYPE") == Constants.GameSubType.BEST_OF_3)
            {
                SetTotalPlayersCountOnLobby (cashDealTotalPlayer,cashDealList);
            }
            else if (sfsobject.GetUtfString("GAME_SUB_TYPE") == Constants.GameSubType.GUN_SHOT)
            {
                SetTotalPlayersCountOnLobby (cashGunTotalPlayer,cashGunList);
            }
            // The overall cash label is recounted from all four cash lists.
            SetTotalPlayersCountOnLobby (cashTotalPlayer,listTemp);
        }
    }

    /// <summary>
    /// Finds the record with the given TOURNAMENT_ID in each of the three lists, overwrites its
    /// fields from the update, and keeps the raw object on the record. Once all three lists are
    /// scanned, the remembered tab runs again, whether or not any record matched.
    /// </summary>
    private void ServerManager_GameRecordTournaUpdate(ISFSObject objIn)
    {
        String tournaId = objIn.GetUtfString("TOURNAMENT_ID");
        // The array holds the lists the fields reference at this moment. A null list is skipped by
        // the loop condition.
        foreach (List<GameRecord> tournaList in new[] { tournaCashList, tournaFreeList, tournaDhamakaList })
            for (int i = 0; tournaList != null && i < tournaList.Count; i++)
            {
                GameRecord gameRecord = tournaList[i];
                if (tournaId == gameRecord.tournaId)
                {
                    gameRecord.status = objIn.GetUtfString("TOURNAMENT_STATUS")?? "";
                    gameRecord.totalPlayer = objIn.GetUtfString("GROUP_PLAYER_COUNT") ?? "";
                    gameRecord.bet = objIn.GetUtfString("TOURNAMENT_ENTRY");
                    gameRecord.maxPlayer = objIn.GetUtfString("TOURNAMENT_MAX_PLAYERS");
                    gameRecord.regTable = objIn.GetUtfString("TOURNAMENT_REGISTERED_PLAYER_COUNT");
                    gameRecord.cashPrize = objIn.GetUtfString("TOURNAMENT_CASH_PRIZE");
                    gameRecord.startDate = objIn.GetUtfString("TOURNAMENT_DATE_TIME");
                    gameRecord.description = objIn.GetUtfString("TOURNAMENT_DESCRIPTION");
                    gameRecord.status = objIn.GetUtfString("TOURNAMENT_STATUS");
                    gameRecord.gameRegDate = objIn.GetUtfString("TOURNAMENT_REG_START_DATE");
                    gameRecord.isRegistered = objIn.GetUtfString("IS_REGISTERED_IN_TOURNAMENT");
                    gameRecord.ISFSObject = objIn;
                    // A DEACTIVED tournament is removed after its fields are written, so it drops
                    // out of the cache. The break right after means the index shift from RemoveAt
                    // cannot skip an entry. The break leaves only the inner loop, so the next list
                    // is still searched.
                    if (gameRecord.status == Constants.TournamentStatus.DEACTIVED)
                    {
                        tournaList.RemoveAt(i);
                    }
                    dashView.refreshTournaList();
                    break;
                }
            }

        // Rebuilds the open tournament tab from the edited lists. It does nothing when no
        // tournament tab is open.
        if (tournaListFunction != null)
        {
            tournaListFunction();
        }
    }
}
