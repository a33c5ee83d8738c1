// Stand-in for the game's servers: the extension's LOGIN, REGISTRATION and GET_USER_INFO.
using System.Linq;
using Sfs2X.Entities.Data;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>An SFSObject of UTF-string pairs: Obj("OPCODE", "200", "ROOM_NAME", room…).</summary>
        public static ISFSObject Obj(params string[] kv)
        {
            ISFSObject o = new SFSObject();
            for (int i = 0; i + 1 < kv.Length; i += 2) o.PutUtfString(kv[i], kv[i + 1] ?? "");
            return o;
        }

        /// <summary>A request's string value, "" when absent.</summary>
        public static string Str(ISFSObject p, string key) { return p.GetUtfString(key) ?? ""; }

        /// <summary>The user keys ServerManager reads from USER_INFO and from a GET_USER_INFO reply.</summary>
        public static ISFSObject UserFields(ISFSObject o, User u)
        {
            string[] names = (u.fullName ?? "").Split(new[] { ' ' }, 2);
            foreach (string[] kv in new[]
            {
                new[] { "USER_ID", u.id }, new[] { "USER_NAME", u.username }, new[] { "USER_FULL_NAME", u.fullName },
                new[] { "FIRST_NAME", u.firstName ?? names[0] }, new[] { "LAST_NAME", u.lastName ?? (names.Length > 1 ? names[1] : "") },
                new[] { "USER_PROFILE_PIC_URL", u.profilePic }, new[] { "USER_LEVEL", u.level }, new[] { "TOKEN", u.token },
                new[] { "IS_NEW", u.isNew ? "true" : "false" }, new[] { "REFERAL_CODE", u.referalCode }, new[] { "REG_TYPE", u.regType },
                new[] { "PLAY_CHIPS", State.Money(u.playChips) }, new[] { "REALS_CHIPS", State.Money(u.realChips) },
                new[] { "BONUS_CHIPS", State.Money(u.bonusChips) }, new[] { "POINT_CHIPS", State.Money(u.pointChips) },
                new[] { "WINNING", State.Money(u.winning) }, new[] { "EMAIL", u.email }, new[] { "PHONE_NO", u.mobile },
                new[] { "PHONE_ID_VERIFIED", u.phoneVerified }, new[] { "EMAIL_ID_VERIFIED", u.emailVerified },
            })
                o.PutUtfString(kv[0], kv[1] ?? "");
            return o;
        }

        /// <summary>The LOGIN / REGISTRATION success reply.</summary>
        public static ISFSObject LoginReply(User u, string message)
        {
            ISFSObject o = Obj("OPCODE", "200", "USER_ID", u.id, "USER_NAME", u.username, "RESULT_MESSAGE", message, "PHONE_ID_VERIFIED", u.phoneVerified);
            o.PutSFSObject("USER_INFO", UserFields(new SFSObject(), u));
            return o;
        }

        private static ISFSObject Fail(string opcode, string message)
        {
            return Obj("OPCODE", opcode, "RESULT_MESSAGE", message, "USER_ID", "", "USER_NAME", "");
        }

        /// <summary>Pushes GET_USER_INFO to the user's sessions (the client never asks for it itself).</summary>
        public void PushUserInfo(User u)
        {
            Push(u.username, "GET_USER_INFO", UserFields(Obj("OPCODE", "200"), u));
        }

        /// <summary>By USER_NAME (user name, e-mail or mobile) + PASSWORD, or by SESSION_ID_PHP = the account's token.</summary>
        [Cmd("LOGIN")]
        void Login(Session s, ISFSObject p)
        {
            string name = Str(p, "USER_NAME").Trim();
            User u = name != "" ? State.FindUser(name) : State.Users.FirstOrDefault(x => x.token == Str(p, "SESSION_ID_PHP"));
            if (u == null && name == "") { s.Send("LOGIN", Fail("105", "Session expired. Please login again.")); return; }
            if (u == null || (name != "" && u.password != Str(p, "PASSWORD"))) { s.Send("LOGIN", Fail("104", "Invalid username or password.")); return; }
            s.User = u;
            Log("login " + u.username + " on " + s.Name);
            s.Send("LOGIN", LoginReply(u, "Login successful."));
            Banner(s);
        }

        [Cmd("REGISTRATION")]
        void Registration(Session s, ISFSObject p)
        {
            string name = Str(p, "USER_NAME").Trim(), pass = Str(p, "PASSWORD"), email = Str(p, "EMAIL").Trim();
            string regType = Str(p, "REG_TYPE") == "" ? "NORMAL" : Str(p, "REG_TYPE"), referral = Str(p, "REFERAL_CODE_PHP").Trim();
            bool social = regType == "FACEBOOK" || regType == "GOOGLE";
            User u = State.FindUser(name);
            if (name == "" || pass == "") { s.Send("REGISTRATION", Fail("201", "Please fill all fields.")); return; }
            if (u != null && !(social && u.password == pass)) { s.Send("REGISTRATION", Fail("102", "User Name already exist. Please enter again")); return; }
            if (u == null && email != "" && State.FindUser(email) != null) { s.Send("REGISTRATION", Fail("103", "Email Id already exist. Please enter again")); return; }
            if (u == null && referral != "" && !State.Users.Any(x => x.referalCode == referral)) { s.Send("REGISTRATION", Fail("201", "Invalid referral code.")); return; }
            if (u == null)
            {
                string mobile = name.Length == 10 && name.All(char.IsDigit) ? name : "";
                u = State.AddUser(name, pass, email, mobile, Str(p, "PLAYER_NAME"));
                u.profilePic = Str(p, "PLAYER_PICTURE");
                u.regType = regType;
                u.refereeCode = referral;
                if (social) u.emailVerified = "Y";
                if (mobile != "") State.IssueOtp(u, mobile);
                Log("registered " + u.username);
            }
            s.User = u;
            if (social) s.Send("LOGIN", LoginReply(u, "Login successful.")); // a social sign-in is answered as a login (USER_INFO.IS_NEW, REG_TYPE)
            else s.Send("REGISTRATION", LoginReply(u, "Registration successful."));
        }

        [Cmd("GET_USER_INFO")]
        void GetUserInfo(Session s, ISFSObject p)
        {
            User u = State.UserById(Str(p, "USER_ID")) ?? s.User;
            if (u == null) s.Send("GET_USER_INFO", Obj("OPCODE", "105", "RESULT_MESSAGE", "Please login."));
            else s.Send("GET_USER_INFO", UserFields(Obj("OPCODE", "200"), u));
        }
    }
}
