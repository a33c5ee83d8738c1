// Dashboard shell jobs: log out, in-place log in / sign up, change password, play-chips top-up, connection, signal, banner.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Rummy.Tests.Game;

namespace Rummy.Tests
{
    /// <summary>
    /// Drives the dashboard scene end to end through the Game harness: each test boots a signed-in
    /// client against a test server, sends scripted commands through Do, and then checks UI text,
    /// server state or the engine log.
    /// </summary>
    public class DashboardTests
    {
        /// <summary>
        /// All dialog paths hang off the Dashboard root D, so renaming that root only changes D.
        /// </summary>
        const string D = "Dashboard", Login = D + "/LoginContainer/LoginDialog", SignUp = D + "/LoginContainer/SignUpDialog",
            Pw = D + "/Dialogs/PasswordChange", Confirm = D + "/Dialogs/DialogJoinConfirm", Simple = D + "/Dialogs/DialogSimpleMessageView";

        /// <summary>
        /// Returns null when nothing is found at the path, so callers compare against "" to tell an
        /// empty label apart from an object that is not there yet.
        /// </summary>
        static string Text(string path) => Engine.Find(path)?.GetComponent<Text>().text;

        /// <summary>
        /// Returns a game signed in as the given user only once the header and lobby are usable;
        /// prepare is handed to the Game constructor so a test can alter server handlers, as the
        /// in-play chips test does.
        /// </summary>
        static Game Boot(string user = "alice", System.Action<GameServer.Server> prepare = null)
        {
            var g = new Game(intentData: SignIn(user), prepare: prepare);
            // Both null and "" are ruled out because Text returns null while the header object
            // cannot be found yet.
            g.Until(() => Text(D + "/userName") != "" && Text(D + "/userName") != null, "dashboard header");
            Game.Wait(1);
            // Ready means no dialog (such as a wait dialog) is showing and at least one tournament
            // row has been cloned into the lobby list.
            g.Until(() => !Shown(D + "/Dialogs") && Engine.Find(D + "/LobbyView/tournaList/TournaRow(Clone)") != null, "lobby lists");
            return g;
        }

        /// <summary>
        /// Waits until client and server agree on the logout: the login dialog is visible, some
        /// session's name starts with Guest#, and no session still holds a user.
        /// </summary>
        static void Logout(Game g)
        {
            g.Do("call " + D + " LoginRegistrationView.logout");
            // The message is read right after the call with no wait, so logout must fill the
            // confirm dialog synchronously.
            Assert.Equal("Are you sure you want to logout?", Text(Confirm + "/Message"));
            Game.Wait(0.1f);
            g.Do("click " + Confirm + "/Buttons/Yes");
            g.Until(() => Shown(Login) && g.Server.Sessions.Any(s => s.Name != null && s.Name.StartsWith("Guest#")) && !g.Server.Sessions.Any(s => s.User != null), "login dialog, guest zone login");
            Game.Wait(0.1f);
        }

        /// <summary>
        /// Only the Yes path logs out: after No the header keeps the full name, and after Yes it is
        /// empty, play chips read 0 and the guest marker shows.
        /// </summary>
        [Fact]
        public void Logout_ConfirmedOnly_ThenGuestHeaderAndLoginDialog()
        {
            using var g = Boot();
            g.Do("call " + D + " LoginRegistrationView.logout");
            Game.Wait(0.1f);
            g.Do("click " + Confirm + "/Buttons/No");
            Assert.Equal("Alice Sharma", Text(D + "/userName"));
            Logout(g);
            Assert.Equal("", Text(D + "/userName"));
            Assert.Equal("0", Text(D + "/playChips"));
            Assert.True(Shown(D + "/guest"));
        }

        /// <summary>
        /// The header's logout goes through the same confirm dialog, but this test also checks that
        /// the static user accessor returns null and that the server has dropped the user session.
        /// </summary>
        [Fact]
        public void HeaderLogout_AlsoLogsOutOfTheServer()
        {
            using var g = Boot();
            g.Do("call " + D + " DashboardView.logout");
            Game.Wait(0.1f);
            g.Do("click " + Confirm + "/Buttons/Yes");
            g.Until(() => Shown(Login) && !g.Server.Sessions.Any(s => s.User != null), "login dialog, server logout");
            Assert.Equal("", Text(D + "/userName"));
            Assert.Null(DashboardController.getUserStatic());
        }

        /// <summary>
        /// The client checks fields in a fixed order: empty name, then name length 4 to 30 ("bob"
        /// has 3, so it fails), then empty password; only when all three pass does the request go
        /// out.
        /// </summary>
        [Fact]
        public void LogInInPlace_ChecksFieldsThenShowsUserAndKeepsUserId()
        {
            using var g = Boot();
            Logout(g);
            g.Do("call " + D + " LoginRegistrationView.login");
            Assert.Equal("Please enter username.", Text(Login + "/Error"));
            g.Do("set " + Login + "/UserName bob");
            g.Do("set " + Login + "/Password bobby123");
            g.Do("call " + D + " LoginRegistrationView.login");
            Assert.Equal("Username should be 4 to 30 characters only.", Text(Login + "/Error"));
            g.Do("set " + Login + "/UserName bobby");
            g.Do("call " + D + " LoginRegistrationView.login");
            // The password check fires here even though a password was set before the length
            // failure, so the password is entered again before the next attempt.
            Assert.Equal("Please enter password", Text(Login + "/Error"));
            g.Do("set " + Login + "/Password bobby123");
            g.Do("call " + D + " LoginRegistrationView.login");
            g.Until(() => Text(D + "/userName") == "Bobby Kumar", "bobby's header");
            // After an in-place login the lists reload behind a wait dialog; the pause and the
            // Until let that dialog close before the chips are read.
            Game.Wait(2.5f);
            g.Until(() => !Shown(D + "/Dialogs"), "lists reloaded, Please wait… closed");
            Assert.Equal("₹ 300", Text(D + "/realChips"));
            Assert.False(Shown(D + "/LoginContainer"));
            // The user id is taken from the server record, and the test expects the second seeded
            // user to have id "2".
            Assert.Equal("2", ApplicationModel.userId);
            Assert.Equal("bobby", g.Server.Sessions.Single(s => s.User != null).User.username);
        }

        /// <summary>
        /// A refused in-place login does not stay on the dashboard: the client moves to the Login
        /// scene and the Dashboard root is gone.
        /// </summary>
        [Fact]
        public void LogInInPlace_WrongPassword_GoesToLoginScene()
        {
            using var g = Boot();
            Logout(g);
            g.Do("set " + Login + "/UserName bobby");
            g.Do("set " + Login + "/Password bobby999");
            g.Do("call " + D + " LoginRegistrationView.login");
            g.Until(() => Engine.Find("Login/LoginView") != null, "1_Login scene");
            Assert.Null(Engine.Find(D));
        }

        /// <summary>
        /// Covers the signup checks in order: all fields empty, bad email, a name the server
        /// already has, then a valid account that becomes the signed-in user.
        /// </summary>
        [Fact]
        public void SignUpInPlace_ChecksFieldsAndServer_ThenShowsNewUser()
        {
            using var g = Boot();
            Logout(g);
            g.Do("call " + D + " LoginRegistrationView.openSignup");
            Assert.True(Shown(SignUp));
            g.Do("call " + D + " LoginRegistrationView.signup");
            Assert.Equal("Please fill all fields.", Text(SignUp + "/Error"));
            // Fills the three signup fields and submits; the quoted-empty argument is used where a
            // field must be blank, as the required-field cases in the password test show.
            void Form(string nick, string pass, string mail)
            {
                g.Do("set " + SignUp + "/UserName " + nick);
                g.Do("set " + SignUp + "/Password " + pass);
                g.Do("set " + SignUp + "/Email " + mail);
                g.Do("call " + D + " LoginRegistrationView.signup");
            }
            Form("erinj", "erin12345", "erin@bad");
            // This is asserted with no wait, so the email check runs on the client before any
            // server round trip.
            Assert.Equal("You have entered an invalid email address.", Text(SignUp + "/Error"));
            Form("bobby", "bobby999", "\"\"");
            // A duplicate name is only known to the server, hence Until instead of an immediate
            // assert; the signup dialog stays open for another try.
            g.Until(() => Text(SignUp + "/Error") == "User Name already exist. Please enter again", "duplicate name message");
            Assert.True(Shown(SignUp));
            Form("erinj", "erin12345", "erin@example.com");
            // On success the header shows the chosen name, the new account starts with 10000 play
            // chips, the success dialog shows, and the stored user id and email match the server's
            // record.
            g.Until(() => Text(D + "/userName") == "erinj", "new user's header");
            Assert.Equal("10000", Text(D + "/playChips"));
            Assert.True(Shown(D + "/registrationSuccessDialog"));
            Assert.Equal(g.Server.State.FindUser("erinj").id, ApplicationModel.userId);
            Assert.Equal("erin@example.com", g.Server.State.FindUser("erinj").email);
        }

        [Fact]
        public void ChangePassword_FourChecks_ThenServerAnswerShown()
        {
            using var g = Boot();
            g.Do("call " + D + " DashboardView.changePassword");
            void Submit(string old, string pass, string again)
            {
                g.Do("set " + Pw + "/OldPassword " + old);
                g.Do("set " + Pw + "/NewPassword " + pass);
                g.Do("set " + Pw + "/ReNewPassword " + again);
                g.Do("call " + D + " LoginRegistrationView.changePassword");
            }
            // Each tuple is old, new, confirm and the expected message; each case trips exactly
            // one check: missing old, missing new, missing confirm, mismatch, then length 5 to 16
            // ("abc" has 3).
            foreach (var (o, n, a, msg) in new[] { ("\"\"", "newpass1", "newpass1", "Required old password"), ("alice123", "\"\"", "newpass1", "Required new password"),
                ("alice123", "newpass1", "\"\"", "Required confirm password"), ("alice123", "newpass1", "newpass2", "Re-Typed Password not match"),
                ("alice123", "abc", "abc", "You must be provide at least 5 to 16 characters for password.") })
            {
                Submit(o, n, a);
                Assert.Equal(msg, Text(Pw + "/Error"));
            }
            // A wrong old password passes every client check and is refused only by the server,
            // whose answer appears in the simple message dialog with its close button.
            Submit("wrongold", "newpass1", "newpass1");
            g.Until(() => Text(Simple + "/Message") == "Old password is incorrect.", "server refusal");
            Assert.True(Shown(Simple + "/Close"));
            // The dialog is opened again because the server's answer took its place.
            g.Do("call " + D + " DashboardView.changePassword");
            Submit("alice123", "newpass1", "newpass1");
            g.Until(() => Text(Simple + "/Message") == "Password changed successfully.", "server answer");
            Assert.Equal("newpass1", g.Server.State.FindUser("alice").password);
            // After success the old-password field is emptied, and the server stores the new
            // password.
            Assert.Equal("", g.Get<InputField>(Pw + "/OldPassword").text);
        }

        /// <summary>
        /// The top-up only applies under 800: a balance of exactly 800 stays unchanged, while 300
        /// is reset to 10000 and the header follows.
        /// </summary>
        [Fact]
        public void RefreshPlayChips_TopsUpUnder800Only_AndHeaderShowsNewBalance()
        {
            using var g = Boot();
            var alice = g.Server.State.FindUser("alice");
            // The balance is changed under the server's Sync lock so the edit cannot interleave
            // with the server's own handling, and PushUserInfo sends it to the client.
            lock (g.Server.Sync) { alice.playChips = 800; g.Server.PushUserInfo(alice); }
            g.Until(() => Text(D + "/playChips") == "800", "pushed balance 800");
            g.Do("call " + D + " DashboardView.refreshPlayChips");
            // The one-second pause gives any top-up time to land, so the unchanged 800 afterwards
            // shows that no top-up happened.
            Game.Wait(1);
            Assert.Equal(800m, alice.playChips);
            lock (g.Server.Sync) { alice.playChips = 300; g.Server.PushUserInfo(alice); }
            g.Until(() => Text(D + "/playChips") == "300", "pushed balance 300");
            g.Do("call " + D + " DashboardView.refreshPlayChips");
            g.Until(() => Text(D + "/playChips") == "10000", "topped-up balance");
            Assert.Equal(10000m, alice.playChips);
        }

        [Fact]
        public void LowChipsAtLogin_AreToppedUpAutomatically()
        {
            // A user already low on play chips is topped up to 10000 at login with no call from
            // the test.
            using var g = Boot("carol");
            g.Until(() => Text(D + "/playChips") == "10000", "carol topped up");
            Assert.Equal(10000m, g.Server.State.FindUser("carol").playChips);
        }

        [Fact]
        public void ConnectionLost_PromptsThenReconnectsWhenServerIsBack()
        {
            using var g = Boot();
            // The client's own check (every 5 s while not connected) reconnects too and takes over the connect callbacks: stop just after one.
            g.Until(() => Time.time % 5 > 0.3f && Time.time % 5 < 1, "just after a connection check");
            // Stopping the server is detected by the client clearing its user, which the next
            // Until waits for.
            g.Server.Stop();
            g.Until(() => g.Get<DashboardController>(D).getUser() == null, "connection lost");
            // The connect call shows the disconnected message at once, then the retry prompt with
            // its Connect button once the attempt fails.
            g.Do("call " + D + " DashboardView.connectToServer");
            Assert.Equal("You have disconnected from server.", Text(Simple + "/Message"));
            g.Until(() => Shown(Confirm) && Text(Confirm + "/Message") == "Network is slow. Kindly check your network.\nTry again?", "retry prompt");
            Assert.Equal("Connect", Text(Confirm + "/Buttons/Yes/Text"));
            // A fresh server takes the old one's place; the finally block stops it even when an
            // assertion fails.
            var again = new GameServer.Server().Open();
            try
            {
                Game.Wait(0.1f);
                g.Do("click " + Confirm + "/Buttons/Yes");
                g.Until(() => ServerManager.Instance.isConnected() && !Shown(D + "/Dialogs"), "reconnected, dialogs closed");
                g.Until(() => again.Sessions.Any(s => s.Name == "alice"), "zone login as alice");
                // The user comes back with the new server's token (the LOGIN reply).
                g.Until(() => g.Get<DashboardController>(D).getUser()?.token == again.State.FindUser("alice").token, "user back");
                // The account link is built from the new server's token, which proves the token
                // was replaced after reconnecting.
                g.Do("call " + D + " DashboardController.myAccountUrl");
                Assert.Equal("OpenURL http://" + Game.Host + "/users/webpages/my-account/" + again.State.FindUser("alice").token, Engine.Log.Last());
                g.Do("call " + D + " DashboardView.openReferNEarnDialog");
                Game.Wait(0.1f);
                // The referral dialog still shows the user's code after the reconnect.
                Assert.Equal("ALICE01", Text(D + "/Dialogs/ReferTabs/InstallReferView/referCode"));
            }
            finally { again.Stop(); }
        }

        [Fact]
        public void Offline_PromptsConnectionLost_AndConnectReconnects()
        {
            using var g = Boot();
            // Setting network to none makes the client report no connectivity; the expected title
            // is spelled as the client shows it.
            Engine.Settings["network"] = "none";
            g.Until(() => Shown(Confirm) && Text(Confirm + "/Title") == "Connetion Lost", "offline prompt");
            Assert.Equal("Please connect to internet.\nTry again?", Text(Confirm + "/Message"));
            // Connectivity is restored before clicking Yes so that the retry can succeed.
            Engine.Settings.Remove("network");
            Game.Wait(0.1f);
            g.Do("click " + Confirm + "/Buttons/Yes");
            g.Until(() => ServerManager.Instance.isConnected() && !Shown(D + "/Dialogs"), "connected, dialogs closed");
        }

        [Fact]
        public void SignalBars_FollowLagBands()
        {
            using var g = Boot();
            // On loopback the lag is low enough to show four bars before any value is injected.
            g.Until(() => g.Get<DashboardView>(D).signalOn.sprite?.name == "signal/4", "lag monitor reading on loopback");
            // Each pair sits on a band edge: 800 gives one bar, 799 and 532 give two, 531 and 266
            // give three, 265 gives four.
            foreach (var (lag, bars) in new[] { (800, 1), (799, 2), (532, 2), (531, 3), (266, 3), (265, 4) })
            {
                g.Do("call " + D + " DashboardView.legValueEvent " + lag);
                Assert.Equal("signal/" + bars, g.Get<DashboardView>(D).signalOn.sprite.name);
            }
        }

        [Fact]
        public void Banner_PushedAfterLogin_ShownAndOpensItsLink()
        {
            using var g = Boot();
            var dv = g.Get<DashboardView>(D);
            // The banner arrives after login, so the test waits for its sprite before opening it;
            // the link carries the user's token.
            g.Until(() => dv.adImage.sprite != null, "banner image");
            g.Do("call " + D + " DashboardView.adOpen");
            Assert.Contains("OpenURL http://" + Game.Host + "/pages/cms/promotions/" + g.Server.State.FindUser("alice").token, Engine.Log);
        }
    

        [Fact]
        public void Menus_LeftShowsUserAndRoutes_RightOpensContactUs()
        {
            using var g = Boot();
            g.Do("call " + D + " DashboardView.openLeftMenu");
            Game.Wait(0.6f);
            // The left menu shows the full name and the real-chip balance with two decimals.
            Assert.Equal("Alice Sharma", Text(D + "/LeftMenu/MenuLeftView/nameText"));
            Assert.Equal("₹2500.00", Text(D + "/LeftMenu/MenuLeftView/chipsext"));
            g.Do("call " + D + "/LeftMenu/MenuLeftView MenuLeftView.openPasswordChange");
            // Opening password change from the left menu also closes that menu.
            Assert.True(Shown(Pw) && !Shown(D + "/LeftMenu/MenuLeftView"));
            g.Do("call " + D + " DashboardView.openLeftMenu");
            g.Do("call " + D + "/LeftMenu/MenuLeftView MenuLeftView.openSettings");
            Assert.True(Shown(D + "/Account/DialogSettingView"));
            g.Do("call " + D + " DashboardView.openRightMenu");
            g.Do("call " + D + "/RightMenu/MenuRightView MenuRightView.openContactUs");
            Assert.True(Shown(D + "/Dialogs/ContactUs"));
            // The 0.6 s wait gives the right menu time to close before its root is checked as
            // hidden.
            g.Do("call " + D + " DashboardView.closeRightMenu");
            Game.Wait(0.6f);
            Assert.False(Shown(D + "/RightMenu"));
        }

        [Fact]
        public void SitePages_OpenWithTheUsersToken()
        {
            using var g = Boot();
            string site = "OpenURL http://" + Game.Host, token = g.Server.State.FindUser("alice").token;
            // Calls the four dashboard page links in this order; the terms link comes from the
            // left menu.
            foreach (var m in "myAccount buyChips promotion gameRules".Split(' ')) g.Do("call " + D + " DashboardView." + m);
            g.Do("call " + D + "/LeftMenu/MenuLeftView MenuLeftView.termsCondition");
            // Only the last five OpenURL lines are compared, so earlier log entries do not matter,
            // and their order must match the call order; the rules page is the only one without a
            // token.
            Assert.Equal(new[] { site + "/users/webpages/my-account/" + token, site + "/users/webpages/buy-chips/" + token,
                site + "/pages/cms/promotions/" + token, site + "/pages/cms/rules", site + "/pages/cmsPages/terms-of-services/" + token },
                Engine.Log.Where(l => l.StartsWith("OpenURL")).TakeLast(5));
        }

        [Fact]
        public void ReferralCode_CopiedAndShared_ForTheSignedInUser()
        {
            const string R = D + "/Dialogs/ReferTabs/InstallReferView";
            using var g = Boot();
            g.Do("call " + D + " DashboardView.openReferNEarnDialog");
            Game.Wait(0.1f);
            Assert.Equal("ALICE01", Text(R + "/referCode"));
            g.Do("call " + R + " InstallReferView.copyClick");
            // Copying the code sets the status label to Copied.
            Assert.Equal("Copied", Text(R + "/statusCopy"));
            g.Do("call " + R + " InstallReferView.termsClick");
            Assert.Equal("OpenURL http://" + Game.Host + "/pages/cms/terms-of-services/" + g.Server.State.FindUser("alice").token, Engine.Log.Last());
            g.Do("call " + R + " InstallReferView.whatsappClick");
            // The share text is URL-encoded with plus signs for spaces, which the Contains checks
            // rely on.
            Assert.StartsWith("OpenURL https://api.whatsapp.com/send?&text=", Engine.Log.Last());
            Assert.Contains("use+my+code+ALICE01", Engine.Log.Last());
            // Switching user and sharing again yields a different code, so the code is read from
            // the signed-in user each time and not kept from the first login.
            Logout(g);
            g.Do("set " + Login + "/UserName bobby");
            g.Do("set " + Login + "/Password bobby123");
            g.Do("call " + D + " LoginRegistrationView.login");
            g.Until(() => Text(D + "/userName") == "Bobby Kumar", "bobby's header");
            g.Do("call " + R + " InstallReferView.smsClick");
            Assert.Contains("use+my+code+BOBBY02", Engine.Log.Last());
        }

        /// <summary>
        /// Sound and vibrate start on; turning sound off writes "f" under the Sound key, and after
        /// Engine.Boot rebuilds the scenes the sound toggle stays off while vibrate stays on.
        /// </summary>
        [Fact]
        public void SoundAndVibration_KeptInPlayerPrefs()
        {
            const string S = D + "/Account/DialogSettingView";
            using var g = Boot();
            g.Do("call " + D + "/LeftMenu/MenuLeftView MenuLeftView.openSettings");
            Game.Wait(0.1f);
            Assert.True(g.Get<Toggle>(S + "/soundToggle").isOn && g.Get<Toggle>(S + "/vibrateToggle").isOn);
            g.Do("set " + S + "/soundToggle off");
            Assert.Equal("f", PlayerPrefs.GetString("Sound"));
            Engine.Boot(SceneBuilder.Build);
            g.Until(() => Text(D + "/userName") == "Alice Sharma", "dashboard again");
            g.Do("call " + D + "/LeftMenu/MenuLeftView MenuLeftView.openSettings");
            Game.Wait(0.1f);
            Assert.False(g.Get<Toggle>(S + "/soundToggle").isOn);
            Assert.True(g.Get<Toggle>(S + "/vibrateToggle").isOn);
        }

        [Fact]
        public void WebViewAndHostApp_RecordPagesAndIntents()
        {
            using var g = Boot();
            string site = "http://" + Game.Host;
            // The web view keeps a history: Back returns to the previous page and logs it again as
            // a WebView line.
            g.Do("call WebViewPro WebViewPro.OpenUrl " + site + "/pages/cms/rules");
            g.Do("call WebViewPro WebViewPro.OpenUrl " + site + "/pages/cms/demo");
            g.Do("call WebViewPro WebViewPro.Back");
            Assert.Equal(new[] { "WebView " + site + "/pages/cms/rules", "WebView " + site + "/pages/cms/demo", "WebView " + site + "/pages/cms/rules" }, Engine.Log.TakeLast(3));
            Assert.True(Shown("WebViewPro/webViewPanel"));
            g.Do("call WebViewPro WebViewPro.Close");
            Assert.False(Shown("WebViewPro/webViewPanel"));
            // Going back to the host app logs the activity start with its type, followed by
            // finish.
            g.Do("call BackToNative BackToNative.backToFantasy");
            Assert.Equal(new[] { "startActivity com.app.ui.aafinal.main.dashboard.DashboardActivity type=fantasy", "finish" }, Engine.Log.TakeLast(2));
        }

        [Fact]
        public void Keyboard_EnterSubmitsLogin_TabMovesToPassword()
        {
            using var g = Boot();
            Logout(g);
            // Clicking the username field selects it, so Tab can move the focus to the password
            // field.
            g.Do("call " + Login + "/UserName InputField.OnPointerClick null");
            g.Do("key Tab");
            Assert.Equal("Password", UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name);
            // Return submits the login form, so the empty-username check fires as it does for the
            // login call.
            g.Do("key Return");
            Assert.Equal("Please enter username.", Text(Login + "/Error"));
            g.Do("set " + Login + "/UserName david");
            g.Do("set " + Login + "/Password david123");
            g.Do("key Return");
            g.Until(() => Text(D + "/userName") == "David Roy", "david's header");
        }

        /// <summary>
        /// Back with no view open, a second Close and a Back with only one page in the history must
        /// all pass quietly and leave the panel hidden with no WebView clone among the roots.
        /// </summary>
        [Fact]
        public void WebView_BackOrCloseWithNoView_AndClosedViewsLeaveNothingBehind()
        {
            using var g = Boot();
            string site = "http://" + Game.Host;
            g.Do("call WebViewPro WebViewPro.Back");
            g.Do("call WebViewPro WebViewPro.OpenUrl " + site + "/pages/cms/rules");
            g.Do("call WebViewPro WebViewPro.Close");
            g.Do("call WebViewPro WebViewPro.Close");
            g.Do("call WebViewPro WebViewPro.OpenUrl " + site + "/pages/cms/demo");
            g.Do("call WebViewPro WebViewPro.Back");
            Game.Wait(0.1f);
            Assert.False(Shown("WebViewPro/webViewPanel"));
            Assert.DoesNotContain(Engine.Roots(), r => r.name == "WebView(Clone)");
        }

        /// <summary>
        /// Tab with nothing selected must not raise an exception.
        /// </summary>
        [Fact]
        public void Keyboard_TabWithNothingSelected_ThrowsNothing()
        {
            using var g = Boot();
            Logout(g);
            Assert.Null(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);
            var err = new System.IO.StringWriter();
            var stderr = System.Console.Error;
            // The error stream is swapped for a buffer only for the key press and restored in
            // finally so later output is unaffected; the test passes if no [exception] marker was
            // written.
            System.Console.SetError(err);
            try { g.Do("key Tab"); }
            finally { System.Console.SetError(stderr); }
            Assert.DoesNotContain("[exception]", err.ToString());
        }

        /// <summary>
        /// Opening a message dialog hides other dialog panels such as the refer tabs, game history
        /// and game rules.
        /// </summary>
        [Fact]
        public void Dialogs_AMessageDialogHidesReferRulesAndHistory()
        {
            using var g = Boot();
            g.Do("call " + D + " DashboardView.openReferNEarnDialog");
            g.Do("call " + D + " LoginRegistrationView.logout");
            Assert.True(Shown(Confirm));
            Assert.False(Shown(D + "/Dialogs/ReferTabs"));
            g.Do("click " + Confirm + "/Buttons/No");
            g.Do("call " + D + " DashboardView.openGameHistory");
            g.Do("call " + D + " DashboardView.openGameRules");
            g.Do("call " + D + " LoginRegistrationView.logout");
            Assert.True(Shown(Confirm));
            Assert.False(Shown(D + "/Dialogs/GameHistoryView") || Shown(D + "/Dialogs/GameRules"));
        }

        /// <summary>
        /// The request is counted by wrapping the server handler; after a wait just past 30 s,
        /// spent partly hidden, a second hover must ask the server again.
        /// </summary>
        [Fact]
        public void InPlayChips_AskedAgainAfter30s_EvenIfHiddenMeanwhile()
        {
            int asked = 0;
            using var g = Boot("alice", s =>
            {
                var h = s.Handlers["GET_IN_PLAY_CHIPS"];
                // The original handler is captured first so the wrapper can count the request and
                // then hand it on unchanged.
                s.Handlers["GET_IN_PLAY_CHIPS"] = (x, p) => { asked++; h(x, p); };
            });
            const string V = D + "/LobbyView/InPlayChipsView";
            g.Do("call " + V + " InPlayChipsView.OnPointerEnter null");
            g.Until(() => asked == 1, "first request");
            g.Do("call " + V + " GameObject.SetActive false");
            Game.Wait(31);
            g.Do("call " + V + " GameObject.SetActive true");
            g.Do("call " + V + " InPlayChipsView.OnPointerEnter null");
            g.Until(() => asked == 2, "second request");
        }

        /// <summary>
        /// A claim tapped before the reward list arrives must not use up the button; once the list
        /// has loaded, a second tap sends the claim and the server balance changes.
        /// </summary>
        [Fact]
        public void DailyFreeCash_ClaimTappedBeforeTheListArrives_WaitsForTheList()
        {
            const string Daily = D + "/Account/DailyFreeCashView";
            using var g = Boot();
            g.Until(() => Text(D + "/LobbyView/Daily7View/daysText") == "Day 3 Claim", "lobby badge");
            // The Account parent is activated first, because a child set active under an inactive
            // parent stays hidden in the hierarchy.
            g.Do("call " + D + "/Account GameObject.SetActive true");
            g.Do("call " + Daily + " GameObject.SetActive true");
            g.Do("call " + Daily + " DailyFreeCashView.getCashRewards");
            // The button is still interactable after the early tap, so that tap sent no claim.
            Assert.True(g.Get<Button>(Daily + "/Collect").interactable);
            g.Until(() => Text(Daily + "/Days/Day7/amountText") == "₹50", "daily list");
            g.Do("call " + Daily + " DailyFreeCashView.getCashRewards");
            g.Until(() => Shown("Popups/MessageView"), "claim reply");
            Assert.Equal(2515m, g.Server.State.FindUser("alice").realChips);
        }
    }
}
