/*
 * Holds the player's table options for one game board and sends them to its GameBoardController.
 * Start builds one SFSObject with three flags, all "0". Both handlers rewrite their own flag in it
 * and send the whole object, so each update carries the latest value of all three. autoDropEnable
 * decides which controls show for the game's subtype.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;
public class OptionView : MonoBehaviour
{
	public Toggle autoDrop;

	public Toggle doNotDeal;

	public Toggle none;

	public GameObject drop;

	public GameObject dropGameToggle;

	public GameObject gamePlay;

	public Toggle dropNGo;

	private GameBoardController gameController;

	private ISFSObject data;

	private void Start()
	{
		gameController = gamePlay.GetComponent<GameBoardController>();
		data = new SFSObject();
		data.PutUtfString("DROP_AND_GO", "0");
		data.PutUtfString("IS_AUTO_DROP", "0");
		data.PutUtfString("DO_NOT_DEAL_NEXT_GAME", "0");
		dropGameToggle.GetComponent<BetterToggleGroup>().OnChange += dropGameToggler;
		autoDrop.onValueChanged.AddListener(autoDropChange);
	}

	private void Update()
	{
	}

	/// <summary>
	/// gameController is set in Start, so this must run after Start. autoDrop and the drop button
	/// are shown in turn. Subtype rules then hide more: a subtype containing "BT" hides all three
	/// controls, "101" and "201" hide doNotDeal, and "GUN" hides drop once myTurnNo passes 1.
	/// </summary>
	public void autoDropEnable(bool enable)
	{
		autoDrop.gameObject.SetActive(enable);
		drop.SetActive(!enable);
		Debug.Log("gameController=" + gameController + "   GameRecord=" + gameController);
		if (gameController.getGameRecord().gameSubType.Contains("BT"))
		{
			autoDrop.gameObject.SetActive(value: false);
			drop.SetActive(value: false);
			doNotDeal.gameObject.SetActive(value: false);
		}
		else if (gameController.getGameRecord().gameSubType == "101" || gameController.getGameRecord().gameSubType == "201")
		{
			doNotDeal.gameObject.SetActive(value: false);
		}
		else if (gameController.getGameRecord().gameSubType == "GUN" && gameController.getGameBoardView().myTurnNo > 1)
		{
			drop.SetActive(value: false);
			Debug.LogError("drop.SetActive(false)");
		}
	}

	public void unselectAll()
	{
		doNotDeal.isOn = false;
		dropNGo.isOn = false;
		none.isOn = false;
	}

	private void dropGameToggler(Toggle newActive)
	{
		Debug.Log(string.Format("Toggle {0} selected", newActive.name));
		if (data != null && newActive != null)
		{
			// Both flags follow the selected toggle's name, so at most one is "1". Choosing None
			// sets both to "0".
			data.PutUtfString("DROP_AND_GO", (newActive.name == "DropNGo") ? "1" : "0");
			data.PutUtfString("DO_NOT_DEAL_NEXT_GAME", (newActive.name == "NotDealNextGame") ? "1" : "0");
			// Picking None hides it. Picking another option brings None back, unchecked, as a way
			// to clear the choice.
			if (newActive.name == "None")
			{
				newActive.gameObject.SetActive(value: false);
			}
			else
			{
				none.gameObject.SetActive(value: true);
				none.isOn = false;
			}
			gameController.updateTableSetting(data);
			Debug.Log(string.Format("Toggle {0} selected", newActive.name));
		}
	}

	public void autoDropChange(bool check)
	{
		if (data != null)
		{
			data.PutUtfString("IS_AUTO_DROP", check ? "1" : "0");
			gameController.updateTableSetting(data);
		}
	}

	public void showDropNGo(bool enable)
	{
		dropNGo.gameObject.SetActive(enable);
	}

	public void resetOptions()
	{
		none.isOn = true;
		autoDrop.isOn = false;
	}

	public void showMenus(bool enable)
	{
		dropGameToggle.SetActive(enable);
	}
}
