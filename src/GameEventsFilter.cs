/*
 * Routes table events from the server to whichever game window is open for their room, and drops
 * events for rooms that have no window. The constructor subscribes one private handler per
 * ServerManager event, plus TableController's rejoin event. Each handler names a method on the
 * target. toBoard sends it to the GameBoardController of the window that findWindow resolves, and
 * toDetail sends it to the TournaTableDetailView of the tournament detail window. If a board's
 * view is not ready yet, its events are held in `waiting` and released in order by a
 * deliverWhenReady coroutine. Every handler and coroutine is started on Animations.Instance.
 * removeGameEventsFilter has to be called before the filter is discarded, or the static
 * subscriptions keep it receiving events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;

/// <summary>
/// Delivers the server's table events to the window of the event's room. The window key is
/// TOURNAMENT_ID for tournament tables and ROOM_NAME otherwise (as the LEAVE_ROOM reply uses it);
/// tournament detail windows are keyed "Trny" + TOURNAMENT_ID. Events for rooms with no open
/// window are dropped.
/// </summary>
public class GameEventsFilter
{
    /// <summary>
    /// Source of windows by key. It is set only by the constructor and is used for every lookup.
    /// </summary>
    private GameWindowsController controller;

    /// <summary>
    /// Events for a board whose Start has not run yet wait here, in arrival order.
    /// </summary>
    private Dictionary<GameBoardController, Queue<KeyValuePair<GameBoardController.CallMethodDelegate, ISFSObject>>> waiting =
        new Dictionary<GameBoardController, Queue<KeyValuePair<GameBoardController.CallMethodDelegate, ISFSObject>>>();

    /// <summary>
    /// Each construction adds another set of subscriptions. A second filter, or the same one
    /// subscribed twice, would deliver every event twice.
    /// </summary>
    public GameEventsFilter(GameWindowsController controller)
    {
        this.controller = controller;
        ServerManager.WaitingForPlayerEventer += waitingForPlayer;
        ServerManager.WaitingForGameStartEventer += waitingForGameStart;
        ServerManager.PlayerListUpdateEventer += playerListUpdate;
        ServerManager.PlayerListUpdateDataEventer += playerListUpdateData;
        ServerManager.CutForSeatEventer += cutForSeat;
        ServerManager.PoolGameValueEventer += poolGameValue;
        ServerManager.CardDistributetEventer += cardDistributet;
        ServerManager.PlayerTurnEventer += playerTurn;
        ServerManager.BankTimerEventer += bankTimer;
        ServerManager.CardPickEventer += cardPick;
        ServerManager.PlayerPackEventer += playerPack;
        ServerManager.DisconnectEventer += disconnect;
        ServerManager.ShowCardEventer += showCard;
        ServerManager.ValidatingCardEventer += validatingCard;
        ServerManager.WaittingGameResultEventer += waittingGameResult;
        ServerManager.GameResultEventer += gameResult;
        ServerManager.WaittingNextGameEventer += waittingNextGame;
        ServerManager.GetGameSettingEventer += getGameSetting;
        ServerManager.QuitFromGameEventer += quitFromGame;
        ServerManager.LastHandEventer += lastHand;
        ServerManager.GetHistoryEventer += getHistory;
        ServerManager.ChatMessageEventer += chatMessage;
        ServerManager.UpdateUserChipsEventer += updateUserChips;
        ServerManager.ChipsNeededEventer += chipsNeeded;
        ServerManager.PlayerEliminatedEventer += playerEliminated;
        ServerManager.DeckShuffledEventer += deckShuffled;
        ServerManager.ReJoinGameEventer += reJoinGame;
        ServerManager.PlayerWinGameEventer += playerWinGame;
        ServerManager.GameMessageEventer += gameMessage;
        ServerManager.ReportProblemEventer += reportProblem;
        ServerManager.TournamentLevelDataEventer += tournamentLevelData;
        ServerManager.InfoMessageEventer += infoMessage;
        ServerManager.DiscardCardEventer += discardCard;
        ServerManager.SaveBetAndSplitEventer += saveBetAndSplit;
        ServerManager.SaveBetAndSplitChoiceEventer += saveBetAndSplitChoice;
        ServerManager.RematchEventer += rematch;
        ServerManager.RematchAcceptEventer += rematchAccept;
        ServerManager.TournaLeaderBoardEventer += tournaLeaderBoard;
        ServerManager.TournaTableInfoEventer += tournaTableInfo;
        ServerManager.TournaDetailEventer += tournaDetail;
        ServerManager.RegisterTournaPlayerEventer += registerTournaPlayer;
        ServerManager.CancelTournaPlayerEventer += cancelTournaPlayer;
        TableController.ReJoinTableEventer += reJoinTable;
    }

    /// <summary>
    /// This list must mirror the constructor one to one. A handler left out here keeps firing into
    /// this filter after removal. The `waiting` queues and their coroutines are not cleared and
    /// still drain afterwards.
    /// </summary>
    public void removeGameEventsFilter()
    {
        ServerManager.WaitingForPlayerEventer -= waitingForPlayer;
        ServerManager.WaitingForGameStartEventer -= waitingForGameStart;
        ServerManager.PlayerListUpdateEventer -= playerListUpdate;
        ServerManager.PlayerListUpdateDataEventer -= playerListUpdateData;
        ServerManager.CutForSeatEventer -= cutForSeat;
        ServerManager.PoolGameValueEventer -= poolGameValue;
        ServerManager.CardDistributetEventer -= cardDistributet;
        ServerManager.PlayerTurnEventer -= playerTurn;
        ServerManager.BankTimerEventer -= bankTimer;
        ServerManager.CardPickEventer -= cardPick;
        ServerManager.PlayerPackEventer -= playerPack;
        ServerManager.DisconnectEventer -= disconnect;
        ServerManager.ShowCardEventer -= showCard;
        ServerManager.ValidatingCardEventer -= validatingCard;
        ServerManager.WaittingGameResultEventer -= waittingGameResult;
        ServerManager.GameResultEventer -= gameResult;
        ServerManager.WaittingNextGameEventer -= waittingNextGame;
        ServerManager.GetGameSettingEventer -= getGameSetting;
        ServerManager.QuitFromGameEventer -= quitFromGame;
        ServerManager.LastHandEventer -= lastHand;
        ServerManager.GetHistoryEventer -= getHistory;
        ServerManager.ChatMessageEventer -= chatMessage;
        ServerManager.UpdateUserChipsEventer -= updateUserChips;
        ServerManager.ChipsNeededEventer -= chipsNeeded;
        ServerManager.PlayerEliminatedEventer -= playerEliminated;
        ServerManager.DeckShuffledEventer -= deckShuffled;
        ServerManager.ReJoinGameEventer -= reJoinGame;
        ServerManager.PlayerWinGameEventer -= playerWinGame;
        ServerManager.GameMessageEventer -= gameMessage;
        ServerManager.ReportProblemEventer -= reportProblem;
        ServerManager.TournamentLevelDataEventer -= tournamentLevelData;
        ServerManager.InfoMessageEventer -= infoMessage;
        ServerManager.DiscardCardEventer -= discardCard;
        ServerManager.SaveBetAndSplitEventer -= saveBetAndSplit;
        ServerManager.SaveBetAndSplitChoiceEventer -= saveBetAndSplitChoice;
        ServerManager.RematchEventer -= rematch;
        ServerManager.RematchAcceptEventer -= rematchAccept;
        ServerManager.TournaLeaderBoardEventer -= tournaLeaderBoard;
        ServerManager.TournaTableInfoEventer -= tournaTableInfo;
        ServerManager.TournaDetailEventer -= tournaDetail;
        ServerManager.RegisterTournaPlayerEventer -= registerTournaPlayer;
        ServerManager.CancelTournaPlayerEventer -= cancelTournaPlayer;
        TableController.ReJoinTableEventer -= reJoinTable;
    }

    /// <summary>
    /// Each lambda picks the board method only after toBoard has found a board, so an event for a
    /// room with no window never builds a delegate. handler(board) binds the method group to that
    /// board instance.
    /// </summary>
    private void waitingForPlayer(ISFSObject o) { toBoard(o, b => b.waitForPlayerEvent); }
    private void waitingForGameStart(ISFSObject o) { toBoard(o, b => b.waitForGameStartEvent); }
    private void playerListUpdate(ISFSObject o) { toBoard(o, b => b.playerListUpdateEvent); }
    private void playerListUpdateData(ISFSObject o) { toBoard(o, b => b.playerListUpdateDataEvent); }
    private void cutForSeat(ISFSObject o) { toBoard(o, b => b.cutForSeatEvent); }
    private void poolGameValue(ISFSObject o) { toBoard(o, b => b.gameValuesEvent); }
    private void cardDistributet(ISFSObject o) { toBoard(o, b => b.cardDistributetEvent); }
    private void playerTurn(ISFSObject o) { toBoard(o, b => b.playerTurnEvent); }
    private void bankTimer(ISFSObject o) { toBoard(o, b => b.bankTimerEvent); }
    private void cardPick(ISFSObject o) { toBoard(o, b => b.cardPickEvent); }
    private void playerPack(ISFSObject o) { toBoard(o, b => b.playerPackEvent); }
    private void disconnect(ISFSObject o) { toBoard(o, b => b.disconnectPlayerEvent); }
    private void showCard(ISFSObject o) { toBoard(o, b => b.showCardEvent); }
    private void validatingCard(ISFSObject o) { toBoard(o, b => b.validatingCardEvent); }
    private void waittingGameResult(ISFSObject o) { toBoard(o, b => b.waittingGameResultEvent); }
    private void gameResult(ISFSObject o) { toBoard(o, b => b.gameResultEvent); }
    private void waittingNextGame(ISFSObject o) { toBoard(o, b => b.waittingNextGameEvent); }
    private void getGameSetting(ISFSObject o) { toBoard(o, b => b.getSettingEvent); }
    private void quitFromGame(ISFSObject o) { toBoard(o, b => b.quitFromGameEvent); }
    private void lastHand(ISFSObject o) { toBoard(o, b => b.lastHandEvent); }
    private void getHistory(ISFSObject o) { toBoard(o, b => b.getHistoryEvent); }
    private void updateUserChips(ISFSObject o) { toBoard(o, b => b.updateUserChipsEvent); }
    private void chipsNeeded(ISFSObject o) { toBoard(o, b => b.chipsNeededEvent); }
    private void playerEliminated(ISFSObject o) { toBoard(o, b => b.playerEliminatedEvent); }
    private void deckShuffled(ISFSObject o) { toBoard(o, b => b.deckShuffledEventer); }
    private void reJoinGame(ISFSObject o) { toBoard(o, b => b.reJoinGameEvent); }
    private void playerWinGame(ISFSObject o) { toBoard(o, b => b.playerWinGameEvent); }
    private void gameMessage(ISFSObject o) { toBoard(o, b => b.gameMessageEvent); }
    private void reportProblem(ISFSObject o) { toBoard(o, b => b.reportProblemEvent); }
    private void infoMessage(ISFSObject o) { toBoard(o, b => b.infoMessageEvent); }
    private void discardCard(ISFSObject o) { toBoard(o, b => b.discardCardEvent); }
    private void saveBetAndSplit(ISFSObject o) { toBoard(o, b => b.saveBetAndSplitEvent); }
    private void saveBetAndSplitChoice(ISFSObject o) { toBoard(o, b => b.saveBetAndSplitChoiceEvent); }
    private void rematch(ISFSObject o) { toBoard(o, b => b.rematchEvent); }
    private void rematchAccept(ISFSObject o) { toBoard(o, b => b.rematchAcceptEvent); }
    /// <summary>
    /// This one comes from TableController rather than ServerManager, but it is routed the same way
    /// and rebuilds the board through reSetupWindow.
    /// </summary>
    private void reJoinTable(ISFSObject o) { toBoard(o, b => b.reSetupWindow); }
    /// <summary>
    /// Tournament detail events go only to the "Trny" + TOURNAMENT_ID window and never reach a
    /// table board.
    /// </summary>
    private void tournaLeaderBoard(ISFSObject o) { toDetail(o, v => v.tournaLeaderBoardEvent); }
    private void tournaTableInfo(ISFSObject o) { toDetail(o, v => v.tournaTableInfoEvent); }
    private void tournaDetail(ISFSObject o) { toDetail(o, v => v.tournaDetailEvent); }
    private void registerTournaPlayer(ISFSObject o) { toDetail(o, v => v.registerTournaPlayerEvent); }
    private void cancelTournaPlayer(ISFSObject o) { toDetail(o, v => v.cancelTournaPlayerEvent); }

    /// <summary>
    /// Level data is offered to both the table board and the detail window. Each side drops it on
    /// its own if its window is absent.
    /// </summary>
    private void tournamentLevelData(ISFSObject o)
    {
        toBoard(o, b => b.tournamentLevelDataEvent);
        toDetail(o, v => v.tournamentLevelDataEvent);
    }

    /// <summary>
    /// The seat bubble shows the message, and the window's chat list adds a row.
    /// </summary>
    private void chatMessage(ISFSObject o)
    {
        // The seat bubble goes through toBoard, so it may be queued until the board is ready. The
        // chat list rows below do not wait for that.
        toBoard(o, b => b.receiveChatMessage);
        GameObject window = findWindow(o);
        if (window == null)
        {
            return;
        }
        // Passing true includes inactive children, so a chat list that is currently closed still
        // gets the row. Each list found gets its own waiting coroutine.
        foreach (DialogChatMessage chat in window.GetComponentsInChildren<DialogChatMessage>(true))
        {
            Animations.Instance.StartCoroutine(toChat(chat, o));
        }
    }

    /// <summary>
    /// The chat list blanks the first row it adds, meant for its own greeting row, so a message
    /// arriving before the list first opened waits for that row.
    /// </summary>
    private IEnumerator toChat(DialogChatMessage chat, ISFSObject o)
    {
        // Checked once per frame. A destroyed chat list compares equal to null in Unity, which
        // ends the wait without delivering the message.
        while (chat != null && chat.deleteChat)
        {
            yield return null;
        }
        if (chat != null)
        {
            // The list may be inactive, and a coroutine cannot be started on an inactive object.
            // That is why receiveMessage runs on Animations.Instance and not on the chat object.
            Animations.Instance.StartCoroutine(chat.receiveMessage(o));
        }
    }

    /// <summary>
    /// A tournament table is looked up by TOURNAMENT_ID first, then by ROOM_NAME, because
    /// TableController.joinTournaTable opens it under the room name.
    /// </summary>
    private GameObject findWindow(ISFSObject o)
    {
        GameObject window = null;
        // For example, with GAME_CATEGORY_TYPE "TOURNAMENT", TOURNAMENT_ID "12" and no window
        // under "12", the lookup falls through to ROOM_NAME. Any other category goes straight to
        // ROOM_NAME.
        if (o.GetUtfString("GAME_CATEGORY_TYPE") == "TOURNAMENT")
        {
            window = getWindow(o.GetUtfString("TOURNAMENT_ID"));
        }
        return window != null ? window : getWindow(o.GetUtfString("ROOM_NAME"));
    }

    private GameObject getWindow(string key)
    {
        // A null key never reaches controller.getGameWindow and simply counts as no window.
        return key == null ? null : controller.getGameWindow(key);
    }

    private void toBoard(ISFSObject o, Func<GameBoardController, GameBoardController.CallMethodDelegate> handler)
    {
        GameObject window = findWindow(o);
        // A window without a GameBoardController, such as a tournament detail window, drops the
        // event here just like an absent window.
        GameBoardController board = window == null ? null : window.GetComponent<GameBoardController>();
        if (board == null)
        {
            return;
        }
        var entry = new KeyValuePair<GameBoardController.CallMethodDelegate, ISFSObject>(handler(board), o);
        Queue<KeyValuePair<GameBoardController.CallMethodDelegate, ISFSObject>> queue;
        // Once a queue exists the event must join it, even if the view has become ready meanwhile.
        // Otherwise it would run ahead of events already queued.
        if (waiting.TryGetValue(board, out queue))
        {
            queue.Enqueue(entry);
            return;
        }
        // The board is ready once its Start has found the view; then the handler runs at once.
        if (board.getGameBoardView() != null)
        {
            Animations.Instance.StartCoroutine(board.callMethod(entry.Key, entry.Value));
            return;
        }
        // Only the first event for an unready board creates the queue and starts the single
        // coroutine that drains it. Later events join through the branch above.
        queue = new Queue<KeyValuePair<GameBoardController.CallMethodDelegate, ISFSObject>>();
        queue.Enqueue(entry);
        waiting.Add(board, queue);
        Animations.Instance.StartCoroutine(deliverWhenReady(board, queue));
    }

    private IEnumerator deliverWhenReady(GameBoardController board, Queue<KeyValuePair<GameBoardController.CallMethodDelegate, ISFSObject>> queue)
    {
        // Polls once per frame until the board has found its view or the board has been destroyed.
        while (board != null && board.getGameBoardView() == null)
        {
            yield return null;
        }
        // The key is removed before draining. Everything runs on the main thread and the drain
        // loop does not yield, so events arriving after this take the direct path in toBoard. If
        // the board was destroyed, the queued entries are dropped with the queue.
        waiting.Remove(board);
        while (board != null && queue.Count > 0)
        {
            var entry = queue.Dequeue();
            // Handlers are started in arrival order and all in the same frame, but each is its own
            // coroutine. A later one does not wait for an earlier one to finish.
            Animations.Instance.StartCoroutine(board.callMethod(entry.Key, entry.Value));
        }
    }

    private void toDetail(ISFSObject o, Func<TournaTableDetailView, TournaTableDetailView.CallMethodDelegate> handler)
    {
        string tournaId = o.GetUtfString("TOURNAMENT_ID");
        // For example, TOURNAMENT_ID "12" looks up "Trny12". There is no queueing here: if the
        // window or its view is not there yet, the event is lost.
        GameObject window = tournaId == null ? null : controller.getGameWindow("Trny" + tournaId);
        TournaTableDetailView view = window == null ? null : window.GetComponent<TournaTableDetailView>();
        if (view != null)
        {
            Animations.Instance.StartCoroutine(view.callMethod(handler(view), o));
        }
    }
}
