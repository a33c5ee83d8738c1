/*
 * Keeps one window per table or tournament id, each with a matching tab button, and switches
 * between them through static methods that use the single instance stored in Start. Opening an id
 * hides every window. It then either reactivates the mapped window or, for a new id, builds the
 * window and a cloned lobby tab, raises ApplicationModel.gameBoards and selects the new tab. Tab
 * clicks route back into openGameWindow by the tab's label, so labels and window ids must match.
 * Leaving destroys the window and its tab and lowers the board count, and OnDestroy clears the
 * static state.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;
public class GameWindowsController : MonoBehaviour
{
	/// <summary>
	/// Shared by all static methods. Keys are window ids; detail windows are stored under "Trny"
	/// plus the table id.
	/// </summary>
	private static Dictionary<string, GameObject> gameWindowsMap = new Dictionary<string, GameObject>();

	private static GameObject activeGameWindow = null;

	/// <summary>
	/// Holds the id of the shown window, or null when the lobby or nothing is shown. openGameWindow
	/// returns early when asked for this id.
	/// </summary>
	public static string activeGameWindowId = null;

	public GameObject superParentCanvas = null;

	public GameObject gameWindowPref = null;

	public GameObject gameTableDetailWindowPref = null;

	public GameObject tabButtonParent = null;

	public GameObject lobbyButton = null;

	public Sprite selecetedImage;

	public Sprite unSelecetedImage;

	/// <summary>
	/// Set in Start. Every static method dereferences it, so none may run before Start.
	/// </summary>
	private static GameWindowsController gameWindowsController;

	private GameEventsFilter gameEventsFilter;

	private void Start()
	{
		gameWindowsController = this;
		gameEventsFilter = new GameEventsFilter(this);
		lobbyButton.GetComponent<Button>().onClick.AddListener(delegate
		{
			tabButtonClick(lobbyButton);
		});
	}

	private void Update()
	{
	}

	public void OnDestroy()
	{
		if (gameEventsFilter != null)
		{
			gameEventsFilter.removeGameEventsFilter();
		}
		// The map and the active window are static and outlive this object, so they are reset here
		// to keep a later instance from reusing windows that belonged to this one.
		gameWindowsMap = new Dictionary<string, GameObject>();
		activeGameWindow = null;
		activeGameWindowId = null;
	}

	public static void openGameWindow(string gameWindowId, GameRecord gr, ISFSObject obj = null)
	{
		// A null id falls back to one fixed key, so every such call shares one window.
		if (gameWindowId == null)
		{
			gameWindowId = "RoomName";
		}
		Debug.Log("OpenGameWindow Called RoomName=" + gameWindowId + " gr=" + gr);
		if (gameWindowId == activeGameWindowId)
		{
			Debug.Log("activeGameWindowId " + activeGameWindowId);
			return;
		}
		// hideAllGameWindow clears activeGameWindowId, so the id is set only after it.
		hideAllGameWindow();
		activeGameWindowId = gameWindowId;
		if (gameWindowsMap.ContainsKey(gameWindowId))
		{
			gameWindowsMap.TryGetValue(gameWindowId, out activeGameWindow);
			activeGameWindow.SetActive(true);
			Debug.Log("OpenGameWindow From Exits=RoomId=" + gameWindowId);
			return;
		}
		Debug.Log("****************Before Top At Open Game Window=" + ApplicationModel.gameBoards);
		// The count includes detail windows. From the third board on, AddTable is hidden: with two
		// boards open, a third makes the count 3 and AddTable is hidden.
		ApplicationModel.gameBoards++;
		if (ApplicationModel.gameBoards >= 3)
		{
			GameUtil.findChildGameObject(gameWindowsController.tabButtonParent, "AddTable").SetActive(value: false);
		}
		else
		{
			GameUtil.findChildGameObject(gameWindowsController.tabButtonParent, "AddTable").SetActive(value: true);
		}
		Debug.Log("****************Top At Open Game Window=" + ApplicationModel.gameBoards);
		Debug.Log("new Game OpenGameWindow as New RoomId=" + gameWindowId);
		activeGameWindow = UnityEngine.Object.Instantiate(gameWindowsController.gameWindowPref, gameWindowsController.superParentCanvas.transform, worldPositionStays: false);
		activeGameWindow.transform.SetParent(gameWindowsController.superParentCanvas.transform);
		activeGameWindow.SetActive(value: true);
		activeGameWindow.transform.localScale = new Vector3(1f, 1f, 1f);
		gameWindowsMap.Add(gameWindowId, activeGameWindow);
		// The window takes the tab bar's sibling index. If both share the canvas as parent, the
		// tab bar shifts one later and draws above the window.
		activeGameWindow.transform.SetSiblingIndex(gameWindowsController.tabButtonParent.transform.GetSiblingIndex());
		GameBoardController board = activeGameWindow.GetComponent<GameBoardController>();
		board.setGameRecord(gr);
		// For a tournament record whose tournaId equals the window id, the board uses the record's
		// room name. Otherwise the window id doubles as the room id.
		if (gr != null && gr.tournaId == gameWindowId)
		{
			board.setRoomId(gr.roomName);
		}
		else
		{
			board.setRoomId(gameWindowId);
		}
		board.setAutoBuy(DialogBuyIn.autoBuy);
		Debug.Log("AutoBuy@@@=" + DialogBuyIn.autoBuy);
		// The tab is a clone of the lobby button, so it has the same Text, PointValue and GameId
		// children. Its label and name are set to the window id, which tabButtonClick and openTab
		// later use to find the window.
		GameObject cloneButton = UnityEngine.Object.Instantiate(gameWindowsController.lobbyButton, gameWindowsController.tabButtonParent.transform.position, gameWindowsController.tabButtonParent.transform.rotation);
		cloneButton.transform.SetParent(gameWindowsController.tabButtonParent.transform);
		GameUtil.findChildGameObject(cloneButton, "Text").GetComponent<Text>().text = (gameWindowId ?? "");
		// A new window needs a non-null record here. tabButtonClick passes null, but only for ids
		// already in the map.
		GameUtil.findChildGameObject(cloneButton, "PointValue").GetComponent<Text>().text = ((gr.gameSubType == "PRJ") ? "Points " : "Entry Fee\n") + gr.bet;
		cloneButton.SetActive(value: true);
		// Takes x and y from the parent's scale, with z fixed at 1.
		cloneButton.transform.localScale = new Vector3(gameWindowsController.tabButtonParent.transform.localScale.x, gameWindowsController.tabButtonParent.transform.localScale.y, 1f);
		cloneButton.name = gameWindowId;
		cloneButton.GetComponent<Button>().onClick.AddListener(delegate
		{
			gameWindowsController.tabButtonClick(cloneButton);
		});
		setGameId(gameWindowId, gameWindowId);
		// tabButtonClick calls openGameWindow again with this id, which is already active, so that
		// call returns at once. This click only marks the tab selected and updates AddTable.
		gameWindowsController.tabButtonClick(cloneButton);
		Debug.Log("OpenGameWindow as New RoomId=" + gameWindowId);
		if (obj != null)
		{
			// The spectator data is handed over after the board and tab exist.
			board.setSpectatorISFSObject(obj);
		}
		Debug.Log("****************At Open End Game Window=" + ApplicationModel.gameBoards);
	}

	public static void openTableDetailWindow(string gameWindowId, GameRecord gr, ISFSObject obj = null)
	{
		// The prefix keeps detail windows apart from game windows that have the same id.
		string detailWindowId = "Trny" + gameWindowId;
		if (detailWindowId == activeGameWindowId)
		{
			return;
		}
		hideAllGameWindow();
		activeGameWindowId = detailWindowId;
		if (gameWindowsMap.ContainsKey(detailWindowId))
		{
			gameWindowsMap.TryGetValue(detailWindowId, out activeGameWindow);
			activeGameWindow.SetActive(value: true);
			return;
		}
		ApplicationModel.gameBoards++;
		// Opening a detail window hides AddTable whatever the board count.
		GameUtil.findChildGameObject(gameWindowsController.tabButtonParent, "AddTable").SetActive(value: false);
		activeGameWindow = UnityEngine.Object.Instantiate(gameWindowsController.gameTableDetailWindowPref, gameWindowsController.superParentCanvas.transform, worldPositionStays: false);
		activeGameWindow.transform.SetParent(gameWindowsController.superParentCanvas.transform);
		activeGameWindow.SetActive(value: true);
		activeGameWindow.transform.localScale = new Vector3(1f, 1f, 1f);
		gameWindowsMap.Add(detailWindowId, activeGameWindow);
		activeGameWindow.transform.SetSiblingIndex(gameWindowsController.tabButtonParent.transform.GetSiblingIndex());
		activeGameWindow.GetComponent<TournaTableDetailView>().setGameRecord(gr);
		GameObject cloneButton = UnityEngine.Object.Instantiate(gameWindowsController.lobbyButton, gameWindowsController.tabButtonParent.transform.position, gameWindowsController.tabButtonParent.transform.rotation);
		cloneButton.transform.SetParent(gameWindowsController.tabButtonParent.transform);
		GameUtil.findChildGameObject(cloneButton, "Text").GetComponent<Text>().text = (detailWindowId ?? "");
		// The tab is created inactive, yet it still sits from index 2 in the tab bar, so
		// getTablesIds and leaveTables include it.
		cloneButton.SetActive(value: false);
		cloneButton.transform.localScale = new Vector3(gameWindowsController.tabButtonParent.transform.localScale.x, gameWindowsController.tabButtonParent.transform.localScale.y, 1f);
		cloneButton.name = detailWindowId;
		cloneButton.GetComponent<Button>().onClick.AddListener(delegate
		{
			gameWindowsController.tabButtonClick(cloneButton);
		});
		// The tab's GameId label shows "TL" plus the table id.
		setGameId(detailWindowId, "TL" + gameWindowId);
	}

	private static void hideAllGameWindow()
	{
		// Windows are deactivated but kept in the map so they can be shown again.
		using (Dictionary<string, GameObject>.Enumerator enumerator = gameWindowsMap.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				enumerator.Current.Value.SetActive(value: false);
			}
		}
		activeGameWindowId = null;
		activeGameWindow = null;
	}

	/// <summary>
	/// Leaves whichever table is shown now.
	/// </summary>
	public static void leaveTable()
	{
		leaveTable(activeGameWindowId);
	}

	public static void leaveTableAll()
	{
		gameWindowsController.leaveTables();
	}

	private void leaveTables()
	{
		// Table tabs start at child index 2; the first two children are not tables. Object.Destroy
		// takes effect at the end of the frame, so childCount stays the same during the loop and
		// every index is visited.
		for (int i = 2; i < tabButtonParent.transform.childCount; i++)
		{
			// A tab's first child holds its label, which equals the window id.
			string windowId = tabButtonParent.transform.GetChild(i).GetChild(0).GetComponent<Text>().text;
			GameObject window = gameWindowsController.getGameWindow(windowId);
			gameWindowsMap.Remove(windowId);
			Debug.Log("window==" + window);
			UnityEngine.Object.Destroy(window);
			ApplicationModel.gameBoards--;
			GameObject tab = GameUtil.findGameObject(gameWindowsController.tabButtonParent, windowId);
			Debug.Log("Hey==" + tab);
			Debug.Log(tabButtonParent.transform.childCount + "=windowId==" + windowId);
			UnityEngine.Object.Destroy(tab);
			activeGameWindowId = null;
			activeGameWindow = null;
			hideAllGameWindow();
		}
		// After all tables are gone, the count is set to zero outright.
		ApplicationModel.gameBoards = 0;
		GameUtil.findChildGameObject(gameWindowsController.tabButtonParent, "AddTable").SetActive(value: false);
	}

	/// <summary>
	/// Removes one window by id: its map entry, the window, its tab and one count from gameBoards.
	/// Afterwards no window is shown.
	/// </summary>
	public static void leaveTable(string windowId)
	{
		GameObject gameWindow = gameWindowsController.getGameWindow(windowId);
		gameWindowsMap.Remove(windowId);
		UnityEngine.Object.Destroy(gameWindow);
		ApplicationModel.gameBoards--;
		Debug.Log("windowId=" + windowId);
		GameObject tab = GameUtil.findChildGameObject(gameWindowsController.tabButtonParent, windowId);
		Debug.Log("Hey leaveTable==" + tab.name);
		UnityEngine.Object.Destroy(tab);
		activeGameWindowId = null;
		activeGameWindow = null;
		hideAllGameWindow();
		GameUtil.findChildGameObject(gameWindowsController.tabButtonParent, "AddTable").SetActive(value: false);
	}

	public static GameObject getGameWindowTab(string windowId)
	{
		GameObject tab = GameUtil.findGameObject(gameWindowsController.tabButtonParent, windowId);
		Debug.Log("Hey==" + tab);
		return tab;
	}

	/// <summary>
	/// Selects one tab and shows its window. The LOBBY label hides every window; any other label
	/// reopens the window stored under that label.
	/// </summary>
	internal void tabButtonClick(GameObject button)
	{
		// The lobby and table tabs are reset; the button passed in is then marked.
		lobbyButton.GetComponent<Image>().sprite = unSelecetedImage;
		for (int i = 2; i < tabButtonParent.transform.childCount; i++)
		{
			tabButtonParent.transform.GetChild(i).GetComponent<Image>().sprite = unSelecetedImage;
		}
		button.GetComponent<Image>().sprite = selecetedImage;
		Debug.Log("Button Clicked...");
		string label = GameUtil.findChildGameObject(button, "Text").GetComponent<Text>().text;
		if (label == "LOBBY")
		{
			hideAllGameWindow();
			GameUtil.findChildGameObject(gameWindowsController.tabButtonParent, "AddTable").SetActive(value: false);
			return;
		}
		gameWindowsController.tabButtonParent.SetActive(value: true);
		// The label is the window id. A null record is enough here because the window already
		// exists.
		openGameWindow(label, null);
		// AddTable comes back while fewer than 3 boards are open.
		if (ApplicationModel.gameBoards < 3)
		{
			GameUtil.findChildGameObject(gameWindowsController.tabButtonParent, "AddTable").SetActive(value: true);
		}
	}

	public GameObject getGameWindow(string roomid)
	{
		// Returns null when the id is not in the map.
		gameWindowsMap.TryGetValue(roomid, out GameObject value);
		return value;
	}

	/// <summary>
	/// Finds the tab by its name and writes gameId into its GameId label. If no label is found,
	/// nothing changes.
	/// </summary>
	public static void setGameId(string roomid, string gameId)
	{
		GameObject gameIdLabel = GameUtil.findGameObject(GameUtil.findGameObject(gameWindowsController.tabButtonParent, roomid), "GameId");
		if (gameIdLabel != null)
		{
			gameIdLabel.GetComponent<Text>().text = gameId;
		}
	}

	/// <summary>
	/// The lobby tab is selected first, then the whole tab bar is hidden. tabButtonClick shows the
	/// bar again when a table tab is picked.
	/// </summary>
	public static void gotoLobby()
	{
		gameWindowsController.tabButtonClick(gameWindowsController.lobbyButton);
		gameWindowsController.tabButtonParent.SetActive(value: false);
	}

	/// <summary>
	/// Returns every tab label from child index 2 on. For game windows this is the window id; for
	/// detail windows it carries the "Trny" prefix.
	/// </summary>
	public static List<string> getTablesIds()
	{
		List<string> ids = new List<string>();
		for (int i = 2; i < gameWindowsController.tabButtonParent.transform.childCount; i++)
		{
			ids.Add(gameWindowsController.tabButtonParent.transform.GetChild(i).Find("Text").GetComponent<Text>().text);
		}
		return ids;
	}

	public static GameObject getWindow(string gameWindowId)
	{
		gameWindowsMap.TryGetValue(gameWindowId, out GameObject value);
		return value;
	}

	/// <summary>
	/// Finds the tab by its name, which is the window id, and clicks it as the user would.
	/// </summary>
	internal static void openTab(string roomName)
	{
		Transform tab = gameWindowsController.tabButtonParent.transform.Find(roomName);
		gameWindowsController.tabButtonClick(tab.gameObject);
	}
}
