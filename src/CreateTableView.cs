/*
 * Builds the private-table creation screen. Start fills three button lists (game types, bets, game
 * options) from prefabs, hooks the delay-time toggle group and subscribes to ServerManager's
 * private-table-create event. Picking a game type rebuilds the bet rows for that sub type, and
 * picking a bet stores the GameRecord. createTable packs that record, the start delay and the
 * passcode into an SFSObject for the server, and privateTableCreateEvent handles the reply. A
 * second path, display plus the slider methods, lays the bets out in a horizontal strip and steps
 * a selected index through it, which updates the entry-fee label and the same selected record.
 */
using Sfs2X.Entities.Data;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CreateTableView : MonoBehaviour
{
    /// <summary>
    /// Scene references assigned in the Inspector; mainCamera must carry both a TableController and
    /// a DashboardView, which Start looks up.
    /// </summary>
    public GameObject mainCamera, gameItemPrefab;
    public Text headerText;
    public GameObject gameListContainer;
    public Slider slider;
    public Text entryFees;
    public GameObject gameTypeRowConatiner;
    public GameObject gameTypeRowPref;
    public GameObject betRowPref;
    public GameObject betRowConatiner;
    public GameObject gameOptionRowConatiner;
    public GameObject gameOptionRowPref;
    public GameObject delayTimeGameToggle;
    public InputField passcode;
    public Text error;

    private TableController tableController;
    /// <summary>
    /// Null until a game type row is clicked; createBets treats null as no filter, so the first bet
    /// list covers every sub type.
    /// </summary>
    private string gameSubTypeSelected;
    /// <summary>
    /// The bet createTable will submit. It is reset to null on enable and on each game type change,
    /// so a bet picked under another sub type is not sent.
    /// </summary>
    private GameRecord gameRecordSelected;
    private ListGroup gameSubTypeGroup, betRowGroup, gameOptionGroup;
    private DashboardView dashView;
    /// <summary>
    /// Start delay in minutes, kept as text; createTable parses it and multiplies by 60000, so "15"
    /// is sent as 900000.
    /// </summary>
    private string delayTime;
    /// <summary>
    /// Set at the end of Start. Unity runs OnEnable before the first Start, so this flag keeps
    /// OnEnable from using tableController before it is assigned.
    /// </summary>
    private bool isInit;

    // Start is called before the first frame update
    void Start()
    {
        tableController = mainCamera.GetComponent<TableController>();

        gameSubTypeGroup = this.gameTypeRowConatiner.GetComponent<ListGroup>();
        betRowGroup = this.betRowConatiner.GetComponent<ListGroup>();
        gameOptionGroup = this.gameOptionRowConatiner.GetComponent<ListGroup>();
        dashView = mainCamera.GetComponent<DashboardView>();
        // Each entry is {label, sub type code}; createGameTypes shows index 0 and the click
        // handler stores index 1.
        object[] gameTypeList = { new string[] { "Points Rummy", Constants.GameSubType.POINTS_RUMMY }, new string[] { "Pool 201", Constants.GameSubType.POOL_201 }, new string[] { "Pool 101", Constants.GameSubType.POOL_101 }, new string[] { "Gun Shot", Constants.GameSubType.GUN_SHOT } };
        createGameTypes(gameTypeList);
        // gameSubTypeSelected is still null here, so every cash record that is not two-player gets
        // a bet row.
        createBets(tableController.getListOfCash(), gameSubTypeSelected);

        // Only index 0 is used: it is shown as the row text and logged on click.
        object[] gameOptionList = { new string[] { "Turbo", "PRJ" }, new string[] { "No Joker", "201" }, new string[] { "Re-Join", "101" }, new string[] { "Auto Split", "GUN" } };
        createGameOptions(gameOptionList);

        Debug.Log("Start Called");

        // The handler tracks toggle changes, and createTable calls it again with the active toggle
        // so delayTime matches what is on screen.
        delayTimeGameToggle.GetComponent<BetterToggleGroup>().OnChange += delayTimeGameToggler;

        delayTime = "5";

        // Removed again in OnDestroy so the static event does not keep calling a destroyed view.
        ServerManager.PrivateTableCreateEventer += privateTableCreateEvent;
        isInit = true;
    }


    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        Debug.Log("OnEnable");
        // The bet rows are rebuilt without a selection, so the stored bet is cleared too and the
        // user must pick again each time the screen is shown.
        gameRecordSelected = null;
        if (isInit)
        {
            createBets(tableController.getListOfCash(), gameSubTypeSelected);
            passcode.text = "";
        }
    }

    private void OnDestroy()
    {
        ServerManager.PrivateTableCreateEventer -= privateTableCreateEvent;
    }

    private void createGameTypes(object[] list)
    {
        // Old rows are removed first so repeated calls do not stack duplicates.
        GameUtil.Clear(gameTypeRowConatiner.transform);
        for (int i = 0; i < list.Length; i++)
        {
            string[] gameSubType = (string[])list[i];

            GameObject row = null;
            row = Instantiate(gameTypeRowPref, gameTypeRowConatiner.transform.position, gameTypeRowConatiner.transform.rotation);
            row.transform.SetParent(gameTypeRowConatiner.transform);
            row.SetActive(true);
            // The row's scale is set explicitly after parenting, using the container's x and y.
            row.transform.localScale = new Vector3(gameTypeRowConatiner.transform.localScale.x, gameTypeRowConatiner.transform.localScale.y, 1);
            GameUtil.findGameObject(row, "GameName").GetComponent<Text>().text = gameSubType[0];
            // gameSubType and row are declared inside the loop, so each listener captures its own
            // entry and row.
            row.GetComponent<Button>().onClick.AddListener(delegate
            {
                this.onGameTypeClickListener(gameSubType);
                gameSubTypeGroup.selectItem(row);
            });
        }
    }

    void onGameTypeClickListener(string[] gameType)
    {
        Debug.Log("V=" + gameType[1]);
        this.gameSubTypeSelected = gameType[1];
        gameRecordSelected = null;
        createBets(tableController.getListOfCash(), gameSubTypeSelected);
    }

    /// <summary>
    /// A null list returns before clearing, leaving the current rows in place. A record gets a row
    /// only when no sub type is given or its gameSubType contains the given one, and its maxPlayer
    /// is not "2". Contains is a substring test, so a code found inside a longer sub type string
    /// also matches.
    /// </summary>
    private void createBets(ArrayList list, string gameSubType)
    {
        Debug.Log("List=" + list);
        if (list == null)
        {
            return;
        }
        GameUtil.Clear(betRowConatiner.transform);
        for (int i = 0; i < list.Count; i++)
        {
            // Every element must be a GameRecord, otherwise this cast throws.
            GameRecord gr = (GameRecord)list[i];
            GameObject row = null;
            if (gameSubType == null || gr.gameSubType.Contains(gameSubType))
            {
                if (gr.maxPlayer != "2")
                {
                    row = Instantiate(betRowPref, betRowConatiner.transform.position, betRowConatiner.transform.rotation);
                    row.transform.SetParent(betRowConatiner.transform);
                    row.SetActive(true);
                    row.transform.localScale = new Vector3(betRowConatiner.transform.localScale.x, betRowConatiner.transform.localScale.y, 1);
                    GameUtil.findGameObject(row, "Bet").GetComponent<Text>().text = gr.bet;
                    // gr and row are loop locals, so each button selects its own record and row.
                    row.GetComponent<Button>().onClick.AddListener(delegate
                    {
                        this.onBetClickListener(gr);
                        betRowGroup.selectItem(row);
                    });
                }
            }
        }
    }

    void onBetClickListener(GameRecord gr)
    {
        Debug.Log("Gamerecord=" + gr.gameSubType + "/" + gr.bet);
        // Only remembers the choice; nothing is sent until createTable.
        this.gameRecordSelected = gr;
    }

    private void createGameOptions(object[] list)
    {
        GameUtil.Clear(gameOptionRowConatiner.transform);
        for (int i = 0; i < list.Length; i++)
        {
            string[] gameOption = (string[])list[i];

            GameObject row = null;
            row = Instantiate(gameOptionRowPref, gameOptionRowConatiner.transform.position, gameOptionRowConatiner.transform.rotation);
            row.transform.SetParent(gameOptionRowConatiner.transform);
            row.SetActive(true);
            row.transform.localScale = new Vector3(gameOptionRowConatiner.transform.localScale.x, gameOptionRowConatiner.transform.localScale.y, 1);
            GameUtil.findGameObject(row, "Text").GetComponent<Text>().text = gameOption[0];
            row.GetComponent<Button>().onClick.AddListener(delegate
            {
                this.onGameOptionClickListener(gameOption);
                gameOptionGroup.selectItem(row);
            });
        }
    }
    void onGameOptionClickListener(string[] gameOption)
    {
        Debug.Log("S=" + gameOption[0]);
    }


    /// <summary>
    /// Re-reads the active delay toggle first, then stops with an error text if no bet is chosen or
    /// the passcode has fewer than 4 characters; only the length is checked. It then copies the
    /// GameRecord fields into an SFSObject, sends it through ServerManager and shows a progress
    /// dialog. The result arrives later in privateTableCreateEvent.
    /// </summary>
    public void createTable()
    {
        BetterToggleGroup grp = delayTimeGameToggle.GetComponent<BetterToggleGroup>();

        delayTimeGameToggler(grp.Active());

        if (gameRecordSelected == null)
        {
            error.text = "Please select GameType and Bet";
            return;
        }
        if (passcode.text.Length < 4)
        {
            error.text = "Please enter minmum 4 digit for passcode";
            return;
        }


        GameRecord gr = this.gameRecordSelected;
        ISFSObject param = new SFSObject();
        param.PutUtfString("GAME_ID", gr.gameId);
        param.PutUtfString("GAME_TYPE", gr.gameType);
        param.PutUtfString("GAME_SUB_TYPE", gr.gameSubType);
        param.PutUtfString("BET", gr.bet);
        // A null winPrize is sent as "0"; the other record fields are sent as they are.
        param.PutUtfString("WIN_PRIZE", (gr.winPrize == null ? "0" : gr.winPrize));
        param.PutUtfString("MIN_PLAYERS", gr.minPlayer);
        param.PutUtfString("MAX_PLAYERS", gr.maxPlayer);
        param.PutUtfString("MIN_BUY_IN", gr.minBuyin);
        param.PutUtfString("MAX_BUY_IN", gr.maxBuyin);
        param.PutUtfString("TABLE_CHIPS", 0 + "");
        // Minutes to milliseconds: "30" becomes 1800000, while "custom" or an unknown toggle
        // becomes 0.
        param.PutUtfString("GAME_START_DELAY_TIME", (int.Parse(delayTime) * 60000) + "");
        param.PutUtfString("PASSCODE", passcode.text);

        Debug.Log("Private::::" + param.GetDump());

        ServerManager.Instance.createPrivateTable(param);

        dashView.openSimpleMessageDialog("Creating private table...", false, true);
    }

    /// <summary>
    /// Maps the active toggle's GameObject name to minutes; "custom" and any unlisted name both
    /// give "0".
    /// </summary>
    private void delayTimeGameToggler(Toggle newActive)
    {
        switch (newActive.name)
        {
            case "5m":
                delayTime = "5";
                break;
            case "15m":
                delayTime = "15";
                break;
            case "30m":
                delayTime = "30";
                break;
            case "45m":
                delayTime = "45";
                break;
            case "60m":
                delayTime = "60";
                break;
            case "custom":
                delayTime = "0";
                break;
            default:
                delayTime = "0";
                break;
        }
    }

    /// <summary>
    /// On a success opcode it opens the invite dialog, requests a fresh private table list and
    /// passes the whole reply to the dialog. Any other opcode shows the server's RESULT_MESSAGE in
    /// a simple dialog.
    /// </summary>
    public void privateTableCreateEvent(ISFSObject param)
    {
        Debug.Log("Private table Created" + param.GetDump());

        if (param.GetUtfString("OPCODE") == Constants.Opcode.RESULT_SUCCESS)
        {
            InviteDialogView inviteDialog = dashView.openInvitePlayerDialog().GetComponent<InviteDialogView>();
            ServerManager.Instance.getPrivateTableList();
            inviteDialog.setData(param);
        }
        else
        {
            dashView.openSimpleMessageDialog(param.GetUtfString("RESULT_MESSAGE"), true, false);
        }
    }

    /// <summary>
    /// Resets the strip: stores the list, clears old items, sets the index to -1 and the slider to
    /// 0, then adds one text item per record. The first item is selected by the wait coroutine
    /// rather than here.
    /// </summary>
    public void display(string gameName, List<GameRecord> list)
    {
        headerText.text = gameName;
        this.gameList = list;
        GameUtil.Clear(gameListContainer.transform);
        selectedGameIndex = -1;
        slider.value = 0;
        for (int i = 0; i < gameList.Count; i++)
        {
            createList(gameList[i]);
        }

        // After 0.1 s, sliderPlusClick moves the index from -1 to 0. With an empty list, Count - 1
        // is -1, which equals the index, so nothing is selected.
        StartCoroutine(wait());


    }

    IEnumerator wait()
    {
        yield return new WaitForSeconds(.1f);
        sliderPlusClick();

    }

    /// <summary>
    /// selectedGameIndex indexes both gameList and the container's children, so the two must stay
    /// in the same order.
    /// </summary>
    private List<GameRecord> gameList;
    private int selectedGameIndex;
    public void createList(GameRecord gr)
    {
        GameObject go = Instantiate(gameItemPrefab, gameListContainer.transform.position, gameListContainer.transform.rotation);

        go.transform.SetParent(gameListContainer.transform);

        go.SetActive(true);
        go.transform.localScale = new Vector3(gameListContainer.transform.localScale.x, gameListContainer.transform.localScale.y, 1);
        go.GetComponent<Text>().text = gr.bet;
    }


    /// <summary>
    /// For Points Rummy the fee is the bet times 80. With bet "0.5", "00.5" parses to 0.5 and shows
    /// 40, and an empty bet parses as 0 because of the "0" prefix. Other sub types show the bet
    /// text unchanged.
    /// </summary>
    private void onItemJoinClickListener(GameRecord gr)
    {
        if (gr.gameSubType == Constants.GameSubType.POINTS_RUMMY)
        {
            entryFees.text = "Entry Fee ₹ " + (float.Parse("0" + gr.bet, CultureInfo.InvariantCulture) * 80).ToString();
        }
        else
        {
            entryFees.text = "Entry Fee ₹ " + gr.bet;
        }

        gameRecordSelected = gr;

    }


    /// <summary>
    /// Treats the EventSystem's currently selected object as the clicked item. Its sibling index
    /// becomes the selection, and the slider moves to its x divided by the container width: x 300
    /// in a 1200-wide container gives 0.25.
    /// </summary>
    public void sliderClick()
    {
        GameObject currentSelectedGameObject = EventSystem.current.currentSelectedGameObject;
        selectedGameIndex = currentSelectedGameObject.transform.GetSiblingIndex();
        RectTransform parentRt = currentSelectedGameObject.transform.parent.GetComponent<RectTransform>();
        RectTransform rt = currentSelectedGameObject.GetComponent<RectTransform>();
        slider.value = rt.localPosition.x / parentRt.sizeDelta.x;
        Debug.Log("selectedGameIndex=" + selectedGameIndex + " " + gameList.Count);
        onItemJoinClickListener(gameList[selectedGameIndex]);
    }


    public void sliderPlusClick()
    {
        // Stops at the last item. Right after display the index is -1, so the first call selects
        // index 0.
        if (selectedGameIndex == (gameList.Count - 1))
        {
            return;
        }
        // The index is advanced before GetChild. parentRt is the item's parent, the list container.
        RectTransform parentRt = gameListContainer.transform.GetChild(++selectedGameIndex).transform.parent.GetComponent<RectTransform>();
        RectTransform rt = gameListContainer.transform.GetChild(selectedGameIndex).GetComponent<RectTransform>();

        Debug.Log("sliderPlusClick rt.position.x=" + rt.localPosition.x + " / " + parentRt.sizeDelta.x);

        slider.value = rt.localPosition.x / parentRt.sizeDelta.x;
        onItemJoinClickListener(gameList[selectedGameIndex]);
    }

    public void sliderMinusClick()
    {
        // Stops at the first item; it also returns while nothing is selected (-1).
        if (selectedGameIndex <= 0)
        {
            return;
        }

        RectTransform parentRt = gameListContainer.transform.GetChild(--selectedGameIndex).transform.parent.GetComponent<RectTransform>();
        RectTransform rt = gameListContainer.transform.GetChild(selectedGameIndex).GetComponent<RectTransform>();
        slider.value = rt.localPosition.x / parentRt.sizeDelta.x;
        onItemJoinClickListener(gameList[selectedGameIndex]);
    }


}
