/*
 * Lists tournaments as rows, one per GameRecord. Each row shows entry, schedule, seats, prizes and
 * a status label derived from the record's status and registration flag. open fills the instance
 * held by LobbyView and rebuilds the rows, and tournaDetailEvent re-renders any row whose
 * tournament id matches a server update. A row's join button registers or unregisters after a
 * confirmation dialog, and clicking the row opens the table detail window. tournaItem is kept
 * parallel to the rows in container so updates can find them.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class TournamentGameSelectView : MonoBehaviour
{
    public TableView tableView;

    public GameObject container;
    public GameObject itemPrefab;
    public Text headerText;
    public DashboardView dashView;

    /// <summary>
    /// Records last passed to open; a null list renders no rows.
    /// </summary>
    public List<GameRecord> list;

    /// <summary>
    /// One TournaItemView per row in creation order, cleared together with the rows and searched by
    /// tournament id in tournaDetailEvent.
    /// </summary>
    public List<TournaItemView> tournaItem;

    // Use this for initialization
    void Start()
    {
        // Static events, so the handlers stay attached until OnDestroy removes them.
        ServerManager.TournaDetailEventer += tournaDetailEvent;
        ServerManager.RegisterTournaPlayerEventer += regtournaPlayerEvent;
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Slides the list in each time the view is shown.
    /// </summary>
    void OnEnable()
    {
        // Skipped while headerText is unassigned.
        if (headerText != null)
        {
            // A zero-length tween places the view at x -1550 at once, and the next tween slides it
            // back to 0 over half a second.
            transform.DOLocalMoveX(-1550, 0, false);
            transform.DOLocalMoveX(0, 0.5f, false);
        }
    }
    void OnDestroy()
    {
        ServerManager.TournaDetailEventer -= tournaDetailEvent;
        ServerManager.RegisterTournaPlayerEventer -= regtournaPlayerEvent;
    }

    public static void open(string header, List<GameRecord> list)
    {
        Debug.Log("Cash Tourna In..........");

        // Always works on the lobby's instance, whichever object calls it.
        TournamentGameSelectView script = LobbyView.instance.tournaGameSelectionView.GetComponent<TournamentGameSelectView>();
        // Activating first runs OnEnable and its slide-in before the header and rows are filled.
        script.gameObject.SetActive(true);
        script.headerText.text = header;
        script.list = list;
        script.updateDisplayGameList();
    }

    void updateDisplayGameList()
    {
        // Removes earlier rows and their views so repeated opens do not stack duplicates.
        GameUtil.Clear(container.transform);
        tournaItem.Clear();

        for (int i = 0; list != null && i < list.Count; i++)
        {
            makeRow(list[i]);
        }
    }

    public void makeRow(GameRecord gr)
    {
        GameObject item = null;
        item = Instantiate(itemPrefab, container.transform.position, container.transform.rotation);
        tournaItem.Add(item.GetComponent<TournaItemView>());
        // SetParent keeps the world position taken from the container at instantiation.
        item.transform.SetParent(container.transform);
        item.SetActive(true);
        // The row takes the container's x and y scale.
        item.transform.localScale = new Vector3(container.transform.localScale.x, container.transform.localScale.y, 1);
        setTournaItemData(item, gr);
    }

    private void setTournaItemData(GameObject go, GameRecord gr)
    {
        string status = "";
        string isRegistered = gr.isRegistered;
        TournaItemView itemView = go.GetComponent<TournaItemView>();
        // Only OPEN_FOR_REGISTRATION, and FULL when the player is registered, leave the join
        // button enabled. For example FULL with isRegistered TRUE shows "Registered" and stays
        // clickable so the player can unregister. A status not listed here leaves the label empty
        // and the button unchanged.
        switch (gr.status)
        {
            case Constants.TournamentStatus.ANNOUNCED:
                status = "Announced";
                itemView.joinButton.interactable = false;
                break;
            case Constants.TournamentStatus.OPEN_FOR_REGISTRATION:
                status = "Registration";
                if (isRegistered == Constants.ResultType.TRUE)
                {
                    status = "Registered";
                }
                itemView.joinButton.interactable = true;
                break;
            case Constants.TournamentStatus.FULL:
                status = "Full";
                if (isRegistered == Constants.ResultType.TRUE)
                {
                    status = "Registered";
                    itemView.joinButton.interactable = true;
                }
                else
                {
                    itemView.joinButton.interactable = false;
                }
                break;
            // Closed registration and table creation show the same label.
            case Constants.TournamentStatus.CLOSE_FOR_REGISTRATION:
                status = "Reg. Closed";
                itemView.joinButton.interactable = false;
                break;
            case Constants.TournamentStatus.CREATING_TABLES:
                status = "Reg. Closed";
                itemView.joinButton.interactable = false;
                break;
            case Constants.TournamentStatus.RUNNING:
                status = "Running";
                itemView.joinButton.interactable = false;
                break;
            case Constants.TournamentStatus.COMPLETED:
                status = "Complete";
                itemView.joinButton.interactable = false;
                break;
            case Constants.TournamentStatus.REJECTED:
                status = "Cancelled";
                itemView.joinButton.interactable = false;
                break;
        }

        // startDate holds milliseconds converted by GameUtil. It is shown in local time as a long
        // date ("D") and a 12-hour time with AM/PM followed by ", ".
        DateTime start = GameUtil.dateTimeFromMilliSeconds(gr.startDate);
        itemView.gr = gr;
        itemView.tableView = tableView;
        itemView.subHeaderText.text = gr.tournaTitle;
        itemView.entry.text = "₹ " + gr.bet;
        itemView.date.text = start.ToLocalTime().ToString("D");
        itemView.time.text = start.ToLocalTime().ToString("hh:mm tt") + ", ";
        // Registered count over maximum, e.g. "12/50".
        itemView.seat.text = gr.regTable + "/" + gr.maxPlayer;
        itemView.desc.text = gr.description;
        itemView.prize.text = gr.cashPrize;
        itemView.winners.text = gr.noOfPrice;
        itemView.levels.text = gr.tournaLevel + " Levels";
        itemView.status.text = status;

        // The registration line depends on the label. Announced shows when registration opens,
        // Registration and Registered show the start time as the registration end, Full and
        // Running show fixed text, and other labels leave it empty.
        DateTime regStart = GameUtil.dateTimeFromMilliSeconds(gr.gameRegDate);
        itemView.regStatus.text = "";
        if (status == "Announced")
        {
            itemView.regStatus.text = "Reg open at <color=#aa0000>" + regStart.ToLocalTime().ToString("dd-MMM-yy hh:mm tt") + "</color>";
        }
        else if (status == "Registration" || status == "Registered")
        {
            itemView.regStatus.text = "Reg End at <color=#aa0000>" + start.ToLocalTime().ToString("dd-MMM-yy hh:mm tt") + "</color>";
        }
        else if (status == "Full")
        {
            itemView.regStatus.text = "Reg <color=#aa0000>Full</color>";
        }
        else if (status == "Running")
        {
            itemView.regStatus.text = "<color=#00aa00>Running</color>";
        }

        // Listeners are replaced only for these two labels; for other labels the button keeps any
        // earlier listener, but the switch above has disabled it for every listed status.
        if (status == "Registration")
        {
            itemView.joinButton.onClick.RemoveAllListeners();
            itemView.joinButton.onClick.AddListener(() =>
            {
                Debug.Log("Registration..........");
                // gr is the record captured when this row was rendered; a later re-render from
                // tournaDetailEvent attaches new closures with the new record.
                if (gr.status == Constants.TournamentStatus.OPEN_FOR_REGISTRATION)
                {
                    // A "0" is put in front so an empty entry parses as 0 rather than throwing.
                    // For example "" becomes "0", which is 0, and "500" becomes "0500", which is
                    // 500. Tournament records (game type "TOURNAMENT") are checked against the real
                    // balance.
                    if (gr.gameType == Constants.GameType.PLAY_FOR_TURNA && float.Parse("0" + gr.ISFSObject.GetUtfString("TOURNAMENT_ENTRY")) > dashView.controller.getUser().realChips)
                    {
                        dashView.openSimpleMessageDialog("Oop's Your cash balances of INR " + dashView.controller.getUser().realChips + " is not sufficient to join a game of the selected point value (INR " + gr.ISFSObject.GetUtfString("TOURNAMENT_ENTRY") + ")", true, false);
                        return;
                    }

                    // The register request is sent only after the player confirms, and then a
                    // progress dialog is shown.
                    dashView.openMessageDialog(() =>
                    {
                        ServerManager.Instance.registerTournament(gr.ISFSObject);
                        dashView.openSimpleMessageDialog("Register Tournament Cash | " + gr.gameSubType + " | " + gr.maxPlayer + " Player | " + gr.bet + " Entry Tournament...", false, true);
                    }, "Do you want to Register Real Cash | " + gr.gameSubType + " | " + gr.maxPlayer + " Player | " + gr.bet + " Entry Table?",
                    null, "Tournament");
                }
                else
                {
                    dashView.openSimpleMessageDialog("Registration closed of this Tournament.", true, false);
                }
            });
        }
        else if (status == "Registered")
        {
            itemView.joinButton.onClick.RemoveAllListeners();
            itemView.joinButton.onClick.AddListener(() =>
            {
                Debug.Log("Unregister..........");
                // Unregistering is allowed while registration is open or full, the two statuses
                // that can show "Registered".
                if (gr.status == Constants.TournamentStatus.OPEN_FOR_REGISTRATION || gr.status == Constants.TournamentStatus.FULL)
                {
                    dashView.openMessageDialog(() =>
                    {
                        ServerManager.Instance.unregisterTournament(gr.ISFSObject);
                        dashView.openSimpleMessageDialog("UnRegister Tournament Cash | " + gr.gameSubType + " | " + gr.maxPlayer + " Player | " + gr.bet + " Entry Tournament...", false, true);
                    }, "Do you want to UnRegister Real Cash | " + gr.gameSubType + " | " + gr.maxPlayer + " Player | " + gr.bet + " Entry Table?",
                    null, "Tournament");
                }
                else
                {
                    dashView.openSimpleMessageDialog("Registration closed of this Tournament.", true, false);
                }
            });
        }

        // Replaced on every render so one row keeps a single handler for the detail window.
        itemView.GetComponent<Button>().onClick.RemoveAllListeners();
        itemView.GetComponent<Button>().onClick.AddListener(() =>
        {
            GameWindowsController.openTableDetailWindow(gr.tournaId, gr, null);
        });
    }

    public void onItemClick()
    {
        // Expects to be triggered by a button whose direct parent holds the TournaItemView, and
        // passes that row's record to tableView.
        TournaItemView itemView = EventSystem.current.currentSelectedGameObject.transform.parent.gameObject.GetComponent<TournaItemView>();
        tableView.onTournaItemJoinClickListener(null, itemView.gr);
    }

    public void regtournaPlayerEvent(ISFSObject objIns)
    {
        Debug.LogError("** tournaDetailEvent");
        // Shows the server's RESULT_MESSAGE in a dismissable dialog.
        dashView.openSimpleMessageDialog(objIns.GetUtfString("RESULT_MESSAGE"), true, false);
    }
    public void tournaDetailEvent(ISFSObject objIns)
    {
        // Goes through the lobby's instance, so rows are found whichever instance received the
        // event.
        TournamentGameSelectView script = LobbyView.instance.tournaGameSelectionView.GetComponent<TournamentGameSelectView>();
        for (int i = 0; script.tournaItem != null && i < script.tournaItem.Count; i++)
        {
            // Every row with a matching id is updated; with no match nothing changes.
            if (script.tournaItem[i].gr.tournaId == objIns.GetUtfString("TOURNAMENT_ID"))
            {
                GameRecord gr = new GameRecord();

                // Forced to the tournament type so the join button's balance check applies. The
                // raw message is kept in ISFSObject for the register and unregister requests.
                gr.gameType = Constants.GameType.PLAY_FOR_TURNA;
                gr.gameId = objIns.GetUtfString("TOURNAMENT_ID");
                gr.tournaId = objIns.GetUtfString("TOURNAMENT_ID");
                gr.tournaTitle = objIns.GetUtfString("TOURNAMENT_TITLE");
                gr.bet = objIns.GetUtfString("TOURNAMENT_ENTRY");
                gr.gameSubType = objIns.GetUtfString("TOURNAMENT_TYPE");
                gr.maxPlayer = objIns.GetUtfString("TOURNAMENT_MAX_PLAYERS");
                gr.regTable = objIns.GetUtfString("TOURNAMENT_REGISTERED_PLAYER_COUNT");
                gr.cashPrize = objIns.GetUtfString("TOURNAMENT_CASH_PRIZE");
                gr.startDate = objIns.GetUtfString("TOURNAMENT_DATE_TIME");
                gr.description = objIns.GetUtfString("TOURNAMENT_DESCRIPTION");
                gr.noOfPrice = objIns.GetUtfString("TOURNAMENT_NUM_PRIZE");
                gr.tournaLevel = objIns.GetUtfString("TOURNAMENT_NUM_LEVELS");
                gr.isRegistered = objIns.GetUtfString("IS_REGISTERED_IN_TOURNAMENT");
                gr.status = objIns.GetUtfString("TOURNAMENT_STATUS");
                gr.gameRegDate = objIns.GetUtfString("TOURNAMENT_REG_START_DATE");
                gr.ISFSObject = objIns;

                // Re-renders the existing row in place, resetting its labels and button listeners
                // from the new record.
                setTournaItemData(script.tournaItem[i].gameObject, gr);
            }
        }
    }
}
