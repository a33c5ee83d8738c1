/*
 * Lobby panel that lists tables for one game type and category. The static open and updateList
 * reach the single instance through LobbyView.instance and store the record list;
 * updateDisplayGameList then filters it by the player-count and game-type toggles into
 * displayGameRecordList, building a slider item and a list row for each match. After 0.1 s, wait()
 * selects the first item through sliderPlusClick, and the slider buttons step selectedGameIndex,
 * whose record drives the fee and status labels. joinTable and each row's Join button pass a
 * record to TableView according to the category, and createTable filters the separate private cash
 * list for CreateTableView.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GameSelectionView : MonoBehaviour {

	public DashboardView dashView;
	
	public enum GameType {POINT, POOL, DEAL, GUN};
	/// <summary>
	/// Compared with toggle object names ("2Players"/"6Players", "Game1"/"Game2"); the defaults
	/// match what open selects.
	/// </summary>
	private string  playerSelected="2Players", gameTypeSelected="Game1";
	/// <summary>
	/// −1 means no selection; sliderPlusClick increments before use, so −1 leads to index 0.
	/// </summary>
	private int selectedGameIndex = -1;

	private GameType gameType;

	public Text loadingText;
	public Text emptyText;
	public Image backgroundImage;
	public Text headerText;
	public Text msgText;
	public BetterToggleGroup playerGroup, gameTypeGroup;
	public Text gameName1;
	public Text gameName2;

	public Text entryFees;
	public Text pointBet;
	[Header ("Match Slider")]
	public GameObject gameListContainer;
	public GameObject gameItemPrefab;

	[Header ("Match List")]
	public Transform conatiner;
	public GameObject itemPrefab;
	
	[Header ("Other")]
	public GameObject joinNow;
	public GameObject createPrivateTable;
	public Text tableId, createdby;
	public TableView tableView;
	public Slider slider;
	public Text openTableStatusText;
	
	/// <summary>
	/// Unfiltered records from open or updateList; updateDisplayGameList reads it, so it must be
	/// set before any rebuild.
	/// </summary>
	private List<GameRecord> games;
	private string gameCategory;
	/// <summary>
	/// Read only by createTable and never displayed directly.
	/// </summary>
	private List<GameRecord> gamesPrivateCash;

	// Use this for initialization
	void Start () {
		// Guards because updateDisplayGameList also creates this list and may run first.
		if (displayGameRecordList == null) {
			displayGameRecordList = new List<GameRecord> ();
		}

		// Subscribed once; each toggle change resets the selection and rebuilds the list.
		playerGroup.OnChange += OnPlayerChange;
		gameTypeGroup.OnChange += OnGameTypeChange;
	}

	private void OnPlayerChange (Toggle newActive) {
		// Creator and table id describe the old selection, so they are blanked before the rebuild.
		createdby.text = "";
		tableId.text = "";
		playerSelected = newActive.name;
		selectedGameIndex = -1;
		updateDisplayGameList ();
	}

	private void OnGameTypeChange (Toggle newActive) {
		selectedGameIndex = -1;
		gameTypeSelected = newActive.name;
		Debug.Log ("gameTypeSelected.name=" + newActive.name);
		updateDisplayGameList ();
	}

	// Update is called once per frame
	void Update () {
		
	}

	void OnEnable () {
		msgText.text = "";
	}

	public void close () {
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Returns on a null list before touching any UI. It stores games, gameType and gameCategory
	/// first, because updateDisplayGameList reads all three.
	/// </summary>
	public static void open(string header, List<GameRecord> list, GameType gameType, string gameCategory) {
		GameSelectionView gameSelectionView = LobbyView.instance.gameSelectionView.GetComponent<GameSelectionView> ();
		if (list == null) {
			return;
		}
		gameSelectionView.loadingText.gameObject.SetActive (false);
		if (list.Count == 0) {
			gameSelectionView.emptyText.gameObject.SetActive (true);
		} else {
			gameSelectionView.emptyText.gameObject.SetActive (false);
		}
		gameSelectionView.games = list;
		gameSelectionView.gameType = gameType;
		gameSelectionView.gameCategory = gameCategory;

		gameSelectionView.gameObject.SetActive (true);
		gameSelectionView.entryFees.text = "";
		gameSelectionView.openTableStatusText.text = "Table Status "+0+"/"+0;
		gameSelectionView.playerGroup.select ("2Players");
		gameSelectionView.gameTypeGroup.select ("Game1");

		// Shows player-toggle children 0 and 1 and hides child 2; the tournament branch below
		// reverses this.
		gameSelectionView.playerGroup.transform.GetChild (0).gameObject.SetActive (true);
		gameSelectionView.playerGroup.transform.GetChild (1).gameObject.SetActive (true);
		gameSelectionView.playerGroup.transform.GetChild (2).gameObject.SetActive (false);
		gameSelectionView.createdby.text = "";
		gameSelectionView.tableId.text = "";
		gameSelectionView.pointBet.transform.parent.gameObject.SetActive (false);
		// POINT and GUN hide the game-type toggle and take the point value from the first record.
		// POOL and DEAL show the toggle with their two names and the first record's entry fee.
		if (gameType == GameType.POINT || gameType == GameType.GUN) {
			gameSelectionView.gameTypeGroup.gameObject.SetActive (false);
			if (list.Count > 0) {
				gameSelectionView.entryFees.text = "Point Value ₹ " + list[0].bet;
				gameSelectionView.pointBet.text = list[0].bet;
				gameSelectionView.pointBet.transform.parent.gameObject.SetActive (true);
			}
		} else if (gameType == GameType.POOL) {
			gameSelectionView.gameName1.text = "101 Pool";
			gameSelectionView.gameName2.text = "201 Pool";
			gameSelectionView.gameTypeGroup.gameObject.SetActive (true);
			if (list.Count > 0) {
				gameSelectionView.entryFees.text = "Entry Fee ₹ " + list[0].bet;
			}
		} else if (gameType == GameType.DEAL) {
			gameSelectionView.gameName1.text = "2 Deal";
			gameSelectionView.gameName2.text = "3 Deal";
			gameSelectionView.gameTypeGroup.gameObject.SetActive (true);
			if (list.Count > 0) {
				gameSelectionView.entryFees.text = "Entry Fee ₹ " + list[0].bet;
			}
		}

		Debug.Log ("List Size...........=" + list.Count);
		// Private shows the create button and the creator and table-id labels. Tournament swaps
		// the player toggles for child 2 reading "0 Players", which is filled when a record is
		// selected. Other categories hide all of these.
		if (gameCategory == Constants.GameType.PLAY_FOR_PRIVATE) {
			Debug.Log ("PLAY_FOR_PRIVATE...........Called");
			gameSelectionView.createPrivateTable.SetActive (true);
			gameSelectionView.createdby.gameObject.SetActive (true);
			gameSelectionView.tableId.gameObject.SetActive (true);
		} else if (gameCategory == Constants.GameType.PLAY_FOR_TURNA) {
			gameSelectionView.playerGroup.transform.GetChild (0).gameObject.SetActive (false);
			gameSelectionView.playerGroup.transform.GetChild (1).gameObject.SetActive (false);
			gameSelectionView.playerGroup.transform.GetChild (2).gameObject.SetActive (true);
			gameSelectionView.playerGroup.transform.GetChild (2).GetComponentInChildren<Text>().text = "0 Players";
			gameSelectionView.createPrivateTable.SetActive (false);
			gameSelectionView.createdby.gameObject.SetActive (false);
			gameSelectionView.tableId.gameObject.SetActive (false);
		} else {
			gameSelectionView.createPrivateTable.SetActive (false);
			gameSelectionView.createdby.gameObject.SetActive (false);
			gameSelectionView.tableId.gameObject.SetActive (false);
		}
		// Reset so that wait() selects the first filtered item.
		gameSelectionView.selectedGameIndex = -1;
		gameSelectionView.updateDisplayGameList ();
	}

	/// <summary>
	/// Keeps the current toggles and category and replaces only the records; wait() again selects
	/// the first item.
	/// </summary>
	internal static void updateList(List<GameRecord> list) {
		GameSelectionView gameSelectionView = LobbyView.instance.gameSelectionView.GetComponent<GameSelectionView> ();
		gameSelectionView.games = list;
		gameSelectionView.updateDisplayGameList ();
	}

	/// <summary>
	/// Only stores the list; cashPrivateListUpdate does the same, and neither rebuilds the display.
	/// </summary>
	public static void setCashPrivateList(List<GameRecord> list) {
		GameSelectionView gameSelectionView = LobbyView.instance.gameSelectionView.GetComponent<GameSelectionView> ();
		gameSelectionView.gamesPrivateCash = list;
	}

	public static void cashPrivateListUpdate(List<GameRecord> list) {
		GameSelectionView gameSelectionView = LobbyView.instance.gameSelectionView.GetComponent<GameSelectionView> ();
		gameSelectionView.gamesPrivateCash = list;
	}

	/// <summary>
	/// Equal to displayGameRecordList.Count after a rebuild, since createList increments both.
	/// </summary>
	private int displayGameCount;
	private int lastDisplayGameCount;
	private List<GameRecord> displayGameRecordList;
	private GameRecord lastGameSelected;

	/// <summary>
	/// Empties both containers and the filtered list, then rebuilds them from games.
	/// </summary>
	public void updateDisplayGameList() {
		GameUtil.Clear (gameListContainer.transform);
		GameUtil.Clear (conatiner);
		if (displayGameRecordList == null) {
			displayGameRecordList = new List<GameRecord> ();
		}
		displayGameRecordList.Clear ();
		displayGameCount = 0;
		// The "create your table" hint appears only for an empty private list.
		if (games.Count == 0 && gameCategory == Constants.GameType.PLAY_FOR_PRIVATE) {
			msgText.text = "Table not found, Create your table";
		} else {
			msgText.text = "";
		}
		if (playerSelected ==  "2Players" && gameTypeSelected == "Game1") {
			gameName2.gameObject.SetActive (true);
		} else {
			gameName2.gameObject.SetActive (true);
		}
		// Keeps a record when maxPlayer matches the toggle ("2Players" with "2", "6Players" with
		// "6"). POINT and GUN accept any subtype; POOL takes POOL_101 for Game1 and POOL_201 for
		// Game2; DEAL takes BEST_OF_2 and BEST_OF_3. For example, 6Players, POOL and Game2 keep
		// only maxPlayer "6" with POOL_201.
		for (int i = 0; i < games.Count; i++) {
			GameRecord record = games[i];
			if (playerSelected == "2Players" && record.maxPlayer == "2") {
				if (gameType == GameType.POINT || gameType == GameType.GUN) {
					createList (record);
				} else if(gameType == GameType.POOL) {
					if (gameTypeSelected == "Game1" && record.gameSubType == Constants.GameSubType.POOL_101) {
						createList (record);
					} else if (gameTypeSelected == "Game2" && record.gameSubType == Constants.GameSubType.POOL_201) {
						createList (record);
					}
				} else if(gameType == GameType.DEAL) {
					if (gameTypeSelected == "Game1" && record.gameSubType == Constants.GameSubType.BEST_OF_2) {
						createList (record);
					} else if (gameTypeSelected == "Game2" && record.gameSubType == Constants.GameSubType.BEST_OF_3) {
						createList (record);
					}
				}
			} else if (playerSelected == "6Players" && record.maxPlayer == "6") {
				if (gameType == GameType.POINT || gameType == GameType.GUN) {
					createList (record);
				} else if(gameType == GameType.POOL) {
					if (gameTypeSelected == "Game1" && record.gameSubType == Constants.GameSubType.POOL_101) {
						createList (record);
					} else if (gameTypeSelected == "Game2" && record.gameSubType == Constants.GameSubType.POOL_201) {
						createList (record);
					}
				} else if(gameType == GameType.DEAL) {
					if (gameTypeSelected == "Game1" && record.gameSubType == Constants.GameSubType.BEST_OF_2) {
						createList (record);
					} else if (gameTypeSelected == "Game2" && record.gameSubType == Constants.GameSubType.BEST_OF_3) {
						createList (record);
					}
				}
			} else if (gameCategory ==  Constants.GameType.PLAY_FOR_TURNA) {
				createList (record);
			}
		}
		// StartCoroutine fails on an inactive object, so a rebuild while hidden makes no automatic
		// selection.
		if (isActiveAndEnabled) StartCoroutine(wait());
		
		// Based on the filtered count, so it replaces what open set from the unfiltered list.
		if(displayGameRecordList.Count ==0){
			emptyText.gameObject.SetActive(true);
		}else{
			emptyText.gameObject.SetActive(false);
		}
		
	}
	
	/// <summary>
	/// Waits 0.1 s so the new items are laid out before their positions are read for the slider,
	/// then selects the first item of the rebuilt list.
	/// </summary>
	IEnumerator wait() {
		yield return new WaitForSeconds(0.1f);
		// With zero items sliderPlusClick clamps the index to −2, then −1, and returns untouched.
		if (displayGameCount == 0) {
			slider.value = 0;
		}
		selectedGameIndex = -1;
		sliderPlusClick ();
	}

	/// <summary>
	/// Adds to displayGameRecordList, the slider and the rows in one order, so one index serves all
	/// three.
	/// </summary>
	public void createList(GameRecord gr) {

		displayGameCount=displayGameCount+1;
		displayGameRecordList.Add (gr);


		GameObject obj = Instantiate (gameItemPrefab, gameListContainer.transform.position, gameListContainer.transform.rotation);
		obj.transform.SetParent (gameListContainer.transform);
		obj.SetActive (true);
		obj.transform.localScale = new Vector3 (gameListContainer.transform.localScale.x, gameListContainer.transform.localScale.y, 1f);
		obj.GetComponentInChildren<Text> ().text = gr.bet;

		obj = Instantiate (itemPrefab, conatiner.position, conatiner.rotation);
		obj.transform.SetParent (conatiner);
		obj.SetActive (true);
		obj.transform.localScale = new Vector3 (conatiner.localScale.x, conatiner.localScale.y, 1f);

		if (gameType == GameType.POINT || gameType == GameType.GUN) {
			GameUtil.findChildGameObject (obj, "EntryFeesText").GetComponent<Text> ().text = "Point Value";
		} else {
			GameUtil.findChildGameObject (obj, "EntryFeesText").GetComponent<Text> ().text = "Entry Fees";
		}
		
		GameUtil.findChildGameObject (obj, "EntryFees").GetComponent<Text> ().text = "₹" + gr.bet;
		GameUtil.findChildGameObject (obj, "Players").GetComponent<Text> ().text = gr.maxPlayer;
		GameUtil.findChildGameObject (obj, "TotalPlayer").GetComponent<Text> ().text = gr.totalPlayer;

		// The lambda captures gr, so each row joins its own table whatever the slider has
		// selected; it dispatches by category like joinTable.
		GameUtil.findChildGameObject (obj, "Join").GetComponent<Button> ().onClick.AddListener (()=>{
			if (gameCategory == Constants.GameType.PLAY_FOR_PRIVATE) {
				Debug.Log ("GRRRRRRRRR...=" + gr);
				tableView.onPrivateJoinClickListener (gr);
			} else if (gameCategory == Constants.GameType.PLAY_FOR_TURNA) {
				tableView.onTournaItemJoinClickListener (null, gr);
			} else {
				tableView.onItemJoinClickListener (gr);
			}
		});
		
	}

	/// <summary>
	/// Only updates the labels for the selected record; joining happens elsewhere.
	/// </summary>
	private void onItemJoinClickListener (GameRecord gr) {
		if (gameType == GameType.POINT) {
			// The "0" prefix makes an empty bet parse as 0, and InvariantCulture fixes "." as the
			// decimal point: "0.5" gives 0.5 × 80 = 40. GUN takes the else branch.
			entryFees.text = "Entry Fee ₹ " + (float.Parse ("0" + gr.bet, CultureInfo.InvariantCulture) * 80);
			pointBet.text  = gr.bet;
			pointBet.transform.parent.gameObject.SetActive (true);
		} else {
			entryFees.text = "Entry Fee ₹ " + gr.bet;
			pointBet.text = "";
			pointBet.transform.parent.gameObject.SetActive (false);
		}
		if (gameCategory == Constants.GameType.PLAY_FOR_TURNA) {
			playerGroup.transform.GetChild (0).gameObject.SetActive (false);
			playerGroup.transform.GetChild (1).gameObject.SetActive (false);
			playerGroup.transform.GetChild (2).gameObject.SetActive (true);
			playerGroup.transform.GetChild (2).GetComponentInChildren<Text>().text = gr.regTable + "/" + gr.maxPlayer + " Players";
			createPrivateTable.SetActive (false);
		} else if (gameCategory == Constants.GameType.PLAY_FOR_PRIVATE) {
			createdby.text = "Created by : " + gr.createdByUser;
			tableId.text = "Table Id : " + gr.roomName;
		}
		Debug.Log ("GameRecord=" + gr);
		// OPEN, REGISTERING and SEATING get their own labels; any other status also shows "Open".
		string status = gr.status == Constants.TableStatus.OPEN ? "Open" : gr.status == Constants.TableStatus.REGISTERING ? "Registering" : gr.status == Constants.TableStatus.SEATING ? "Seating" : "Open";
		openTableStatusText.text = "Table " + status +" "+ gr.regTable + "/" + gr.maxPlayer;
	}

	/// <summary>
	/// Fills a tournament row: startDate milliseconds become local time in dd-MMM-yy HH:mm, the id
	/// is subtype plus gameId, and the Details label follows the status.
	/// </summary>
	private void setItemDataTournaList(GameObject go, GameRecord gr){

		System.DateTime dateTime = GameUtil.dateTimeFromMilliSeconds(gr.startDate);
		GameUtil.findGameObject (go, "TrnyId").GetComponent<Text> ().text =	gr.gameSubType+gr.gameId;
		GameUtil.findGameObject (go, "Entry").GetComponent<Text> ().text =	gr.bet;
		GameUtil.findGameObject (go, "CashPrize").GetComponent<Text> ().text =	gr.cashPrize;
		GameUtil.findGameObject (go, "StartDate").GetComponent<Text> ().text =	dateTime.ToLocalTime().ToString ("dd-MMM-yy HH:mm");
		GameUtil.findGameObject (go, "Description").GetComponent<Text> ().text =	gr.description;
		GameUtil.findGameObject (go, "Details").transform.GetChild (0).GetComponent<Text> ().text =	gr.status == Constants.TournamentStatus.ANNOUNCED ? "Announced" : gr.status == Constants.TournamentStatus.OPEN_FOR_REGISTRATION ? "Register" : "Complete";

	}

	/// <summary>
	/// Uses the clicked object's sibling index as the index into displayGameRecordList, so the
	/// object must be a direct child of gameListContainer.
	/// </summary>
	public void sliderClick() {
		var selectedObject = EventSystem.current.currentSelectedGameObject;
		selectedGameIndex = selectedObject.transform.GetSiblingIndex ();
		RectTransform parentRt = selectedObject.transform.parent.GetComponent<RectTransform> ();
		RectTransform rt = selectedObject.GetComponent<RectTransform> ();
		// Slider position is the item's x over the parent width: 300 / 1200 gives 0.25.
		slider.value = rt.localPosition.x / parentRt.sizeDelta.x;

		Debug.Log ("selectedGameIndex=" + selectedGameIndex + " " + displayGameRecordList.Count);
		onItemJoinClickListener (displayGameRecordList[selectedGameIndex]);
	}

	/// <summary>
	/// Steps forward and reselects the last item at the end. With 3 items at index 2, the index
	/// clamps to 1 and then increments to 2. From −1 it goes to 0, and with 0 items it returns.
	/// </summary>
	public void sliderPlusClick () {
		if (selectedGameIndex >= displayGameCount-1) {
			selectedGameIndex = displayGameCount-2;
		}
		if (selectedGameIndex < -1) {
			selectedGameIndex = -1;
		}
		if (selectedGameIndex == displayGameCount-1) {
			return;
		}
		RectTransform parentRt = gameListContainer.transform.GetChild (++selectedGameIndex).transform.parent.GetComponent<RectTransform> ();
		RectTransform rt = gameListContainer.transform.GetChild (selectedGameIndex).GetComponent<RectTransform> ();
		Debug.Log ("sliderPlusClick rt.position.x=" + rt.localPosition.x + " / " + parentRt.sizeDelta.x);
		slider.value = rt.localPosition.x / parentRt.sizeDelta.x;

		lastGameSelected = displayGameRecordList[selectedGameIndex];
		onItemJoinClickListener (lastGameSelected);
	}

	/// <summary>
	/// Stops at the first item; it also returns when nothing is selected (−1).
	/// </summary>
	public void sliderMinusClick () {
		if (selectedGameIndex <= 0) {
			return;
		}
		RectTransform parentRt = gameListContainer.transform.GetChild (--selectedGameIndex).transform.parent.GetComponent<RectTransform> ();
		RectTransform rt = gameListContainer.transform.GetChild (selectedGameIndex).GetComponent<RectTransform> ();
		slider.value = rt.localPosition.x / parentRt.sizeDelta.x;

		lastGameSelected = displayGameRecordList[selectedGameIndex];
		onItemJoinClickListener (lastGameSelected);
	}

	/// <summary>
	/// Needs selectedGameIndex within the filtered list; an empty list returns without joining.
	/// </summary>
	public void joinTable() {
		if (displayGameRecordList.Count == 0) {
			return;
		}
		if (gameCategory == Constants.GameType.PLAY_FOR_PRIVATE) {
			Debug.Log ("GRRRRRRRRR...=" + displayGameRecordList[selectedGameIndex]);
			tableView.onPrivateJoinClickListener (displayGameRecordList[selectedGameIndex]);
		} else if (gameCategory == Constants.GameType.PLAY_FOR_TURNA) {
			tableView.onTournaItemJoinClickListener (null, displayGameRecordList[selectedGameIndex]);
		} else {
			tableView.onItemJoinClickListener (displayGameRecordList[selectedGameIndex]);
		}
	}

	/// <summary>
	/// Filters gamesPrivateCash like the display filter, except that only POINT, not GUN, takes
	/// every subtype and there is no tournament fallback; a null list counts as empty.
	/// </summary>
	public void createTable() {
		CreateTableView createTableView = dashView.openCreateTableDialog ();
		List<GameRecord> privateGames = new List<GameRecord> ();
		if (gamesPrivateCash == null) {
			gamesPrivateCash = new List<GameRecord>();
		}
		for (int i = 0; i < gamesPrivateCash.Count; i++) {
			GameRecord record = gamesPrivateCash[i];
			if (playerSelected == "2Players" && record.maxPlayer == "2") {
				if (gameType == GameType.POINT) {
					privateGames.Add (record);
				} else if (gameType == GameType.POOL ) {
					if (gameTypeSelected == "Game1" && record.gameSubType == Constants.GameSubType.POOL_101) {
						privateGames.Add (record);
					} else if (gameTypeSelected == "Game2" && record.gameSubType == Constants.GameSubType.POOL_201) {
						privateGames.Add (record);
					}
				} else if (gameType == GameType.DEAL) {
					if (gameTypeSelected == "Game1" && record.gameSubType == Constants.GameSubType.BEST_OF_2) {
						privateGames.Add (record);
					} else if (gameTypeSelected == "Game2" && record.gameSubType == Constants.GameSubType.BEST_OF_3) {
						privateGames.Add (record);
					}
				}
			} else if (playerSelected == "6Players" && record.maxPlayer == "6") {
				if (gameType == GameType.POINT) {
					privateGames.Add (record);
				} else if (gameType == GameType.POOL ) {
					if (gameTypeSelected == "Game1" && record.gameSubType == Constants.GameSubType.POOL_101) {
						privateGames.Add (record);
					} else if (gameTypeSelected == "Game2" && record.gameSubType == Constants.GameSubType.POOL_201) {
						privateGames.Add (record);
					}
				} else if (gameType == GameType.DEAL) {
					if (gameTypeSelected == "Game1" && record.gameSubType == Constants.GameSubType.BEST_OF_2) {
						privateGames.Add (record);
					} else if (gameTypeSelected == "Game2" && record.gameSubType == Constants.GameSubType.BEST_OF_3) {
						privateGames.Add (record);
					}
				}
			}
		}
		// Title example: POOL, Game2 and 6Players give "Cash 201 Pool - 6Players"; GUN gets an
		// empty title.
		createTableView.display (gameType == GameType.POINT ? "Cash Point - " + playerSelected : gameType == GameType.POOL ? "Cash "+ (gameTypeSelected == "Game1" ? "101" : "201") + " Pool - " + playerSelected : gameType == GameType.DEAL ? "Cash " + (gameTypeSelected == "Game1" ? "2" : "3") + " Deal - " + playerSelected : "" , privateGames);
		Debug.Log ("gamesPrivateCash=" + gamesPrivateCash.Count);
	}
}
