// Stand-in for the game's servers: refer and earn (invites, referral rewards), daily free cash, leaderboard, in-play chips.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Sfs2X.Entities.Data;

namespace GameServer
{
    public partial class User
    {
        /// <summary>E-mail addresses invited; referees (user names) whose reward was collected.</summary>
        public List<string> invites = new List<string>(), rewardsCollected = new List<string>();
    }

    public partial class Server
    {
        private List<User> Referees(User u) { return State.Users.Where(x => x != u && x.refereeCode != "" && x.refereeCode == u.referalCode).ToList(); }

        /// <summary>With EMAIL ("a,b,…"): invites the valid addresses (mail printed). Always: USER_REWARD_HISTORY = the referees {PLAYER_NAME, USER_NAME} and the invited addresses not yet joined.</summary>
        [Cmd("USER_INVITE_FRIEND_REQUEST")]
        void InviteFriends(Session s, ISFSObject p)
        {
            User u = s.User;
            if (u == null) { s.Send("USER_INVITE_FRIEND_REQUEST", Obj("OPCODE", "105", "RESULT_MESSAGE", "Please login.")); return; }
            ISFSObject o = Obj("OPCODE", "200");
            if (p.ContainsKey("EMAIL"))
            {
                string[] all = Str(p, "EMAIL").Split(',').Select(x => x.Trim()).Where(x => x != "").Distinct(StringComparer.OrdinalIgnoreCase).ToArray();
                string[] bad = all.Where(x => !Regex.IsMatch(x, @"^[^@\s]+@[^@\s]+\.[^@\s]+$")).ToArray(), good = all.Except(bad).ToArray();
                foreach (string e in good)
                {
                    if (!u.invites.Contains(e, StringComparer.OrdinalIgnoreCase)) u.invites.Add(e);
                    Log("invite mail to " + e + " from " + u.username + ": join with referral code " + u.referalCode);
                }
                o = Obj("OPCODE", good.Length > 0 ? "200" : "201", "RESULT_MESSAGE", (good.Length > 0 ? "Invitation sent to " + good.Length + " friend(s)." : "No invitation sent.")
                    + (bad.Length > 0 ? " Not valid e-mail id: " + string.Join(", ", bad) + "." : ""));
            }
            ISFSArray a = new SFSArray();
            List<User> refs = Referees(u);
            foreach (User x in refs) a.AddSFSObject(Obj("PLAYER_NAME", x.fullName, "USER_NAME", x.username));
            foreach (string e in u.invites.Where(e => !refs.Any(x => string.Equals(x.email, e, StringComparison.OrdinalIgnoreCase)))) a.AddSFSObject(Obj("PLAYER_NAME", "", "USER_NAME", e));
            o.PutSFSArray("USER_REWARD_HISTORY", a);
            s.Send("USER_INVITE_FRIEND_REQUEST", o);
        }

        private int RewardPoints { get { return (int?)State.Raw["referralRewardPoints"] ?? 100; } }

        /// <summary>USER_REWARD_HISTORY: one row per referee {REFEREE_USERNAME, REWARD_POINTS, COLLECT_STATUS "active"/"collected"}.</summary>
        [Cmd("GET_REWARD_POINTS_HISTORY")]
        void RewardHistory(Session s, ISFSObject p)
        {
            ISFSObject o = Obj("OPCODE", s.User == null ? "105" : "200");
            ISFSArray a = new SFSArray();
            if (s.User != null)
                foreach (User x in Referees(s.User))
                    a.AddSFSObject(Obj("REFEREE_USERNAME", x.username, "REWARD_POINTS", RewardPoints.ToString(), "COLLECT_STATUS", s.User.rewardsCollected.Contains(x.username) ? "collected" : "active"));
            o.PutSFSArray("USER_REWARD_HISTORY", a);
            s.Send("GET_REWARD_POINTS_HISTORY", o);
        }

        /// <summary>REFEREE_USERNAME: the referee's reward points go to the user's point chips, once.</summary>
        [Cmd("COLLECT_REWARD_POINTS")]
        void CollectReward(Session s, ISFSObject p)
        {
            User u = s.User;
            string name = Str(p, "REFEREE_USERNAME");
            string error = u == null ? "Please login." : !Referees(u).Any(x => x.username == name) ? "No referral reward for " + name + "."
                : u.rewardsCollected.Contains(name) ? "Reward for " + name + " already collected." : null;
            if (error == null)
            {
                u.rewardsCollected.Add(name);
                u.pointChips += RewardPoints;
                Log(u.username + " collected " + RewardPoints + " points for " + name);
            }
            s.Send("COLLECT_REWARD_POINTS", Obj("OPCODE", error == null ? "200" : "201", "RESULT_MESSAGE", error ?? RewardPoints + " points collected for " + name + "."));
        }

        /// <summary>The seven days of the data file's dailyRewards {amount, type cash/bonus, play_condition login/games, min_game_played}.</summary>
        private List<JObject> DailyTable()
        {
            return ((JArray)State.Raw["dailyRewards"]).Select((x, i) => new JObject(((JObject)x).Properties()) { ["id"] = i + 1, ["dailytblid"] = 101 + i, ["modified"] = "" }).ToList();
        }

        [Web("/v1/apis/getDailyFunChipsData")]
        object DailyList(WebRequest r) { return Api(false, "Success", DailyTable(), 200); }

        /// <summary>userid, claimid = today's dailytblid: credits today's reward once (cash to the real balance, bonus to the bonus balance).</summary>
        [Web("/v1/apis/ClaimRewardsPoints")]
        object DailyClaim(WebRequest r)
        {
            User u = State.UserById(r["userid"]);
            if (u == null) return Api(true, "Invalid user.", null, 201);
            JObject d = DailyTable()[Math.Min(7, Math.Max(1, u.dailyDay)) - 1];
            long day = Now() - 86400000L;
            int played = u.games.Count(g => long.Parse("0" + Ms(g.GetValueOrDefault("CREATED_TIME", ""))) > day), need = (int?)d["min_game_played"] ?? 0;
            string error = u.dailyCollected ? "Today's reward is already collected." : r["claimid"] != (string)d["dailytblid"] ? "This reward is not for today."
                : (string)d["play_condition"] == "games" && played < need ? "Play " + need + " games today to claim this reward (played " + played + ")." : null;
            if (error != null) return Api(true, error, null, 201);
            decimal amount = (decimal)d["amount"];
            u.dailyCollected = true;
            if ((string)d["type"] == "cash") { u.realChips += amount; AddTransaction(u, "Daily Reward", amount); }
            else
            {
                u.bonusChips += amount;
                u.bonuses.Add(new Dictionary<string, string> { ["CREATED_TIME"] = DateTime.UtcNow.ToString("dd MMM yyyy"), ["TYPE"] = "Daily Reward", ["BONUS_AMOUNT"] = State.Money(amount),
                    ["REMAIN_BONUS"] = State.Money(amount), ["EXPIRY_TIME"] = DateTime.UtcNow.AddDays(30).ToString("dd MMM yyyy"), ["BONUS_STATUS"] = "active" });
            }
            Log(u.username + " claimed day " + u.dailyDay + ": " + State.Money(amount) + " " + d["type"]);
            PushUserInfo(u);
            return Api(false, "Day " + u.dailyDay + " reward of ₹" + amount + " added to your " + ((string)d["type"] == "cash" ? "cash" : "bonus") + " balance.", null, 200);
        }

        /// <summary>LEADERBOARD_TYPE DAILY (last 24 h) / WEEKLY (last 7 days): users by the sum of their games' TOTAL_AMOUNT (won), RANK 1…; FBFRIEND: no Facebook here, none.</summary>
        [Cmd("LEADER_BOARD_REQUEST")]
        void LeaderBoard(Session s, ISFSObject p)
        {
            string type = Str(p, "LEADERBOARD_TYPE");
            long since = Now() - (type == "WEEKLY" ? 7 : 1) * 86400000L;
            var board = type == "FBFRIEND" ? null : State.Users.Select(u => new
            {
                u, won = u.games.Where(g => long.Parse("0" + Ms(g.GetValueOrDefault("CREATED_TIME", ""))) > since).Sum(g => decimal.Parse("0" + g.GetValueOrDefault("TOTAL_AMOUNT", ""), System.Globalization.CultureInfo.InvariantCulture)),
            }).Where(x => x.won > 0).OrderByDescending(x => x.won).ToList();
            ISFSObject o = Obj("OPCODE", "200", "LEADERBOARD_TYPE", type);
            ISFSArray a = new SFSArray();
            for (int i = 0; board != null && i < board.Count; i++)
            {
                User u = board[i].u;
                ISFSObject row = Obj("USER_NAME", u.username, "USER_ID", u.id, "AMOUNT", State.Money(board[i].won), "USER_LEVEL", u.level, "PROFILE_IMAGE", u.profilePic);
                row.PutInt("RANK", i + 1);
                a.AddSFSObject(row);
            }
            o.PutSFSArray("LEADERBOARD_HISTORY", a);
            s.Send("LEADER_BOARD_REQUEST", o);
        }

        /// <summary>The chips the user has on tables now: IN_PLAY_REAL_CHIPS (cash tables), IN_PLAY_PLAY_CHIPS (practice tables).</summary>
        [Cmd("GET_IN_PLAY_CHIPS")]
        void InPlayChips(Session s, ISFSObject p)
        {
            List<KeyValuePair<Room, Seat>> mine = Rooms.Values.SelectMany(r => r.Seats.Where(x => x.U != null && x.U == s.User).Select(x => new KeyValuePair<Room, Seat>(r, x))).ToList();
            s.Send("GET_IN_PLAY_CHIPS", Obj("OPCODE", "200", "IN_PLAY_REAL_CHIPS", State.Money(mine.Where(m => m.Key.Cash).Sum(m => m.Value.Chips)),
                "IN_PLAY_PLAY_CHIPS", State.Money(mine.Where(m => !m.Key.Cash).Sum(m => m.Value.Chips))));
        }
    }
}
