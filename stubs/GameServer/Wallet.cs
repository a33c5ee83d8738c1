// Stand-in for the game's servers: the wallet (cash presets, payment pages that stay unpaid, redeem) and its histories.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using Sfs2X.Entities.Data;

namespace GameServer
{
    public partial class User
    {
        /// <summary>Deposits and withdrawals {TRANSACTION_ID, CREATED_TIME, TYPE "Deposit"/"Withdraw", AMOUNT, AFTER_AMOUNT, PAYMENT_TYPE | CHIPS_REDEEM_STATUS, APPROVEL_DATE}.</summary>
        public List<Dictionary<string, string>> transactions = new List<Dictionary<string, string>>();
        /// <summary>Bonus credits {CREATED_TIME, TYPE, BONUS_AMOUNT, REMAIN_BONUS, EXPIRY_TIME, BONUS_STATUS}; games played {ROOM_NAME, AMOUNT (entry), TOTAL_AMOUNT (won), CREATED_TIME}.</summary>
        public List<Dictionary<string, string>> bonuses = new List<Dictionary<string, string>>(), games = new List<Dictionary<string, string>>();
    }

    public partial class Server
    {
        private static readonly long T0 = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        /// <summary>Epoch ms now (v null), or of a record's "now-N" (seconds before the server start); other values as they are.</summary>
        public static string Ms(string v = null)
        {
            return v == null ? Now().ToString() : (v.StartsWith("now-") || v.StartsWith("now+")) ? (T0 + long.Parse(v.Substring(3)) * 1000).ToString() : v;
        }

        /// <summary>Records (kept oldest first) as SFS rows, newest first; `map` copies keys ("TO=FROM").</summary>
        public static ISFSArray Rows(IEnumerable<Dictionary<string, string>> recs, params string[] map)
        {
            ISFSArray a = new SFSArray();
            foreach (Dictionary<string, string> r in recs.Reverse())
            {
                ISFSObject o = new SFSObject();
                foreach (KeyValuePair<string, string> kv in r) o.PutUtfString(kv.Key, Ms(kv.Value ?? ""));
                foreach (string[] m in map.Select(x => x.Split('='))) o.PutUtfString(m[0], o.GetUtfString(m[1]) ?? "");
                a.AddSFSObject(o);
            }
            return a;
        }

        private void History(Session s, string cmd, string key, IEnumerable<Dictionary<string, string>> recs, params string[] map)
        {
            ISFSObject o = Obj("OPCODE", s.User == null ? "105" : "200");
            o.PutSFSArray(key, s.User == null ? new SFSArray() : Rows(recs, map));
            s.Send(cmd, o);
        }

        private static IEnumerable<Dictionary<string, string>> TxOf(Session s, string type) { return s.User == null ? null : s.User.transactions.Where(t => t["TYPE"] == type); }

        [Cmd("USER_TRASACTION_REQUEST")]
        void Transactions(Session s, ISFSObject p) { History(s, "USER_TRASACTION_REQUEST", "TRANSACTION_HISTORY", s.User?.transactions); }

        [Cmd("CHIPS_REDEEM_HISTORY")]
        void RedeemHistory(Session s, ISFSObject p) { History(s, "CHIPS_REDEEM_HISTORY", "REDEEM_CHIPS_HISTORY", TxOf(s, "Withdraw"), "REDEEM_AMOUNT=AMOUNT", "REDEEM_DATE_AND_TIME=CREATED_TIME"); }

        [Cmd("DEPOSIT_REDEEM_HISTORY")]
        void DepositHistory(Session s, ISFSObject p) { History(s, "DEPOSIT_REDEEM_HISTORY", "DEPOSIT_CHIPS_HISTORY", TxOf(s, "Deposit")); }

        [Cmd("BONUS_HISTORY_REQUEST")]
        void BonusHistory(Session s, ISFSObject p) { History(s, "BONUS_HISTORY_REQUEST", "BONUS_CHIPS_HISTORY", s.User?.bonuses); }

        [Cmd("GAME_HISTORY")]
        void GameHistory(Session s, ISFSObject p) { History(s, "GAME_HISTORY", "GAME_DATA_HISTORY", s.User?.games); }

        /// <summary>A new record in the user's transactions, with the next TRANSACTION_ID.</summary>
        public Dictionary<string, string> AddTransaction(User u, string type, decimal amount, params string[] kv)
        {
            Dictionary<string, string> t = new Dictionary<string, string>
            {
                ["TRANSACTION_ID"] = "TXN" + (1001 + State.Users.Sum(x => x.transactions.Count)), ["CREATED_TIME"] = Ms(), ["TYPE"] = type,
                ["AMOUNT"] = State.Money(amount), ["AFTER_AMOUNT"] = State.Money(u.realChips),
            };
            for (int i = 0; i + 1 < kv.Length; i += 2) t[kv[i]] = kv[i + 1];
            u.transactions.Add(t);
            return t;
        }

        /// <summary>REDEEM_TYPE BANK/UPI, REDEEM_AMOUNT: needs verified PAN and ID, the approved bank account (bank ACCOUNT_NUMBER) or a UPI id (bank UPI_NUMBER), and enough winnings.</summary>
        [Cmd("REDEEM_USER_CHIPS")]
        void Redeem(Session s, ISFSObject p)
        {
            User u = s.User;
            decimal amount;
            bool number = decimal.TryParse(Str(p, "REDEEM_AMOUNT"), NumberStyles.Number, CultureInfo.InvariantCulture, out amount);
            string upi = Str(p, "REDEEM_TYPE") == "UPI" ? "UPI_NUMBER" : "ACCOUNT_NUMBER", account = u == null || u.bank.GetValueOrDefault("APPROVED_STATUS") != "approved" && upi != "UPI_NUMBER" ? "" : u.bank.GetValueOrDefault(upi, "");
            string error = u == null ? "Please login."
                : u.kyc.GetValueOrDefault("PAN_VERIFIED") != "Y" || u.kyc.GetValueOrDefault("UID_VERIFIED") != "Y" ? "Please verify Your KYC"
                : !number || amount < 100 ? "Minimum redeem amount is Rs.100."
                : amount > u.winning ? "You can redeem only your winnings: Rs." + State.Money(u.winning) + "."
                : account == "" ? (upi == "UPI_NUMBER" ? "Please add your UPI id." : "Please add your bank details and get them approved.") : null;
            if (error != null) { s.Send("REDEEM_USER_CHIPS", Obj("OPCODE", "201", "MESSAGE", error, "ACCOUNT_NUMBER", account)); return; }
            u.winning -= amount;
            u.realChips -= amount;
            Dictionary<string, string> t = AddTransaction(u, "Withdraw", amount, "CHIPS_REDEEM_STATUS", "Pending", "APPROVEL_DATE", "-", "REDEEM_TYPE", Str(p, "REDEEM_TYPE"));
            Log("redeem " + t["TRANSACTION_ID"] + " of " + u.username + ": " + t["AMOUNT"] + " to " + account);
            PushUserInfo(u);
            s.Send("REDEEM_USER_CHIPS", Obj("OPCODE", "200", "ACCOUNT_NUMBER", account, "MESSAGE", "Redeem request " + t["TRANSACTION_ID"] + " of Rs." + t["AMOUNT"] + " received."));
        }

        /// <summary>The add-cash presets of the data file's cashRewards whose status is active.</summary>
        [Web("/v1/apis/getCashRewards")]
        object CashRewards(WebRequest r)
        {
            return Api(false, "Success", ((JArray)State.Raw["cashRewards"]).Where(x => (string)x["status"] == "active"), 200);
        }

        /// <summary>The payment pages (buy-chips/&lt;token&gt;, addChips/&lt;Base64(Base64Decode(token)-amount)&gt;): no billing here, so always unpaid.</summary>
        [Web("/users/webpages/buy-chips/")]
        [Web("/users/webpages/addChips/")]
        object PaymentPage(WebRequest r)
        {
            string seg = r.Path.Substring(r.Path.IndexOf('/', 16) + 1), amount = "";
            User u = State.Users.FirstOrDefault(x => x.token == seg);
            try
            {
                string text = Encoding.UTF8.GetString(Convert.FromBase64String(Uri.UnescapeDataString(seg)));
                int dash = text.LastIndexOf('-');
                u = u ?? State.Users.FirstOrDefault(x => dash > 0 && Decoded(x.token) == text.Substring(0, dash));
                amount = dash > 0 ? text.Substring(dash + 1) : "";
            }
            catch (FormatException) { }
            r.Status = u == null ? 404 : 402;
            if (u == null) return Api(true, "Unknown payment session.", null, 404);
            Log("payment page for " + u.username + (amount != "" ? ", Rs." + amount : "") + ": unpaid");
            return Api(true, "Payment " + (amount != "" ? "of Rs." + amount + " " : "") + "for " + u.username + " is unpaid: no billing service here.", new { status = "unpaid", amount = amount }, 402);
        }

        private static string Decoded(string token)
        {
            try { return Encoding.UTF8.GetString(Convert.FromBase64String(token)); }
            catch (FormatException) { return null; }
        }
    }
}
