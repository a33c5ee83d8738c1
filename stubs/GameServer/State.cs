// Stand-in for the game's servers: the in-memory state (users, table templates, tournaments), seeded from data.json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class User
    {
        public string id, username, password, fullName, email, mobile, profilePic = "", level = "REG";
        public string referalCode, refereeCode = "", regType = "NORMAL", token, deviceToken = "";
        public string phoneVerified = "Y", emailVerified = "Y";
        public decimal playChips, realChips, bonusChips, pointChips, winning;
        public bool isNew, dailyCollected;
        public int dailyDay = 1;
        public Dictionary<string, string> kyc = new Dictionary<string, string>();
        public Dictionary<string, string> settings = new Dictionary<string, string>();
    }

    /// <summary>A lobby row (GAME_ID, GAME_TYPE, GAME_SUB_TYPE, BET, MIN/MAX_PLAYERS, MIN/MAX_BUY_IN, WIN_PRIZE, TABLE_STATUS, …) and who sits at it.</summary>
    public partial class GameTemplate
    {
        /// <summary>The row's string values; Json is the whole entry of the data file.</summary>
        public Dictionary<string, string> F;
        public JObject Json;
        public List<string> Players = new List<string>();
        public string this[string key] { get { string v; return F.TryGetValue(key, out v) ? v : ""; } set { F[key] = value; } }
    }

    public partial class Tournament
    {
        /// <summary>The string values (a "now+N" value becomes epoch milliseconds N seconds after start); Json is the whole entry.</summary>
        public Dictionary<string, string> F;
        public JObject Json;
        public List<string> Registered = new List<string>();
        public string this[string key] { get { string v; return F.TryGetValue(key, out v) ? v : ""; } set { F[key] = value; } }
    }

    public partial class State
    {
        public List<User> Users = new List<User>();
        public List<GameTemplate> Tables = new List<GameTemplate>();
        public List<Tournament> Tournaments = new List<Tournament>();
        public bool Maintenance;
        public string MaintenanceMessage = "";
        /// <summary>The whole data file, for sections read by later areas.</summary>
        public JObject Raw;
        public readonly Dictionary<string, byte[]> Uploads = new Dictionary<string, byte[]>();
        /// <summary>user name → (otp, phone) of the last OTP sent.</summary>
        public readonly Dictionary<string, string[]> Otps = new Dictionary<string, string[]>();
        private readonly Random random = new Random();

        public static State Load(string file)
        {
            JObject raw = JObject.Parse(File.ReadAllText(file));
            State s = new State { Raw = raw };
            s.Users = raw["users"].ToObject<List<User>>();
            foreach (JObject t in raw["tables"]) s.Tables.Add(new GameTemplate { F = Strings(t), Json = t });
            foreach (JObject t in raw["tournaments"]) s.Tournaments.Add(new Tournament { F = Strings(t), Json = t });
            s.Maintenance = (bool?)raw["maintenance"] ?? false;
            s.MaintenanceMessage = (string)raw["maintenanceMessage"] ?? "";
            foreach (User u in s.Users) if (string.IsNullOrEmpty(u.token)) u.token = s.UserToken();
            return s;
        }

        /// <summary>By user name, e-mail or mobile number (case-insensitive).</summary>
        public User FindUser(string key)
        {
            if (string.IsNullOrWhiteSpace(key)) return null;
            key = key.Trim();
            return Users.FirstOrDefault(u => Same(u.username, key)) ?? Users.FirstOrDefault(u => Same(u.email, key) || Same(u.mobile, key));
        }

        public User UserById(string id) { return Users.FirstOrDefault(u => u.id == id); }

        public User AddUser(string username, string password, string email, string mobile, string fullName)
        {
            int n = Users.Count == 0 ? 1 : Users.Max(u => int.Parse(u.id)) + 1;
            User u = new User
            {
                id = n.ToString(), username = username, password = password ?? "", email = email ?? "", mobile = mobile ?? "",
                fullName = fullName ?? "", referalCode = "RUMMY" + n, token = UserToken(), isNew = true,
                playChips = (decimal?)Raw["newUserPlayChips"] ?? 10000m,
                phoneVerified = "N", emailVerified = "N",
            };
            Users.Add(u);
            return u;
        }

        public GameTemplate Table(string gameId, string gameType)
        {
            return Tables.FirstOrDefault(t => t["GAME_ID"] == gameId && (string.IsNullOrEmpty(gameType) || t["GAME_TYPE"] == gameType));
        }

        public string NewToken() { lock (random) return Guid.NewGuid().ToString("N"); }

        /// <summary>An account's token: Base64 of a new hex token, as the client Base64-decodes it for the add-cash page.</summary>
        public string UserToken() { return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(NewToken())); }

        /// <summary>Makes a 6-digit OTP for the user and phone, and prints it (no SMS here).</summary>
        public string IssueOtp(User u, string phone)
        {
            string otp;
            lock (random) otp = random.Next(100000, 1000000).ToString();
            Otps[u.username] = new[] { otp, phone ?? u.mobile };
            Server.Log("OTP for " + u.username + " (" + (phone ?? u.mobile) + "): " + otp);
            return otp;
        }

        /// <summary>True when otp is the last one sent to the user; the phone becomes the verified mobile.</summary>
        public bool CheckOtp(User u, string otp)
        {
            string[] v;
            if (u == null || !Otps.TryGetValue(u.username, out v) || v[0] != (otp ?? "").Trim()) return false;
            Otps.Remove(u.username);
            if (!string.IsNullOrEmpty(v[1])) u.mobile = v[1];
            u.phoneVerified = "Y";
            return true;
        }

        private static Dictionary<string, string> Strings(JObject o)
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            return o.Properties().Where(p => p.Value is JValue).ToDictionary(p => p.Name, p =>
            {
                string v = (string)p.Value ?? "";
                return v.StartsWith("now+") || v.StartsWith("now-") ? (now + long.Parse(v.Substring(3)) * 1000).ToString() : v;
            });
        }

        public static string Money(decimal d) { return d.ToString("0.00", CultureInfo.InvariantCulture); }

        private static bool Same(string a, string b) { return !string.IsNullOrEmpty(a) && string.Equals(a, b, StringComparison.OrdinalIgnoreCase); }
    }
}
