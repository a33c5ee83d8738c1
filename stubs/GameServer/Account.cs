// Stand-in for the game's servers: the extension's sign-up OTP requests and the LOGOUT push (console command).
using System.Linq;
using Sfs2X.Entities.Data;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>RESEND_OTP_REQUEST {USER_NAME, PHONE_NO}: a new OTP for the user, printed on the console.</summary>
        [Cmd("RESEND_OTP_REQUEST")]
        void ResendOtpRequest(Session s, ISFSObject p)
        {
            User u = State.FindUser(Str(p, "USER_NAME")), other = State.FindUser(Str(p, "PHONE_NO"));
            string phone = Str(p, "PHONE_NO").Trim();
            string err = u == null ? "Invalid user." : phone.Length != 10 || !phone.All(char.IsDigit) ? "Please enter a valid mobile number."
                : other != null && other != u ? "Mobile number already registered." : null;
            if (err == null) State.IssueOtp(u, phone);
            s.Send("RESEND_OTP_REQUEST", Obj("OPCODE", err == null ? "200" : "201", "RESULT_MESSAGE", err ?? "OTP sent to " + phone + "."));
        }

        /// <summary>VERIFY_OTP_REQUEST {USER_NAME, OTP_CODE}: checked against the last OTP sent to the user.</summary>
        [Cmd("VERIFY_OTP_REQUEST")]
        void VerifyOtpRequest(Session s, ISFSObject p)
        {
            bool ok = State.CheckOtp(State.FindUser(Str(p, "USER_NAME")), Str(p, "OTP_CODE"));
            s.Send("VERIFY_OTP_REQUEST", Obj("OPCODE", ok ? "200" : "201", "RESULT_MESSAGE", ok ? "Mobile number verified successfully." : "Invalid OTP. Please enter the right OTP."));
        }

        /// <summary>Pushes LOGOUT to the user's sessions (account or zone name); returns how many got it.</summary>
        public int Logout(string userName, string message = null)
        {
            var list = SessionsOf(userName);
            foreach (Session s in list) s.Send("LOGOUT", Obj("OPCODE", "200", "RESULT_MESSAGE", message ?? "You have been logged out by the server."));
            return list.Count;
        }

        /// <summary>A line typed on the server's console: "logout &lt;user&gt; [message]", else a table command (TableMore.Command).</summary>
        public void ConsoleCommand(string line)
        {
            string[] a = line.Trim().Split(new[] { ' ' }, 3);
            if (a[0] == "logout" && a.Length > 1) Log("logout pushed to " + Logout(a[1], a.Length > 2 ? a[2] : null) + " session(s) of " + a[1]);
            else if (a[0] != "") Log(Command(line));
        }
    }
}
