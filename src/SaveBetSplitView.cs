/*
 * Shows a timed dialog where a player chooses how a pool game goes on (save the bet, split
 * manually or accept anything) and sends that choice to the server. setData stores the server
 * object and derives the starting flag, and setGameRecord supplies the game type that both send
 * methods read, so both must be called before confirm or skip. The toggle group's OnChange drives
 * tableChange, which swaps the visible table and the flag. update rebuilds the rows of all three
 * tables from arrays in the stored object, and the timer coroutine counts down and then destroys
 * the dialog.
 */
using Sfs2X.Entities.Data;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SaveBetSplitView : MonoBehaviour {
    public Text titleText;
    public Text messageText;
    public Text infoText;
    public Text timerText;
    public GameObject optionButtons;
    public GameObject saveBetTable;
    public GameObject splitBetTable;
    public GameObject okForAnythingTable;
    public BetterToggleGroup optionsButtonGroup;
    public GameObject splitTableContainer;
    public GameObject saveTableContainer;
    public GameObject okAnythingTableContainer;
    public GameObject splitSaveRow;
    public GameObject okAnythingRow;

    public Button confirmButton;
    public Button skipNContinue;

    /// <summary>
    /// Server object from setData. The send methods and row builders read ROOM_NAME, GAME_UNIQUE_ID
    /// and the row arrays from it.
    /// </summary>
    private ISFSObject data;
    private GameRecord gr;
    /// <summary>
    /// Value sent as SAVE_SPLIT_FLAG. It is set by setData and overwritten whenever a recognised
    /// toggle becomes active.
    /// </summary>
    private string saveSplitFlag;

    void Start () {
        optionsButtonGroup.OnChange += tableChange;
        saveBetTable.SetActive(true);
    }

    void Update () {

    }

    public void close() {
        Destroy(this.gameObject);
    }

    public void setTitle(string title) {
        titleText.text = title;
    }

    public void setMessage(string message) {
        messageText.text = message;
    }

    public void setRequestInfo(string info) {
        infoText.text = info;
    }

    /// <summary>
    /// Destroys the dialog first and still sends a CANCEL choice afterward. Unity's Destroy takes
    /// effect at the end of the frame, so the fields read below are still available.
    /// </summary>
    public void skip() {
        close();
        ISFSObject choice = new SFSObject();
        choice.PutUtfString("GAME_TYPE", gr.gameType);
        choice.PutUtfString("ROOM_NAME", data.GetUtfString("ROOM_NAME"));
        choice.PutUtfString("GAME_UNIQUE_ID",
            data.GetUtfString("GAME_UNIQUE_ID"));
        choice.PutUtfString("SAVE_SPLIT_FLAG", saveSplitFlag);
        choice.PutUtfString("PLAYER_CHOICE", Constants.PlayerChoice.CANCEL);
        ServerManager.Instance.saveBetAndSplitChoiceRequest(choice);
    }

    public void optionButtonsEnable(bool enable) {
        optionButtons.SetActive(enable);
    }

    /// <summary>
    /// Sends an OK choice with the current flag and disables both buttons so neither can send
    /// again. Unlike skip, this leaves the dialog open.
    /// </summary>
    public void confirm() {
        ISFSObject choice = new SFSObject();
        choice.PutUtfString("GAME_TYPE", gr.gameType);
        choice.PutUtfString("ROOM_NAME", data.GetUtfString("ROOM_NAME"));
        choice.PutUtfString("GAME_UNIQUE_ID",
            data.GetUtfString("GAME_UNIQUE_ID"));
        choice.PutUtfString("SAVE_SPLIT_FLAG", saveSplitFlag);
        choice.PutUtfString("PLAYER_CHOICE", Constants.PlayerChoice.OK);
        ServerManager.Instance.saveBetAndSplitChoiceRequest(choice);
        confirmButton.interactable = false;
        skipNContinue.interactable = false;
    }

    /// <summary>
    /// A combined SAVE_SPLIT flag from the server starts as SAVE_BET, matching the save table that
    /// Start shows. Any other flag is kept as sent.
    /// </summary>
    public void setData(ISFSObject param) {
        data = param;
        if (data.GetUtfString("SAVE_SPLIT_FLAG") == Constants.SaveSplitFlag.SAVE_SPLIT) {
            saveSplitFlag = Constants.SaveSplitFlag.SAVE_BET;
        }
        else {
            saveSplitFlag = data.GetUtfString("SAVE_SPLIT_FLAG");
        }
    }

    public ISFSObject getData() {
        return data;
    }

    public void setGameRecord(GameRecord gr) {
        this.gr = gr;
    }

    private void hideTables() {
        saveBetTable.SetActive(false);
        splitBetTable.SetActive(false);
        okForAnythingTable.SetActive(false);
    }

    /// <summary>
    /// A null toggle is ignored. Otherwise every table is hidden, and the one whose toggle name
    /// matches is shown and its flag set. A name other than SaveBet, Split or OkForAnyThing leaves
    /// all tables hidden and the flag unchanged.
    /// </summary>
    public void tableChange(Toggle newActive) {
        if (newActive == null) {
            return;
        }
        hideTables();
        if (newActive.name == "SaveBet") {
            saveBetTable.SetActive(true);
            saveSplitFlag = Constants.SaveSplitFlag.SAVE_BET;
            // Only the save option shows a message, with the remaining pool prize appended.
            setMessage("Game will continue for remaining prize amount "
                + data.GetUtfString("REMAINING_POOL_PRIZE"));
        }
        else if (newActive.name == "Split") {
            splitBetTable.SetActive(true);
            saveSplitFlag = Constants.SaveSplitFlag.MANUAL_SPLIT;
            setMessage("");
        }
        else if (newActive.name == "OkForAnyThing") {
            okForAnythingTable.SetActive(true);
            saveSplitFlag = Constants.SaveSplitFlag.OK_FOR_ANY_THING;
            setMessage("");
        }
    }

    /// <summary>
    /// Coroutine that writes the remaining seconds once per second, so 3 shows 3, 2 and 1 over
    /// three seconds and then closes the dialog. It stops without closing if the timer text is
    /// gone. The check on this uses Unity's destroyed-object comparison, so a dialog already
    /// destroyed by skip or close is not closed again.
    /// </summary>
    public IEnumerator timer(int sec) {
        int seconds = sec;
        while (seconds > 0) {
            if (timerText == null) {
                yield break;
            }
            timerText.text = seconds.ToString() + " seconds remainings";
            seconds--;
            yield return new WaitForSeconds(1);
        }
        if (this != null) {
            close();
        }
    }

    /// <summary>
    /// Hides the other tables and shows the split table. The flag is not changed here.
    /// </summary>
    public void enableSplitTable(bool enable) {
        hideTables();
        splitBetTable.SetActive(true);
    }

    public void enableSaveBetTable(bool enable) {
        hideTables();
        saveBetTable.SetActive(true);
    }

    /// <summary>
    /// Rebuilds the split rows from SPLIT_DATA. A missing container, stored object or array returns
    /// before the old rows are cleared, so they stay visible.
    /// </summary>
    public void makeRowsSplit() {
        if (splitTableContainer == null) {
            return;
        }
        if (data == null) {
            return;
        }
        ISFSArray recordData = data.GetSFSArray("SPLIT_DATA");
        if (recordData == null) {
            return;
        }
        GameUtil.Clear(splitTableContainer.transform);
        for (int i = 0; i < recordData.Count; i++) {
            ISFSObject record = recordData.GetSFSObject(i);
            GameObject go = Instantiate(splitSaveRow,
                splitTableContainer.transform.position,
                splitTableContainer.transform.rotation);
            go.transform.SetParent(splitTableContainer.transform);
            go.SetActive(true);
            // The rows take the container's x and y scale.
            go.transform.localScale = new Vector3(
                splitTableContainer.transform.localScale.x, splitTableContainer.transform.localScale.y,
                1);
            setValueForSaveSplitRow(go, record);
        }
    }

    /// <summary>
    /// Works like makeRowsSplit but reads SAVE_BET_DATA into the save container, using the same row
    /// prefab.
    /// </summary>
    public void makeRowsSave() {
        if (saveTableContainer == null) {
            return;
        }
        if (data == null) {
            return;
        }
        ISFSArray recordData = data.GetSFSArray("SAVE_BET_DATA");
        if (recordData == null) {
            return;
        }
        GameUtil.Clear(saveTableContainer.transform);
        for (int i = 0; i < recordData.Count; i++) {
            ISFSObject record = recordData.GetSFSObject(i);
            GameObject go = Instantiate(splitSaveRow,
                saveTableContainer.transform.position,
                saveTableContainer.transform.rotation);
            go.transform.SetParent(saveTableContainer.transform);
            go.SetActive(true);
            go.transform.localScale = new Vector3(
                saveTableContainer.transform.localScale.x, saveTableContainer.transform.localScale.y,
                1);
            setValueForSaveSplitRow(go, record);
        }
    }

    /// <summary>
    /// Reads the OK_FOR_ANY_THING array and uses the okAnythingRow prefab, filled by
    /// setValueOkAnythingRow.
    /// </summary>
    public void makeRowsOkForAnything() {
        if (okAnythingTableContainer == null) {
            return;
        }
        if (data == null) {
            return;
        }
        ISFSArray recordData = data.GetSFSArray("OK_FOR_ANY_THING");
        if (recordData == null) {
            return;
        }
        GameUtil.Clear(okAnythingTableContainer.transform);
        for (int i = 0; i < recordData.Count; i++) {
            ISFSObject record = recordData.GetSFSObject(i);
            GameObject go = Instantiate(okAnythingRow,
                okAnythingTableContainer.transform.position,
                okAnythingTableContainer.transform.rotation);
            go.transform.SetParent(okAnythingTableContainer.transform);
            go.SetActive(true);
            go.transform.localScale = new Vector3(
               okAnythingTableContainer.transform.localScale.x, okAnythingTableContainer.transform.localScale.y,
               1);
            setValueOkAnythingRow(go, record);
        }
    }

    /// <summary>
    /// The child objects UserId, NewScore, SaveAmount and PlayerChoice must exist, each with a Text
    /// on its first child. The full name is shown unless it is null, empty or whitespace, so a name
    /// of "  " falls back to USER_NAME.
    /// </summary>
    public void setValueForSaveSplitRow(GameObject go, ISFSObject record) {

        string name = record.GetUtfString("USER_FULL_NAME");

        GameUtil.findGameObject(go, "UserId").transform.GetChild(0)
            .GetComponent<Text>().text
            = (name != null && name.Trim() != "") ? name
            : record.GetUtfString("USER_NAME");

        GameUtil.findGameObject(go, "NewScore").transform.GetChild(0)
            .GetComponent<Text>().text
            = record.GetUtfString("PLAYER_TOTAL_SCORE");

        GameUtil.findGameObject(go, "SaveAmount").transform.GetChild(0)
            .GetComponent<Text>().text
            = record.GetUtfString("WINING_PRIZE");

        GameUtil.findGameObject(go, "PlayerChoice").transform.GetChild(0)
            .GetComponent<Text>().text
            = record.GetUtfString("PLAYER_CHOICE");
    }

    /// <summary>
    /// Fills only the name and choice cells, using the same full-name fallback as the save and
    /// split rows.
    /// </summary>
    public void setValueOkAnythingRow(GameObject go, ISFSObject record) {

        string name = record.GetUtfString("USER_FULL_NAME");
        GameUtil.findGameObject(go, "UserId").transform.GetChild(0)
            .GetComponent<Text>().text
            = (name != null && name.Trim() != "") ? name
            : record.GetUtfString("USER_NAME");

        GameUtil.findGameObject(go, "PlayerChoice").transform.GetChild(0)
            .GetComponent<Text>().text
            = record.GetUtfString("PLAYER_CHOICE");
    }

    /// <summary>
    /// Rebuilds all three tables. Each builder skips itself when its data is absent, so a partial
    /// server object leaves that table as it was.
    /// </summary>
    public void update() {
        makeRowsSplit();
        makeRowsSave();
        makeRowsOkForAnything();
    }
}
