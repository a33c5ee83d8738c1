/*
 * Drives the game screen's dialogs: each dialog is a GameObject toggled together with one shared
 * backdrop, dialogFrame. Parameterless public methods, meant for UI events, show or hide one
 * dialog through a private bool helper, and two of them first hide everything through
 * dialogHideAllDialog. Because every helper sets dialogFrame to its own flag, the last call made
 * decides whether the backdrop is visible. The view also returns to the lobby scene and forwards
 * the buy-chips link to the GameController on the same GameObject.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Logging;
using Sfs2X.Requests;


public class GameView : MonoBehaviour
{
    public GameObject dialogFrame;
    public GameObject freeChipsDialog;
    public GameObject dailyComebackBonus;
    public GameObject howToPlay;
    public GameObject card21GameInfo;
    public GameObject card13GameInfo;

    public GameObject fbFriendsInvited;
    public GameObject leaderboard;
    public GameObject rummySystemDialog;

    public GameObject buyChips;
    public GameObject inviteSocialFriend;
    public GameObject moreOptions;
    public GameObject discardedCards;
    public GameObject gameChat;
    public GameObject playerInfo;
    public GameObject timeOut;
    public GameObject gameResult;

    /// <summary>
    /// Set in Start from the same GameObject; buyChipsUrl depends on it, so a GameController
    /// component must be attached alongside this view.
    /// </summary>
    GameController controller;
    // Start is called before the first frame update
    void Start()
    {
        controller = GetComponent<GameController>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    //Show
    public void dialogMoreOption()
    {
        // Unlike the rummy-system and how-to-play methods below, these show methods leave any
        // dialog already open visible; only the backdrop is forced on.
        dialogMoreOption(true);
    }
    public void dialogDiscardedCards()
    {
        dialogDiscardedCards(true);
    }
    public void dialogGameChat()
    {
        dialogGameChat(true);
    }
    public void dialogPlayerInfo()
    {
        dialogPlayerInfo(true);
    }
    public void dialogGameResult()
    {
        dialogGameResult(true);
    }
    public void dialogTimeOut()
    {
        dialogTimeOut(true);
    }
    public void dialogRummySystemDialog()
    {
        // Hiding everything first makes this the only visible dialog; the following true call
        // switches dialogFrame back on after the hide switched it off.
        dialogHideAllDialog();
        dialogRummySystemDialog(true);
    }
    public void dialogHowToPlay()
    {
        dialogHideAllDialog();
        dialogHowToPlay(true);
    }
    //------------------------------------
    public void dialogStopDailyFreeChips()
    {
        // Closing free chips chains straight into the comeback bonus; the order matters, since the
        // second call turns dialogFrame back on after the first turned it off.
        dialogDailyFreeChips(false);
        dialogDailyComebackBonus(true);
    }

    public void dialogStopDailyComebackBonus()
    {
        // Hiding any single dialog this way also hides dialogFrame, even if another dialog is
        // still active.
        dialogDailyComebackBonus(false);
    }

    public void dialogStopHowToPlay()
    {
        dialogHowToPlay(false);
    }

    public void dialogStopCard21GameInfo()
    {
        dialogCard21GameInfo(false);
    }

    public void dialogStopCard13GameInfo()
    {
        dialogCard13GameInfo(false);
    }

    public void dialogStopFbFriendsInvited()
    {
        dialogFbFriendsInvited(false);
    }

    public void dialogStopLeaderboard()
    {
        dialogLeaderboard(false);
    }

    public void dialogStopRummySystemDialog()
    {
        dialogRummySystemDialog(false);
    }

    public void dialogStopBuyChips()
    {
        dialogBuyChips(false);
    }

    public void dialogStopInviteSocialFriend()
    {
        dialogInviteSocialFriend(false);
    }

    public void dialogStopMoreOption()
    {
        dialogMoreOption(false);
    }

    public void dialogStopDiscardedCards()
    {
        dialogDiscardedCards(false);
    }

    public void dialogStopGameChat()
    {
        dialogGameChat(false);
    }

    public void dialogStopPlayerInfo()
    {
        dialogPlayerInfo(false);
    }

    public void dialogStopGameResult()
    {
        dialogGameResult(false);
    }

    public void dialogStopTimeOut()
    {
        dialogTimeOut(false);
    }

    //method
    public void dialogHideAllDialog()
    {
        // Every call passes false, so the order here has no effect: all sixteen dialogs and
        // dialogFrame end hidden.
        dialogDailyFreeChips(false);
        dialogDailyComebackBonus(false);
        dialogHowToPlay(false);

        dialogCard21GameInfo(false);
        dialogCard13GameInfo(false);

        dialogFbFriendsInvited(false);
        dialogLeaderboard(false);
        dialogRummySystemDialog(false);

        dialogBuyChips(false);
        dialogInviteSocialFriend(false);
        dialogMoreOption(false);
        dialogDiscardedCards(false);
        dialogGameChat(false);

        dialogPlayerInfo(false);
        dialogGameResult(false);
        dialogTimeOut(false);
    }




    void dialogDailyFreeChips(bool show)
    {
        // Every helper follows this pattern: backdrop and dialog take the same flag, so showing
        // needs no separate frame call and hiding always takes the frame down too.
        dialogFrame.SetActive(show);
        freeChipsDialog.SetActive(show);
    }

    void dialogDailyComebackBonus(bool show)
    {
        dialogFrame.SetActive(show);
        dailyComebackBonus.SetActive(show);
    }

    void dialogHowToPlay(bool show)
    {
        dialogFrame.SetActive(show);
        howToPlay.SetActive(show);
    }

    void dialogCard21GameInfo(bool show)
    {
        dialogFrame.SetActive(show);
        card21GameInfo.SetActive(show);
    }

    void dialogCard13GameInfo(bool show)
    {
        dialogFrame.SetActive(show);
        card13GameInfo.SetActive(show);
    }

    void dialogFbFriendsInvited(bool show)
    {
        dialogFrame.SetActive(show);
        fbFriendsInvited.SetActive(show);
    }

    void dialogLeaderboard(bool show)
    {
        dialogFrame.SetActive(show);
        leaderboard.SetActive(show);
    }
    void dialogRummySystemDialog(bool show)
    {
        dialogFrame.SetActive(show);
        this.rummySystemDialog.SetActive(show);
    }
    void dialogBuyChips(bool show)
    {
        dialogFrame.SetActive(show);
        buyChips.SetActive(show);
    }

    void dialogInviteSocialFriend(bool show)
    {
        dialogFrame.SetActive(show);
        inviteSocialFriend.SetActive(show);
    }

    void dialogMoreOption(bool show)
    {
        dialogFrame.SetActive(show);
        moreOptions.SetActive(show);
    }

    void dialogDiscardedCards(bool show)
    {
        dialogFrame.SetActive(show);
        discardedCards.SetActive(show);
    }

    void dialogGameChat(bool show)
    {
        dialogFrame.SetActive(show);
        gameChat.SetActive(show);
    }

    void dialogPlayerInfo(bool show)
    {
        dialogFrame.SetActive(show);
        playerInfo.SetActive(show);
    }

    void dialogGameResult(bool show)
    {
        dialogFrame.SetActive(show);
        gameResult.SetActive(show);
    }

    void dialogTimeOut(bool show)
    {
        dialogFrame.SetActive(show);
        timeOut.SetActive(show);
    }

    public void backToLobby()
    {
        // Loads the scene at build index 1 in the background; with the default single mode it
        // replaces the current scene once loading finishes.
        SceneManager.LoadSceneAsync(1);
    }
    public void buyChipsUrl()
    {
        // Delegates to GameController, which opens Constants.SiteUrl.BUY_CHIP_URL.
        controller.buyChipsUrl();
    }
}
