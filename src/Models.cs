/*
 * Plain data holders with no logic of their own, nested inside Models. ApiBase wraps a response
 * status, a message and an untyped payload. GameLogin holds one player account record with
 * balances, verification flags and a session token. Version holds a supported-version range and a
 * maintenance switch.
 */
using System;

public class Models
{
    #region API RESPONSE MODEL
    public class ApiBase
    {
        public int code { get; set; }
        public bool error { get; set; }
        public string message { get; set; }
        /// <summary>
        /// Typed as object, so it has no shape of its own, and a reader must cast or convert it
        /// before reaching any field.
        /// </summary>
        public object data { get; set; }
    }

    #endregion
    public class GameLogin
    {
        public int id { get; set; }
        public string player_id { get; set; }
        public int access_level_id { get; set; }
        /// <summary>
        /// Members typed object here and below can hold any value or null, so code reading them
        /// must check the runtime type first.
        /// </summary>
        public object manager_id { get; set; }
        public object agent_id { get; set; }
        public string username { get; set; }
        public string player_name { get; set; }
        public string gender { get; set; }
        public string image { get; set; }
        public string email { get; set; }
        public string first_name { get; set; }
        public string last_name { get; set; }
        public string password { get; set; }
        public string country_code { get; set; }
        public string phone_number { get; set; }
        public string otp { get; set; }
        public string country_id { get; set; }
        public string state_id { get; set; }
        public object city_id { get; set; }
        public object address { get; set; }
        public string enabled { get; set; }
        public bool is_verified_email { get; set; }
        public bool is_verified_phone { get; set; }
        public object id_proof { get; set; }
        public string id_dob { get; set; }
        public object id_upi { get; set; }
        public bool is_verified_upi { get; set; }
        public object image_of_id_proof { get; set; }
        public bool is_verified_id_proof { get; set; }
        public string is_logged { get; set; }
        public object pincode { get; set; }
        public object pan_card { get; set; }
        public string pancard_dob { get; set; }
        public object image_of_pancard { get; set; }
        public bool is_verified_pan { get; set; }
        public object lastlogin { get; set; }
        /// <summary>
        /// DateTime is a value type, so if these are never set they hold DateTime.MinValue rather
        /// than null.
        /// </summary>
        public DateTime created { get; set; }
        public DateTime modified { get; set; }
        public object verification_token { get; set; }
        public object dob { get; set; }
        public int point_chips { get; set; }
        /// <summary>
        /// This balance, real_chips and bonus_chips are strings and need parsing before arithmetic,
        /// while point_chips is an int.
        /// </summary>
        public string play_chips { get; set; }
        public string ace_player_level { get; set; }
        public string referal_code { get; set; }
        public object referee_code { get; set; }
        public int is_ref_redeem { get; set; }
        public int status { get; set; }
        public string ucounter { get; set; }
        public string real_chips { get; set; }
        public string bonus_chips { get; set; }
        public string usertype { get; set; }
        public string status_by_admin { get; set; }
        public string social_id { get; set; }
        /// <summary>
        /// Flags in this class mix bool, int and string types, so each must be tested by its own
        /// type.
        /// </summary>
        public int is_blocked { get; set; }
        public int is_new { get; set; }
        public string is_checked { get; set; }
        public object devicetoken { get; set; }
        public string device_id { get; set; }
        public int userid { get; set; }
        public string token { get; set; }
        public string plain_password { get; set; }
    }
    public class Version
    {
        public int id { get; set; }
        /// <summary>
        /// The bounds are doubles, so 1.10 equals 1.1 and compares below 1.2, not as a later
        /// release than 1.9.
        /// </summary>
        public double min_version { get; set; }
        public double max_version { get; set; }
        public bool is_maintenance { get; set; }
        public string message { get; set; }
        public string url { get; set; }
    }
}
