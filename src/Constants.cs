/*
 * Gathers under one outer class the fixed strings and numbers the client uses: request names,
 * field keys, event names, status codes, user texts, server settings, page addresses and scene
 * names. Most members are const, so the compiler copies their values into each place that uses
 * them. The members declared static are ordinary fields that any code may reassign at run time.
 * Only SiteUrl and KeyValue run code when first used: SiteUrl builds its addresses from
 * ServerManager.Instance, and KeyValue builds a table that turns short codes into labels. C#
 * string equality is ordinal and case-sensitive, so each value matches only in exactly the written
 * spelling and case.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Newtonsoft.Json.Linq;
using UnityEngine.Networking;

/// <summary>
/// Serves only as a container for the nested classes; every member is reached through the type, as
/// Constants.Param.USER_ID, and no member belongs to an instance.
/// </summary>
public class Constants {

    /// <summary>
    /// Creating an instance gives access to nothing extra, since every member below is static or
    /// const.
    /// </summary>
    public Constants ()
	{
	}
    /// <summary>
    /// These three keys are static fields, not const, so code can reassign them at run time;
    /// anything stored under an old key is no longer found under the new one. Their lower-case
    /// values differ from Param.USER_ID and Param.USER_NAME, so the two sets never match each
    /// other.
    /// </summary>
    public class PrefsKey
    {
        public static string USER_ID = "user_id";
        public static string USER_NAME = "username";
        public static string FCM_TOKEN = "fcmToken";
    }
    /// <summary>
    /// Each request name equals its constant's name, so a logged value leads straight back to its
    /// constant. Several values share text with members of other classes here, such as CHAT_MESSAGE
    /// with Param.CHAT_MESSAGE and RESULT_CARD with EventType.RESULT_CARD, so a search by value
    /// finds more than request names.
    /// </summary>
    public class ClientRequestType
    {
        /// <summary>
        /// Every value repeats its constant's name letter for letter, including spellings such as
        /// USER_TRASACTION_REQUEST, REQUSET_SHOW_CARD and TOURNAMEMT_LEVEL_DATA_EVENT. Comparison
        /// is exact, so editing a value changes what it matches even if the name stays the same.
        /// </summary>
        public const string COLLECT_REWARD_POINTS = "COLLECT_REWARD_POINTS";
        public const string CURRENT_LOCATION_REQUEST = "CURRENT_LOCATION_REQUEST";
        public const string MOBILE_LOGIN = "MOBILE_LOGIN";
        public const string USER_UPI_UPDATION = "USER_UPI_UPDATION";
        public const string USER_KYC_DETAILS = "USER_KYC_DETAILS";
        public const string GET_ADDRESS_REQUEST = "GET_ADDRESS_REQUEST";
        public const string USER_BANK_DETAILS = "USER_BANK_DETAILS";
        public const string UPDATE_USER_BANK_DETAILS = "UPDATE_USER_BANK_DETAILS";
        public const string USER_DAILY_FUNCHIPS_REQUEST = "USER_DAILY_FUNCHIPS_REQUEST";
        public const string REDEEM_USER_CHIPS = "REDEEM_USER_CHIPS";
        public const string USER_KYC_UPDATION = "USER_KYC_UPDATION";
        public const string USER_PAN_UPDATION = "USER_PAN_UPDATION";
        public const string USER_PROFILE_UPDATION = "USER_PROFILE_UPDATION";
        public const string CHIPS_REDEEM_HISTORY = "CHIPS_REDEEM_HISTORY";
        public const string GAME_HISTORY = "GAME_HISTORY";
        public const string DEPOSIT_REDEEM_HISTORY = "DEPOSIT_REDEEM_HISTORY";
        public const string BONUS_HISTORY_REQUEST = "BONUS_HISTORY_REQUEST";
        public const string USER_TRASACTION_REQUEST = "USER_TRASACTION_REQUEST";
        public const string CITIES_LIST_REQUEST = "CITIES_LIST_REQUEST";
        public const string UPDATE_ADDRESS_REQUEST = "UPDATE_ADDRESS_REQUEST";
        public const string LEADER_BOARD_REQUEST = "LEADER_BOARD_REQUEST";
        public const string UPDATE_PROFILE_REQUEST = "UPDATE_PROFILE_REQUEST";
        public const string GET_REWARD_POINTS_HISTORY = "GET_REWARD_POINTS_HISTORY";
        public const string USER_INVITE_FRIEND_REQUEST = "USER_INVITE_FRIEND_REQUEST";
        public const string RESEND_OTP_REQUEST = "RESEND_OTP_REQUEST";
        public const string VERIFY_OTP_REQUEST = "VERIFY_OTP_REQUEST";

        public const string LOGIN = "LOGIN";
        public const string REGISTRATION = "REGISTRATION";
        public const string LOGOUT = "LOGOUT";
        public const string JOIN_BACK = "JOIN_BACK";
        public const string GET_USER_INFO = "GET_USER_INFO";
        public const string GET_PLAY_FOR_CASH_LIST = "GET_PLAY_FOR_CASH_LIST";
        public const string GET_PLAY_FOR_FUN_LIST = "GET_PLAY_FOR_FUN_LIST";
        public const string GET_TOURNAMENT_LIST = "GET_TOURNAMENT_LIST";
        /// <summary>
        /// JOIN_ROOM, SPECTATOR_JOIN_ROOM and JOIN_PRIVATE_TABLE are three distinct values; a check
        /// written against one of them does not match the other two.
        /// </summary>
        public const string JOIN_ROOM = "JOIN_ROOM";
        public const string GET_GROUP_AND_AVAILABLE_ROOM_INFO = "GET_GROUP_AND_AVAILABLE_ROOM_INFO";
        public const string LEAVE_ROOM = "LEAVE_ROOM";
        public const string REFRESH_PLAY_CHIPS = "REFRESH_PLAY_CHIPS";
        public const string FINISH_PLAYER_TURN = "FINISH_PLAYER_TURN";
        public const string REQUSET_SHOW_CARD = "REQUSET_SHOW_CARD";
        public const string DROP_GAME = "DROP_GAME";
        public const string RECONNECT_IN_GAME = "RECONNECT_IN_GAME";
        public const string CARD_PICKED_BY_USER = "CARD_PICKED_BY_USER";
        public const string RESULT_CARD = "RESULT_CARD";
        public const string UPDATE_USER_TABLE_SETTINGS = "UPDATE_USER_TABLE_SETTINGS";
        public const string GET_USER_TABLE_SETTINGS = "GET_USER_TABLE_SETTINGS";
        public const string DISCARDED_CARDS = "DISCARDED_CARDS";
        public const string GET_GAME_SETTINGS = "GET_GAME_SETTINGS";
        public const string UPDATE_GAME_SETTINGS = "UPDATE_GAME_SETTINGS";
        public const string RE_BUY_CHIPS = "RE_BUY_CHIPS";
        public const string SPECTATOR_JOIN_ROOM = "SPECTATOR_JOIN_ROOM";
        public const string CHAT_MESSAGE = "CHAT_MESSAGE";

        public const string AVATAR_LIST_REQUEST = "AVATAR_LIST_REQUEST";
        public const string GET_HISTORY = "GET_HISTORY";
        public const string GET_LAST_HAND = "GET_LAST_HAND";
        public const string CHANGE_PASSWORD = "CHANGE_PASSWORD";
        public const string CREATE_PRIVATE_TABLE = "CREATE_PRIVATE_TABLE";
        public const string GET_PRIVATE_TABLE_LIST = "GET_PRIVATE_TABLE_LIST";
        public const string INVITE_USERS_IN_PRIVATE_TABLE = "INVITE_USERS_IN_PRIVATE_TABLE";
        public const string FIND_PRIVATE_TABLE_LIST = "FIND_PRIVATE_TABLE_LIST";
        public const string JOIN_PRIVATE_TABLE = "JOIN_PRIVATE_TABLE";
        public const string GET_IN_PLAY_CHIPS = "GET_IN_PLAY_CHIPS";
        public const string PING_PONG = "PING_PONG";
        public const string REJOIN_POOL_GAME = "REJOIN_POOL_GAME";
        public const string REPORT_A_PROBLEM = "REPORT_A_PROBLEM";
        public const string ACCEPT_REMATCH = "ACCEPT_REMATCH";
        public const string RE_MATCH = "RE_MATCH";
        public const string SAVE_BET_AND_SPLIT_USER_CHOICE = "SAVE_BET_AND_SPLIT_USER_CHOICE";
		public const string REGISTER_PLAYER_IN_TOURNAMENT = "REGISTER_PLAYER_IN_TOURNAMENT";
		public const string JOIN_TOURNAMENT = "JOIN_TOURNAMENT";
		public const string CANCEL_TOURNAMENT_REGISTRATION = "CANCEL_TOURNAMENT_REGISTRATION";
		public const string TOURNAMENT_LEADER_BOARD = "TOURNAMENT_LEADER_BOARD";
		public const string TOURNAMENT_TABLES_INFO = "TOURNAMENT_TABLES_INFO";
		public const string UN_REGISTER_PLAYER_IN_TOURNAMENT = "UN_REGISTER_PLAYER_IN_TOURNAMENT";
		public const string TOURNAMENT_MODEL_DATA = "TOURNAMENT_MODEL_DATA";
		public const string TOURNAMEMT_LEVEL_DATA_EVENT = "TOURNAMEMT_LEVEL_DATA_EVENT";
	}
  
    /// <summary>
    /// Most keys equal their names, with four exceptions. REAL_CHIPS holds REALS_CHIPS, and BONUS
    /// holds BONUS_CHIPS. SFS_PARAMS holds the lower-case word params, and FILE_UPLOAD_ID starts
    /// with two underscores. A search by name alone misses those four values.
    /// </summary>
    public class Param
        {
		public const string REFEREE_USERNAME = "REFEREE_USERNAME";
		public const string COLLECT_STATUS = "COLLECT_STATUS";
		public const string USER_REWARD_HISTORY = "USER_REWARD_HISTORY";
		public const string DAY_DIFF = "DAY_DIFF";
		public const string FUN_STATUS = "FUN_STATUS";
		/// <summary>
		/// The two leading underscores are part of the key; without them the string is a different
		/// key and no longer equals this one.
		/// </summary>
		public const string FILE_UPLOAD_ID = "__FILE_UPLOAD_ID";
		public const string UPI_NUMBER = "UPI_NUMBER";
		public const string UPI_VERIFIED = "UPI_VERIFIED";
		public const string PAN_CARD = "PAN_CARD";
        public const string UID_TYPE = "UID_TYPE";
        public const string UID = "UID";
        public const string UID_IMG = "UID_IMG";
        public const string UID_DOB = "UID_DOB";
        public const string EMAIL_ID_VERIFIED = "EMAIL_ID_VERIFIED";
        public const string PHONE_ID_VERIFIED = "PHONE_ID_VERIFIED";
        public const string UID_VERIFIED = "UID_VERIFIED";
        public const string PAN_VERIFIED = "PAN_VERIFIED";
        public const string PAN_IMG = "PAN_IMG";
        public const string BANK_IMG = "BANK_IMG";
        public const string PAN_DOB = "PAN_DOB";
        public const string IMAGE_URL = "IMAGE_URL";
        public const string PROFILE_IMAGE = "PROFILE_IMAGE";
        public const string BANK_NAME = "BANK_NAME";
        public const string BRANCH_NAME = "BRANCH_NAME";
        public const string ACCOUNT_HOLDER_NAME = "ACCOUNT_HOLDER_NAME";
        public const string ACCOUNT_NUMBER = "ACCOUNT_NUMBER";
        public const string APPROVED_STATUS = "APPROVED_STATUS";
        public const string IFSC_CODE = "IFSC_CODE";
        public const string ALL_BANKS_NAME = "ALL_BANKS_NAME";
        public const string REDEEM_TYPE = "REDEEM_TYPE";
        public const string REDEEM_AMOUNT = "REDEEM_AMOUNT";
        public const string REDEEM_CHIPS_HISTORY = "REDEEM_CHIPS_HISTORY";
        public const string TRANSACTION_HISTORY = "TRANSACTION_HISTORY";
        public const string GAME_DATA_HISTORY = "GAME_DATA_HISTORY";
        public const string DATE = "DATE";
        public const string DEPOSIT_CHIPS_HISTORY = "DEPOSIT_CHIPS_HISTORY";
        public const string BONUS_CHIPS_HISTORY = "BONUS_CHIPS_HISTORY";
        public const string REDEEM_DATE_AND_TIME = "REDEEM_DATE_AND_TIME";
        public const string CHIPS_REDEEM_STATUS = "CHIPS_REDEEM_STATUS";
        public const string TYPE = "TYPE";
        public const string BONUS_AMOUNT = "BONUS_AMOUNT";
        public const string REMAIN_BONUS = "REMAIN_BONUS";
        public const string BONUS_STATUS = "BONUS_STATUS";
        public const string EXPIRY_TIME = "EXPIRY_TIME";
        public const string STATE_LIST = "STATE_LIST";
        public const string ADDRESS = "ADDRESS";
        public const string STATE = "STATE";
        public const string CITY = "CITY";
        public const string ID = "ID";
        public const string NAME = "NAME";
        public const string DATA = "DATA";
        public const string REFERAL_CODE = "REFERAL_CODE";
        public const string DEVICE_ID = "DEVICE_ID";
        public const string AVATAR_LIST = "AVATAR_LIST";
        public const string AVATAR_FULL_URL = "AVATAR_FULL_URL";
		public const string AVATAR_URL = "AVATAR_URL";
		public const string LEADERBOARD_TYPE = "LEADERBOARD_TYPE";
		public const string LEADERBOARD_HISTORY = "LEADERBOARD_HISTORY";
        public const string RANK = "RANK";
        public const string OTP_CODE = "OTP_CODE";
		public const string AMOUNT = "AMOUNT";
		public const string LATITUDE = "LATITUDE";
		public const string LONGITUDE = "LONGITUDE";
		public const string TRANSACTION_ID = "TRANSACTION_ID";
		public const string APPROVEL_DATE = "APPROVEL_DATE";
		public const string TOTAL_AMOUNT = "TOTAL_AMOUNT";
		public const string AFTER_AMOUNT = "AFTER_AMOUNT";
		public const string PAYMENT_TYPE = "PAYMENT_TYPE";
		public const string USER_PING_TIME = "USER_PING_TIME";
		/// <summary>
		/// Upper-case USER_ID, which never equals PrefsKey.USER_ID, whose value is lower-case.
		/// </summary>
		public const string USER_ID = "USER_ID";
		public const string USER_NAME = "USER_NAME";
		public const string REWARD_POINTS = "REWARD_POINTS";
		public const string USER_FULL_NAME = "USER_FULL_NAME";
		public const string REG_TYPE = "REG_TYPE";
		public const string REFERAL_CODE_PHP = "REFERAL_CODE_PHP";
		public const string SESSION_ID_PHP = "SESSION_ID_PHP";
		public const string PLAYER_NAME = "PLAYER_NAME";
		public const string PLAYER_PICTURE = "PLAYER_PICTURE";
		public const string PLAY_CHIPS = "PLAY_CHIPS";
		/// <summary>
		/// REAL_CHIPS, REALS_CHIPS further down and JsonField.REALS_CHIPS all hold REALS_CHIPS.
		/// Editing only one makes them name different fields.
		/// </summary>
		public const string REAL_CHIPS = "REALS_CHIPS";
		public const string USER_LEVEL = "USER_LEVEL";
		public const string PASSWORD = "PASSWORD";
		public const string EMAIL = "EMAIL";
		public const string PHONE_NO = "PHONE_NO";
		public const string FIRST_NAME = "FIRST_NAME";
		public const string LAST_NAME = "LAST_NAME";
		public const string RESULT_MESSAGE = "RESULT_MESSAGE";
		public const string RESULT = "RESULT";
		public const string OPCODE = "OPCODE";
		public const string STATE_MODE = "STATE_MODE";
		public const string USER_STATUS = "USER_STATUS";
		public const string USER_INFO = "USER_INFO";
		public const string TOTAL_TABLE_COUNT = "TOTAL_TABLE_COUNT";
		public const string TOTAL_PLAYER_COUNT = "TOTAL_PLAYER_COUNT";
		public const string TABLE_CHIPS = "TABLE_CHIPS";
		public const string GROUP_ID = "GROUP_ID";
		public const string GAME_ID = "GAME_ID";
		public const string PLAYER_MELD_CARD_TIME_OUT = "PLAYER_MELD_CARD_TIME_OUT";
		public const string GAME_TYPE = "GAME_TYPE";
		public const string GAME_SUB_TYPE = "GAME_SUB_TYPE";
		public const string BET = "BET";
		public const string MIN_PLAYERS = "MIN_PLAYERS";
		public const string MAX_PLAYERS = "MAX_PLAYERS";
		public const string WIN_PRIZE = "WIN_PRIZE";
		public const string TABLE_STATUS = "TABLE_STATUS";
		public const string GROUP_PLAYER_COUNT = "GROUP_PLAYER_COUNT";
		public const string GROUP_PLAYER_LIST = "GROUP_PLAYER_LIST";
		public const string MIN_BUY_IN = "MIN_BUY_IN";
		public const string MAX_BUY_IN = "MAX_BUY_IN";
		/// <summary>
		/// Five list keys, one each for PRJ, 201, 101, best-of and gun games. Their names follow
		/// GameSubType's members, but their values are separate strings.
		/// </summary>
		public const string GAME_LIST_PRJ = "GAME_LIST_PRJ";
		public const string GAME_LIST_201 = "GAME_LIST_201";
		public const string GAME_LIST_101 = "GAME_LIST_101";
		public const string GAME_LIST_BEST_OF_X = "GAME_LIST_BEST_OF_X";
		public const string GAME_LIST_GUN_SHOT = "GAME_LIST_GUN_SHOT";
		public const string ROOM_NAME = "ROOM_NAME";
		public const string IS_SHOW = "IS_SHOW";
		public const string IS_CARD_PICKED = "IS_CARD_PICKED";
		public const string CARD_PICKED_EVENT_DATA = "CARD_PICKED_EVENT_DATA";
		/// <summary>
		/// The only lower-case key in this class. The comparison is case-sensitive, so PARAMS or
		/// Params would be a different key.
		/// </summary>
		public const string SFS_PARAMS = "params";
		public const string GAME_USER_LIST = "GAME_USER_LIST";
		public const string CARD_SUIT = "CARD_SUIT";
		public const string CARD_VALUE = "CARD_VALUE";
		public const string CARD_INDEX = "CARD_INDEX";
		public const string DISCARDED_CARD_USER_NAME = "DISCARDED_CARD_USER_NAME";
		public const string SELECTED_CARD_CUT_FOR_SEAT = "SELECTED_CARD_CUT_FOR_SEAT";
		public const string CARD_LIST_CUT_FOR_SEAT = "CARD_LIST_CUT_FOR_SEAT";
		public const string CARD_RESOURCE_VALUE = "CARD_RESOURCE_VALUE";
		public const string CARD_LIST_FOR_PLAY = "CARD_LIST_FOR_PLAY";
		public const string DUMMY_CARD = "DUMMY_CARD";
		public const string DISCARDED_CARD = "DISCARDED_CARD";
		public const string STATE_TIMER = "STATE_TIMER";
		public const string PICKED_CARD = "PICKED_CARD";
		public const string CARD_DRAW_TYPE = "CARD_DRAW_TYPE";
		public const string PLAYER_TURN_TIME_OUT = "PLAYER_TURN_TIME_OUT";
		public const string CURRENT_STATE_MODE_TIME = "CURRENT_STATE_MODE_TIME";
		public const string CARD_LOCATION = "CARD_LOCATION";
		public const string USER_INDEX = "USER_INDEX";
		public const string PLAYER_TURN = "PLAYER_TURN";
		/// <summary>
		/// Six numbered group keys, GROUP_1 to GROUP_6. ApiKey.RequestParam repeats the same six
		/// values as separate literals.
		/// </summary>
		public const string GROUP_1 = "GROUP_1";
		public const string GROUP_2 = "GROUP_2";
		public const string GROUP_3 = "GROUP_3";
		public const string GROUP_4 = "GROUP_4";
		public const string GROUP_5 = "GROUP_5";
		public const string GROUP_6 = "GROUP_6";
		public const string GAME_RESULT_USER_LIST = "GAME_RESULT_USER_LIST";
		public const string GAME_COUNT = "GAME_COUNT";
		public const string GAME_TOTAL_CHIPS = "GAME_TOTAL_CHIPS";
		public const string GAME_WINNER = "GAME_WINNER";
		public const string CARDS_FOR_RESULT = "CARDS_FOR_RESULT";
		public const string IS_DEALER = "IS_DEALER";
		public const string DEALER = "DEALER";
		public const string USER_PROFILE_PIC_URL = "USER_PROFILE_PIC_URL";
		public const string DISCARDED_CARD_LIST = "DISCARDED_CARD_LIST";
		/// <summary>
		/// ACTIVE and FINISH_RESULT here hold the same text as UserStatus.ACTIVE and
		/// UserStatus.FINISH_RESULT, so the string alone cannot show which of the two was meant.
		/// </summary>
		public const string ACTIVE = "ACTIVE";
		public const string FINISH_RESULT = "FINISH_RESULT";
		public const string GAME_UNIQUE_ID = "GAME_UNIQUE_ID";
		public const string RESULT_TEXT = "RESULT_TEXT";
		public const string SHOW_DISCARDS_ON_PROFILE = "SHOW_DISCARDS_ON_PROFILE";
		public const string GAME_THEME = "GAME_THEME";
		public const string GAME_SOUND = "GAME_SOUND";
		public const string AUTO_REBUY = "AUTO_REBUY";
		public const string WAITING_NEXT_GAME_TIME_OUT = "WAITING_NEXT_GAME_TIME_OUT";
		public const string CHIPS_NEEDED = "CHIPS_NEEDED";
		public const string IS_REJOIN = "IS_REJOIN";
		public const string PLAYER_REMAINING_LIFE_COUNT = "PLAYER_REMAINING_LIFE_COUNT";
		public const string IN_PLAY_PLAY_CHIPS = "IN_PLAY_PLAY_CHIPS";
		public const string IN_PLAY_REAL_CHIPS = "IN_PLAY_REAL_CHIPS";
		public const string DROP_ROOM_LIST = "DROP_ROOM_LIST";
		public const string REPORT_ISSUE = "REPORT_ISSUE";
		public const string REPORT_MESSAGE = "REPORT_MESSAGE";
		public const string STATE_MODE_MAX_TIME = "STATE_MODE_MAX_TIME";
		public const string TOTAL_GAME_TIMER = "TOTAL_GAME_TIMER";
		public const string IS_JOIN_BACK = "IS_JOIN_BACK";
		public const string IS_REMATCH_REQUEST_ACCEPTED = "IS_REMATCH_REQUEST_ACCEPTED";
		public const string IS_REMATCH = "IS_REMATCH";
		public const string TOKEN = "TOKEN";
		public const string IS_NEW = "IS_NEW";
		public const string SAVE_SPLIT_FLAG = "SAVE_SPLIT_FLAG";
		public const string PLAYER_CHOICE = "PLAYER_CHOICE";
		public const string SPLIT_DATA = "SPLIT_DATA";
		public const string SAVE_BET_DATA = "SAVE_BET_DATA";
		public const string OK_FOR_ANY_THING = "OK_FOR_ANY_THING";
		public const string PLAYER_TOTAL_SCORE = "PLAYER_TOTAL_SCORE";
		public const string WINING_PRIZE = "WINING_PRIZE";
		public const string DROP_AND_GO = "DROP_AND_GO";
		public const string IS_AUTO_DROP = "IS_AUTO_DROP";
		public const string DO_NOT_DEAL_NEXT_GAME = "DO_NOT_DEAL_NEXT_GAME";
		public const string IS_GOTO_NEW_TABLE = "IS_GOTO_NEW_TABLE";
		public const string CURRENT_GAME_STATE = "CURRENT_GAME_STATE";
		/// <summary>
		/// Same text as ClientRequestType.CHAT_MESSAGE; one is used as a field key and the other as
		/// a request name, but the strings are equal.
		/// </summary>
		public const string CHAT_MESSAGE = "CHAT_MESSAGE";
		public const string CASH_PRIZE = "CASH_PRIZE";
		/// <summary>
		/// Holds BONUS_CHIPS rather than BONUS. JsonField.BONUS_CHIPS is defined from this
		/// constant, so changing the value here changes both.
		/// </summary>
		public const string BONUS = "BONUS_CHIPS";
		public const string WINNING = "WINNING";
		public const string BANNER_IMAGE = "BANNER_IMAGE";
		public const string BANNER_STATUS = "BANNER_STATUS";
		public const string BANNER_LINK = "BANNER_LINK";
		public const string TOURNAMENT_ID = "TOURNAMENT_ID";
		public const string TOURNAMENT_TITLE = "TOURNAMENT_TITLE";
		public const string TOURNAMENT_LIST = "TOURNAMENT_LIST";
		public const string TOURNAMENT_TYPE = "TOURNAMENT_TYPE";
		public const string TOURNAMENT_ENTRY = "TOURNAMENT_ENTRY";
		public const string TOURNAMENT_CASH_PRIZE = "TOURNAMENT_CASH_PRIZE";
		public const string TOURNAMENT_DESCRIPTION = "TOURNAMENT_DESCRIPTION";
		public const string TOURNAMENT_NUM_PRIZE = "TOURNAMENT_NUM_PRIZE";
		public const string TOURNAMENT_MAX_PLAYERS = "TOURNAMENT_MAX_PLAYERS";
		public const string TOURNAMENT_STATUS = "TOURNAMENT_STATUS";
		public const string TOURNAMENT_DATE_TIME = "TOURNAMENT_DATE_TIME";
		public const string TOURNAMENT_REGISTERED_PLAYER_COUNT = "TOURNAMENT_REGISTERED_PLAYER_COUNT";
		public const string TOURNAMENT_LEVEL_INFO = "TOURNAMENT_LEVEL_INFO";
		public const string TOURNAMENT_LEVEL_TITLE = "TOURNAMENT_LEVEL_TITLE";
		public const string TOURNAMENT_LEVEL_START_TIME = "TOURNAMENT_LEVEL_START_TIME";
		public const string TOURNAMENT_LEVEL_DURATION = "TOURNAMENT_LEVEL_DURATION";
		public const string TOURNAMENT_REG_START_DATE = "TOURNAMENT_REG_START_DATE";
		public const string TOURNAMENT_NUM_LEVELS = "TOURNAMENT_NUM_LEVELS";
		public const string TOURNAMENT_LEVEL_BET = "TOURNAMENT_LEVEL_BET";
		public const string TOURNAMENT_LEVEL_QUALIFY = "TOURNAMENT_LEVEL_QUALIFY";
		public const string TOURNAMENT_LEVEL_REBUY = "TOURNAMENT_LEVEL_REBUY";
		public const string TOURNAMENT_LEVEL_RELOAD = "TOURNAMENT_LEVEL_RELOAD";
		public const string TOURNAMENT_PRIZE_INFO = "TOURNAMENT_PRIZE_INFO";
		public const string TOURNAMENT_LEADER_BOARD_PLAYER_LIST = "TOURNAMENT_LEADER_BOARD_PLAYER_LIST";
		public const string TOURNAMENT_PLAYER_CHIPS = "TOURNAMENT_PLAYER_CHIPS";
		public const string TOURNAMENT_PLAYER_RANK = "TOURNAMENT_PLAYER_RANK";
		public const string TOURNAMENT_TABLE_GAME_DETAIL_LIST = "TOURNAMENT_TABLE_GAME_DETAIL_LIST";
		public const string TOURNAMENT_GAME_HIGH_CHIPS = "TOURNAMENT_GAME_HIGH_CHIPS";
		public const string TOURNAMENT_GAME_LOW_CHIPS = "TOURNAMENT_GAME_LOW_CHIPS";
		public const string IS_REGISTERED_IN_TOURNAMENT = "IS_REGISTERED_IN_TOURNAMENT";
		public const string TOURNAMENT_LEVEL_CURRENT_TIME = "TOURNAMENT_LEVEL_CURRENT_TIME";
		public const string TOURNAMENT_MIN_CHIPS_FOR_NEXT_GAME = "TOURNAMENT_MIN_CHIPS_FOR_NEXT_GAME";
		public const string TOURNAMENT_MIN_CHIPS_FOR_NEXT_LEVEL = "TOURNAMENT_MIN_CHIPS_FOR_NEXT_LEVEL";
		/// <summary>
		/// Same value as REAL_CHIPS above; both name the one REALS_CHIPS field.
		/// </summary>
		public const string REALS_CHIPS = "REALS_CHIPS";
		public const string TOURNAMENT_PLAYER_STATUS = "TOURNAMENT_PLAYER_STATUS";
		public const string TOURNAMENT_USER_REG_DATE = "TOURNAMENT_USER_REG_DATE";
		public const string GAME_CATEGORY_TYPE = "GAME_CATEGORY_TYPE";
		public const string DETAIL = "DETAIL";
		public const string MESSAGE = "MESSAGE";
		public const string MESSAGE_TIME = "MESSAGE_TIME";
		public const string GAME_HISTORY_LIST = "GAME_HISTORY_LIST";
		public const string GAME_NET_CHIPS = "GAME_NET_CHIPS";
		public const string POINT_CHIPS = "POINT_CHIPS";
		public const string OLD_PASSWORD = "OLD_PASSWORD";
		public const string NEW_PASSWORD = "NEW_PASSWORD";
		public const string DISCONNECTED_ROOM_LIST = "DISCONNECTED_ROOM_LIST";
		public const string DISCONNECTED_USER_CARD_GROUPS = "DISCONNECTED_USER_CARD_GROUPS";
		public const string USER_CURRENT_GAME_COUNTER = "USER_CURRENT_GAME_COUNTER";
		public const string GAME_START_DELAY_TIME = "GAME_START_DELAY_TIME";
		public const string PASSCODE = "PASSCODE";
		public const string PRIVATE_TABLE_LIST = "PRIVATE_TABLE_LIST";
		public const string CREATED_TIME = "CREATED_TIME";
		public const string REG_TABLE = "REG_TABLE";
		public const string GAME_STATUS = "GAME_STATUS";
		public const string PRIVATE_TABLE_ID = "PRIVATE_TABLE_ID";
		public const string INVITED_USERS_IN_PRIVATE_TABLE = "INVITED_USERS_IN_PRIVATE_TABLE";
		public const string POOL_GAME_USER_LIST = "POOL_GAME_USER_LIST";
		public const string USER_TOTAL_GAME_COUNT = "USER_TOTAL_GAME_COUNT";
		public const string REMAINING_POOL_PRIZE = "REMAINING_POOL_PRIZE";
		public const string TOURNAMENT_STARTING_STACK = "TOURNAMENT_STARTING_STACK";
		public const string TOURNAMENT_STATUS_MSG = "TOURNAMENT_STATUS_MSG";
		public const string CLOSE_DECK_CARD_SIZE = "CLOSE_DECK_CARD_SIZE";
	}
    /// <summary>
    /// Eleven player status strings. Application.PLAYING re-exports six of them under other names,
    /// and ACTIVE and FINISH_RESULT share their text with Param members.
    /// </summary>
    public class UserStatus
    {
        public const string ACTIVE = "ACTIVE";
        public const string DEACTIVE = "DEACTIVE";
        public const string REMOVED = "REMOVED";
        public const string ADDED = "ADDED";
        public const string FINISH_RESULT = "FINISH_RESULT";
        /// <summary>
        /// DROP, MIDDLE_DROP, FULL_DROP and HALF_DROP are four separate values. A test that
        /// compares only against DROP does not match the other three.
        /// </summary>
        public const string DROP = "DROP";
        public const string MIDDLE_DROP = "MIDDLE_DROP";
        public const string FULL_DROP = "FULL_DROP";
        public const string HALF_DROP = "HALF_DROP";
        public const string WRONG_SHOW = "WRONG_SHOW";
        public const string WINNER = "WINNER";
    }
    /// <summary>
    /// Both values end in LOCALION, spelled as shown, and GamePosition re-exports them. Any
    /// comparison has to use this exact text.
    /// </summary>
    public class CardLocation
    {
        public const string DECK = "DECK_LOCALION";
        public const string DISCARD = "DISCARD_LOCALION";
    }
    public class CardDrawType
    {
        public const string DISCARDED = "DISCARDED";
        public const string NONE = "NONE";
    }
    /// <summary>
    /// PFC and PFF are short codes, while the other two values are whole words. KeyValue has labels
    /// only for PFC and PFF, so KeyValue.value(PLAY_FOR_PRIVATE) returns PRIVATE_TABLE unchanged.
    /// </summary>
    public class GameType
    {
        public const string PLAY_FOR_CASH = "PFC";
        public const string PLAY_FOR_FUN = "PFF";
        public const string PLAY_FOR_PRIVATE = "PRIVATE_TABLE";
        public const string PLAY_FOR_TURNA = "TOURNAMENT";
    }
    /// <summary>
    /// The first six codes name table formats. The last five hold the same lower-case values as
    /// TournamentType's five members, so a string such as cash equals both GameSubType.CASH and
    /// TournamentType.CASH_TOURNAMENT. The value alone cannot tell them apart.
    /// </summary>
    public class GameSubType
    {
        public const string POINTS_RUMMY = "PRJ";
        /// <summary>
        /// Pool codes are digit strings. An int 201 has to be turned into the text 201 before it
        /// can equal POOL_201.
        /// </summary>
        public const string POOL_201 = "201";
        public const string POOL_101 = "101";
        public const string BEST_OF_2 = "BT2";
        public const string BEST_OF_3 = "BT3";
        public const string GUN_SHOT = "GUN";
        /// <summary>
        /// These five values are lower-case, unlike the upper-case codes above. Comparing them with
        /// an upper-cased string, such as CASH, finds no match.
        /// </summary>
        public const string CASH = "cash";
        public const string FREE_ENTRY = "free";
        public const string GIFTS = "gift";
        public const string DAMAKA = "damaka";
		public const string FST_RUMMY_POINTS = "1strummy";
	}

    /// <summary>
    /// Three-letter table status codes. REGISTERING holds REG, the same text as UserLevel.REGULER,
    /// so KeyValue.value(TableStatus.REGISTERING) returns Regular, the label stored for that user
    /// level.
    /// </summary>
    public class TableStatus
    {
        public const string OPEN = "OPN";
        public const string REGISTERING = "REG";
        public const string SEATING = "STG";
        public const string PLAYING = "PLY";
    }
    /// <summary>
    /// Same five values as the last five GameSubType members. Comparisons between the two classes
    /// keep matching only while both sides change together.
    /// </summary>
    public class TournamentType
    {
        public const string CASH_TOURNAMENT = "cash";
        public const string FREE_ENTRY_TOURNAMENT = "free";
        public const string GIFT_TOURNAMENT = "gift";
        public const string DHAMAKA_TOURNAMENT = "damaka";
        public const string FIRST_RUMMY_POINTS_TOURNAMENT = "1strummy";
	}
    /// <summary>
    /// Each event name equals its constant's name. PLAYER_TURN, RESULT_CARD, VALIDATING_CARDS,
    /// CHIPS_NEEDED and TOURNAMENT_LEVEL_GAP share text with members of other classes here.
    /// GameState.TOURNAMENT_LEVEL_GAP is defined from this class, so an edit to that value moves
    /// both.
    /// </summary>
    public class EventType
    {
        public const string WELCOME_BANNER_EVENT = "WELCOME_BANNER_EVENT";
        public const string USER_JOIN_ROOM = "USER_JOIN_ROOM";
        public const string USER_LEAVE_ROOM = "USER_LEAVE_ROOM";
        public const string TOTAL_USER_AND_TABLE_COUNT = "TOTAL_USER_AND_TABLE_COUNT";
        public const string WAITING_FOR_PLAYER = "WAITING_FOR_PLAYER";
        public const string WAITING_FOR_GAME_TO_START = "WAITING_FOR_GAME_TO_START";
        public const string CUT_FOR_SEAT = "CUT_FOR_SEAT";
        public const string DISTRIBUTE_CARD = "DISTRIBUTE_CARD";
        public const string PLAYER_TURN = "PLAYER_TURN";
        public const string BANK_TIMER = "BANK_TIMER";
        public const string PLAYER_PACKED = "PLAYER_PACKED";
        public const string PLAYER_DISCONNECTED = "PLAYER_DISCONNECTED";
        public const string PLAYER_DROP = "PLAYER_DROP";
        public const string PLAYER_LEAVED = "PLAYER_LEAVED";
        public const string RESULT_CARD = "RESULT_CARD";
        public const string BANNER_EVENT = "BANNER_EVENT";
        public const string WAITING_GAME_RESULT = "WAITING_GAME_RESULT";
        public const string GAME_RESULT = "GAME_RESULT";
        public const string WAITING_NEXT_GAME = "WAITING_NEXT_GAME";
        public const string GAME_PLAYER_LIST_UPDATED = "GAME_PLAYER_LIST_UPDATED";
        public const string VALIDATING_CARDS = "VALIDATING_CARDS";
        public const string CHIPS_NEEDED = "CHIPS_NEEDED";
        public const string USER_SEATED_OUT = "USER_SEATED_OUT";
        public const string QUIT_FROM_GAME = "QUIT_FROM_GAME";
        public const string UPDATED_USER_CHIPS_EVENT = "UPDATED_USER_CHIPS_EVENT";
        public const string TABLE_MESSAGE = "TABLE_MESSAGE";
        public const string RECONNECT_USER_GAME_LIST = "RECONNECT_USER_GAME_LIST";
        public const string PLAYER_ELIMINATED_FROM_GAME = "PLAYER_ELIMINATED_FROM_GAME";
        public const string PLAYER_WIN_GAME_EVENT = "PLAYER_WIN_GAME_EVENT";
        public const string GAME_MESSAGE_EVENT = "GAME_MESSAGE_EVENT";
        public const string GAME_VALUES = "GAME_VALUES";
        public const string MANUAL_SPLIT_BET_EVENT = "MANUAL_SPLIT_BET_EVENT";
        public const string INFO_MSG = "INFO_MSG";
        public const string SAVE_BET_AND_SPLIT = "SAVE_BET_AND_SPLIT";
        public const string REMATCH_REQUEST = "REMATCH_REQUEST";
        public const string REMATCH_REQUEST_ACCEPTED = "REMATCH_REQUEST_ACCEPTED";
        public const string REJOIN_GAME_EVENT = "REJOIN_GAME_EVENT";
        public const string TOURNAMENT_LEVEL_GAP = "TOURNAMENT_LEVEL_GAP";
        /// <summary>
        /// Name and value are both spelled TOURNAMEMT, as in
        /// ClientRequestType.TOURNAMEMT_LEVEL_DATA_EVENT, and the text is matched exactly.
        /// </summary>
        public const string TOURNAMEMT_FINISHED = "TOURNAMEMT_FINISHED";
        public const string GAME_PLAYER_LIST_UPDATED_DATA = "GAME_PLAYER_LIST_UPDATED_DATA";
        public const string DECK_SHUFFLED = "DECK_SHUFFLED";
        public const string LOG_OUT_USER = "LOG_OUT_USER";

        
        public const string IMAGE_UPLOAD_EVENT = "IMAGE_UPLOAD_EVENT";
	}

    /// <summary>
    /// Results are carried as the upper-case words TRUE and FALSE, not as bool. bool.ToString()
    /// gives True, so true.ToString() == TRUE is false; a flag has to be mapped to these strings
    /// explicitly. Application.TRUE, Application.FALSE and ResponseValue.FALSE are defined from
    /// these two.
    /// </summary>
    public class ResultType
    {
        public const string TRUE = "TRUE";
        public const string FALSE = "FALSE";
    }


    /// <summary>
    /// Result codes kept as digit strings. Only RESULT_SUCCESS, 200, has an alias,
    /// StatusCode.SUCCESS. Codes 101 to 105 share names with texts in Message, except
    /// INVALID_USERNAME_OR_PASSWORD, whose text is named Message.INVALID_USERNANME_OR_PASSWORD.
    /// </summary>
    public class Opcode
    {
        public const string USERNAME_AND_EMAIL_ALREADY_EXIST = "101";
        public const string USERNAME_ALREADY_EXIST = "102";
        public const string EMAIL_ALREADY_EXIST = "103";
        public const string INVALID_USERNAME_OR_PASSWORD = "104";
        public const string INVALID_USER = "105";
        public const string RESULT_SUCCESS = "200";
        /// <summary>
        /// The text 201 here equals GameSubType.POOL_201, so only the context in which a string is
        /// read separates a result code from a pool code.
        /// </summary>
        public const string DATA_VALIDATION_ERROR = "201";
    }
    /// <summary>
    /// Some texts begin or end with a space, and CONNECTING_TO_SERVER ends with a newline; these
    /// characters are part of any joined result. Messages further down holds another set with some
    /// texts repeated word for word. WAIT_FOR_PLAYER matches Messages.WAITING_FOR_PLAYER, and
    /// GAME_START_IN_SECONDS matches Messages.GAME_STATR_IN. Editing one copy leaves the other as
    /// it was.
    /// </summary>
    public class Message
    {
        public const string USERNAME_AND_EMAIL_ALREADY_EXIST = "User Name & Email Id both exists. Please enter again.";
        public const string USERNAME_ALREADY_EXIST = "User Name already exist. Please enter again";
        public const string EMAIL_ALREADY_EXIST = "Email Id already exist. Please enter again.";
        public const string INVALID_DATA = "Invalid data";
        public const string REGISTRATION_SUCCESSFULL = "Registered successfully";
        /// <summary>
        /// WAIT and PROCESSING hold identical text.
        /// </summary>
        public const string WAIT = "Processing...";
        public const string INVALID_USERNANME_OR_PASSWORD = "Invalid User Name or Password.";
        public const string LOGIN_SUCCESSFULL = "Login successfully.";
        public const string RE_NEW_PASSWORD = "Re-Typed Password not match";
        public const string OLD_PASSWORD = "Required old password";
        public const string NEW_PASSWORD = "Required new password";
        public const string CONFIRM_PASSWORD = "Required confirm password";
        public const string INVALID_USER = "Invalid User.";
        public const string USERINFO_FETCHED_SUCCESSFULL = "User Info fetched successfully";
        public const string LOGOUT_SUCCESSFULL = "Logout successfully";
        public const string CANNOT_OPEN_MORE_THEN_3_WINDOW = "You cannot open more than three game window.";
        /// <summary>
        /// INSUFFICIANT_REALCHIPS1 ends with a space, and INSUFFICIANT_REALCHIPS2 begins and ends
        /// with one. Joined around a balance of 50 and a point value of 2, they read Oop's Your
        /// cash balances of INR 50 is not sufficient to join a game of the selected point value 2.
        /// </summary>
        public const string INSUFFICIANT_REALCHIPS1 = "Oop's Your cash balances of INR ";
        public const string INSUFFICIANT_REALCHIPS2 = " is not sufficient to join a game of the selected point value ";
        public const string INSUFFICIANT_PLAYCHIPS = "You have not enough play cash for play this game.";
        public const string ENTER_LESS_AMOUNT = "Please Enter an amount less then your balance.";
        public const string CLOSE_GAME_WINDOW_BEFORE_LOGOUT = "Please close the game windows before you logout.";

        /// <summary>
        /// The trailing newline starts any appended text on a new line. RECONNECTING_TO_SERVER
        /// below also holds an embedded newline.
        /// </summary>
        public const string CONNECTING_TO_SERVER = "Connecting to server. \n";
        public const string RECONNECTING_TO_SERVER = "Server not responding.\nReConnecting to server...";
        public const string LOGOUT_CONFIRMATION = "Are you sure you want to logout?";
        public const string LEAVE_TABLE_CONFIRMATION = "Are you sure you want to leave table?";
        public const string WAIT_FOR_PLAYER = "Please wait till another player(s) joins.";
        public const string SHOW_CARD_CONFIRM = "Are you sure you want to finish?";
        public const string TABLE_END = "This table has been finished. Choose another table for watch";
        public const string INIT_TABLE_DATA = "Please wait while setup table.";
        public const string GAME_START_IN_SECONDS = "Game will start in";
        public const string OUT_OF_SEAT = "You have been seated out.";
        public const string SIGN_UP_SUCCESS = "Registration successful";
        public const string WATCHER_JOIN_FAILED = "Sorry, Running table is not finding In this game, please choose another game for watch";
        public const string LOGIN_PROGRESS = "Login...";
        public const string PASSWORD_CHANGE_PROGRESS = "Password Changing...";
        public const string REGISTRATION_PROGRESS = "Registration...";
        public const string JOIN_PROGRESS = "Joining Table...";
        public const string LOGOUT_PROGRESS = "Logout...";
        public const string TOURNAMENT_REG_CLOSE = "Registration closed of this Tournament.";
        public const string TABLE_OPEN_FOR_JOIN = "Table open for join at ";
        public const string TABLE_EXPIRED = "Table is expired.\nPlease create new table.";
        public const string UPGRADE_LEVEL = "You can not register on this tounament.\n Please upgrade your level";
        public const string DROP_CONFIRM = "Are you sure you want to drop game?";
        public const string JOKER_NOT_PICK = "Joker can't pick from discard deck.";
        public const string REJOIN_MESSAGE = "You are eliminated from this game. Do you want to join same type game?";
        public const string REJOIN_CURRENT_MESSAGE = "Do you want to rejoin current table?";
        public const string DECLARE_CONFIRM = "Are you sure you want to declare?";
        public const string SLOW_NETWORK_AUTO_PLAY = "Network is slow. Now you are in auto play mode.";
        public const string DISCONNECT_MESSAGE = "Ooops. You have been disconnected. Your game has been set to auto play. Click on Join Back when you are back online.";
        public const string PROCESSING = "Processing...";
        public const string WAIT_FOR_YOUR_TURN = "Wait for your turn";
        public const string DISCARD_CARD_FROM_HAND = "Please discard a card from your hand";
        public const string DISCARD_CARD_SELETCT_FROM_HAND = "Please select a card for discard from your hand";
	}
    /// <summary>
    /// IP, PORT, GUEST_TEMP_PASSWORD and ZoneName are static and may be reassigned at run time. The
    /// host names and the four port numbers are const. PORT starts equal to TCP_PORT and UDP_PORT,
    /// but reassigning PORT leaves both const values unchanged.
    /// </summary>
    public class ServerConfig
    {
        public static string IP = "127.0.0.1";
        public static int PORT = 9933;
        public static string GUEST_TEMP_PASSWORD = "";
        public static string ZoneName = "FirstRummyZone";

        /// <summary>
        /// DEVELOPMENT_HOST and PRODUCTION_HOST hold the same value, so choosing either gives the
        /// same host.
        /// </summary>
        public const string DEVELOPMENT_HOST = "192.168.1.122";
        public const string PRODUCTION_HOST = "192.168.1.122";


        public const int TCP_PORT = 9933;
        public const int UDP_PORT = 9933;
        /// <summary>
        /// WS_PORT and WSS_PORT are equal to each other and differ from the TCP and UDP ports
        /// above.
        /// </summary>
        public const int WS_PORT = 8080;
        public const int WSS_PORT = 8080;
    }
    /// <summary>
    /// Table states as bytes. The first sixteen members take the values 0 to 15, once each, in
    /// declaration order. The members after them are aliases that reuse those values, plus three
    /// strings. Because an alias equals its original, C# rejects a switch that lists both as case
    /// labels, reporting duplicate case values.
    /// </summary>
    public class GameState
    {
        /// <summary>
        /// A new state added after EXIT_GAME would take 16, well inside a byte's range of 0 to 255.
        /// </summary>
        public const byte WAITTING_FOR_PLAYER = 0;
        public const byte WAITTING_FOR_SATRT_GAME = 1;
        public const byte CUT_FOR_SEAT = 2;
        public const byte CARD_DISTRIBUTE = 3;
        public const byte CARD_PICK = 4;
        public const byte PLAYER_TURN = 5;
        public const byte BANK_TIMER = 6;
        public const byte PLAYER_DISCONNECT = 7;
        public const byte RESULT_STATE = 8;
        public const byte VALIDATING_CARD = 9;
        public const byte SHOW_CARD = 10;
        public const byte PLAYER_PACK = 11;
        public const byte WAITTING_GAME_RESULT = 12;
        public const byte GAME_RESULT = 13;
        public const byte WAITTING_FOR_NEXT_GAME = 14;
        public const byte EXIT_GAME = 15;
        /// <summary>
        /// Each alias is defined from an original above. WAITING_FOR_PLAYER equals
        /// WAITTING_FOR_PLAYER, 0, and IN_GAME_LEVE equals EXIT_GAME, 15. Changing an original
        /// changes its alias too.
        /// </summary>
        public const byte WAITING_FOR_PLAYER = WAITTING_FOR_PLAYER;
        public const byte WAITING_FOR_GAME_START = WAITTING_FOR_SATRT_GAME;
        public const byte PICK_CARD = CARD_PICK;
        public const byte TIMER_TURN = BANK_TIMER;
        public const byte DISCONNECT_PLAYER = PLAYER_DISCONNECT;
        public const byte WAITING_GAME_RESULT = WAITTING_GAME_RESULT;
        public const byte WAITING_FOR_NEXT_GAME = WAITTING_FOR_NEXT_GAME;
        public const byte IN_GAME_LEVE = EXIT_GAME;
        /// <summary>
        /// INITIALIZE is a string, not a byte, so it never equals any numeric state. The last two
        /// members are strings taken from StateMode and EventType.
        /// </summary>
        public const string INITIALIZE = "Initialize";
        public const string DEFAULT_USER_TURN_TIMER = StateMode.DEFAULT_USER_TURN_TIMER;
        public const string TOURNAMENT_LEVEL_GAP = EventType.TOURNAMENT_LEVEL_GAP;
    }
    /// <summary>
    /// VALIDATING_CARDS holds the same text as EventType.VALIDATING_CARDS.
    /// GameState.DEFAULT_USER_TURN_TIMER is defined from this class's first member.
    /// </summary>
    public class StateMode
    {
        public const string DEFAULT_USER_TURN_TIMER = "DEFAULT_USER_TURN_TIMER";
        public const string VALIDATING_CARDS = "VALIDATING_CARDS";
        public const string SENDING_MELD_CARD_REQUEST = "SENDING_MELD_CARD_REQUEST";
    }
    public class UserType
    {
        public const string NONE_USER = "NONE_USER";
        public const string SPECTATOR_USER = "SPECTATOR_USER";
    }
    /// <summary>
    /// REGULER holds REG, which KeyValue maps to Regular; the other level codes appear only as keys
    /// in KeyValue's table. MAX_POINTS is a float, 20000f, so an int compared with it is converted
    /// to float implicitly.
    /// </summary>
    public class UserLevel
    {
        public const string REGULER = "REG";
        public const float MAX_POINTS = 20000f;
    }
    /// <summary>
    /// All addresses here are built from BASE_URL. They are static fields, initialized in textual
    /// order at or before the first read of any of them, so ServerManager.Instance must already
    /// exist at that point. If that read throws, the runtime raises TypeInitializationException,
    /// and every later use of SiteUrl fails the same way.
    /// </summary>
    public class SiteUrl
    {
		public static string BASE_URL = (ServerManager.Instance.isSSLEnabled() ? "https://" : "http://") + ServerManager.Instance.getDefaultHost();
        /// <summary>
        /// Each address is BASE_URL followed by a path starting with a slash. If the host ever
        /// ended in a slash, every address would contain a double slash.
        /// </summary>
        public static string GAME_SERVER_LOGIN_CHECK = BASE_URL + "/v1/apis/registerGameUser";
        public static string KYC_UPDATE_URL = BASE_URL + "/users/webpages/kyc";
        public static string BONUS_DETAIL_URL = BASE_URL + "/users/webpages/redeem-chips";
        /// <summary>
        /// MESSAGE_URL and MY_INBOX_URL build the same address, as do GAME_RULE_URL with
        /// GAME_TOURNA_INFO_URL and GET_TERMS_CONDITION with GET_PRIVACY_POLICY.
        /// </summary>
        public static string MESSAGE_URL = BASE_URL + "/users/webpages/inbox";
        public static string MY_ACCOUNT_URL = BASE_URL + "/users/webpages/my-account";
        public static string MY_INBOX_URL = BASE_URL + "/users/webpages/inbox";
        public static string PROFILE_UPDATE_URL = BASE_URL + "/users/webpages/profile";
        public static string BUY_CHIP_URL = BASE_URL + "/users/webpages/buy-chips";
        public static string BUY_CHIP_WITH_CASH_URL = BASE_URL + "/users/webpages/buy-chipsgl";
        public static string BUY_CHIP_WITH_CASH_OPTION_URL = BASE_URL + "/users/webpages/addChips";
        public static string GAME_RULE_URL = BASE_URL + "/pages/cms/rules";
        public static string GAME_TOURNA_INFO_URL = BASE_URL + "/pages/cms/rules";
        public static string REFER_AND_EARN_URL = BASE_URL + "/users/webpages/refer-and-earn";
        public static string PROMOTION_URL = BASE_URL + "/pages/cms/promotions";
        public static string CONTACT_US_URL = BASE_URL + "/pages/contact";
        public static string HOW_TO_DISCARD_URL = BASE_URL + "/pages/cms/how-to-play";
        /// <summary>
        /// HOW_TO_DRAW_URL, HOW_TO_GROUP_URL and HOW_TO_SHOW_URL copy HOW_TO_DISCARD_URL's value
        /// when initialized, so reassigning HOW_TO_DISCARD_URL later leaves them unchanged. They
        /// must stay declared after it, because a static string field read before its initializer
        /// runs is still null.
        /// </summary>
        public static string HOW_TO_DRAW_URL = HOW_TO_DISCARD_URL;
        public static string HOW_TO_GROUP_URL = HOW_TO_DISCARD_URL;
        public static string HOW_TO_SHOW_URL = HOW_TO_DISCARD_URL;
        public static string WATCH_DEMO_URL = BASE_URL + "/pages/cms/demo";
        public static string TERMS_CONDITION = BASE_URL + "/pages/cms/terms-of-services";
        public static string TERMS_CONDITION_CONTENT = BASE_URL + "/pages/cmsPages/terms-of-services";
        public static string PRIVACY_POLICY = BASE_URL + "/pages/cms/privacy-policy";
        public static string PRIVACY_POLICY_CONTENT = BASE_URL + "/pages/cmsPages/privacy-policy";
        public static string FORGOT_PASSWORD = BASE_URL + "/v1/apis/forgotpassword";
        public static string VARIFICATION_EMAIL_RESEND = BASE_URL + "/v1/apis/resendemail";
        public static string VARIFICATION_MOBILE_RESEND_OTP = BASE_URL + "/v1/apis/resendOtp";
        public static string VARIFICATION_MOBILE_OTP = BASE_URL + "/v1/apis/otpVerify";
        /// <summary>
        /// Takes MY_ACCOUNT_URL's value once, at initialization; later reassignments of
        /// MY_ACCOUNT_URL do not reach it.
        /// </summary>
        public static string ACE_POINT_URL = MY_ACCOUNT_URL;
        public static string MATAINANCE_URL = BASE_URL + "/v1/apis/get-app-version";
        public static string FCM_URL = BASE_URL + "/v1/apis/storeDeviceToken";
        public static string REFERAL_DATA_SEND_ON_SOCIAL = BASE_URL + "/v1/apis/removeLoginUserAllData";
		public static string GET_CASH_DEPOSIT_LIST = BASE_URL + "/v1/apis/getCashRewards";
		public static string GET_DAILY_FREE_CASH_LIST = BASE_URL + "/v1/apis/getDailyFunChipsData"; 
		public static string GET_DAILY_FREE_CASH_COLLECT = BASE_URL + "/v1/apis/ClaimRewardsPoints"; 
        public static string GET_TERMS_CONDITION = BASE_URL + "/v1/apis/cmsPage";
        public static string GET_PRIVACY_POLICY = BASE_URL + "/v1/apis/cmsPage";
        public static string MORE_DETAIL = BASE_URL + "/pages/offers";
		
	}
    /// <summary>
    /// Class is used to return string value for given string constant
    /// </summary>
    public class KeyValue
    {
        /// <summary>
        /// Fourteen entries: six user level codes, six game sub-types and two game types. The
        /// collection initializer adds entries one at a time, so a key listed twice throws
        /// ArgumentException during type initialization and leaves KeyValue unusable. The default
        /// comparer is case-sensitive, so prj finds nothing.
        /// </summary>
        private static Dictionary<string, string> dictionary = new Dictionary<string, string> {
			{ UserLevel.REGULER, "Regular" },
            { "SLR", "Silver" },
            { "BRZ", "Bronze" },
            { "GLD", "Gold" },
            { "PLM", "Platinum" },
            { "PLP", "Platinum+" },
            { GameSubType.POINTS_RUMMY, "Points Rummy" },
			{ GameSubType.POOL_201, "201 Pool" },
            { GameSubType.POOL_101, "101 Pool" },
            { GameSubType.BEST_OF_2, "2 Rounds" },
            { GameSubType.BEST_OF_3, "3 Rounds" },
            { GameSubType.GUN_SHOT, "Gun Rummy" },
            { GameType.PLAY_FOR_CASH, "Cash" },
            { GameType.PLAY_FOR_FUN, "Practice" }
        };
        /// <summary>
        /// Function get value of requested key and return value
        /// </summary>
        /// <param name="key"> key Value.</param>
        /// <returns>The value.</returns>
        public static string value(string key)
        {
            // Starts with the key itself, so a code missing from the table comes back unchanged.
            // KeyValue.value(GameSubType.BEST_OF_3) returns 3 Rounds, while
            // KeyValue.value(GameSubType.CASH) returns cash.
            string val = key;
            // A null key makes ContainsKey throw ArgumentNullException instead of returning the
            // key.
            if (dictionary.ContainsKey(key))
            {
                val = dictionary[key];
            }
            return val;
        }
    }
    /// <summary>
    /// Tournament statuses kept as the digit strings 0 to 8. Matching a status needs string
    /// equality. While every value is a single digit, ordinal string order equals numeric order,
    /// but a two-digit status would sort before 2 unless parsed.
    /// </summary>
    public class TournamentStatus
    {
        public const string ANNOUNCED = "0";
        public const string OPEN_FOR_REGISTRATION = "1";
        public const string FULL = "2";
        public const string CLOSE_FOR_REGISTRATION = "3";
        public const string CREATING_TABLES = "4";
        public const string RUNNING = "5";
        public const string COMPLETED = "6";
        public const string REJECTED = "7";
        public const string DEACTIVED = "8";
    }
    /// <summary>
    /// MAX_LAG_VALUE is a static int, 800, and can be reassigned at run time; every other member is
    /// const. Inside Constants, this class's name hides UnityEngine.Application, so code there must
    /// write the full UnityEngine.Application to reach Unity's type.
    /// </summary>
    public class Application
    {
        public static int MAX_LAG_VALUE = 800;
        public const string TRUE = ResultType.TRUE;
        public const string FALSE = ResultType.FALSE;
        public const string OPCODE = Param.OPCODE;
        public const string RESULT_MESSAGE = Param.RESULT_MESSAGE;
        public const string USER_FULL_NAME = Param.USER_FULL_NAME;
        public const string TOURNAMENT = GameType.PLAY_FOR_TURNA;
        /// <summary>
        /// PROJAPOT is another name for PRJ, POINT_POOL_2 and POINT_POOL_3 are BT2 and BT3, and GUN
        /// holds GUN. All follow GameSubType if those values change.
        /// </summary>
        public const string PROJAPOT = GameSubType.POINTS_RUMMY;
        public const string POINT_POOL_2 = GameSubType.BEST_OF_2;
        public const string POINT_POOL_3 = GameSubType.BEST_OF_3;
        public const string GUN = GameSubType.GUN_SHOT;
        /// <summary>
        /// USER_STATUS values of a seated player; PLAY is the active status.
        /// </summary>
        public class PLAYING
        {
            public const string PLAY = UserStatus.ACTIVE;
            public const string FINISH_RESULT = UserStatus.FINISH_RESULT;
            public const string WINNER = UserStatus.WINNER;
            public const string WRONG_SHOW = UserStatus.WRONG_SHOW;
            public const string DROP = UserStatus.DROP;
            public const string MIDDLE_DROP = UserStatus.MIDDLE_DROP;
        }
        /// <summary>
        /// Written as CURRENT_GAME_STATE, which spectatorSetup parses as a number (0 = waiting).
        /// </summary>
        public class SPECTATOR_GAME_STATE
        {
            public const byte NOT_STARTED = GameState.WAITTING_FOR_PLAYER;
        }
    }
    /// <summary>
    /// Static strings, not const, so they cannot appear as switch case labels, and any code may
    /// reassign them.
    /// </summary>
    public class PlayerChoice
    {
        public static string NONE = "NONE";
        public static string OK = "OK";
        public static string CANCEL = "CANCEL";
    }
    /// <summary>
    /// Scene names exactly as stored; Game holds 2_Dashboard, so constant name and scene name
    /// differ. Being static, these also cannot serve as case labels.
    /// </summary>
    public class Scenes
    {
        public static string Splash = "0_Splash";
        public static string Login = "1_Login";
        public static string Game = "2_Dashboard";
    }
    /// <summary>
    /// Flags as digit strings 0 to 4, plus NONE as -1. Being strings, NONE matches only the text
    /// -1, never an int. OK_FOR_ANY_THING here holds 4, while Param.OK_FOR_ANY_THING holds the
    /// words OK_FOR_ANY_THING, so the two are unrelated values.
    /// </summary>
    public class SaveSplitFlag
    {
        public static string AUTO_SPLIT = "0";
        public static string SAVE_BET = "1";
        public static string SAVE_SPLIT = "2";
        public static string MANUAL_SPLIT = "3";
        public static string OK_FOR_ANY_THING = "4";
        public static string NONE = "-1";
    }
	/// <summary>
	/// Reading LINK_TO_SHARE calls DashboardController.getUserStatic() and reads referCode, so a
	/// user object must be available at that moment. The finished text is passed through
	/// UnityWebRequest.EscapeURL, which escapes it for use in a URL.
	/// </summary>
	public class Share
	{
		
		public static string TITLE = "Title";
		public static string SUBJECT = "Subject";
		/// <summary>
		/// Package identifiers are matched exactly. The full, lite, messenger and messenger lite
		/// identifiers are four separate values, so targeting one does not cover the others.
		/// </summary>
		public static string WHATSAPP_PACKAGE = "com.whatsapp";
		public static string FACEBOOK_PACKAGE_APP = "com.facebook.katana";
		public static string FACEBOOK_PACKAGE_LITE_APP = "com.facebook.lite";
		public static string FACEBOOK_PACKAGE_MESSENGER = "com.facebook.orca";
		public static string FACEBOOK_PACKAGE_MESSENGER_LITE = "com.facebook.mlite";
		/// <summary>
		/// This text is built at each read, with the referral code of the signed-in user.
		/// </summary>
		public static string LINK_TO_SHARE => UnityWebRequest.EscapeURL("Hey, join me on Tablewise and enjoy the game fun\nDownload through my referral link- https://tablewise.example/pages/promotional or use my code "+ DashboardController.getUserStatic().referCode + "\n*100% bonus on first deposit upto Rs.12250/-\n*Unlimited free withdrawals\n*Best gaming experience\n*Refer and Earn cash upto Rs.12000/-");

		
	}


    /// <summary>
    /// Message data keys used by the game board, grouped by use. Each value equals its name, as in
    /// Param.
    /// </summary>
    public class ApiKey
    {
        /// <summary>
        /// Its only key, USER_NAME, holds the same text as Param.USER_NAME.
        /// </summary>
        public class Event
        {
            public const string USER_NAME = "USER_NAME";
        }
        /// <summary>
        /// Written as literals rather than references to Param, so each must be kept equal to its
        /// Param counterpart by hand. PICKED_CARD and STATE_TIMER also appear in RequestParam.
        /// </summary>
        public class GameApi
        {
            public const string CARD_LIST_CUT_FOR_SEAT = "CARD_LIST_CUT_FOR_SEAT";
            public const string CARD_LIST_FOR_PLAY = "CARD_LIST_FOR_PLAY";
            public const string CARD_LOCATION = "CARD_LOCATION";
            public const string CHIPS_NEEDED = "CHIPS_NEEDED";
            public const string CLOSE_DECK_CARD_SIZE = "CLOSE_DECK_CARD_SIZE";
            public const string CURRENT_GAME_STATE = "CURRENT_GAME_STATE";
            public const string DISCARDED_CARD = "DISCARDED_CARD";
            public const string DUMMY_CARD = "DUMMY_CARD";
            public const string GAME_CATEGORY_TYPE = "GAME_CATEGORY_TYPE";
            public const string GAME_RESULT_USER_LIST = "GAME_RESULT_USER_LIST";
            public const string GAME_SUB_TYPE = "GAME_SUB_TYPE";
            public const string GAME_TYPE = "GAME_TYPE";
            public const string GAME_UNIQUE_ID = "GAME_UNIQUE_ID";
            public const string GAME_USER_LIST = "GAME_USER_LIST";
            public const string IS_DEALER = "IS_DEALER";
            public const string PICKED_CARD = "PICKED_CARD";
            public const string PLAYER_TURN_TIME_OUT = "PLAYER_TURN_TIME_OUT";
            public const string REMAINING_POOL_PRIZE = "REMAINING_POOL_PRIZE";
            public const string ROOM_NAME = "ROOM_NAME";
            public const string SPLIT_DATA = "SPLIT_DATA";
            public const string STATE_TIMER = "STATE_TIMER";
            public const string TABLE_CHIPS = "TABLE_CHIPS";
            public const string TOTAL_GAME_TIMER = "TOTAL_GAME_TIMER";
            public const string TOURNAMENT_ID = "TOURNAMENT_ID";
            public const string USER_CURRENT_GAME_COUNTER = "USER_CURRENT_GAME_COUNTER";
            public const string USER_FULL_NAME = "USER_FULL_NAME";
            public const string USER_NAME = "USER_NAME";
            public const string USER_PROFILE_PIC_URL = "USER_PROFILE_PIC_URL";
            public const string USER_STATUS = "USER_STATUS";
            public const string WIN_PRIZE = "WIN_PRIZE";
        }
        /// <summary>
        /// Literals, each equal to the Param member of the same name, including the six GROUP keys.
        /// An edit here alone makes the two disagree.
        /// </summary>
        public class RequestParam
        {
            public const string CHAT_MESSAGE = "CHAT_MESSAGE";
            public const string CURRENT_STATE_MODE_TIME = "CURRENT_STATE_MODE_TIME";
            public const string DISCARDED_CARD_USER_NAME = "DISCARDED_CARD_USER_NAME";
            public const string DISCONNECTED_USER_CARD_GROUPS = "DISCONNECTED_USER_CARD_GROUPS";
            public const string GROUP_1 = "GROUP_1";
            public const string GROUP_2 = "GROUP_2";
            public const string GROUP_3 = "GROUP_3";
            public const string GROUP_4 = "GROUP_4";
            public const string GROUP_5 = "GROUP_5";
            public const string GROUP_6 = "GROUP_6";
            public const string IS_REJOIN = "IS_REJOIN";
            public const string IS_REMATCH = "IS_REMATCH";
            public const string IS_REMATCH_REQUEST_ACCEPTED = "IS_REMATCH_REQUEST_ACCEPTED";
            public const string IS_SHOW = "IS_SHOW";
            public const string PICKED_CARD = "PICKED_CARD";
            public const string PLAYER_CHOICE = "PLAYER_CHOICE";
            public const string RESULT_MESSAGE = "RESULT_MESSAGE";
            public const string SAVE_BET_DATA = "SAVE_BET_DATA";
            public const string SAVE_SPLIT_FLAG = "SAVE_SPLIT_FLAG";
            public const string STATE_MODE = "STATE_MODE";
            public const string STATE_MODE_MAX_TIME = "STATE_MODE_MAX_TIME";
            public const string STATE_TIMER = "STATE_TIMER";
            public const string USER_NAME = "USER_NAME";
        }
        /// <summary>
        /// Five level keys written as literals, each equal to the Param member of the same name.
        /// </summary>
        public class Tournament
        {
            public const string TOURNAMENT_LEVEL_BET = "TOURNAMENT_LEVEL_BET";
            public const string TOURNAMENT_LEVEL_CURRENT_TIME = "TOURNAMENT_LEVEL_CURRENT_TIME";
            public const string TOURNAMENT_LEVEL_DURATION = "TOURNAMENT_LEVEL_DURATION";
            public const string TOURNAMENT_LEVEL_TITLE = "TOURNAMENT_LEVEL_TITLE";
            public const string TOURNAMENT_PLAYER_RANK = "TOURNAMENT_PLAYER_RANK";
        }
    }
    /// <summary>
    /// Keys read and sent by ServerManager. Each value equals its name; BONUS_CHIPS is Param.BONUS.
    /// </summary>
    public class JsonField
    {
        public const string BET = "BET";
        public const string BONUS_CHIPS = Param.BONUS;
        public const string DEVICE_ID = "DEVICE_ID";
        public const string EMAIL = "EMAIL";
        public const string EMAIL_ID_VERIFIED = "EMAIL_ID_VERIFIED";
        public const string FIRST_NAME = "FIRST_NAME";
        public const string GAME_CATEGORY_TYPE = "GAME_CATEGORY_TYPE";
        public const string GAME_ID = "GAME_ID";
        public const string GAME_START_DELAY_TIME = "GAME_START_DELAY_TIME";
        public const string GAME_SUB_TYPE = "GAME_SUB_TYPE";
        public const string GAME_TYPE = "GAME_TYPE";
        public const string GAME_UNIQUE_ID = "GAME_UNIQUE_ID";
        public const string GROUP_ID = "GROUP_ID";
        public const string IS_NEW = "IS_NEW";
        public const string IS_REGISTERED_IN_TOURNAMENT = "IS_REGISTERED_IN_TOURNAMENT";
        public const string LAST_NAME = "LAST_NAME";
        public const string LATITUDE = "LATITUDE";
        public const string LONGITUDE = "LONGITUDE";
        public const string MAX_BUY_IN = "MAX_BUY_IN";
        public const string MAX_PLAYERS = "MAX_PLAYERS";
        public const string MIN_BUY_IN = "MIN_BUY_IN";
        public const string MIN_PLAYERS = "MIN_PLAYERS";
        public const string OPCODE = "OPCODE";
        public const string PASSCODE = "PASSCODE";
        public const string PASSWORD = "PASSWORD";
        public const string PHONE_ID_VERIFIED = "PHONE_ID_VERIFIED";
        public const string PLAYER_NAME = "PLAYER_NAME";
        public const string PLAYER_PICTURE = "PLAYER_PICTURE";
        public const string PLAY_CHIPS = "PLAY_CHIPS";
        public const string POINT_CHIPS = "POINT_CHIPS";
        public const string PRIVATE_TABLE_ID = "PRIVATE_TABLE_ID";
        /// <summary>
        /// Same text as Param.REAL_CHIPS and Param.REALS_CHIPS, all REALS_CHIPS.
        /// </summary>
        public const string REALS_CHIPS = "REALS_CHIPS";
        public const string REFERAL_CODE = "REFERAL_CODE";
        public const string REFERAL_CODE_PHP = "REFERAL_CODE_PHP";
        public const string REG_TYPE = "REG_TYPE";
        public const string RESULT_MESSAGE = "RESULT_MESSAGE";
        public const string ROOM_NAME = "ROOM_NAME";
        public const string SESSION_ID_PHP = "SESSION_ID_PHP";
        public const string TABLE_CHIPS = "TABLE_CHIPS";
        public const string TABLE_STATUS = "TABLE_STATUS";
        public const string TOKEN = "TOKEN";
        public const string TOTAL_PLAYER_COUNT = "TOTAL_PLAYER_COUNT";
        public const string TOTAL_TABLE_COUNT = "TOTAL_TABLE_COUNT";
        public const string TOURNAMENT_CASH_PRIZE = "TOURNAMENT_CASH_PRIZE";
        public const string TOURNAMENT_DATE_TIME = "TOURNAMENT_DATE_TIME";
        public const string TOURNAMENT_DESCRIPTION = "TOURNAMENT_DESCRIPTION";
        public const string TOURNAMENT_ENTRY = "TOURNAMENT_ENTRY";
        public const string TOURNAMENT_ID = "TOURNAMENT_ID";
        public const string TOURNAMENT_MAX_PLAYERS = "TOURNAMENT_MAX_PLAYERS";
        public const string TOURNAMENT_NUM_LEVELS = "TOURNAMENT_NUM_LEVELS";
        public const string TOURNAMENT_NUM_PRIZE = "TOURNAMENT_NUM_PRIZE";
        public const string TOURNAMENT_REGISTERED_PLAYER_COUNT = "TOURNAMENT_REGISTERED_PLAYER_COUNT";
        public const string TOURNAMENT_REG_START_DATE = "TOURNAMENT_REG_START_DATE";
        public const string TOURNAMENT_STATUS = "TOURNAMENT_STATUS";
        public const string TOURNAMENT_TITLE = "TOURNAMENT_TITLE";
        public const string TOURNAMENT_TYPE = "TOURNAMENT_TYPE";
        public const string USER_FULL_NAME = "USER_FULL_NAME";
        public const string USER_ID = "USER_ID";
        public const string USER_INFO = "USER_INFO";
        public const string USER_LEVEL = "USER_LEVEL";
        public const string USER_NAME = "USER_NAME";
        public const string USER_PROFILE_PIC_URL = "USER_PROFILE_PIC_URL";
        public const string WINNING = "WINNING";
        public const string WIN_PRIZE = "WIN_PRIZE";
    }
    /// <summary>
    /// SUCCESS is compared with the OPCODE text, as Opcode.RESULT_SUCCESS.
    /// </summary>
    public class StatusCode
    {
        public const string SUCCESS = Opcode.RESULT_SUCCESS;
    }
    /// <summary>
    /// Each member is defined from ResultType or GameType, so it changes with its source.
    /// </summary>
    public class ResponseValue
    {
        public const string FALSE = ResultType.FALSE;
        public const string PLAY_FOR_CASH = GameType.PLAY_FOR_CASH;
        public const string PLAY_FOR_FUN = GameType.PLAY_FOR_FUN;
    }
    /// <summary>
    /// Card locations sent with a pick, as CardLocation.
    /// </summary>
    public class GamePosition
    {
        public const string DECK_LOCALION = CardLocation.DECK;
        public const string DISCARD_LOCALION = CardLocation.DISCARD;
    }
    /// <summary>
    /// Inside Constants, this class hides UnityEngine.Time, so code written there must use
    /// UnityEngine.Time to reach members such as deltaTime. HIDE_TOAST_TIMER is a float.
    /// </summary>
    public class Time
    {
        public const float HIDE_TOAST_TIMER = 3f;
    }
    /// <summary>
    /// Game board texts. Several are the start of a sentence that the caller completes with a
    /// value, so their trailing spaces matter.
    /// </summary>
    public class Messages
    {
        public const string NETWORK_SLOW = "Your network is slow. Tap to join back when your connection is stable.";
        public const string HEADER_GAME_FINISH = "Game Finished";
        public const string WAITING_FOR_PLAYER = "Please wait till another player(s) joins.";
        public const string GAME_STATR_IN = "Game will start in";
        public const string PLAYER_JOINED = "Player joined";
        /// <summary>
        /// No leading space, so text placed before it needs its own: a name P followed by a space
        /// gives P won the toss.
        /// </summary>
        public const string PLAYER_WON_TOSS = "won the toss";
        public const string HEADER_REMATCH = "Rematch";
        public const string HEADER_SAVE_REQUEST = "Save Bet Request";
        public const string SAVE_BET_MSG = "A player asks to save the bet for the next game.";
        /// <summary>
        /// Ends with a colon and no space, so a value appended directly touches the colon, as in
        /// Remaining pool prize:500.
        /// </summary>
        public const string SAVE_INCREMENT_MSG = "Remaining pool prize:";
        public const string HEADER_SPLIT_REQUEST = "Split Request";
        public const string SPLIT_MSG = "A player asks to split the pool prize.";
        public const string HEADER_SAVE_SPLIT = "Save Bet or Split";
        public const string SAVE_SPLIT_MSG = "Choose to save the bet or split the pool prize.";
        /// <summary>
        /// CASH_LOW_MSF ends with a space, while CASH_MORE and ADD_IT have none at either end.
        /// Joined as CASH_LOW_MSF + 40 + " " + CASH_MORE + ", " + ADD_IT, they read Your balance is
        /// low. You need 40 more chips, do you want to add them?
        /// </summary>
        public const string CASH_LOW_MSF = "Your balance is low. You need ";
        public const string CASH_MORE = "more chips";
        public const string ADD_IT = "do you want to add them?";
        public const string HEADER_INSUF_CASH = "Insufficient Cash";
        public const string ELIMINATED = "You are eliminated from this game. Do you want to join a new game of the same type?";
        /// <summary>
        /// REJOIN and HEADER_REJOIN hold identical text.
        /// </summary>
        public const string REJOIN = "Rejoin";
        public const string HEADER_GAMER_CLUSTER = "Gamer Cluster";
        public const string HEADER_REJOIN = "Rejoin";
        public const string WAITING_TABLE_SETUP = "Please wait while the table is set up.";
        /// <summary>
        /// JOINING and JOIN_PLAY_CASH end with a space, so text appended directly stays separated
        /// from the last word.
        /// </summary>
        public const string JOINING = "Joining ";
        public const string JOIN_PLAY_CASH = "Do you want to join ";
        public const string BET_TABLE = "Bet Table";
        public const string HEADER_NEW_GAME = "New Game";
    }
}
