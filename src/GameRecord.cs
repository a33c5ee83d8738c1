/*
 * Holds one game table's details, all as strings. toSFSObject packs a chosen subset into an
 * SFSObject keyed by upper-case names for the game server. getClone makes a copy whose own fields
 * can be reassigned without changing the source record.
 */
using Sfs2X.Entities.Data;
public class GameRecord
{

    public string gameId;
    public string gameSubType;
    public string gameType;
    public string status;
    public string regTable;
    public string gameUniqueId;
    /// <summary>
    /// Defaults to "0" rather than null, so a record built without a counter still holds a
    /// number-like value.
    /// </summary>
    public string counter = "0";
    public string group_player_count;
    public string bet;
    public string minBuyin;
    public string maxBuyin;
    public string minPlayer;
    public string maxPlayer;
    public string winPrize;
    public string totalPlayer;
    public string cashPrize;
    public string startDate;
    public string description;
    /// <summary>
    /// getClone copies exactly six entries from this array, so it must hold at least six.
    /// </summary>
    public string[] users = new string[6];
    public string tournaTitle;
    public string roomName;
    public string createdByUser;
    public string gameStartTime;
    public string tableStatus;
    public string gameStartDelayTime;
    public string gameRegDate;
    public string tournaLevel;
    public string isRegistered;
    public string tournaId = "";
    public string gameCategoryType = "";
    public string currentLevel = "";
    public string noOfPrice = "";
    /// <summary>
    /// Raw server object for the record, also exposed through the ISFSObject property.
    /// </summary>
    public ISFSObject param;

    public ISFSObject toSFSObject()
    {
        ISFSObject reqObj = new SFSObject();
        // USER_ID comes from the global ApplicationModel, not from this record.
        reqObj.PutUtfString("USER_ID", ApplicationModel.userId);
        reqObj.PutUtfString("GAME_ID", gameId);
        reqObj.PutUtfString("TOURNAMENT_ID", tournaId);
        reqObj.PutUtfString("GAME_TYPE", gameType);
        reqObj.PutUtfString("GAME_SUB_TYPE", gameSubType);
        reqObj.PutUtfString("BET", bet);
        reqObj.PutUtfString("MAX_PLAYERS", maxPlayer);
        reqObj.PutUtfString("MIN_BUY_IN", minBuyin);
        reqObj.PutUtfString("MAX_BUY_IN", maxBuyin);
        reqObj.PutUtfString("MIN_PLAYERS", minPlayer);
        reqObj.PutUtfString("WIN_PRIZE", winPrize);
        reqObj.PutUtfString("TOTAL_PLAYER_COUNT", totalPlayer);
        reqObj.PutUtfString("CASH_PRIZE", cashPrize);
        reqObj.PutUtfString("TOURNAMENT_TITLE", tournaTitle);
        // startDate is sent as TOURNAMENT_DATE_TIME and gameStartTime as CREATED_TIME.
        reqObj.PutUtfString("TOURNAMENT_DATE_TIME", startDate);
        reqObj.PutUtfString("TOURNAMENT_DESCRIPTION", description);
        reqObj.PutUtfString("ROOM_NAME", roomName);
        reqObj.PutUtfString("USER_NAME", createdByUser);
        // Always sent as "0"; the gameStartDelayTime field is not read here.
        reqObj.PutUtfString("GAME_START_DELAY_TIME", "0");
        reqObj.PutUtfString("TABLE_STATUS", tableStatus);
        reqObj.PutUtfString("CREATED_TIME", gameStartTime);
        reqObj.PutUtfString("GAME_CATEGORY_TYPE", gameCategoryType);
        

        return reqObj;
    }
    public ISFSObject ISFSObject { get => param; set => param = value; }

    public GameRecord getClone()
    {
        GameRecord gr = new GameRecord();
        gr.gameId = gameId;
        gr.gameSubType = gameSubType;
        gr.gameType = gameType;
        gr.status = status;
        gr.regTable = regTable;
        gr.gameUniqueId = gameUniqueId;
        gr.counter = counter;
        gr.bet = bet;
        gr.minBuyin = minBuyin;
        gr.maxBuyin = maxBuyin;
        gr.minPlayer = minPlayer;
        gr.maxPlayer = maxPlayer;
        gr.winPrize = winPrize;
        gr.totalPlayer = totalPlayer;
        gr.cashPrize = cashPrize;
        gr.startDate = startDate;
        gr.description = description;
        // A fresh array, so replacing entries in the copy leaves the source's users untouched.
        gr.users = new string[6];
        for (int i = 0; i < 6; i++)
        {
            gr.users[i] = users[i];
        }
        gr.roomName = roomName;
        gr.createdByUser = createdByUser;
        gr.gameStartTime = gameStartTime;
        gr.tableStatus = tableStatus;
        gr.gameStartDelayTime = gameStartDelayTime;
        gr.gameRegDate = gameRegDate;
        // tournaTitle, tournaLevel, isRegistered, currentLevel, noOfPrice and group_player_count
        // are not copied. The clone keeps their defaults, so for example currentLevel is "" and
        // tournaTitle is null.
        gr.tournaId = tournaId;
        gr.gameCategoryType = gameCategoryType;
        
        // The SFS object is shared by reference, so changes made to its contents through either
        // record show in both.
        gr.param = param;
        return gr;
    }
}
