/*
 * Connects the dashboard lobby to the game server by fetching the tournament, fun and cash table
 * lists, caching them, and patching their records in place when the server pushes updates. Join,
 * watch, private-join and tournament-detail requests are first checked against the logged-in user,
 * the number of open game boards and the chip balance. Only then is a request sent through
 * ServerManager, and a game window opens when the reply arrives. Handlers subscribed in Start and
 * in the list methods are removed in OnDestroy, and lastJoinGameRecord carries the chosen record
 * from watchTable to watchTableEvent.
 */
using System.Collections;
using UnityEngine;
using Sfs2X;

using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using Sfs2X.Util;
using Sfs2X.Logging;
using Sfs2X.Exceptions;
using UnityEngine.UI;
using System;
using System.Globalization;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

/// <summary>
/// Expects DashboardController, DashboardView and TableView on the same GameObject, because Start
/// fetches each of them with GetComponent.
/// </summary>
public class TableController : MonoBehaviour {
	private static string TAG = "TableController";
	private DashboardController dashController;
	private DashboardView dashView;
	private TableView tableView;

	/// <summary>
	/// Cached lists stay null until the matching list callback runs. The update handlers check for
	/// null before looping, and they cast each element to GameRecord.
	/// </summary>
	private ArrayList listOfTourna;
	private ArrayList listOfFun;
	private ArrayList listOfCash;

	/// <summary>
	/// Set by joinTable, watchTable, the two-argument joinPrivateTable and joinTournaTableDetail.
	/// watchTableEvent reads it because the watch reply carries only the room, not the record.
	/// </summary>
	private GameRecord lastJoinGameRecord;

	

	/// <summary>
	/// Raised after a game window has been opened. reJoinTable raises it once per reopened room,
	/// and joinTournaTable raises it with the whole join object, so listeners can find the window
	/// that now exists.
	/// </summary>
	public delegate void ReJoinTableEvent(ISFSObject sfsObject);
	public static event ReJoinTableEvent ReJoinTableEventer;

	/// <summary>
	/// Only the watch, reconnect and tournament-join handlers are added here. The record-update
	/// handlers are added later, when a list is first requested.
	/// </summary>
	void Start () {
		dashController = GetComponent<DashboardController> ();
		dashView = GetComponent<DashboardView> ();
		tableView = GetComponent<TableView> ();
		
		ServerManager.WatchTableEventer += new ServerManager.WatchTableEvent (watchTableEvent);
		ServerManager.ReConnectTablesEventer += new ServerManager.ReConnectTablesEvent (reJoinTable);  
		ServerManager.JoinTournaTableEventer += new ServerManager.JoinTournaTableEvent(joinTournaTable);
	}

	void Update () {
	}

	/// <summary>
	/// Removing with a new delegate instance works because delegates compare equal by target and
	/// method. Removing a handler that was never added does nothing, so it is fine if a list was
	/// never requested.
	/// </summary>
	public void OnDestroy()
	{
		ServerManager.WatchTableEventer -= new ServerManager.WatchTableEvent (watchTableEvent);
		ServerManager.ReConnectTablesEventer -= new ServerManager.ReConnectTablesEvent (reJoinTable);
		ServerManager.JoinTournaTableEventer -= new ServerManager.JoinTournaTableEvent(joinTournaTable);
		ServerManager.GameRecordTournaUpdate -= new ServerManager.GameRecordTournaUpdateEvent (gameRecordUpdateTournaEvent);
		ServerManager.GameRecordUpdate -= new ServerManager.GameRecordUpdateEvent (gameRecordUpdateEvent);
	}

	//@-----------------TOURNAMENT-------------------@
	public void listPlayForTourna(ServerManager.TournaList tournaList)
	{
		// Removing before adding keeps exactly one subscription. Without it, each refresh of the
		// list would stack another handler, and every update would be applied several times.
		ServerManager.GameRecordTournaUpdate -= new ServerManager.GameRecordTournaUpdateEvent (gameRecordUpdateTournaEvent);
		// The list is stored before the caller's delegate runs, so getListOfTourna returns the
		// same list the caller has just received.
		ServerManager.Instance.listPlayForTurna (delegate(ArrayList list, String error) {
			listOfTourna = list;
			tournaList (list, error);
		}, "1");

		ServerManager.GameRecordTournaUpdate += new ServerManager.GameRecordTournaUpdateEvent (gameRecordUpdateTournaEvent);
	}

	//@-----------------FUN-------------------@
	public void listPlayForFun(ServerManager.FunList funList)
	{
		// Fun and cash share the single GameRecordUpdate handler, which picks the list by
		// GAME_TYPE. Remove-then-add keeps one subscription even when both lists are requested.
		ServerManager.GameRecordUpdate -= new ServerManager.GameRecordUpdateEvent (gameRecordUpdateEvent);
		ServerManager.Instance.listPlayForFun (delegate(ArrayList list, String error) {
			listOfFun = list;
			funList (list, error);
		}, "1");

		ServerManager.GameRecordUpdate += new ServerManager.GameRecordUpdateEvent (gameRecordUpdateEvent);
	}

	//@-----------------CASH-------------------@
	public void listPlayForCash(ServerManager.CashList cashList)
	{
		ServerManager.GameRecordUpdate -= new ServerManager.GameRecordUpdateEvent (gameRecordUpdateEvent);
		ServerManager.Instance.listPlayForCash (delegate(ArrayList list, String error) {
			listOfCash = list;
			cashList (list, error);
		}, "1");

		ServerManager.GameRecordUpdate += new ServerManager.GameRecordUpdateEvent (gameRecordUpdateEvent);
	}

	/// <summary>
	/// These getters return the live cached lists. The update handlers change records inside them,
	/// so callers holding a reference see new status and players without fetching again.
	/// </summary>
	public ArrayList getListOfFun()
	{
		return listOfFun;
	}


	public ArrayList getListOfCash()
	{
		return listOfCash;
	}

	public ArrayList getListOfTourna()
	{
		return listOfTourna;
	}

	//@-----------------JOIN TABLE-------------------@
	public bool joinTable(GameRecord gr)
	{
		if (gr == null) {
			return true;
		}
		lastJoinGameRecord = gr;

		if (dashController.getUser() == null) {
			return false; 
		} else {
			// Blocks the join only when the board count is exactly three.
			if (ApplicationModel.gameBoards == 3) {
				dashView.openSimpleMessageDialog ("You cannot open more than three game window.", true, false);
				return true;
			}

			// GUN_SHOT tables show no buy-in dialog. The minimum buy-in is checked against the
			// matching balance and is then sent as the fixed join amount.
			if (gr.gameSubType == Constants.GameSubType.GUN_SHOT) {
					// Prefixing "0" lets an empty or null buy-in parse as zero. For example, ""
					// becomes "0", which is 0, and "50" becomes "050", which is 50.
					if (gr.gameType == Constants.GameType.PLAY_FOR_CASH && float.Parse("0" + gr.minBuyin) > dashController.getUser().realChips) {
					dashView.openSimpleMessageDialog ("Oop's Your cash balances of INR "+dashController.getUser().realChips.ToString()+" is not sufficient to join a game of the selected point value (INR "+gr.bet+")", true, false);
					return true;
				} 

				if (gr.gameType == Constants.GameType.PLAY_FOR_FUN && float.Parse("0" + gr.minBuyin) > dashController.getUser().playChips) {
					dashView.openSimpleMessageDialog ("You have not enough play cash for play this game.", true, false);
					return true;
				} 

				dashView.openMessageDialog (delegate {
					// The confirm callback joins the record checked above, even if the selection
					// has changed since.
					ServerManager.Instance.joinTable (gr, dashController.getUser ().userid, float.Parse("0" + gr.minBuyin), joinResponse);
					dashView.openSimpleMessageDialog ("Joining "+(gr.gameType == Constants.GameType.PLAY_FOR_CASH ? "Real":"Play")+" Cash | " + gr.gameSubType + " | " + gr.maxPlayer + " Player | " + gr.bet + " Bet Table...", false, true);
				}, "Do you want to join "+(gr.gameType == Constants.GameType.PLAY_FOR_CASH ? "Real":"Play")+" Cash | " + (gr.gameSubType == Constants.GameSubType.BEST_OF_2 ? "2 Deals":gr.gameSubType == Constants.GameSubType.BEST_OF_3 ? "3 Deals":gr.gameSubType) + " | " + gr.maxPlayer + " Player | " + gr.bet + " Bet Table?", null, "New Game");
				return true;
			}


			// A minimum buy-in of exactly "0" marks a fixed-bet table. The bet, not a buy-in, is
			// compared to the balance, and the join sends amount 0. For example, a bet of "10"
			// with realChips 5 shows the balance message.
			if (gr.minBuyin == "0") {

				if (gr.gameType == Constants.GameType.PLAY_FOR_CASH && float.Parse("0" + gr.bet, CultureInfo.InvariantCulture) > dashController.getUser().realChips) {
					dashView.openSimpleMessageDialog ("Oop's Your cash balances of INR "+dashController.getUser().realChips.ToString()+" is not sufficient to join a game of the selected point value (INR "+gr.bet+")", true, false);
					return true;
				} 

				if (gr.gameType == Constants.GameType.PLAY_FOR_FUN && float.Parse("0" + gr.bet, CultureInfo.InvariantCulture) > dashController.getUser().playChips) {
					dashView.openSimpleMessageDialog ("You have not enough play cash for play this game.", true, false);
					return true;
				} 

				dashView.openMessageDialog (delegate {
					ServerManager.Instance.joinTable (gr, dashController.getUser ().userid, 0, joinResponse);
					dashView.openSimpleMessageDialog ("Joining "+(gr.gameType == Constants.GameType.PLAY_FOR_CASH ? "Real":"Play")+" Cash | " + gr.gameSubType + " | " + gr.maxPlayer + " Player | " + gr.bet + " Bet Table...", false, true);
				}, "Do you want to join "+(gr.gameType == Constants.GameType.PLAY_FOR_CASH ? "Real":"Play")+" Cash | " + (gr.gameSubType == Constants.GameSubType.BEST_OF_2 ? "2 Deals":gr.gameSubType == Constants.GameSubType.BEST_OF_3 ? "3 Deals":gr.gameSubType) + " | " + gr.maxPlayer + " Player | " + gr.bet + " Bet Table?", null, "New Game");

			} else {
				// Tables with a non-zero minimum buy-in are first checked against the minimum. The
				// actual amount is chosen in the buy-in dialog below.
				if (gr.gameType == Constants.GameType.PLAY_FOR_CASH && float.Parse("0" + gr.minBuyin) > dashController.getUser().realChips) {
					dashView.openSimpleMessageDialog ("Oop's Your cash balances of INR "+dashController.getUser().realChips.ToString()+" is not sufficient to join a game of the selected point value (INR "+gr.bet+")", true, false);
					return true;
				} 
				if (gr.gameType == Constants.GameType.PLAY_FOR_FUN && float.Parse("0" + gr.minBuyin) > dashController.getUser().playChips) {
					dashView.openSimpleMessageDialog ("You have not enough play cash for play this game.", true, false);
					return true;
				} 

				// The entered amount is checked in this order: balance, minimum, maximum. Take min
				// 100, max 500 and realChips 300. An amount of 400 fails the balance check, 80
				// fails the minimum, and 250 is sent. Each early return sends nothing to the
				// server.
				dashView.openBuyInDialog (delegate(float amount) {
					if (gr.gameType == Constants.GameType.PLAY_FOR_CASH && amount > dashController.getUser().realChips) {
						dashView.openSimpleMessageDialog ("Please Enter an amount less then your balance.", true, false);
						return;
					} 

					if (gr.gameType == Constants.GameType.PLAY_FOR_FUN && amount > dashController.getUser().playChips) {
						dashView.openSimpleMessageDialog ("Please Enter an amount less then your balance.", true, false);
						return;
					} 

					if (float.Parse("0" + gr.minBuyin) > amount) {
						dashView.openSimpleMessageDialog ("Please Enter Min Amount "+gr.minBuyin+" or greater.", true, false);
						return;
					} 

					if (float.Parse("0" + gr.maxBuyin) < amount) {
						dashView.openSimpleMessageDialog ("Please Enter Max Amount "+gr.maxBuyin+" or less.", true, false);
						return;
					} 

					ServerManager.Instance.joinTable (gr, dashController.getUser ().userid, amount, joinResponse);
					// This progress dialog stays up until joinResponse hides it.
					dashView.openSimpleMessageDialog ("Joining "+(gr.gameType == Constants.GameType.PLAY_FOR_CASH ? "Real":"Play")+" Cash | " + gr.gameSubType + " | " + gr.maxPlayer + " Player | " + gr.bet + " Bet Table...", false, true);
				}, gr, DashboardController.getUserStatic());
			}
		}

		return true;
	}

	/// <summary>
	/// A null error means success. The window opens under the returned room name, with the record
	/// passed back through ServerManager. On failure, both dialog kinds are hidden before the error
	/// is shown, so the progress dialog does not stay over it.
	/// </summary>
	public void joinResponse(string groupid, string roomname, string error, GameRecord gr)
	{
		Debug.Log ("*****joinResponse for open Window= error" + error);
		if (error == null) {
			dashView.hideDialogStanderd ();
			GameWindowsController.openGameWindow(roomname, gr, null);
			return;
		} else {
			dashView.hideDialogs ();
			dashView.hideDialogStanderd ();
			dashView.openSimpleMessageDialog(error,true,false);
			return;
		}
	}

	//@-----------------WATCH TABLE-------------------@
	public bool watchTable(GameRecord gr)
	{
		if(gr == null) {
			return true;
		} 
		lastJoinGameRecord = gr;



		if (dashController.getUser () == null) {
			return false; 
		} else {
			if (ApplicationModel.gameBoards == 3) {
				dashView.openSimpleMessageDialog ("You cannot open more than three game window.", true, false);
				return true;
			}

			ServerManager.Instance.watchTable (gr, dashController.getUser ().userid, 0);
			dashView.openSimpleMessageDialog ("Watch Request For Play Cash | " + gr.gameSubType + " | " + gr.maxPlayer + " Player | " + gr.bet + " Bet Table...", false, true);
		}

		return true;
	}

	/// <summary>
	/// Opens the window only when RESULT equals Constants.ResultType.TRUE. Unlike the join path,
	/// the server object is passed as the third argument, along with the record saved by
	/// watchTable.
	/// </summary>
	public void watchTableEvent(ISFSObject obj)
	{
		if (obj.GetUtfString ("RESULT") == Constants.ResultType.TRUE) {
			
			dashView.hideDialogStanderd ();
			GameWindowsController.openGameWindow (obj.GetUtfString("ROOM_NAME"), lastJoinGameRecord, obj);
		} else {

			dashView.openSimpleMessageDialog ("Sorry, Running table is not finding In this game, please choose another game for watch", true, false);
		}
	}

	//@--------------------GAME RECORD UPDATE--------------------@
	public void gameRecordUpdateEvent(SFSObject objIn)
	{
		ISFSArray dataArray;
		ISFSObject data = objIn;
		string gameId = data.GetUtfString ("GAME_ID");

		if (data.GetUtfString ("GAME_TYPE")==Constants.GameType.PLAY_FOR_FUN) {
			for(int i=0;listOfFun!=null && i<listOfFun.Count;i++)
			{
				GameRecord gr = (GameRecord)listOfFun [i];
				if (gameId == gr.gameId) {
					Debug.Log("Event CAlledDDDDDDDDDDDDDDDDSFFFFFFF");
					gr.status = data.GetUtfString ("TABLE_STATUS")==null ? "" : data.GetUtfString ("TABLE_STATUS");
					// regTable holds the player list's size as text. For example, a list of three
					// names gives "3".
					gr.regTable = data.GetSFSArray ("GROUP_PLAYER_LIST").Count.ToString()==null ? "" : data.GetSFSArray ("GROUP_PLAYER_LIST").Count.ToString();
					gr.totalPlayer = data.GetUtfString ("GROUP_PLAYER_COUNT")==null ? "" : data.GetUtfString ("GROUP_PLAYER_COUNT");
					dataArray = (SFSArray) data.GetSFSArray ("GROUP_PLAYER_LIST");
					Debug.Log("User Array="+objIn.GetDump());
					// All six seats are cleared before refilling, so players who have left do not
					// remain. With two names, users[0] and users[1] are filled and users[2] to
					// users[5] become "".
					for (int j = 0; j < 6; j++) {
						gr.users[j] = "";
					}
					for (int j = 0; j < dataArray.Count; j++) {
						
						gr.users[j] = dataArray.GetUtfString(j);
					}

					// Redraws both the table's seat view and the fun list after the record
					// changes.
					tableView.updateTableUsers ();
					dashView.refreshFunList ();
					Debug.Log("PLAY_FOR_FUN");
					break;
				}
			}
		} else if(data.GetUtfString ("GAME_TYPE")==Constants.GameType.PLAY_FOR_CASH){
			// Same steps as the fun branch, but over the cash list and refreshing the cash list
			// view.
			for(int i=0;listOfCash!=null && i<listOfCash.Count;i++)
			{
				GameRecord gr = (GameRecord)listOfCash [i];
				if (gameId == gr.gameId) {
					gr.status = data.GetUtfString ("TABLE_STATUS")==null ? "" : data.GetUtfString ("TABLE_STATUS");
					gr.regTable = data.GetSFSArray ("GROUP_PLAYER_LIST").Count.ToString()==null ? "" : data.GetSFSArray ("GROUP_PLAYER_LIST").Count.ToString();
					gr.totalPlayer = data.GetUtfString ("GROUP_PLAYER_COUNT")==null ? "" : data.GetUtfString ("GROUP_PLAYER_COUNT");
					dataArray = (SFSArray) data.GetSFSArray ("GROUP_PLAYER_LIST");
					Debug.Log("User Array="+objIn.GetDump());
					for (int j = 0; j < 6; j++) {
						gr.users[j] = "";
					}
					for (int j = 0; j < dataArray.Count; j++) {

						gr.users[j] = dataArray.GetUtfString(j);
					}
					tableView.updateTableUsers ();
					dashView.refreshCashList ();
					Debug.Log("PLAY_FOR_CASH");
					break;
				}
			}
		}
		 
	}

	/// <summary>
	/// Matches records by tournaId, not gameId, and copies the tournament's entry, capacity,
	/// registration count, prize, dates, description and registration flag onto the record.
	/// </summary>
	public void gameRecordUpdateTournaEvent(ISFSObject objIn)
	{
		string tournaId = objIn.GetUtfString ("TOURNAMENT_ID");

		for(int i=0;listOfTourna!=null && i<listOfTourna.Count;i++)
		{
			Debug.LogError ("Event CAlledDDDDDDDDDDDDDDDDSSSS");
			GameRecord gr = (GameRecord)listOfTourna [i];
			if (tournaId == gr.tournaId) {
				
				gr.status = objIn.GetUtfString ("TOURNAMENT_STATUS")==null ? "" : objIn.GetUtfString ("TOURNAMENT_STATUS");
				gr.totalPlayer = objIn.GetUtfString ("GROUP_PLAYER_COUNT")==null ? "" : objIn.GetUtfString ("GROUP_PLAYER_COUNT");
				gr.bet = objIn.GetUtfString("TOURNAMENT_ENTRY");
				gr.maxPlayer = objIn.GetUtfString("TOURNAMENT_MAX_PLAYERS");
				gr.regTable = objIn.GetUtfString("TOURNAMENT_REGISTERED_PLAYER_COUNT");
				gr.cashPrize = objIn.GetUtfString("TOURNAMENT_CASH_PRIZE");
				gr.startDate = objIn.GetUtfString("TOURNAMENT_DATE_TIME");
				gr.description = objIn.GetUtfString("TOURNAMENT_DESCRIPTION");
				gr.status = objIn.GetUtfString("TOURNAMENT_STATUS");
				gr.gameRegDate = objIn.GetUtfString("TOURNAMENT_REG_START_DATE");
				gr.isRegistered = objIn.GetUtfString("IS_REGISTERED_IN_TOURNAMENT");
				// Keeps the whole pushed object on the record, so views can read fields that are
				// not copied above.
				gr.ISFSObject = objIn;
				// A deactivated tournament is removed from the cached list. The break right after
				// means the index shift caused by RemoveAt cannot skip an element.
				if (gr.status == Constants.TournamentStatus.DEACTIVED) {
					listOfTourna.RemoveAt (i);
				}
				dashView.refreshTournaList ();
				break;
			}
		}
	}

	/// <summary>
	/// An absent or empty disconnected-room list means nothing is left to resume: all tables are
	/// closed and the disconnect dialog is hidden and made interactable. Otherwise the "reJoin"
	/// preference is "true" while the windows are reopened, and it is set back to "false" at the
	/// end in both cases.
	/// </summary>
	public void reJoinTable(ISFSObject obj)
	{
		ISFSArray disconnectedRooms = obj.GetSFSArray ("DISCONNECTED_ROOM_LIST");
		if (disconnectedRooms == null || disconnectedRooms.Size () == 0) {
			GameWindowsController.leaveTableAll ();
			DialogDisconnectView.hide ();
			DialogDisconnectView.interactable (true);
		} else {
			PlayerPrefs.SetString ("reJoin", "true");
		}
		for (int i = 0; disconnectedRooms != null && i < disconnectedRooms.Size (); i++) {
			ISFSObject room = disconnectedRooms.GetSFSObject(i);

			// Rebuilds a GameRecord from the room's fields, because the dashboard lists may not
			// hold this table after a reconnect. minPlayer is fixed at "2".
			GameRecord gr = new GameRecord ();
			gr.gameType = room.GetUtfString ("GAME_TYPE");
			gr.gameSubType = room.GetUtfString ("GAME_SUB_TYPE");
			gr.gameCategoryType = room.GetUtfString ("GAME_CATEGORY_TYPE");
			gr.bet = room.GetUtfString ("BET");
			gr.maxPlayer = room.GetUtfString ("MAX_PLAYERS");
			gr.minPlayer = "2";
			gr.gameId = room.GetUtfString ("GAME_ID");
			gr.cashPrize = room.GetUtfString ("CASH_PRIZE");
			gr.maxBuyin = room.GetUtfString ("MAX_BUY_IN");
			gr.minBuyin = room.GetUtfString ("MIN_BUY_IN");
			gr.tournaId = room.GetUtfString ("TOURNAMENT_ID");
			gr.roomName = room.GetUtfString ("ROOM_NAME");

			//REJOIN
			string gameCategoryType = room.GetUtfString ("GAME_CATEGORY_TYPE");
			string roomName = room.GetUtfString ("ROOM_NAME");
			// Tournament rooms reopen under their TOURNAMENT_ID as the window key. Other rooms use
			// ROOM_NAME.
			if(gameCategoryType!=null)
			{
				if(gameCategoryType==Constants.GameType.PLAY_FOR_TURNA)
				{
					roomName = room.GetUtfString ("TOURNAMENT_ID");
				}
			}

			// The window is opened before ReJoinTableEventer fires, so listeners receive the room
			// object after the window exists.
			dashView.hideDialogStanderd();
			GameWindowsController.openGameWindow(roomName, gr, null);

			if (ReJoinTableEventer != null) {
				ReJoinTableEventer (room);
			}
			//REJOIN END
		}
		PlayerPrefs.SetString ("reJoin", "false");
	}

	/// <summary>
	/// Handles a tournament table the server pushes. The record takes the tournament id as both
	/// gameId and tournaId, the entry fee as bet, and fixed player limits of 6 and 2, then the
	/// window opens under ROOM_NAME.
	/// </summary>
	public void joinTournaTable(ISFSObject iObj)
	{
		GameRecord gr = new GameRecord ();
		gr.gameType = iObj.GetUtfString ("GAME_TYPE");
		gr.gameCategoryType = iObj.GetUtfString ("GAME_CATEGORY_TYPE");
		gr.gameSubType = iObj.GetUtfString ("GAME_SUB_TYPE");
		gr.bet = iObj.GetUtfString ("TOURNAMENT_ENTRY");
		gr.maxPlayer = "6";
		gr.minPlayer = "2";
		gr.gameId = iObj.GetUtfString ("TOURNAMENT_ID");
		gr.cashPrize = iObj.GetUtfString ("CASH_PRIZE");
		gr.maxBuyin = iObj.GetUtfString ("MAX_BUY_IN");
		gr.minBuyin = iObj.GetUtfString ("MIN_BUY_IN");
		gr.tournaId = iObj.GetUtfString ("TOURNAMENT_ID");

		dashView.hideDialogStanderd();
		GameWindowsController.openGameWindow(iObj.GetUtfString("ROOM_NAME"), gr, null);

		if (ReJoinTableEventer != null) {
			ReJoinTableEventer (iObj);
		}
	}

	//@-----------------JOIN PRIVATE TABLE-------------------@
	public bool joinPrivateTable(GameRecord gr)
	{
		if (dashController.getUser() == null) {
			return false; 
		} else {
			if (ApplicationModel.gameBoards == 3) {
				dashView.openSimpleMessageDialog ("You cannot open more than three game window.", true, false);
				return true;
			}
			DialogInputView inputDialog = dashView.openInputDialog ("Join this table, Please enter passcode which shared via sms, notification or email", "Passcode", true);
			inputDialog.SetupDelegateCallback (delegate {
				string passcodeString = inputDialog.getInputValue();
				if(passcodeString.Length>3)
				{
					joinPrivateTable(gr, passcodeString);
				}
			});
			inputDialog.SetupDelegateCallbackNo (delegate {
				dashView.hideDialogStanderd ();
				dashView.hideDialogs ();
			});
		}
		return true;
	}

	/// <summary>
	/// Repeats joinTable's fixed-bet and buy-in paths, but has no GUN_SHOT branch. The passcode is
	/// sent with every request through ServerManager.joinPrivateTable, and the reply goes to the
	/// same joinResponse.
	/// </summary>
	public bool joinPrivateTable(GameRecord gr, string passcode)
	{
		if(gr == null) {
			return true;
		} 
		lastJoinGameRecord = gr;

		if (dashController.getUser () == null) {
			return false; 
		} else {
			if (ApplicationModel.gameBoards == 3) {
				dashView.openSimpleMessageDialog ("You cannot open more than three game window.", true, false);
				return true;
			}

			if (gr.minBuyin == "0") {

				if (gr.gameType == Constants.GameType.PLAY_FOR_CASH && float.Parse("0" + gr.bet, CultureInfo.InvariantCulture) > dashController.getUser().realChips) {
					dashView.openSimpleMessageDialog ("Oop's Your cash balances of INR "+dashController.getUser().realChips.ToString()+" is not sufficient to join a game of the selected point value (INR "+gr.bet+")", true, false);
					return true;
				} 

				if (gr.gameType == Constants.GameType.PLAY_FOR_FUN && float.Parse("0" + gr.bet, CultureInfo.InvariantCulture) > dashController.getUser().playChips) {
					dashView.openSimpleMessageDialog ("You have not enough play cash for play this game.", true, false);
					return true;
				} 

				dashView.openMessageDialog (delegate {
					// Like the public join, the record checked above is joined with its passcode.
					ServerManager.Instance.joinPrivateTable (gr, 0, passcode, joinResponse);
					dashView.openSimpleMessageDialog ("Joining Play Cash | " + gr.gameSubType + " | " + gr.maxPlayer + " Player | " + gr.bet + " Bet Table...", false, true);
				}, "Do you want to join Play Cash | " + gr.gameSubType + " | " + gr.maxPlayer + " Player | " + gr.bet + " Bet Table?", null, "New Game");

			} else {
				if (gr.gameType == Constants.GameType.PLAY_FOR_CASH && float.Parse("0" + gr.minBuyin) > dashController.getUser().realChips) {
					dashView.openSimpleMessageDialog ("Oop's Your cash balances of INR "+dashController.getUser().realChips.ToString()+" is not sufficient to join a game of the selected point value (INR "+gr.bet+")", true, false);
					return true;
				} 
				if (gr.gameType == Constants.GameType.PLAY_FOR_FUN && float.Parse("0" + gr.minBuyin) > dashController.getUser().playChips) {
					dashView.openSimpleMessageDialog ("You have not enough play cash for play this game.", true, false);
					return true;
				} 

				dashView.openBuyInDialog (delegate(float amount) {
					if (gr.gameType == Constants.GameType.PLAY_FOR_CASH && amount > dashController.getUser().realChips) {
						dashView.openSimpleMessageDialog ("Please Enter an amount less then your balance.", true, false);
						return;
					} 

					if (gr.gameType == Constants.GameType.PLAY_FOR_FUN && amount > dashController.getUser().playChips) {
						dashView.openSimpleMessageDialog ("Please Enter an amount less then your balance.", true, false);
						return;
					} 

					// Uses the same order as the public buy-in: balance first, then minimum, then
					// maximum.
					if (float.Parse("0" + gr.minBuyin) > amount) {
						dashView.openSimpleMessageDialog ("Please Enter Min Amount "+gr.minBuyin+" or greater.", true, false);
						return;
					} 

					if (float.Parse("0" + gr.maxBuyin) < amount) {
						dashView.openSimpleMessageDialog ("Please Enter Max Amount "+gr.maxBuyin+" or less.", true, false);
						return;
					} 

					ServerManager.Instance.joinPrivateTable (gr, amount, passcode, joinResponse);
					dashView.openSimpleMessageDialog ("Joining Play Cash | " + gr.gameSubType + " | " + gr.maxPlayer + " Player | " + gr.bet + " Bet Table...", false, true);
				}, gr, DashboardController.getUserStatic());
			}
		}

		return true;
	}


	//@-----------------JOIN TOURNA TABLE DETAIL-------------------@
	public bool joinTournaTableDetail(GameRecord gr)
	{
		if(gr == null) {
			return true;
		} 
		lastJoinGameRecord = gr;

		if (dashController.getUser () == null) {
			return false; 
		} else {
			if (ApplicationModel.gameBoards == 3) {
				dashView.openSimpleMessageDialog ("You cannot open more than three game window.", true, false);
				return true;
			}
			dashView.hideDialogStanderd ();

			GameWindowsController.openTableDetailWindow (gr.gameId, lastJoinGameRecord, null);
		}

		return true;
	}

	//@-----------------FIND PRIVATE TABLE-------------------@
	public void findPrivateTable(string tableId)
	{
		// Wraps the table id under PRIVATE_TABLE_ID, the only key in the request object.
		SFSObject data = new SFSObject();
		data.PutUtfString("PRIVATE_TABLE_ID", tableId);

		ServerManager.Instance.searchPrivateTable(data);
	}
}
