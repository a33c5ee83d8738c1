// Login scene jobs: log in, auto re-login, sign up with OTP, forgot password, social sign-in with profile and OTP, forced logout.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Rummy.Tests.Game;

namespace Rummy.Tests
{
    /// <summary>
    /// Login-scene checks drive the views by path and read both the message view and the server's
    /// users, OTPs and sessions.
    /// </summary>
    public class LoginTests
    {
        /// <summary>
        /// Paths of the login, sign-up, OTP, forgot, social profile, social OTP and message views.
        /// </summary>
        const string L = "Login/LoginView", S = "Login/SignupView", O = "Login/SignupOtpView", F = "Login/ForgotView",
            R = "Login/ReferalCodForSocial", SO = "Login/dialogotpforsocialview", Msg = "Login/MessageView";

        /// <summary>
        /// Null when the path is absent, so callers can compare a missing view without a check of
        /// their own.
        /// </summary>
        static string Text(string path) => Engine.Find(path)?.GetComponent<Text>().text;

        // Booted without the host's sign-in (the splash shows the server's refusal and stops there), connected as a guest, then the login scene.
        static Game Boot(System.Action<GameServer.Server> prepare = null)
        {
            var g = new Game(prepare: prepare);
            // The client must reach the server as guest session Guest#1 and the splash must show
            // its message before the login scene is loaded.
            g.Until(() => g.Server.Sessions.Any(s => s.Name == "Guest#1") && Shown("Splash/MessageView"), "guest zone login, splash message");
            g.Load("1_Login");
            return g;
        }

        // The message shown after the command, then closed as the person would.
        static string Say(Game g, string command, float wait = 0.1f)
        {
            g.Do(command);
            Game.Wait(wait);
            // Null when no message is open, which lets tests assert that a command shows nothing.
            string m = Shown(Msg) ? Text(Msg + "/Message") : null;
            if (m != null) g.Do("click " + Msg + "/Close");
            return m;
        }

        /// <summary>
        /// For commands that go to the server: waits past the "Requesting..." text to the real
        /// answer, then reads and closes it through Say.
        /// </summary>
        static string Until(Game g, string command)
        {
            g.Do(command);
            g.Until(() => Shown(Msg) && Text(Msg + "/Message") != "Requesting...", "message after " + command);
            return Say(g, "screen " + Msg);
        }

        /// <summary>
        /// Reaching the dashboard is judged by its header showing the given name.
        /// </summary>
        static void Dashboard(Game g, string name) => g.Until(() => Text("Dashboard/userName") == name, "dashboard header " + name);

        /// <summary>
        /// Read under the server's lock; after a resend it returns a code that passes where the
        /// earlier one fails, so index 0 holds the newest code.
        /// </summary>
        static string Otp(Game g, string user) { lock (g.Server.Sync) return g.Server.State.Otps[user][0]; }

        [Fact]
        public void LogIn_ChecksFieldsAndPassword_ThenEmailRemembered_ReachesDashboard()
        {
            using var g = Boot();
            // Checks run in this order: missing user, missing password, then the server's password
            // check.
            Assert.Equal("Please enter Email/Mobile No.", Say(g, "call " + L + " LoginView.login"));
            g.Do("set " + L + "/UserName alice@example.com");
            Assert.Equal("Please enter password", Say(g, "call " + L + " LoginView.login"));
            g.Do("set " + L + "/Password alice999");
            g.Do("set " + L + "/Remember on");
            Assert.Equal("Invalid username or password.", Until(g, "call " + L + " LoginView.login"));
            // Remember was on, yet a failed login stores no password.
            Assert.Equal("", PlayerPrefs.GetString("r_password"));
            g.Do("set " + L + "/Password alice123");
            g.Do("call " + L + " LoginView.login");
            Dashboard(g, "Alice Sharma");
            Assert.Equal("₹ 2500", Text("Dashboard/realChips"));
            // After the good login the email is remembered and the password is still not stored.
            Assert.Equal("alice@example.com", PlayerPrefs.GetString("r_username"));
            Assert.Equal("", PlayerPrefs.GetString("r_password"));
        }

        [Fact]
        public void LogIn_RememberOff_KeepsNoCredentials()
        {
            using var g = Boot();
            // bobby signs in by mobile number; with Remember left off nothing is stored.
            g.Do("set " + L + "/UserName 9876500002");
            g.Do("set " + L + "/Password bobby123");
            g.Do("call " + L + " LoginView.login");
            Dashboard(g, "Bobby Kumar");
            Assert.Equal("", PlayerPrefs.GetString("r_username"));
            Assert.Equal("", PlayerPrefs.GetString("r_password"));
        }

        [Fact]
        public void GuestReconnect_LogsInWithRememberedCredentials()
        {
            using var g = Boot();
            // The remembered name and password are put in place, then every session is closed; the
            // client must reconnect as Guest#2 and sign in as bobby without any input.
            PlayerPrefs.SetString("r_username", "bobby");
            PlayerPrefs.SetString("r_password", "bobby123");
            foreach (var s in g.Server.Sessions) s.Close();
            Dashboard(g, "Bobby Kumar");
            Assert.Contains(g.Server.Sessions, s => s.Name == "Guest#2" && s.User?.username == "bobby");
        }

        [Fact]
        public void SignUp_ChecksInOrder_AndTakenMobile()
        {
            using var g = Boot();
            g.Do("call " + L + " LoginView.openSignup");
            Assert.True(Shown(S) && !Shown(L));
            Assert.Equal("Please fill all fields.", Say(g, "call " + S + " SignupView.signup"));
            // "ravi" is four characters, under the 5 to 16 rule, so the password check fires next.
            foreach (var kv in new[] { ("UserName", "\"Ravi Verma\""), ("Password", "ravi"), ("Email", "ravi@example"), ("MobileNo", "5123456789") })
                g.Do("set " + S + "/" + kv.Item1 + " " + kv.Item2);
            Assert.Equal("You must be provide at least 5 to 16 characters for password.", Say(g, "call " + S + " SignupView.signup"));
            g.Do("set " + S + "/Password ravi1234");
            Assert.Equal("You have entered an invalid email address.", Say(g, "call " + S + " SignupView.signup"));
            g.Do("set " + S + "/Email ravi@example.com");
            // 5123456789 is refused by the mobile check, 9876500001 passes it.
            Assert.Equal("Please enter correct mobile NO.", Say(g, "call " + S + " SignupView.signup"));
            g.Do("set " + S + "/MobileNo 9876500001");
            Assert.Equal("Please accept terms of services for continue", Say(g, "call " + S + " SignupView.signup"));
            g.Do("set " + S + "/TermOfService on");
            // All local checks pass; the server refuses an existing mobile or user name, and the
            // OTP dialog never opens.
            Assert.Equal("User Name already exist. Please enter again", Until(g, "call " + S + " SignupView.signup"));
            Assert.False(Shown(O));
        }

        /// <summary>
        /// Fills a valid sign-up with referral ALICE01 and accepted terms, and waits for the OTP
        /// dialog.
        /// </summary>
        static Game SignedUp()
        {
            var g = Boot();
            g.Do("call " + L + " LoginView.openSignup");
            foreach (var kv in new[] { ("UserName", "\"Ravi Verma\""), ("Password", "ravi1234"), ("Email", "ravi@example.com"), ("MobileNo", "9123456780"), ("Referral", "ALICE01"), ("TermOfService", "on") })
                g.Do("set " + S + "/" + kv.Item1 + " " + kv.Item2);
            g.Do("call " + S + " SignupView.signup");
            g.Until(() => Shown(O), "OTP dialog");
            return g;
        }

        [Fact]
        public void SignUpOtp_CooldownResendAndVerify_ReachesDashboard()
        {
            using var g = SignedUp();
            // Right after sign-up the resend button is hidden behind a 60-second cooldown text.
            Assert.Equal("You can resend otp after 60 seconds", Text(O + "/PopUp/ResendText"));
            Assert.False(Shown(O + "/PopUp/Resend"));
            g.Do("set " + O + "/PopUp/OtpInput 12345");
            // Five digits are refused, but each typed digit still shows in its box.
            Assert.Equal("Please enter six digits of OTP.", Say(g, "call " + O + " SignupOtpView.verifyOTP"));
            Assert.Equal("5", Text(O + "/PopUp/Boxes/B5"));
            string first = Otp(g, "9123456780");
            g.Do("set " + O + "/PopUp/OtpInput " + first);
            // Resending works through the call even while the button is hidden, and restarts the
            // cooldown text.
            Assert.Equal("OTP sent to 9123456780.", Until(g, "call " + O + " SignupOtpView.resendOtp"));
            Assert.True(!Shown(O + "/PopUp/Resend") && Shown(O + "/PopUp/ResendText"));
            // The code read before the resend is no longer valid.
            Assert.Equal("Invalid OTP. Please enter the right OTP.", Until(g, "call " + O + " SignupOtpView.verifyOTP"));
            g.Do("set " + O + "/PopUp/OtpInput " + Otp(g, "9123456780"));
            g.Do("call " + O + " SignupOtpView.verifyOTP");
            Dashboard(g, "Ravi Verma");
            var u = g.Server.State.FindUser("9123456780");
            // Verifying marks the phone verified and keeps the referral code and email given at
            // sign-up.
            Assert.Equal(("Y", "ALICE01", "ravi@example.com"), (u.phoneVerified, u.refereeCode, u.email));
        }

        [Fact]
        public void SignUpOtp_Close_ShowsMobileLoginAndForgetsNumber()
        {
            using var g = SignedUp();
            // Closing the OTP dialog leads to the mobile login view after about half a second, and
            // no user name is remembered.
            g.Do("call " + O + " SignupOtpView.Close");
            Game.Wait(0.6f);
            Assert.True(Shown("Login/MobileLoginView") && !Shown(O));
            Assert.Equal("", PlayerPrefs.GetString("r_username"));
        }

        [Fact]
        public void Forgot_ChecksEntry_ThenPostsEmailOrMobile()
        {
            using var g = Boot();
            g.Do("call " + L + " LoginView.openForgot");
            // Empty, plain text, an address with no account and 5876500001 all fail the client's
            // entry check.
            foreach (var bad in new[] { "\"\"", "abc", "zed@example.com", "5876500001" })
            {
                g.Do("set " + F + "/Email " + bad);
                Assert.Equal("Please enter valid email id or mobile no", Say(g, "call " + F + " ForgotView.send"));
            }
            g.Do("set " + F + "/Email 8123456789");
            // 8123456789 passes the entry check but has no account; the forgot view stays open.
            Assert.Equal("No account found for 8123456789.", Until(g, "call " + F + " ForgotView.send"));
            Assert.True(Shown(F));
            g.Do("set " + F + "/Email alice@example.com");
            // An existing email gets the success message, the view closes and no loader stays on.
            Assert.Equal("Password reset details have been sent to your registered email id / mobile no.", Until(g, "call " + F + " ForgotView.send"));
            Assert.False(Shown(F));
            Assert.False(Shown("Login/LoaderView"));
        }

        [Fact]
        public void SocialSignIn_ProfileWithMobile_OtpVerified_ReachesDashboard()
        {
            using var g = Boot();
            // Arguments are the social id, email, name and an empty last value; the profile dialog
            // opens before any OTP.
            g.Do("call " + L + " LoginView.fbLogin 100004567890123 meera@example.com \"Meera Das\" \"\"");
            g.Until(() => Shown(R), "social profile dialog");
            Assert.False(Shown(O));
            g.Do("set " + R + "/PopUp/Name \"Meera Das\"");
            g.Do("set " + R + "/PopUp/Mobile 9988776655");
            g.Do("set " + R + "/PopUp/ReferalCode NOPE");
            // A wrong referral code is refused by the server and the profile dialog stays open.
            Assert.Equal("Invalid referral code.", Until(g, "call " + R + " ReferalCodForSocial.submit"));
            Assert.True(Shown(R));
            g.Do("set " + R + "/PopUp/ReferalCode BOBBY02");
            g.Do("call " + R + " ReferalCodForSocial.submit");
            // A valid code swaps the profile dialog for the social OTP dialog.
            g.Until(() => Shown(SO) && !Shown(R), "social OTP dialog");
            Assert.Equal("OTP sent to 9988776655.", Text(SO + "/PopUp/Message"));
            g.Do("set " + SO + "/PopUp/OtpInput 12");
            g.Do("call " + SO + " dialogotpforsocialview.varifyOtp");
            // Two digits are refused on the dialog's own message line, without the message view.
            Assert.Equal("Please enter six digits of OTP.", Text(SO + "/PopUp/Message"));
            // The social user is stored as "fb" plus the social id.
            string first = Otp(g, "fb100004567890123");
            Assert.Equal("OTP sent to 9988776655.", Until(g, "call " + SO + " dialogotpforsocialview.resendOtp"));
            g.Do("set " + SO + "/PopUp/OtpInput " + first);
            g.Do("call " + SO + " dialogotpforsocialview.varifyOtp");
            g.Until(() => Text(SO + "/PopUp/Message") == "You have entered invalid OTP Please enter right OTP.", "invalid OTP");
            // A refused code empties both the input and the digit boxes.
            Assert.Equal(("", ""), (g.Get<InputField>(SO + "/PopUp/OtpInput").text, Text(SO + "/PopUp/Boxes/B1")));
            g.Do("set " + SO + "/PopUp/OtpInput " + Otp(g, "fb100004567890123"));
            g.Do("call " + SO + " dialogotpforsocialview.varifyOtp");
            Dashboard(g, "Meera Das");
            var u = g.Server.State.FindUser("fb100004567890123");
            // The user ends up with the given mobile, verified phone, referral code, regType
            // FACEBOOK and isNew false.
            Assert.Equal(("9988776655", "Y", "BOBBY02", "FACEBOOK", false), (u.mobile, u.phoneVerified, u.refereeCode, u.regType, u.isNew));
        }

        [Fact]
        public void SocialSignIn_ProfileWithoutMobile_ReachesDashboard()
        {
            // Without a mobile the profile submit goes straight to the dashboard and no OTP is
            // issued.
            using var g = Boot();
            g.Do("call " + L + " LoginView.fbLogin 100009999 neil@example.com \"Neil\" \"\"");
            g.Until(() => Shown(R), "social profile dialog");
            g.Do("set " + R + "/PopUp/Name \"Neil Roy\"");
            g.Do("call " + R + " ReferalCodForSocial.submit");
            // The header shows the name from the social sign-in, while the server stores the
            // edited full name.
            Dashboard(g, "Neil");
            Assert.Equal("Neil Roy", g.Server.State.FindUser("fb100009999").fullName);
            Assert.False(g.Server.State.Otps.ContainsKey("fb100009999"));
        }

        [Fact]
        public void LogoutPush_ShowsMessageOnce_ClearsCredentials_StaysGuest()
        {
            using var g = Boot();
            PlayerPrefs.SetString("r_username", "alice");
            PlayerPrefs.SetString("r_password", "alice123");
            // The server's console logs out Guest#1 with a reason text.
            g.Server.ConsoleCommand("logout Guest#1 Signed in on another device.");
            g.Until(() => Shown(Msg), "logout message");
            Assert.Equal("Signed in on another device.", Say(g, "screen " + Msg));
            // The forced logout clears both remembered values.
            Assert.Equal(("", ""), (PlayerPrefs.GetString("r_username"), PlayerPrefs.GetString("r_password")));
            g.Until(() => g.Server.Sessions.Any(s => s.Name == "Guest#2"), "guest zone login again");
            // Four more seconds must bring no second message, and no session may be signed in.
            Game.Wait(4);
            Assert.Null(Shown(Msg) ? Text(Msg + "/Message") : null);
            Assert.DoesNotContain(g.Server.Sessions, s => s.User != null);
        }

        [Fact]
        public void OtpCooldownClock_KeepsMilliseconds()
        {
            // Five readings 7 ms apart; the check fails only if every reading is a whole multiple
            // of 1000.
            var ms = Enumerable.Range(0, 5).Select(_ => { System.Threading.Thread.Sleep(7); return GameUtil.milliSecond(); }).ToList();
            Assert.Contains(ms, m => m % 1000 != 0);
        }

        [Fact]
        public void SocialOtpBoxes_FollowDeletesAndStopAtSix()
        {
            using var g = Boot();
            g.Do("call " + L + " LoginView.fbLogin 100004567890123 meera@example.com \"Meera Das\" \"\"");
            g.Until(() => Shown(R), "social profile dialog");
            g.Do("set " + R + "/PopUp/Mobile 9988776655");
            g.Do("call " + R + " ReferalCodForSocial.submit");
            g.Until(() => Shown(SO), "social OTP dialog");
            // Going from six digits down to two must clear boxes 3 to 6.
            g.Do("set " + SO + "/PopUp/OtpInput 123456");
            g.Do("set " + SO + "/PopUp/OtpInput 12");
            Assert.Equal(("2", "", ""), (Text(SO + "/PopUp/Boxes/B2"), Text(SO + "/PopUp/Boxes/B3"), Text(SO + "/PopUp/Boxes/B6")));
            // A seventh digit is cut off, so box 6 keeps "6".
            g.Do("set " + SO + "/PopUp/OtpInput 1234567");
            Assert.Equal("6", Text(SO + "/PopUp/Boxes/B6"));
        }

        [Fact]
        public void DashboardLogInAndSignUp_Remember_KeepsNameNotPassword()
        {
            // Paths of the dashboard's own login and sign-up dialogs.
            const string D = "Dashboard", DL = D + "/LoginContainer/LoginDialog", DS = D + "/LoginContainer/SignUpDialog";
            using var g = new Game(intentData: SignIn("alice"));
            Dashboard(g, "Alice Sharma");
            g.Do("set " + DL + "/Remember on");
            g.Do("set " + DL + "/UserName bobby");
            g.Do("set " + DL + "/Password bobby123");
            g.Do("call " + D + " LoginRegistrationView.login");
            Dashboard(g, "Bobby Kumar");
            // With Remember on, the dashboard login stores the name but not the password.
            Assert.Equal(("bobby", ""), (PlayerPrefs.GetString("r_username"), PlayerPrefs.GetString("r_password")));
            foreach (var kv in new[] { ("UserName", "erinj"), ("Password", "erin12345"), ("Email", "erin@example.com") })
                g.Do("set " + DS + "/" + kv.Item1 + " " + kv.Item2);
            // A dashboard sign-up also stores the new name and no password.
            g.Do("call " + D + " LoginRegistrationView.signup");
            Dashboard(g, "erinj");
            Assert.Equal(("erinj", ""), (PlayerPrefs.GetString("r_username"), PlayerPrefs.GetString("r_password")));
        }
    }
}
