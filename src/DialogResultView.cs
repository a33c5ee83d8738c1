/*
 * Shows the end-of-round result screen: the caller passes the server's result object to setData,
 * which rebuilds one row per player, and a GameRecord to setGameRecord, which fills the bet and
 * adapts buttons to the game sub-type. If a next game is pending, setGameResult starts a countdown
 * coroutine on Animations.Instance. The coroutine and closeResultScreen share the remaining
 * seconds. Closing during WAITING_FOR_NEXT_GAME writes the leftover time back into the stored
 * result object and passes it on to the GameBoardController. The controller is looked up in Start,
 * so these calls need Start to have run first.
 */
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

public class DialogResultView : MonoBehaviour
{
    public Text resultId;
    public Text betValue;
    public Text timerValues;
    public Text totalChipsHeader;
    public GameObject tableHeader;
    public GameObject tableBody;
    public GameObject tableRow;
    public GameObject close;
    public GameObject gamePlay;
    public Button leaveGame;
    public Button rebuyButton;
    public Button prizeSplit;
    public GameObject dummyCardGameObject;
    public GameBoardView gameBoardView;

    /// <summary>
    /// Last non-null result object given to setData; a null argument keeps the previous one.
    /// closeResultScreen later writes its timer keys into this same object.
    /// </summary>
    private ISFSObject data;
    private GameRecord gameRecord;
    private bool idGameResult;
    private GameBoardController gbc;
    /// <summary>
    /// Dummy card object handed to every row built by makeRow; it is kept even when the card has no
    /// resource name.
    /// </summary>
    private ISFSObject cutJoker;
    /// <summary>
    /// Seconds left on the countdown, decremented by timer and read by closeResultScreen as the new
    /// maximum wait.
    /// </summary>
    private int seconds = 0;
    /// <summary>
    /// True only while updateResult builds rows, and only when no player has a result other than a
    /// drop, unless that player is the winner.
    /// </summary>
    private bool isAllDroped = false;
    /// <summary>
    /// Handle to the countdown, so closeResultScreen can stop it on Animations.Instance, where it
    /// was started.
    /// </summary>
    private Coroutine timerCoroutine;

    void Start()
    {
        gbc = gamePlay.GetComponent<GameBoardController>();
    }

    

    /// <summary>
    /// A null card leaves both cutJoker and the image unchanged.
    /// </summary>
    private void setDummyCard(ISFSObject dummyCard)
    {
        if (dummyCard == null) return;
        cutJoker = dummyCard;

        string resName = dummyCard.GetUtfString("CARD_RESOURCE_VALUE");
        if (resName == null) return;

        string resRank = resName.Substring(1);
        if (resRank == "01")
        {
            resRank = "A";
        }
        else if (resRank == "11")
        {
            resRank = "J";
        }
        else if (resRank == "12")
        {
            resRank = "Q";
        }
        else if (resRank == "13")
        {
            resRank = "K";
        }

        // The sprite is loaded from Resources under "sm/" plus the full resource name; if no such
        // asset exists, the image gets a null sprite.
        GameUtil.findGameObject(dummyCardGameObject, "CardImage").GetComponent<Image>().sprite = Resources.Load("sm/" + resName, typeof(Sprite)) as Sprite;
    }

    void Update()
    {
    }

    /// <summary>
    /// Rebuilds the table even when data is null, reusing the stored object if there is one.
    /// </summary>
    public void setData(ISFSObject data)
    {
        if (data != null)
        {
            this.data = data;
        }

        updateResult();
    }

    public void setGameRecord(GameRecord gameRecord)
    {
        if (gameRecord != null)
        {
            this.gameRecord = gameRecord;
        }

        updateInfo();
        leaveGame.enabled = true;
        // For sub-types 101, 201 or any containing "BT", the leave button is hidden and the chips
        // column is titled as a score.
        if (this.gameRecord.gameSubType == "101" || this.gameRecord.gameSubType == "201" || this.gameRecord.gameSubType.Contains("BT"))
        {
            leaveGame.gameObject.SetActive(false);
            totalChipsHeader.text = "Total Score";
        }
    }


    /// <summary>
    /// The countdown only starts when isGameResult is true; otherwise only the flag is stored.
    /// </summary>
    public void setGameResult(bool isGameResult, int sec)
    {
        idGameResult = isGameResult;
        if (isGameResult)
        {
            leaveGame.interactable = true;
            timerCoroutine = Animations.Instance.StartCoroutine(timer(sec));
        }
    }

    /// <summary>
    /// Does nothing outside WAITING_FOR_NEXT_GAME. Otherwise the controller is handed the remaining
    /// time as the maximum, with the timer reset to zero.
    /// </summary>
    public void closeResultScreen()
    {
        if (this.gbc.getGameState() == Constants.GameState.WAITING_FOR_NEXT_GAME)
        {
            if (this.timerCoroutine != null) Animations.Instance.StopCoroutine(this.timerCoroutine);
            this.data.PutUtfString("STATE_TIMER", "0");
            this.data.PutUtfString("STATE_MODE_MAX_TIME", this.seconds + "");
            this.gbc.waitForGameStartEvent(this.data);
        }
    }

    /// <summary>
    /// Shows each whole second before decrementing. For sec = 10 it shows 10 down to 1, and after
    /// showing 6 seconds becomes 5, so leaving is disabled for the last six shown values.
    /// </summary>
    IEnumerator timer(int sec)
    {
        Debug.Log("Timer Start For " + sec);
        seconds = sec;
        leaveGame.interactable = true;
        while (seconds > 0)
        {
            // The coroutine runs on another object, so it can outlive this view's Text; stopping
            // here avoids writing to a destroyed component.
            if (timerValues == null)
            {
                yield break;
            }

            timerValues.text = "Next game starts in " + seconds + " seconds";
            seconds--;
            if (seconds < 6)
            {
                leaveGame.interactable = false;
            }

            yield return new WaitForSeconds(1.0f);
        }

        timerValues.text = "We are preparing your next game. Please wait.";
    }



    private void updateResult()
    {
        if (data == null) return;

        // Rebuy is shown only without auto-rebuy, and never for sub-types 101, 201, BT2, BT3 or
        // tournaments, judged by the board controller's record, not this view's.
        if (gameBoardView != null && rebuyButton != null)
        {
            rebuyButton.gameObject.SetActive(!gameBoardView.getController().settingView.isAutoReBuy());
            if (gameBoardView.getController().getGameRecord().gameSubType == "101" ||
                gameBoardView.getController().getGameRecord().gameSubType == "201" ||
                gameBoardView.getController().getGameRecord().gameSubType == "BT2" ||
                gameBoardView.getController().getGameRecord().gameSubType == "BT3" ||
                gameBoardView.getController().getGameRecord().gameCategoryType == "TOURNAMENT"
               )
            {
                rebuyButton.gameObject.SetActive(false);
            }
        }

        Debug.Log("On Data Update" + data.GetDump());

        resultId.text = data.GetUtfString("GAME_UNIQUE_ID");
        ISFSArray tableRowArray = data.GetSFSArray("GAME_RESULT_USER_LIST");
        if (tableRowArray == null)
        {
            Debug.Log("GAME_RESULT_USER_LIST: Is null");
            return;
        }

        // Without a table body, rows are clones placed beside the template, found by the "(Clone)"
        // suffix Unity adds to instantiated names. Destroy is deferred to the end of the frame, so
        // indexing over childCount still visits every old row.
        if (tableBody == null)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                GameObject gameObjectTemp = transform.GetChild(i).gameObject;
                if (gameObjectTemp.name.Contains("UserResultRow(Clone)"))
                {
                    Destroy(gameObjectTemp);
                }
            }
        }
        else
        {
            for (int i = 0; i < tableBody.transform.childCount; i++)
            {
                Destroy(tableBody.transform.GetChild(i).gameObject);
            }
        }

        // Example: rows WINNER, "Drop" and "Middle Drop" leave this true; adding a "lost"
        // non-winner row sets it false and stops the scan.
        isAllDroped = true;
        for (int i = 0; i < tableRowArray.Size(); i++)
        {
            ISFSObject row = tableRowArray.GetSFSObject(i);

            string resultText = row.GetUtfString("RESULT_TEXT").ToLower();
            if (
                    resultText != "drop" && resultText != "middle drop" &&
                    row.GetUtfString("USER_STATUS") != "WINNER"
               )
            {
                isAllDroped = false;
                break;
            }
        }

        setDummyCard(data.GetSFSObject("DUMMY_CARD"));
        
        for (int i = 0; i < tableRowArray.Size(); i++)
        {
            makeRow(tableRowArray.GetSFSObject(i));
        }
        // Reset so that rows built later by other calls do not inherit the flag.
        isAllDroped = false;
    }

    private void updateInfo()
    {
        betValue.text = gameRecord.bet;
        timerValues.text = "";
    }

    public void setClose(bool enable)
    {
        close.SetActive(enable);
    }

    private void makeRow(ISFSObject data)
    {
        GameObject newTableRow = Object.Instantiate(tableRow);

        if (tableBody == null)
        {
            newTableRow.transform.SetParent(tableRow.transform.parent.transform);
            // After SetParent the new row is the last child; moving it to childCount - 2 keeps the
            // previously last child at the end.
            newTableRow.transform.SetSiblingIndex(tableRow.transform.parent.transform.childCount - 2);
        }
        else
        {
            newTableRow.transform.SetParent(tableBody.transform);
        }

        newTableRow.GetComponent<TableResultRowView>().setData(data, cutJoker, isAllDroped);
        newTableRow.SetActive(true);
        // Copies the template's x and y scale, with z fixed at 1.
        newTableRow.transform.localScale = new Vector3(tableRow.transform.localScale.x, tableRow.transform.localScale.y, 1);
    }

    /// <summary>
    /// Each time the screen appears, leaving is blocked until the countdown starts.
    /// </summary>
    public void OnEnable()
    {
        leaveGame.interactable = false;
    }

}
