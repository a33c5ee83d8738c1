/*
 * Opens and closes the game board's dialogs. Most openers first call hideAllDialog, then show the
 * parent and one panel, fill its Message text and configure the No and Close children through
 * GameUtil lookups. Confirm, quit and self dialogs return their handle component so callers can
 * hook yes/no callbacks; the result dialog forwards server data to DialogResultView.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class DialogsGamePlay : MonoBehaviour
{
	private const string TAG = "DialogsGamePlay ";

	public GameObject dialogParent;
	public GameObject dialogSimpleMessage;
	public GameObject dialogMobSimpleMessage;
	public GameObject dialogConfirmMessage;
	public GameObject dialogQuitMessage;
	public GameObject dialogReferNEarn;
	public GameObject dialogReportProblem;
	public GameObject dialogResult;
	public GameObject dialogOutSideTouchStop;
	public GameObject dialogSelfHandle;

	public GameBoardView view;

	/// <summary>
	/// Static, so the Close button found by any opener, in any instance, is reused by the next
	/// opener whose panel has no "Close" child.
	/// </summary>
	private static GameObject closeButton;
	private static GameObject loadinImage;

	void Start()
	{
		view = GetComponent<GameBoardView>();
	}

	void Update()
	{

	}

	/// <summary>
	/// A null dialogParent makes this a no-op. Otherwise it hides the parent and seven panels, then
	/// tells the board view to hide its own content.
	/// </summary>
	public void hideAllDialog()
	{
		if (dialogParent == null)
		{
			return;
		}

		dialogParent.SetActive(false);
		dialogSimpleMessage.SetActive(false);
		dialogMobSimpleMessage.SetActive(false);
		dialogConfirmMessage.SetActive(false);
		dialogReferNEarn.SetActive(false);
		dialogReportProblem.SetActive(false);
		dialogResult.SetActive(false);
		dialogOutSideTouchStop.SetActive(false);
		view.setEnableShow(false);
        
		Debug.Log("DialogsGamePlay hideAllDialog=");

	}


	public void openUnTouchable()
	{
		dialogOutSideTouchStop.SetActive(true);
	}

	public void openReferNEarnDialog()
	{
		hideAllDialog();
		dialogParent.SetActive(true);
		dialogReferNEarn.SetActive(true);
	}

	/// <summary>
	/// Unlike the other openers, this leaves other dialogs and the parent as they are and only
	/// shows the self-handled panel.
	/// </summary>
	public DialogJoinConfirm openSelfDialog(UnityEngine.Events.UnityAction dialogCallback, string message = "Do you want to join Play Cash Table?", bool optionNo = true, bool close = false, bool outSideClickable = false, UnityAction dialogCallbackNo = null)
	{
		DialogJoinConfirm dialogHandle = dialogSelfHandle.GetComponent<DialogJoinConfirm>();
		dialogSelfHandle.SetActive(true);

		dialogHandle.SetupDelegateCallback(dialogCallback);
		dialogHandle.SetupDelegateCallbackNo(dialogCallbackNo);

		GameUtil.findGameObject(dialogSelfHandle, "Message").GetComponent<Text>().text = message;
		GameObject noButton = GameUtil.findChildGameObject(GameUtil.findChildGameObject(dialogSelfHandle, "Buttons"), "No");
		noButton.SetActive(optionNo);
		if (GameUtil.findGameObject(dialogSelfHandle, "Close") != null)
		{
			closeButton = GameUtil.findGameObject(dialogSelfHandle, "Close");
		}
		closeButton.SetActive(close);

		return dialogHandle;
	}

	public void closeSelfDialog()
	{
		dialogSelfHandle.SetActive(false);
	}

	public void openReportProblemDialog()
	{
		hideAllDialog();
		dialogParent.SetActive(true);
		dialogReportProblem.SetActive(true);
	}
	
    public DialogJoinConfirm openConfirmDialog(UnityEngine.Events.UnityAction dialogCallback, string message = "Do you want to join Play Cash Table?", bool optionNo = true, bool close = false, bool outSideClickable = false, UnityAction dialogCallbackNo = null, string title = Constants.Messages.HEADER_GAMER_CLUSTER)
	{
		hideAllDialog();
		dialogParent.SetActive(true);
		dialogConfirmMessage.SetActive(true);

		// The second call decides the parent's final state: with outSideClickable true, the parent
		// ends inactive.
		dialogParent.SetActive(!outSideClickable);

		DialogJoinConfirm dialogHandle = dialogConfirmMessage.GetComponent<DialogJoinConfirm>();
		dialogHandle.temp.text = "";
		dialogHandle.title.text = title;
		dialogHandle.SetupDelegateCallback(dialogCallback);
		dialogHandle.SetupDelegateCallbackNo(dialogCallbackNo);

		GameUtil.findGameObject(dialogConfirmMessage, "Message").GetComponent<Text>().text = message;
		GameObject noButton = GameUtil.findChildGameObject(GameUtil.findChildGameObject(dialogConfirmMessage, "Buttons"), "No");
		noButton.SetActive(optionNo);
		// If this panel has no Close child, the static button from an earlier dialog is toggled
		// instead.
		if (GameUtil.findGameObject(dialogConfirmMessage, "Close") != null)
		{
			closeButton = GameUtil.findGameObject(dialogConfirmMessage, "Close");
		}
		if (closeButton != null)
		{
			closeButton.SetActive(close);
		}

		return dialogHandle;
	}

	public DialogQuitConfirm openQuitDialog(UnityEngine.Events.UnityAction dialogCallback, string message = "Do you want to join Play Cash Table?", bool optionNo = true, bool close = false, bool outSideClickable = false, UnityAction dialogCallbackNo = null)
	{
		hideAllDialog();
		dialogParent.SetActive(true);
		dialogQuitMessage.SetActive(true);

		dialogParent.SetActive(!outSideClickable);

		DialogQuitConfirm dialogHandle = dialogQuitMessage.GetComponent<DialogQuitConfirm>();
		dialogHandle.temp.text = "";
		dialogHandle.SetupDelegateCallback(dialogCallback);
		dialogHandle.SetupDelegateCallbackNo(dialogCallbackNo);

		GameUtil.findGameObject(dialogQuitMessage, "Message").GetComponent<Text>().text = message;
		GameObject noButton = GameUtil.findChildGameObject(GameUtil.findChildGameObject(dialogQuitMessage, "Buttons"), "No");
		noButton.SetActive(optionNo);
		if (GameUtil.findGameObject(dialogQuitMessage, "Close") != null)
		{
			closeButton = GameUtil.findGameObject(dialogQuitMessage, "Close");
		}
		if (closeButton != null)
		{
			closeButton.SetActive(close);
		}

		return dialogHandle;
	}

	/// <summary>
	/// setData runs before setGameRecord, so rows are rebuilt before bet and buttons are updated.
	/// The timeout string must parse as an integer, otherwise int.Parse throws a FormatException
	/// and no countdown starts.
	/// </summary>
	public void openResultDialog(Sfs2X.Entities.Data.ISFSObject param, GameRecord gr, bool waittingNextGame = false, bool closeButton = false)
	{
		hideAllDialog();

		dialogParent.SetActive(true);
		dialogResult.SetActive(true);

		DialogResultView view = dialogResult.GetComponent<DialogResultView>();
		view.setData(param);
		view.setGameRecord(gr);
		view.setClose(closeButton);
		if (waittingNextGame)
		{
			view.setGameResult(waittingNextGame, int.Parse(param.GetUtfString("WAITING_NEXT_GAME_TIME_OUT")));
		}
	}

	public void openDialogHistory(Sfs2X.Entities.Data.ISFSObject param)
	{

	}

	public void openSimpleMessageDialog(string message = "Do you want to join Play Cash Table?", bool close = false, bool progress = true, bool outSideClickable = false)
	{
		hideAllDialog();

		// Unlike the confirm dialog, the parent is never switched on first; with outSideClickable
		// true it stays hidden.
		dialogParent.SetActive(!outSideClickable);

		dialogSimpleMessage.SetActive(true);
		GameUtil.findGameObject(dialogSimpleMessage, "Message").GetComponent<UnityEngine.UI.Text>().text = message;
		if (GameUtil.findGameObject(dialogSimpleMessage, "Close") != null)
		{
			closeButton = GameUtil.findGameObject(dialogSimpleMessage, "Close");
		}
		if (GameUtil.findGameObject(dialogSimpleMessage, "LoadinImage") != null)
		{
			loadinImage = GameUtil.findGameObject(dialogSimpleMessage, "LoadinImage");
		}
		if (close)
		{
			if (closeButton != null)
			{
				closeButton.SetActive(true);
			}
		}
		else
		{
			if (closeButton != null)
			{
				closeButton.SetActive(false);
			}
		}
		// loadinImage is also static, so a panel without "LoadinImage" falls back to the one found
		// earlier.
		if (progress)
		{
			loadinImage.SetActive(true);
		}
		else
		{
			loadinImage.SetActive(false);
		}
	}

	public void openMobSimpleMessageDialog(string message = "Do you want to join Play Cash Table?", bool close = false, bool progress = true, bool outSideClickable = false)
	{
		hideAllDialog();

		dialogParent.SetActive(!outSideClickable);

		dialogMobSimpleMessage.SetActive(true);
		GameUtil.findGameObject(dialogMobSimpleMessage, "Message").GetComponent<UnityEngine.UI.Text>().text = message;
	}
}
