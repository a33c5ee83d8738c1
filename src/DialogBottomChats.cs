/*
 * Switches among five bottom dialogs so that only one is shown: every open method first hides all
 * five and then activates its own. Opening the discard dialog also calls TabView's left-menu
 * handler, and opening history asks the game controller on the same object for history data.
 */
using UnityEngine;
using UnityEngine.UI;

using Sfs2X;
using Sfs2X.Requests;
using Sfs2X.Entities.Data;



public class DialogBottomChats : MonoBehaviour
{
    public GameObject dialogChat;
    public GameObject dialogTableMessage;
    public GameObject dialogDiscard;
    public GameObject dialogTournaDetail;
    public GameObject dialogHistory;
    public GameObject chatToggle;

    GameBoardController controller;
    void Start()
    {
        controller = GetComponent<GameBoardController>();

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void hideAllDialog()
    {

        dialogChat.SetActive(false);
        dialogTableMessage.SetActive(false);
        dialogDiscard.SetActive(false);
        dialogTournaDetail.SetActive(false);
        dialogHistory.SetActive(false);

    }

    /// <summary>
    /// Behaves like openChatDialog but returns the dialog, so a caller can reach its components.
    /// </summary>
    public GameObject openChatDialogs()
    {

        hideAllDialog();
        dialogChat.SetActive(true);
        return dialogChat;

    }
    public void openChatDialog()
    {

        hideAllDialog();
        dialogChat.SetActive(true);

    }
    public void openTableMessageDialog()
    {

        hideAllDialog();
        dialogTableMessage.SetActive(true);

    }

    public void openDiscardDialog()
    {

        hideAllDialog();
        dialogDiscard.SetActive(true);

        // Runs after the dialog is active, so the tab handler sees the discard dialog as shown.
        TabView.instance.activeTabOnLeftMenuHandleClick();

    }

    public void openTournaDetailDialog()
    {

        hideAllDialog();
        dialogTournaDetail.SetActive(true);

    }
    public void openHistoryDialogs()
    {

        hideAllDialog();
        dialogHistory.SetActive(true);
        // The request is sent after the dialog is shown, so the panel is visible while the data is
        // fetched.
        controller.getHistoryRequest();


    }


}
