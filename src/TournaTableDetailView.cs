/*
 * Shows one tournament's detail screen and lets the player register, unregister or join it.
 * setGameRecord, and OnEnable once a record exists, request detail, leaderboard, table and level
 * data from the server. The methods named with an Event suffix take server objects and refresh the
 * view. tournaDetailEvent copies its object into the shared GameRecord, sets the action button by
 * status, rebuilds the level and prize lists and restarts the countdown. registerTournament and
 * unregisterTournament read that same record, so they depend on a detail object having been
 * applied first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using DG.Tweening;
using System.Linq;


public class TournaTableDetailView : MonoBehaviour
{
    /// <summary>
    /// Signature used by callMethod for handlers that take one server object.
    /// </summary>
    public delegate void CallMethodDelegate(ISFSObject sfsObject);

    public GameObject mainCamera;
    public Text days, hours, minute;
    public Button actionText;
    public GameObject levelContainer, levelRowPref, prizesContainer, prizesRowPref, leaderBoardContainer, leaderBoardRowPref, tablesContainer, tablesRowPref;
    public Text headerText, regPlayersText, entryText, statusText, levelText, startingStackText, yourRankText, message;
    public GameObject leftGameObject;

    /// <summary>
    /// The tournament being shown: set by setGameRecord, filled in by tournaDetailEvent, and read
    /// by every request and by register/unregister.
    /// </summary>
    private GameRecord gr;
    private  static string TAG = "TournaTableDetailView";
    private DashboardView dashView;
    private GameRecord lastJoinGameRecord;
    /// <summary>
    /// The countdown runs on Animations.Instance rather than on this object, so startTimer and
    /// OnDestroy have to stop it themselves.
    /// </summary>
    private Coroutine coroutine;
    /// <summary>
    /// Set in Start; callMethod waits on it, so queued handlers run only after dashView has been
    /// assigned.
    /// </summary>
    private bool isInit = false;
    /// <summary>
    /// String flag from the detail object, compared with Constants.ResultType.TRUE and FALSE; it is
    /// null until the first detail object arrives.
    /// </summary>
    private string isRegistered;
    /// <summary>
    /// Row shading toggle shared by the prize, leaderboard and table lists; no method here resets
    /// it, so the first row's shade depends on how many rows were built before.
    /// </summary>
    private bool oddRow = false;
    // Start is called before the first frame update
    void Start()
    {
        // dashView has to come from the camera before any handler reads it, which is why isInit is
        // set only after this line.
        dashView = mainCamera.GetComponent<DashboardView>();
        isInit = true;
        // A progress dialog that tournaDetailEvent closes once the detail arrives.
        DashboardView.Instance.openSimpleMessageDialog("Please wait...", false, true);
        openAnimation();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnDestroy()
    {
        // The timer lives on another object's coroutine runner, so without this stop it would keep
        // writing to this view's Text fields after destruction.
        if (coroutine != null)
        {
            Animations.Instance.StopCoroutine(coroutine);
        }
    }

    public void OnEnable()
    {
        // gr is null until setGameRecord runs, so the first enable sends nothing; re-enabling
        // afterwards asks for all four data sets again.
        if (gr != null)
        {
            ISFSObject data = new SFSObject();
            data.PutUtfString("TOURNAMENT_ID", gr.tournaId);
            ServerManager.Instance.tournaLeaderBoardRequest(data);
            ServerManager.Instance.tournaTablesInfoRequest(data);
            ServerManager.Instance.getTournaDetailRequest(data);
            
            // For the level request, category, room and game type keys are added to the same
            // object after the first three requests are made.
            data.PutUtfString("GAME_CATEGORY_TYPE", Constants.GameType.PLAY_FOR_TURNA);
            data.PutUtfString("ROOM_NAME", "");
            data.PutUtfString("GAME_TYPE", Constants.GameType.PLAY_FOR_CASH);
            ServerManager.Instance.tournaLevelDataRequest(data);
            DashboardView.Instance.openSimpleMessageDialog("Please wait...", false, true);
        }

        
    }

    public void OnDisable()
    {
        
    }

    public void leaveTable()
    {
        // Slides the panel off screen (y -1600) over one second. The delay below matches that
        // duration, so the table is left and the lobby list refreshed only after the slide ends.
        leftGameObject.GetComponent<RectTransform>().DOAnchorPosY(-1600, 1);
        ServerManager.Instance.delayImp(() => { GameWindowsController.leaveTable();TableView.Instance.getlistPlayForTourna(); }, 1);
    }
    public void tournamentInfo()
    {
        Application.ExternalEval("window.open('" + Constants.SiteUrl.GAME_TOURNA_INFO_URL + "','_blank')");
    }

    /// <summary>
    /// Suspends until Start has set isInit, then calls the handler once with obj, so objects passed
    /// in before Start are held rather than lost.
    /// </summary>
    public IEnumerator callMethod(CallMethodDelegate methodname, ISFSObject obj)
    {
        yield return new WaitWhile(() => !(isInit));
        methodname(obj);
    }

    
    /// <summary>
    /// Entry point for showing a tournament: it stores the record and requests detail, leaderboard,
    /// tables and level data, whose results then fill the view.
    /// </summary>
    public void setGameRecord(GameRecord gr)
    {
        this.gr = gr;
       
        ISFSObject data = new SFSObject();
        data.PutUtfString("TOURNAMENT_ID", gr.tournaId);
        ServerManager.Instance.getTournaDetailRequest(data);
        ServerManager.Instance.tournaLeaderBoardRequest(data);
        ServerManager.Instance.tournaTablesInfoRequest(data);
        data.PutUtfString("GAME_CATEGORY_TYPE", Constants.GameType.PLAY_FOR_TURNA);
        data.PutUtfString("ROOM_NAME", "");
        data.PutUtfString("GAME_TYPE", Constants.GameType.PLAY_FOR_CASH);
        ServerManager.Instance.tournaLevelDataRequest(data);
    }


    /// <summary>
    /// Acts as a toggle: when the detail object says the player is registered it unregisters
    /// instead; otherwise it registers only after a time check and a status check.
    /// </summary>
    public void registerTournament()
    {
        if (isRegistered == Constants.ResultType.TRUE)
        {
            unregisterTournament();
            return;
        }
        // Times are epoch milliseconds parsed from gr, so its date strings must be numeric. Before
        // registration opens, the button is disabled; before start, the code goes on to the status
        // check; within one hour after start (3600000 ms) it joins instead; later, it disables.
        // Example: start 1,000,000 and now 2,000,000 falls in the join window.
        if (GameUtil.milliSecond() < long.Parse(gr.gameRegDate))
        {
            string str = GameUtil.dateTimeFromMilliSeconds(gr.gameRegDate).ToString();
            actionText.interactable = false;
            return;
        }
        else if (GameUtil.milliSecond() < long.Parse(gr.startDate))
        {
            actionText.interactable = true;
        }
        else if (GameUtil.milliSecond() < long.Parse(gr.startDate) + 3600000)
        {
            actionText.interactable = true;
            joinTournaTable();
            return;
        }
        else
        {
            actionText.interactable = false;
            return;
        }

        // Only status "1" accepts registration; the entry fee is checked against the real balance
        // (the detail event sets game type "TOURNAMENT"), and a missing entry fee parses as "0".
        if (gr.status == Constants.TournamentStatus.OPEN_FOR_REGISTRATION)
        {
            if (gr.gameType == Constants.GameType.PLAY_FOR_TURNA && float.Parse("0" + gr.ISFSObject.GetUtfString("TOURNAMENT_ENTRY")) > dashView.controller.getUser().realChips)
            {
                dashView.openSimpleMessageDialog("Oop's Your cash balances of INR " + dashView.controller.getUser().realChips + " is not sufficient to join a game of the selected point value (INR " + gr.ISFSObject.GetUtfString("TOURNAMENT_ENTRY") + ")", true, false);
                return;
            }
            // The request is sent only if the player confirms in the dialog. The button then stays
            // disabled until a later detail object re-enables it through the status switch.
            dashView.openMessageDialog(()=> {
                ServerManager.Instance.registerTournament(gr.ISFSObject);
                dashView.openSimpleMessageDialog("Register Tournament Cash | " + gr.gameSubType + " | " + gr.maxPlayer + " Player | " + gr.bet + " Entry Tournament...", false, true);
                actionText.interactable = false;
            }, "Do you want to Register Real Cash | " + gr.gameSubType + " | " + gr.maxPlayer + " Player | " + gr.bet + " Entry Table?", null, "Tournament");
            

        }
        else
        {
            dashView.openSimpleMessageDialog("Registration closed of this Tournament.", true, false);
        }
    }

    /// <summary>
    /// Mirrors registerTournament with the same time windows, but it returns early when the player
    /// is not registered. It accepts either the open or the full status, so a registered player can
    /// leave a full tournament.
    /// </summary>
    public void unregisterTournament()
    {
        if (isRegistered == Constants.ResultType.FALSE)
        {
            return;
        }
        if (GameUtil.milliSecond() < long.Parse(gr.gameRegDate))
        {
            string str = GameUtil.dateTimeFromMilliSeconds(gr.gameRegDate).ToString();
            actionText.interactable = false;
            return;
        }
        else if (GameUtil.milliSecond() < long.Parse(gr.startDate))
        {
            actionText.interactable = true;
        }
        else if (GameUtil.milliSecond() < long.Parse(gr.startDate) + 3600000)
        {
            actionText.interactable = true;
            joinTournaTable();
            return;
        }
        else
        {
            actionText.interactable = false;
            return;
        }

        if (gr.status == Constants.TournamentStatus.OPEN_FOR_REGISTRATION || gr.status == Constants.TournamentStatus.FULL)
        {
            dashView.openMessageDialog(() => {
                ServerManager.Instance.unregisterTournament(gr.ISFSObject);
                dashView.openSimpleMessageDialog("UnRegister Tournament Cash | " + gr.gameSubType + " | " + gr.maxPlayer + " Player | " + gr.bet + " Entry Tournament...", false, true);
                actionText.interactable = false;
            }, "Do you want to UnRegister Real Cash | " + gr.gameSubType + " | " + gr.maxPlayer + " Player | " + gr.bet + " Entry Table?", null, "Tournament");
        }
        else
        {
            dashView.openSimpleMessageDialog("Registration closed of this Tournament.", true, false);
        }
    }

    public void joinTournaTable()
    {
        ServerManager.Instance.joinTournamentRequest(gr.ISFSObject);
    }

    public void cancelTournaTable()
    {
        ServerManager.Instance.cancelTournamentRequest(gr.ISFSObject);
    }

    /// <summary>
    /// Stopping the old coroutine first keeps a single countdown running when detail objects arrive
    /// repeatedly.
    /// </summary>
    public void startTimer()
    {
        if (coroutine != null)
        {
            Animations.Instance.StopCoroutine(coroutine);
        }
        coroutine = Animations.Instance.StartCoroutine(timer());
    }

    /// <summary>
    /// Counts down to one minute after the start time, updating days, hours and minutes once per
    /// second; at or past that moment the fields stay at 0. Example: 90,061,000 ms left gives 1 day
    /// (86,400,000 ms); the remaining 3,661,000 ms gives 1 hour and 1 minute.
    /// </summary>
    IEnumerator timer()
    {
        days.text = "0";
        hours.text = "0";
        minute.text = "0";

        long currentTime = GameUtil.milliSecond();
        // The "0" prefix turns a null or empty startDate into 0 plus one minute, which lies in the
        // past, so the loop is skipped.
        long startTime = long.Parse("0" + gr.startDate) + 60000;
        if (currentTime < startTime)
        {
            long sec = startTime - currentTime;
           
            long remain = 0;
            while (currentTime < startTime)
            {

                sec = (startTime - currentTime);
                days.text = (sec / (24 * 60 * 60 * 1000)) + "";
                remain = (sec % (24 * 60 * 60 * 1000));

                hours.text = (remain / (60 * 60 * 1000)) + "";
                minute.text = ((remain % (60 * 60 * 1000)) / (60 * 1000)) + "";

                yield return new WaitForSeconds(1);
                currentTime = GameUtil.milliSecond();
            }
        }

    }

    /// <summary>
    /// Rebuilds the level table from the detail object's level array, clearing old rows first so
    /// repeated detail objects don't stack rows.
    /// </summary>
    public void displayLevels()
    {
        GameUtil.Clear(levelContainer.transform);
        // A local toggle, so level rows always start unshaded, unlike the lists that share oddRow.
        bool oddNumber = false;
        if (gr.ISFSObject == null)
        {
            return;
        }
        ISFSArray levels = gr.ISFSObject.GetSFSArray("TOURNAMENT_LEVEL_INFO");
        for (int i = 0; i < levels.Size(); i++)
        {
            
            GameObject rowIns = null;
            rowIns = UnityEngine.Object.Instantiate(levelRowPref, levelContainer.transform.position, levelContainer.transform.rotation);
            rowIns.transform.SetParent(levelContainer.transform);
            rowIns.SetActive(true);
            // The row takes the container's x and y scale.
            rowIns.transform.localScale = new Vector3(levelContainer.transform.localScale.x, levelContainer.transform.localScale.y, 1);
            if (oddNumber)
            {
                ColorBlock colorBlock = rowIns.GetComponent<Button>().colors;
                // Shaded fill applied to every second row.
                colorBlock.normalColor = new Color32(255, 226, 138, 255);
                rowIns.GetComponent<Button>().colors = colorBlock;
            }
            oddNumber = !oddNumber;

            levelMapping(levels.GetSFSObject(i), rowIns);
        }
    }

    private void levelMapping(ISFSObject obj, GameObject go)
    {
        GameUtil.findChildGameObject(go, "Level").GetComponent<Text>().text = obj.GetUtfString("TOURNAMENT_LEVEL_TITLE");
        GameUtil.findChildGameObject(go, "Bet").GetComponent<Text>().text = obj.GetUtfString("TOURNAMENT_LEVEL_BET");
        GameUtil.findChildGameObject(go, "Quality").GetComponent<Text>().text = obj.GetUtfString("TOURNAMENT_LEVEL_QUALIFY");
        GameUtil.findChildGameObject(go, "ReBuy").GetComponent<Text>().text = obj.GetUtfString("TOURNAMENT_LEVEL_REBUY");
        GameUtil.findChildGameObject(go, "Reload").GetComponent<Text>().text = obj.GetUtfString("TOURNAMENT_LEVEL_RELOAD");
        // Duration arrives in milliseconds, and integer division truncates it to whole minutes, so
        // 90000 shows "1 Min"; a missing value becomes 0 through the prefix.
        int time = int.Parse("0" + obj.GetUtfString("TOURNAMENT_LEVEL_DURATION"));
        time /= 60000;
        GameUtil.findChildGameObject(go, "Time").GetComponent<Text>().text = time.ToString() + " Min";
    }

    /// <summary>
    /// Groups consecutive equal prize strings into one row with a position range. j marks the start
    /// of the current run, and the row for that run is written when a different prize appears or
    /// the last index is reached. Example with ["500","500","300"]: indexes 0 and 1 are skipped, at
    /// 2 a row "1-2" with 500 is made, then the tail check adds "3" with 300.
    /// </summary>
    public void displayPrizes()
    {
        GameUtil.Clear(prizesContainer.transform);
        if (gr.ISFSObject == null)
        {
            return;
        }
        int j=0;
        ISFSArray prizes = gr.ISFSObject.GetSFSArray("TOURNAMENT_PRIZE_INFO");
        Debug.Log("Prize Size=" + prizes.Count);
        for (int i = 0; i < prizes.Count; i++)
        {
            string prizeStr = prizes.GetUtfString(i);
            // The first entry only opens a run; if it is also the only entry, i is pushed past the
            // end so its row shows position "1".
            if (i == 0)
            {
                if (i != prizes.Size() - 1)
                {
                    continue;
                }
                else
                {
                    i++;
                }
            }
            else if (prizeStr == prizes.GetUtfString(j))
            {
                if (i != prizes.Size() - 1)
                {
                    continue;
                }
                else
                {
                    i++;
                }
            }

            GameObject rowIns = null;
            rowIns = makePrizeRow();

            // When the run covers one place (j+1 equals i), the label is that single number;
            // otherwise it is "first-last".
            string positionStr = (j + 1) + "" == i + "" ? i+"" : (j + 1) +"-" + i;
            prizesMapping(positionStr, prizes.GetUtfString(j), rowIns);
            j = i;

            // After the final grouped row, a last prize that differs from the one before it is
            // still an open run, so it gets its own row numbered prizes.Count.
            if (i >= prizes.Count - 1 && prizes.Count != 1)
            {
                string last = prizes.GetUtfString(prizes.Count - 2);
                string lastPrize = prizes.GetUtfString(prizes.Count - 1);
                if (lastPrize!=last)
                {
                    rowIns = makePrizeRow();
                    prizesMapping(prizes.Count + "", lastPrize, rowIns);
                }
            }
        }
    }

    /// <summary>
    /// Builds one prize row under prizesContainer, matching the container's scale and shading the
    /// row through oddRow.
    /// </summary>
    private GameObject makePrizeRow()
    {
        GameObject rowIns = null;
        rowIns = UnityEngine.Object.Instantiate(prizesRowPref, prizesContainer.transform.position, prizesContainer.transform.rotation);
        rowIns.transform.SetParent(prizesContainer.transform);
        rowIns.SetActive(true);
        rowIns.transform.localScale = new Vector3(prizesContainer.transform.localScale.x, prizesContainer.transform.localScale.y, 1);
        if (oddRow)
        {
            ColorBlock colorBlock = rowIns.GetComponent<Button>().colors;
            colorBlock.normalColor = new Color32(255, 226, 138, 255);
            rowIns.GetComponent<Button>().colors = colorBlock;
        }
        oddRow = !oddRow;
        return rowIns;
    }

    private void prizesMapping(string positions, string prize, GameObject go)
    {
        GameUtil.findChildGameObject(go, "Position").GetComponent<Text>().text = positions+"";
        GameUtil.findChildGameObject(go, "PrizeRealChips").GetComponent<Text>().text = prize+"";
    }
    
    /// <summary>
    /// Shows the server's result message, then refreshes the lobby list and asks for fresh detail,
    /// so the button and counts follow the new registration state.
    /// </summary>
    public void registerTournaPlayerEvent(ISFSObject obj)
    {
        Debug.Log(TAG + "** registerTournaPlayerEvent=" + obj.GetDump());
        dashView.openSimpleMessageDialog(obj.GetUtfString("RESULT_MESSAGE"), true, false);
        ISFSObject data = new SFSObject();
        data.PutUtfString("TOURNAMENT_ID", gr.tournaId);
        Debug.Log("fired listPlayForTourna event from register");
        TableView.Instance.getlistPlayForTourna();

        ServerManager.Instance.getTournaDetailRequest(data);
    }

    /// <summary>
    /// Shows the current level title followed by "(Bet x)", and the player's rank.
    /// </summary>
    public void tournamentLevelDataEvent(ISFSObject obj)
    {
        levelText.text = obj.GetUtfString("TOURNAMENT_LEVEL_TITLE") + "(Bet " + obj.GetUtfString("TOURNAMENT_LEVEL_BET") + ")";
        yourRankText.text = obj.GetUtfString("TOURNAMENT_PLAYER_RANK");
    }

    public void cancelTournaPlayerEvent(ISFSObject obj)
    {
        dashView.openSimpleMessageDialog(obj.GetUtfString("RESULT_MESSAGE"), true, false);
    }

    public void tournaLeaderBoardEvent(ISFSObject obj)
    {
        displayLeader(obj.GetSFSArray("TOURNAMENT_LEADER_BOARD_PLAYER_LIST"));
    }

    public void tournaTableInfoEvent(ISFSObject obj)
    {
        displayTables(obj.GetSFSArray("TOURNAMENT_TABLE_GAME_DETAIL_LIST"));
    }

    /// <summary>
    /// Copies the object into gr so later register/unregister and timer calls see current values,
    /// then restyles the whole view from it.
    /// </summary>
    public void tournaDetailEvent(ISFSObject objIns)
    {

        this.gr.ISFSObject = objIns;
        // Fixed game type, which the balance check in registerTournament compares against.
        gr.gameType = Constants.GameType.PLAY_FOR_TURNA;
        gr.gameId = objIns.GetUtfString("TOURNAMENT_ID");
        gr.tournaId = objIns.GetUtfString("TOURNAMENT_ID");
        gr.bet = objIns.GetUtfString("TOURNAMENT_ENTRY");
        gr.gameSubType = objIns.GetUtfString("TOURNAMENT_TYPE");
        gr.maxPlayer = objIns.GetUtfString("TOURNAMENT_MAX_PLAYERS");
        gr.regTable = objIns.GetUtfString("TOURNAMENT_REGISTERED_PLAYER_COUNT");
        gr.cashPrize = objIns.GetUtfString("TOURNAMENT_CASH_PRIZE");
        gr.startDate = objIns.GetUtfString("TOURNAMENT_DATE_TIME");
        gr.description = objIns.GetUtfString("TOURNAMENT_DESCRIPTION");
        gr.status = objIns.GetUtfString("TOURNAMENT_STATUS");
        gr.gameRegDate = objIns.GetUtfString("TOURNAMENT_REG_START_DATE");
        

        string buttonText = "";
        isRegistered = objIns.GetUtfString("IS_REGISTERED_IN_TOURNAMENT");
        // The label and interactivity follow the status. In the open status a registered player
        // sees "Unregister"; in the full status only a registered player keeps the button enabled.
        switch (gr.status)
        {
            case Constants.TournamentStatus.ANNOUNCED:
                buttonText = "Announce";
                actionText.interactable = false;
                break;
            case Constants.TournamentStatus.OPEN_FOR_REGISTRATION:
                buttonText = "Register";
                actionText.interactable = true;
                if (isRegistered == Constants.ResultType.TRUE)
                {
                    buttonText = "Unregister";
                }
                break;
            case Constants.TournamentStatus.FULL:
                buttonText = "Full";
                actionText.interactable = false;
                if (isRegistered == Constants.ResultType.TRUE)
                {
                    buttonText = "Unregister";
                    actionText.interactable = true;
                }
                break;
            case Constants.TournamentStatus.CLOSE_FOR_REGISTRATION:
                buttonText = "Reg. Closed";
                actionText.interactable = false;
                break;
            case Constants.TournamentStatus.CREATING_TABLES:
                buttonText = "Reg. Closed";
                actionText.interactable = false;
                break;
            case Constants.TournamentStatus.RUNNING:
                buttonText = "Running";
                actionText.interactable = false;
                break;
            case Constants.TournamentStatus.COMPLETED:
                buttonText = "Complete";
                actionText.interactable = false;
                break;
            case Constants.TournamentStatus.REJECTED:
                buttonText = "Cancelled";
                actionText.interactable = false;
                break;
            // An unknown status leaves an empty label and keeps the previous interactable setting.
            default:
                break;
        }
        actionText.transform.GetChild(0).GetComponent<Text>().text = buttonText;

        // These run after gr is updated, since they read gr.ISFSObject and gr.startDate.
        displayLevels();
        displayPrizes();
        startTimer();
        // An entry of "0" shows "Free", and the header reuses that text.
        entryText.text = objIns.GetUtfString("TOURNAMENT_ENTRY")== "0"?"Free": objIns.GetUtfString("TOURNAMENT_ENTRY");
        headerText.text = objIns.GetUtfString("TOURNAMENT_TYPE").ToUpper()+ " " + entryText.text + " Tourney" ;
        regPlayersText.text = objIns.GetUtfString("TOURNAMENT_REGISTERED_PLAYER_COUNT") + "/" + objIns.GetUtfString("TOURNAMENT_MAX_PLAYERS");
        // Turns the button label into a status: "Register" becomes "Unregistered", "Unregister"
        // becomes "Registered", and anything else is shown as it is.
        statusText.text = buttonText== "Register"?"Unregistered": buttonText == "Unregister"?"Registered": buttonText ;
        startingStackText.text = objIns.GetUtfString("TOURNAMENT_STARTING_STACK") + " Stack"; 
        message.text = objIns.GetUtfString("TOURNAMENT_STATUS_MSG"); 

        //Update lobby
        TournamentGameSelectView lobbyTournaView = LobbyView.instance.tournaGameSelectionView.GetComponent<TournamentGameSelectView>();
        // Keeps the lobby's seat count for this tournament in step with the detail; the null check
        // lets it run before the lobby list exists.
        for (int i=0; lobbyTournaView.tournaItem != null && i < lobbyTournaView.tournaItem.Count; i++)
        {
            if (lobbyTournaView.tournaItem[i].gr.tournaId == objIns.GetUtfString("TOURNAMENT_ID"))
            {
                lobbyTournaView.tournaItem[i].seat.text = objIns.GetUtfString("TOURNAMENT_REGISTERED_PLAYER_COUNT") + "/" + objIns.GetUtfString("TOURNAMENT_MAX_PLAYERS");
            }
        }
        // Only a progress dialog closes here, so a register / unregister result stays on screen.
        if (DashboardView.Instance.dialogSimpleMessage.GetComponent<DialogSimpleMessageView>().loadinImage.activeSelf)
        {
            DashboardView.Instance.hideDialogStanderd();
            DashboardView.Instance.hideDialogs();
        }
    }

    public void tournaWindowOpenEvent(ISFSObject obj)
    {
        
    }

    /// <summary>
    /// Rebuilds the leaderboard rows; a null array only clears them.
    /// </summary>
    public void displayLeader(ISFSArray arr)
    {
        GameUtil.Clear(leaderBoardContainer.transform);
        if (arr == null)
        {
            return;
        }
        Debug.Log("Leader Size=" + arr.Count);
        for (int i = 0; i < arr.Count; i++)
        {
            GameObject rowIns = null;
            rowIns = UnityEngine.Object.Instantiate(leaderBoardRowPref, leaderBoardContainer.transform.position, leaderBoardContainer.transform.rotation);
            rowIns.transform.SetParent(leaderBoardContainer.transform);
            rowIns.SetActive(true);
            rowIns.transform.localScale = new Vector3(leaderBoardContainer.transform.localScale.x, leaderBoardContainer.transform.localScale.y, 1);
            if (oddRow)
            {
                ColorBlock colorBlock = rowIns.GetComponent<Button>().colors;
                colorBlock.normalColor = new Color32(255, 226, 138, 255);
                rowIns.GetComponent<Button>().colors = colorBlock;
            }
            oddRow = !oddRow;

            leaderMapping(arr.GetSFSObject(i), rowIns);
        }
    }

    private void leaderMapping(ISFSObject obj, GameObject go)
    {
        GameUtil.findChildGameObject(go, "Rank").GetComponent<Text>().text = obj.GetUtfString("TOURNAMENT_PLAYER_RANK") + "";
        // Falls back to the user name when the full name is null or empty.
        GameUtil.findChildGameObject(go, "Player").GetComponent<Text>().text = string.IsNullOrEmpty(obj.GetUtfString("USER_FULL_NAME"))? obj.GetUtfString("USER_NAME"): obj.GetUtfString("USER_FULL_NAME");
        GameUtil.findChildGameObject(go, "Chips").GetComponent<Text>().text = obj.GetUtfString("TOURNAMENT_PLAYER_CHIPS") + "";
		
    }

    /// <summary>
    /// Uses the same row-building pattern as displayLeader, for the table list.
    /// </summary>
    public void displayTables(ISFSArray arr)
    {
        GameUtil.Clear(tablesContainer.transform);
        if (arr == null)
        {
            return;
        }
        Debug.Log("tABLES Size=" + arr.Count);
        for (int i = 0; i < arr.Count; i++)
        {
            GameObject rowIns = null;
            rowIns = UnityEngine.Object.Instantiate(tablesRowPref, tablesContainer.transform.position, tablesContainer.transform.rotation);
            rowIns.transform.SetParent(tablesContainer.transform);
            rowIns.SetActive(true);
            rowIns.transform.localScale = new Vector3(tablesContainer.transform.localScale.x, tablesContainer.transform.localScale.y, 1);
            if (oddRow)
            {
                ColorBlock colorBlock = rowIns.GetComponent<Button>().colors;
                colorBlock.normalColor = new Color32(255, 226, 138, 255);
                rowIns.GetComponent<Button>().colors = colorBlock;
            }
            oddRow = !oddRow;

            tableMapping(arr.GetSFSObject(i), rowIns);
        }
    }

    private void tableMapping(ISFSObject obj, GameObject go)
    {
        GameUtil.findChildGameObject(go, "TableId").GetComponent<Text>().text = obj.GetUtfString("GAME_UNIQUE_ID") + "";
        // The players column shows the MIN_PLAYERS/MAX_PLAYERS pair as a fraction.
        GameUtil.findChildGameObject(go, "Players").GetComponent<Text>().text = obj.GetUtfString("MIN_PLAYERS") + "/" + obj.GetUtfString("MAX_PLAYERS");
        GameUtil.findChildGameObject(go, "High").GetComponent<Text>().text = obj.GetUtfString("TOURNAMENT_GAME_HIGH_CHIPS") + "";
        GameUtil.findChildGameObject(go, "Low").GetComponent<Text>().text = obj.GetUtfString("TOURNAMENT_GAME_LOW_CHIPS") + "";

    }
    /// <summary>
    /// Slides the panel into view (y 0) over one second, the reverse of leaveTable's slide.
    /// </summary>
    private void openAnimation()
    {
        leftGameObject.GetComponent<RectTransform>().DOAnchorPosY(0, 1);
    }
}
