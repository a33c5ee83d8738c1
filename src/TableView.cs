/*
 * Builds the lobby's cash, fun, tournament and private table lists as button rows under container
 * objects, and turns row clicks into selection, detail panels and join requests. Records come from
 * the TableController on the same object: onServerConnected asks it for the three public lists,
 * and each callback asks DashboardView to refresh. Each draw method clears its container, filters
 * GameRecords by sub-type, seat count and a band derived from the highest bet, then instantiates
 * one prefab per kept record and recolours every other row. Row clicks store the record in
 * selectedGameRecord, which the join, watch and detail methods pass back to the controller; a
 * false result opens the login dialog.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Sfs2X.Entities.Data;

public class TableView : MonoBehaviour
{
    /// <summary>
    /// Found on the same GameObject in Start; supplies the cached record lists and carries out the
    /// join, watch and search requests.
    /// </summary>
    private TableController controller;
    /// <summary>
    /// Same-object dashboard, used for dialogs, list refreshes and, through its controller, the
    /// logged-in user.
    /// </summary>
    private DashboardView dashView;
    public GameObject listItemPlayPref, listItemPlayMinPref, listItemTournamentPref, listItemPrivatePref;
    public Text tables, players;
    public GameObject cashListContainer, funListContainer, tournaListContainer, privateListContainer;
    public InputField searchTableInput;
    public Text user1, user2, user3, user4, user5;
    public Text bet;
    public Text playerCount;
    public GameObject tournaGameInfo;
    public Text entry;
    public Text cashPrize;
    public Text startTime;
    public GameObject levelContainer;
    public GameObject levelPref;
    public GameObject gameInfoRegister;
    public Color listOddColor;
    /// <summary>
    /// Record behind the last clicked row; the join, watch, detail and player-panel methods all act
    /// on it, so it must be set before they run.
    /// </summary>
    public GameRecord selectedGameRecord;
    void Start()
    {
        controller = this.GetComponent<TableController>();
        dashView = this.GetComponent<DashboardView>();
        // Subscribes to the static count event; OnDestroy removes the handler so the event does
        // not keep calling a destroyed view.
        ServerManager.TablePlayerCounter += setPlayerNTables;
        // Shows the stored totals, or "0" when none are stored, until the first count event
        // arrives.
        players.text = PlayerPrefs.GetString("TOTAL_PLAYER_COUNT", "0");
        tables.text = PlayerPrefs.GetString("TOTAL_TABLE_COUNT", "0");
    }
    public static TableView Instance;
    void Awake()
    {
        // Check if instance already exists
        if (Instance != null && Instance != this)
        {
            // If instance already exists and it's not this:
            // Then destroy this. This enforces our singleton pattern,
            // meaning there can only ever be one instance of this object.
            Destroy(gameObject);

            return;
        }
        // Here we save our singleton instance
        Instance = this;
    }
    /// <summary>
    /// Scratch field written by setItemDataList for each row; holds the display name looked up for
    /// that row's sub-type.
    /// </summary>
    private string subTypeName;
    // Update is called once per frame
    void Update()
    {

    }
    public void OnDestroy()
    {
        ServerManager.TablePlayerCounter -= setPlayerNTables;
    }
    /// <summary>
    /// Called once the server connection is up; requests the cash, fun and tournament lists and
    /// refreshes each list from its own callback.
    /// </summary>
    public void onServerConnected()
    {
        // The wait message goes up before the three requests; only the tournament callback hides
        // it, and every callback ignores its list and error arguments.
        dashView.openSimpleMessageDialog("Please wait...", false, true);
        controller.listPlayForCash((list, error) =>
        {
            dashView.refreshCashList();
        });
        controller.listPlayForFun((list, error) =>
        {
            dashView.refreshFunList();
        });
        controller.listPlayForTourna((list, error) =>
        {
            dashView.refreshTournaList();
            dashView.hideDialogStanderd();
        });
    }

    /// <summary>
    /// Re-requests only the tournament list and refreshes it, without showing the wait message.
    /// </summary>
    public void getlistPlayForTourna()
    {
        controller.listPlayForTourna((list, error) =>
        {
            dashView.refreshTournaList();
        });
    }

    /// <summary>
    /// Event handler that writes the pushed counts straight into the two lobby labels.
    /// </summary>
    public void setPlayerNTables(string playerCount, string tableCount)
    {
        tables.text = tableCount;
        players.text = playerCount;
    }
    public void drawListForPrivate(ArrayList tableArrayList, int ownerFilter)
    {
        drawPrivateList(tableArrayList, privateListContainer, ownerFilter);
    }
    /// <summary>
    /// Draws from the controller's cached tournament list; the entry band filter uses the same
    /// codes as the bet filter.
    /// </summary>
    public void drawListForTourna(string gameTypeFilter, string maxPlayerFilter, string betFilter, bool viewAll)
    {
        drawTournaList(controller.getListOfTourna(), tournaListContainer, gameTypeFilter, maxPlayerFilter, betFilter, viewAll);
    }
    public void drawListForFun(string gameTypeFilter, string maxPlayerFilter, string betFilter, bool viewAll)
    {
        drawList(controller.getListOfFun(), funListContainer, gameTypeFilter, maxPlayerFilter, betFilter, viewAll);
    }
    public void drawListForCash(string gameTypeFilter, string maxPlayerFilter, string betFilter, bool viewAll)
    {
        drawList(controller.getListOfCash(), cashListContainer, gameTypeFilter, maxPlayerFilter, betFilter, viewAll);
    }

    /// <summary>
    /// Rebuilds a cash or fun list. A record is kept when gameTypeFilter is null or its sub-type
    /// contains it; unless viewAll is set it must also pass the seat filter and the bet band
    /// filter. A null container or list returns before the container is cleared, so the old rows
    /// stay.
    /// </summary>
    public void drawList(ArrayList gameArrayList, GameObject container, string gameTypeFilter, string maxPlayerFilter,
        string betFilter, bool viewAll)
    {
        dashView.hideDialogs();
        if (container == null)
        {
            return;
        }
        int divideRange = 0;
        float bet = 0;
        if (gameArrayList == null)
        {
            return;
        }
        // The band width is computed only when a bet filter is given: a third of the highest bet
        // among records matching the sub-type, truncated to int. Example: bets 50, 150 and 300
        // give divideRange 100, so "1" keeps 0 to 100, "3" keeps 100 to 200, "5" keeps above 200
        // and "4" keeps 0 to 200; a bet of exactly 100 passes both "1" and "3".
        if (betFilter != null)
        {
            divideRange = findDivideRangeOfBetIn3(gameTypeFilter, gameArrayList);
        }
        // Existing rows are removed before drawing, so each call replaces the whole list.
        GameUtil.Clear(container.transform);
        bool odd = false;
        for (int i = 0; i < gameArrayList.Count; i++)
        {
            GameRecord gr = (GameRecord)gameArrayList[i];
            // The substring match means a filter also matches any longer sub-type that contains
            // it.
            if (!(gameTypeFilter != null && !(gr.gameSubType.Contains(gameTypeFilter))))
            {
                // Sub-types containing "BT" ignore the seat count filter; other rows keep it.
                string seatFilter = maxPlayerFilter;
                if (gr.gameSubType.Contains("BT"))
                {
                    seatFilter = null;
                }
                // viewAll bypasses the seat and bet filters but not the sub-type filter above. The
                // chain is exclusive: a record failing the seat check is dropped, otherwise only
                // the branch for the given bet code runs, and an unknown code keeps the record.
                if (!viewAll)
                {
                    if (seatFilter != null && gr.maxPlayer != seatFilter)
                    {
                        continue;
                    }
                    else if (betFilter != null && betFilter == "1")
                    {//lowest
                        // Parsing with the invariant culture expects a dot as the decimal
                        // separator; float.Parse throws FormatException on text that is not a
                        // number.
                        bet = float.Parse(gr.bet, CultureInfo.InvariantCulture);
                        if (bet < 0)
                        {
                            continue;
                        }
                        else if (bet > (divideRange))
                        {
                            continue;
                        }
                    }
                    else if (betFilter != null && betFilter == "3")
                    {//middle
                        bet = float.Parse(gr.bet, CultureInfo.InvariantCulture);
                        if (bet < divideRange)
                        {
                            continue;
                        }
                        else if (bet > (divideRange) * 2)
                        {
                            continue;
                        }
                    }
                    else if (betFilter != null && betFilter == "5")
                    {//highest
                        bet = float.Parse(gr.bet, CultureInfo.InvariantCulture);
                        if (bet <= (divideRange) * 2)
                        {
                            continue;
                        }
                    }
                    else if (betFilter != null && betFilter == "4")
                    {//middle and lowest
                        bet = float.Parse(gr.bet, CultureInfo.InvariantCulture);
                        if (bet < 0)
                        {
                            continue;
                        }
                        else if (bet > (divideRange) * 2)
                        {
                            continue;
                        }
                    }
                    else if (betFilter != null && betFilter == "6")
                    {//middle and highest
                        // With divideRange 100 this drops bets above 100 up to 200 and keeps
                        // everything else.
                        bet = float.Parse(gr.bet, CultureInfo.InvariantCulture);
                        if (bet > (divideRange) && bet <= (divideRange) * 2)
                        {
                            continue;
                        }
                    }
                    else if (betFilter != null && betFilter == "8")
                    {//lowest and highest
                        // With divideRange 100 this drops bets below 100 and keeps 100 and above.
                        bet = float.Parse(gr.bet, CultureInfo.InvariantCulture);
                        if (bet < (divideRange))
                        {
                            continue;
                        }
                    }
                }

                GameObject go = null;
                // A null or "0" minimum buy-in uses the plain row prefab; any other value uses the
                // prefab that shows a minimum buy-in.
                if (gr.minBuyin == null || gr.minBuyin == "0")
                    go = GameObject.Instantiate(listItemPlayPref, container.transform.position, container.transform.rotation);
                else
                    go = GameObject.Instantiate(listItemPlayMinPref, container.transform.position, container.transform.rotation);
                // SetParent appends the clone as the container's last child, so rows appear in
                // list order.
                go.transform.SetParent(container.transform);
                go.SetActive(true);
                // The row takes the container's x and y scale.
                go.transform.localScale = new Vector3(container.transform.localScale.x, container.transform.localScale.y, 1);
                setItemDataList(go, gr);
                // Colouring counts drawn rows, not list positions, so skipped records do not break
                // the alternation; the second, fourth and later even rows get listOddColor.
                if (odd)
                {
                    ColorBlock cb = go.GetComponent<Button>().colors;
                    cb.normalColor = listOddColor;
                    go.GetComponent<Button>().colors = cb;
                }
                odd = !odd;
                // gr is declared inside the loop body, so each listener captures its own record.
                // Clicking the row selects it and shows its players; the Join child button joins
                // directly.
                go.GetComponent<Button>().onClick.AddListener(() =>
                {
                    onItemClickListener(gr);
                });
                GameUtil.findGameObject(go, "Join").GetComponent<Button>().onClick.AddListener(() =>
                {
                    onItemJoinClickListener(gr);
                });
            }
        }
    }

    /// <summary>
    /// Tournament version of drawList: the same sub-type and band filtering applied to the entry
    /// fee held in bet, but no seat filter and no hideDialogs call; each row also gets a status
    /// label on its Details button.
    /// </summary>
    public void drawTournaList(ArrayList tournaArrayList, GameObject container, string gameTypeFilter, string maxPlayerFilter,
        string entryFilter, bool viewAll)
    {
        if (container == null)
        {
            return;
        }
        int divideRange = 0;
        float entry = 0;
        if (tournaArrayList == null)
        {
            return;
        }
        if (entryFilter != null)
        {
            divideRange = findDivideRangeOfEntryIn3(gameTypeFilter, tournaArrayList);
        }
        GameUtil.Clear(container.transform);
        bool odd = false;
        for (int i = 0; i < tournaArrayList.Count; i++)
        {
            GameRecord gr = (GameRecord)tournaArrayList[i];
            if (!(gameTypeFilter != null && !(gr.gameSubType.Contains(gameTypeFilter))))
            {
                if (!viewAll)
                {
                    // TryParse uses the current culture and leaves entry at 0 on failure, so an
                    // unreadable fee counts as 0 and falls in the lowest band.
                    float.TryParse(gr.bet, out entry);
                    if (entryFilter != null && entryFilter == "1")
                    {//lowest
                        if (entry < 0)
                        {
                            continue;
                        }
                        else if (entry > (divideRange))
                        {
                            continue;
                        }
                    }
                    else if (entryFilter != null && entryFilter == "3")
                    {//middle
                        if (entry < divideRange)
                        {
                            continue;
                        }
                        else if (entry > (divideRange) * 2)
                        {
                            continue;
                        }
                    }
                    else if (entryFilter != null && entryFilter == "5")
                    {//highest
                        if (entry <= (divideRange) * 2)
                        {
                            continue;
                        }
                    }
                    else if (entryFilter != null && entryFilter == "4")
                    {//middle and lowest
                        if (entry < 0)
                        {
                            continue;
                        }
                        else if (entry > (divideRange) * 2)
                        {
                            continue;
                        }
                    }
                    else if (entryFilter != null && entryFilter == "6")
                    {//middle and highest
                        if (entry > (divideRange) && entry <= (divideRange) * 2)
                        {
                            continue;
                        }
                    }
                    else if (entryFilter != null && entryFilter == "8")
                    {//lowest and highest
                        if (entry < (divideRange))
                        {
                            continue;
                        }
                    }
                }

                GameObject go = null;
                go = GameObject.Instantiate(listItemTournamentPref, container.transform.position, container.transform.rotation);
                go.transform.SetParent(container.transform);
                go.SetActive(true);
                go.transform.localScale = new Vector3(container.transform.localScale.x, container.transform.localScale.y, 1);
                setItemDataTournaList(go, gr);
                if (odd)
                {
                    ColorBlock cb = go.GetComponent<Button>().colors;
                    cb.normalColor = listOddColor;
                    go.GetComponent<Button>().colors = cb;
                }
                odd = !odd;
                // Both listeners capture this iteration's row and record: the row click opens the
                // info panel, the Details button requests the tournament detail.
                go.GetComponent<Button>().onClick.AddListener(() =>
                {
                    onTournaItemClickListener(go, gr);
                });
                GameUtil.findGameObject(go, "Details").GetComponent<Button>().onClick.AddListener(() =>
                {
                    onTournaItemJoinClickListener(go, gr);
                });

                // Runs after setItemDataTournaList, so for the statuses listed here this label
                // replaces the one that method wrote; unlisted statuses keep it.
                Text detailsButton = GameUtil.findGameObject(go, "Details").transform.GetChild(0).GetComponent<Text>();
                switch (gr.status)
                {
                    case Constants.TournamentStatus.ANNOUNCED:
                        detailsButton.text = "Announce";
                        break;
                    case Constants.TournamentStatus.OPEN_FOR_REGISTRATION:
                        detailsButton.text = "Register";
                        break;
                    case Constants.TournamentStatus.FULL:
                        detailsButton.text = "Full";
                        break;
                    case Constants.TournamentStatus.CLOSE_FOR_REGISTRATION:
                        detailsButton.text = "Stop Reg.";
                        break;
                    case Constants.TournamentStatus.CREATING_TABLES:
                        detailsButton.text = "Stop Reg.";
                        break;
                    case Constants.TournamentStatus.RUNNING:
                        detailsButton.text = "Running";
                        break;
                    case Constants.TournamentStatus.COMPLETED:
                        detailsButton.text = "Complete";
                        break;
                    case Constants.TournamentStatus.REJECTED:
                        detailsButton.text = "Reject";
                        break;
                    default:
                        break;
                }
            }

        }
    }

    /// <summary>
    /// Rebuilds the private table list. ownerFilter 1 keeps tables created by the current user, 2
    /// keeps tables created by others, and any other value keeps all. Without a logged-in user the
    /// list and container are emptied and nothing is drawn.
    /// </summary>
    public void drawPrivateList(ArrayList tableArrayList, GameObject container, int ownerFilter)
    {
        if (dashView.controller.getUser() == null)
        {
            tableArrayList.Clear();
            if (container != null)
            {
                GameUtil.Clear(container.transform);
            }
            return;
        }

        if (container == null)
        {
            return;
        }
        float bet = 0;
        if (tableArrayList == null)
        {
            return;
        }
        GameUtil.Clear(container.transform);
        bool odd = false;
        for (int i = 0; i < tableArrayList.Count; i++)
        {
            GameRecord gr = (GameRecord)tableArrayList[i];
            // Ownership is an exact string match of the user's userName against createdByUser.
            if (ownerFilter == 1 && dashView.controller.getUser().userName != gr.createdByUser)
                continue;
            else if (ownerFilter == 2 && dashView.controller.getUser().userName == gr.createdByUser)
                continue;
            else
                float.TryParse(gr.bet, out bet);
            {
                GameObject go = null;
                go = GameObject.Instantiate(listItemPrivatePref, container.transform.position, container.transform.rotation);
                go.transform.SetParent(container.transform);
                go.SetActive(true);
                go.transform.localScale = new Vector3(container.transform.localScale.x, container.transform.localScale.y, 1);
                setItemDataPrivateList(go, gr);
                if (odd)
                {
                    ColorBlock cb = go.GetComponent<Button>().colors;
                    cb.normalColor = new Color(0.914f, 1, 0.831f, 1);
                    cb.normalColor = listOddColor;
                    go.GetComponent<Button>().colors = cb;
                }
                odd = !odd;
                // The row click selects the record and hides the tournament panel; the Action
                // button runs the time-based private join.
                go.GetComponent<Button>().onClick.AddListener(() =>
                {
                    onItemClickListener(gr);
                });
                GameUtil.findGameObject(go, "Action").GetComponent<Button>().onClick.AddListener(() =>
                {
                    onPrivateJoinClickListener(gr);
                });
            }

        }
    }
    /// <summary>
    /// Fills a cash or fun row; the sub-type shows its Constants.KeyValue name when a mapping
    /// exists, else the raw code.
    /// </summary>
    private void setItemDataList(GameObject go, GameRecord gr)
    {
        subTypeName = Constants.KeyValue.value(gr.gameSubType);
        GameUtil.findGameObject(go, "GameType").GetComponent<Text>().text = (subTypeName == null ? gr.gameSubType : subTypeName);
        GameUtil.findGameObject(go, "Bet").GetComponent<Text>().text = gr.bet;
        GameUtil.findGameObject(go, "MaxPlayers").GetComponent<Text>().text = gr.maxPlayer;
        GameUtil.findGameObject(go, "TotalPlayers").GetComponent<Text>().text = gr.totalPlayer;
        // Known table statuses get their word; every other value, including an empty one, shows
        // "Open".
        GameUtil.findGameObject(go, "Status").GetComponent<Text>().text = gr.status == Constants.TableStatus.OPEN ? "Open"
            : gr.status == Constants.TableStatus.REGISTERING ? "Registering"
            : gr.status == Constants.TableStatus.SEATING ? "Seating"
            : gr.status == "" ? "Open" : "Open";
        // Registered count over maximum, such as "3/6".
        GameUtil.findGameObject(go, "Reg Table").GetComponent<Text>().text = gr.regTable + "/" + gr.maxPlayer;
        if (gr.minBuyin != "0")
            GameUtil.findGameObject(go, "MinBuyIn").GetComponent<Text>().text = gr.minBuyin;
    }
    private void setItemDataTournaList(GameObject go, GameRecord gr)
    {
        // The start value is turned into a DateTime and shown in the device's local time.
        System.DateTime startDate = GameUtil.dateTimeFromMilliSeconds(gr.startDate);
        // The shown tournament id is the sub-type code with the game id appended.
        GameUtil.findGameObject(go, "TrnyId").GetComponent<Text>().text = gr.gameSubType + gr.gameId;
        GameUtil.findGameObject(go, "Entry").GetComponent<Text>().text = gr.bet;
        GameUtil.findGameObject(go, "CashPrize").GetComponent<Text>().text = gr.cashPrize;
        GameUtil.findGameObject(go, "StartDate").GetComponent<Text>().text = startDate.ToLocalTime().ToString("dd-MMM-yy HH:mm");
        GameUtil.findGameObject(go, "Description").GetComponent<Text>().text = gr.description;
        GameUtil.findGameObject(go, "Player").GetComponent<Text>().text = gr.regTable + "/" + gr.maxPlayer;
        // Only announced and open-for-registration get their own label here; other statuses read
        // "Complete" until drawTournaList's switch replaces it.
        GameUtil.findGameObject(go, "Details").transform.GetChild(0).GetComponent<Text>().text = gr.status == Constants.TournamentStatus.ANNOUNCED ? "Announced" : gr.status == Constants.TournamentStatus.OPEN_FOR_REGISTRATION ? "Register" : "Complete";

    }
    /// <summary>
    /// Fills a private table row and picks its Action label by comparing the device clock with the
    /// table's start time, using the same windows as onPrivateJoinClickListener, so a change to one
    /// needs the other.
    /// </summary>
    private void setItemDataPrivateList(GameObject go, GameRecord gr)
    {
        GameUtil.findGameObject(go, "TableId").GetComponent<Text>().text = gr.roomName;
        GameUtil.findGameObject(go, "CreatedBy").GetComponent<Text>().text = gr.createdByUser;
        GameUtil.findGameObject(go, "GameType").GetComponent<Text>().text = gr.gameSubType;
        GameUtil.findGameObject(go, "Bet").GetComponent<Text>().text = gr.bet;
        GameUtil.findGameObject(go, "Players").GetComponent<Text>().text = gr.totalPlayer;
        Text startText = GameUtil.findGameObject(go, "StartTime").GetComponent<Text>();

        System.DateTime startDate = GameUtil.dateTimeFromMilliSeconds(gr.gameStartTime);
        startDate = startDate.ToLocalTime();
        startText.text = startDate.ToString("dd-MMM-yy HH:mm");
        GameUtil.findGameObject(go, "Status").GetComponent<Text>().text = gr.status;


        string txt = "";
        long ActualMillisecs = GameUtil.milliSecond();
        // gameStartTime must be an integer string of milliseconds or long.Parse throws. Example:
        // with start 1000000, a clock at 900000 gives "Invite" for the creator, 5000000 gives
        // "Join", and 23000000 gives "Running".
        long serverMillisecs = long.Parse(gr.gameStartTime);
        // A clock reading exactly equal to the start fails both comparisons and falls to
        // "Running".
        if (ActualMillisecs < serverMillisecs)
        //if current time is lesser than game start time
        {
            // getUser() is non-null here because drawPrivateList returns early when no user is
            // logged in.
            txt = gr.createdByUser == dashView.controller.getUser().userName ? "Invite" : "Join";
        }
        else if (ActualMillisecs > serverMillisecs && ActualMillisecs < serverMillisecs + 21600000L)
        {
            txt = "Join";
        }
        else
        {
            txt = "Running";
        }
        GameUtil.findGameObject(go, "Action").transform.GetChild(0).GetComponent<Text>().text = txt;
    }
    /// <summary>
    /// Returns a third of the highest bet among records whose sub-type matches, truncated to int;
    /// the maximum starts at 0, so an empty list or only non-positive bets give 0. The seat filter
    /// is not applied, so bands span every seat count. Example: a highest bet of 250 gives 83.
    /// </summary>
    private int findDivideRangeOfBetIn3(string gameTypeFilter, ArrayList gameArrayList)
    {
        float max = 0;
        if (gameArrayList == null)
        {
            return 0;
        }
        float bet = 0;

        for (int i = 0; i < gameArrayList.Count; i++)
        {
            GameRecord gr = (GameRecord)gameArrayList[i];
            if (!(gameTypeFilter != null && !(gr.gameSubType.Contains(gameTypeFilter))))
            {
                bet = float.Parse(gr.bet, CultureInfo.InvariantCulture);
                if (bet > max)
                {
                    max = bet;
                }
            }
        }
        return (int)(max / 3f);
    }
    /// <summary>
    /// Same calculation for tournament entries, except that an unparsable fee counts as 0 instead
    /// of throwing.
    /// </summary>
    private int findDivideRangeOfEntryIn3(string gameTypeFilter, ArrayList turnaArrayList)
    {
        float max = 0;
        if (turnaArrayList == null)
        {
            return 0;
        }
        float entry = 0;

        for (int i = 0; i < turnaArrayList.Count; i++)
        {
            GameRecord gr = (GameRecord)turnaArrayList[i];
            if (!(gameTypeFilter != null && !(gr.gameSubType.Contains(gameTypeFilter))))
            {
                float.TryParse(gr.bet, out entry);
                if (entry > max)
                {
                    max = entry;
                }
            }
        }
        return (int)(max / 3f);
    }
    /// <summary>
    /// Row click for the cash, fun and private lists: selects the record, fills the player panel
    /// and hides any open tournament panel.
    /// </summary>
    private void onItemClickListener(GameRecord gr)
    {
        selectedGameRecord = gr;
        updateTableUsers();
        if (tournaGameInfo != null)
        {
            tournaGameInfo.SetActive(false);
        }
    }
    /// <summary>
    /// Selects the tournament, then shows the info panel with status text, entry, prize and level
    /// schedule. Without an assigned panel only the selection happens; when a panel is set,
    /// levelContainer, gameInfoRegister and levelPref must be set too.
    /// </summary>
    private void onTournaItemClickListener(GameObject row, GameRecord gr)
    {
        selectedGameRecord = gr;
        if (tournaGameInfo == null)
        {
            return;
        }
        tournaGameInfo.SetActive(true);
        Text detailsButton = GameUtil.findGameObject(row, "Details").transform.GetChild(0).GetComponent<Text>();
        Text registerButton = gameInfoRegister.transform.GetChild(0).GetComponent<Text>();
        switch (gr.status)
        {
            case Constants.TournamentStatus.ANNOUNCED:
                // Only the announced state shows a date: the registration opening time from
                // gameRegDate, in local time.
                startTime.text = "Registration opens at " + GameUtil.dateTimeFromMilliSeconds(gr.gameRegDate).ToLocalTime().ToString("dd-MMM-yy HH:mm");
                detailsButton.text = "Announce";
                registerButton.text = "Announce";
                break;
            case Constants.TournamentStatus.OPEN_FOR_REGISTRATION:
                startTime.text = "Register";
                detailsButton.text = "Register";
                registerButton.text = "Register";
                break;
            case Constants.TournamentStatus.FULL:
                startTime.text = "Full";
                detailsButton.text = "Full";
                registerButton.text = "Full";
                break;
            case Constants.TournamentStatus.RUNNING:
                startTime.text = "Running";
                detailsButton.text = "Running";
                registerButton.text = "Running";
                break;
            case Constants.TournamentStatus.COMPLETED:
                startTime.text = "Complete";
                startTime.text = "Complete";
                registerButton.text = "Complete";
                break;
            case Constants.TournamentStatus.CLOSE_FOR_REGISTRATION:
                startTime.text = "Stop Reg.";
                startTime.text = "Stop Reg.";
                registerButton.text = "Stop Reg.";
                break;
            case Constants.TournamentStatus.REJECTED:
                startTime.text = "Reject";
                startTime.text = "Reject";
                registerButton.text = "Reject";
                break;
            default:
                startTime.text = "Complete";
                startTime.text = "Complete";
                registerButton.text = "Complete";
                break;
        }
        entry.text = gr.bet;
        cashPrize.text = gr.cashPrize;

        // Old level rows are cleared first so the panel shows only this tournament's levels.
        GameUtil.Clear(levelContainer.transform);
        bool odd = false;
        // Levels come from the record's raw SFS object; each element carries a title plus start
        // time and duration as millisecond strings.
        ISFSArray levels = gr.ISFSObject.GetSFSArray("TOURNAMENT_LEVEL_INFO");
        for (int i = 0; i < levels.Size(); i++)
        {
            GameObject go = null;
            go = GameObject.Instantiate(levelPref, levelContainer.transform.position, levelContainer.transform.rotation);
            go.transform.SetParent(levelContainer.transform);
            go.SetActive(true);
            go.transform.localScale = new Vector3(levelContainer.transform.localScale.x, levelContainer.transform.localScale.y, 1);
            // Alternate level rows get a fixed colour rather than listOddColor.
            if (odd)
            {
                ColorBlock cb = go.GetComponent<Button>().colors;
                cb.normalColor = new Color(0.914f, 1, 0.831f, 1);
                go.GetComponent<Button>().colors = cb;
            }
            odd = !odd;

            ISFSObject level = levels.GetSFSObject(i);
            GameUtil.findGameObject(go, "Level").GetComponent<Text>().text = level.GetUtfString("TOURNAMENT_LEVEL_TITLE");
            // End is start plus duration. Example: start "3600000" and duration "1800000" end at
            // 5400000, and the row shows both as local HH:mm times joined by a dash.
            long levelEndMillis = long.Parse(level.GetUtfString("TOURNAMENT_LEVEL_START_TIME")) + long.Parse(level.GetUtfString("TOURNAMENT_LEVEL_DURATION"));
            System.DateTime levelStart = GameUtil.dateTimeFromMilliSeconds(level.GetUtfString("TOURNAMENT_LEVEL_START_TIME"));
            System.DateTime levelEnd = GameUtil.dateTimeFromMilliSeconds(levelEndMillis);
            GameUtil.findGameObject(go, "Schedule").GetComponent<Text>().text = levelStart.ToLocalTime().ToString("HH:mm") + "-" + levelEnd.ToLocalTime().ToString("HH:mm");
        }
    }
    /// <summary>
    /// Details button path: selects the tournament and asks the controller for its detail view,
    /// opening login when refused.
    /// </summary>
    public void onTournaItemJoinClickListener(GameObject go, GameRecord gr)
    {
        selectedGameRecord = gr;
        openTournaTableDetail();
    }
    /// <summary>
    /// Join button path for cash and fun rows: selects the record, requests the join and hides the
    /// tournament panel.
    /// </summary>
    public void onItemJoinClickListener(GameRecord gr)
    {
        selectedGameRecord = gr;
        joinTable();
        if (tournaGameInfo != null)
        {
            tournaGameInfo.SetActive(false);
        }
    }
    /// <summary>
    /// Acts by time window: before the start the creator gets the invite dialog filled from the
    /// record and others get the opening time; within 21600000 ms after the start the table is
    /// joined, or its existing game window reopened; later it reports the table as expired.
    /// </summary>
    public void onPrivateJoinClickListener(GameRecord gr)
    {
        if (tournaGameInfo != null)
        {
            tournaGameInfo.SetActive(false);
        }

        selectedGameRecord = gr;
        Debug.Log("private table=" + gr.toSFSObject().GetDump());
        long ActualMillisecs = GameUtil.milliSecond(); //is the current time in millisecods
        long serverMillisecs = long.Parse(gr.gameStartTime); // is the start time of the table in milliseconds sent by server
        if (ActualMillisecs < serverMillisecs)
        //if current time is lesser than game start time
        {
            if (gr.createdByUser == dashView.controller.getUser().userName)
                dashView.openInvitePlayerDialog().GetComponent<InviteDialogView>().setData(gr.toSFSObject());
            else
            {
                Debug.Log("gr.startDate=" + gr.gameStartTime);
                dashView.openSimpleMessageDialog("Table open for join at  " + GameUtil.dateTimeFromMilliSeconds(gr.gameStartTime).ToLocalTime().ToString("dd-MMM-yy HH:mm"), true, false);
            }
        }
        else if (ActualMillisecs > serverMillisecs && ActualMillisecs < serverMillisecs + 21600000L)
        {
            // An existing game window for this room name is brought back instead of sending a
            // second join.
            if (GetComponent<GameWindowsController>().getGameWindow(gr.roomName) == null)
                joinPrivateTable();
            else
                GameWindowsController.openGameWindow(gr.roomName, null, null);
        }
        else
        {
            dashView.openSimpleMessageDialog("Table is expired.\nPlease create new table.", true, false);
        }
    }
    /// <summary>
    /// Copies the selected record into the player panel: positions 0 to 4 of users fill the five
    /// labels with null shown as empty, and the count reads registered/maximum with a null or blank
    /// registration shown as 0, for example "0/5".
    /// </summary>
    public void updateTableUsers()
    {
        if (selectedGameRecord == null) { return; }

        user1.text = selectedGameRecord.users[0] == null ? "" : selectedGameRecord.users[0];
        user2.text = selectedGameRecord.users[1] == null ? "" : selectedGameRecord.users[1];
        user3.text = selectedGameRecord.users[2] == null ? "" : selectedGameRecord.users[2];
        user4.text = selectedGameRecord.users[3] == null ? "" : selectedGameRecord.users[3];
        user5.text = selectedGameRecord.users[4] == null ? "" : selectedGameRecord.users[4];
        bet.text = selectedGameRecord.bet == null ? "" : selectedGameRecord.bet;
        playerCount.text = (selectedGameRecord.regTable == null ? "0" : selectedGameRecord.regTable.Trim() == "" ? "0" : selectedGameRecord.regTable) + "/" + selectedGameRecord.maxPlayer;
    }
    /// <summary>
    /// A false result from the controller opens the login dialog; joinTable, joinPrivateTable and
    /// watchTable follow the same pattern.
    /// </summary>
    public void openTournaTableDetail()
    {
        if (!controller.joinTournaTableDetail(selectedGameRecord))
        {
            dashView.openLoginDialog();
        }
    }
    public void joinTable()
    {
        if (!controller.joinTable(selectedGameRecord))
        {
            dashView.openLoginDialog();
        }

    }
    public void joinPrivateTable()
    {
        if (!controller.joinPrivateTable(selectedGameRecord))
        {
            dashView.openLoginDialog();
        }
    }

    public void watchTable()
    {
        if (!controller.watchTable(selectedGameRecord))
        {
            dashView.openLoginDialog();
        }
    }
    public void joinResponse(bool loginRequired)
    {

    }

    /// <summary>
    /// Blank input just opens the private panel, no user opens login, otherwise the text as typed,
    /// untrimmed, goes to the controller and the box is cleared.
    /// </summary>
    public void findPrivateTable()
    {
        if (searchTableInput.text.Trim() == "")
        {
            dashView.privateOpen();
            return;
        }
        if (dashView.controller.getUser() == null)
        {
            dashView.openLoginDialog();
            return;
        }
        controller.findPrivateTable(searchTableInput.text);
        searchTableInput.text = "";
    }
    public void tournamentInfo()
    {

    }

}
