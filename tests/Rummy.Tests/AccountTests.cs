// Account jobs: profile (show, edit, chips refresh, e-mail and mobile verification, avatar, photo, logout), verification tab, address, PAN, Aadhar, bank details.
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Rummy.Tests.Game;

namespace Rummy.Tests
{
    /// <summary>
    /// Each test creates its own Game through Boot and disposes it with using at the end. An assert
    /// that comes right after a C or S step, with no Until, checks work the client finishes within
    /// that step. Results that need a server reply are always waited for with g.Until.
    /// </summary>
    public class AccountTests
    {
        /// <summary>
        /// Pan, Uid and Bank are panels inside the tab view and are built by appending to Kyc, so
        /// moving the tab view means changing only Kyc.
        /// </summary>
        const string P = "Dashboard/LobbyView/ProfileView", Kyc = "Dashboard/Account/AccountTabView", Pan = Kyc + "/PancardView",
            Uid = Kyc + "/AadharCardView", Bank = Kyc + "/BankDetailView", Addr = "Dashboard/Account/AddressView", Dlg = "Dashboard/Dialogs";

        // Boots as the user and waits for the dashboard and the user's GET_USER_INFO (sent after the login).
        static Game Boot(string user)
        {
            var g = new Game(intentData: SignIn(user));
            // emailVerify turning non-null is the sign that the user-info answer has been applied
            // to the same user object the dashboard holds. The TournaRow clone means the lobby
            // list is filled too.
            g.Until(() => Engine.Find(P) != null && DashboardController.getUserStatic() != null
                && DashboardController.getUserStatic() == ApplicationModel.user && ApplicationModel.user.emailVerify != null
                && Engine.Find("Dashboard/LobbyView/tournaList/TournaRow(Clone)") != null, "dashboard with user info and tournament list");
            return g;
        }

        /// <summary>
        /// Activation goes through a call command and is followed by a 0.2 wait, so the view has
        /// run a few frames before the test reads its fields. Hide does not wait because no test
        /// reads anything right after hiding.
        /// </summary>
        static void Show(Game g, string path) { g.Do("call " + path + " GameObject.SetActive true"); Game.Wait(0.2f); }
        // The KYC, bank and address views ask twice (Start and OnEnable): lets the second answer land before typing.
        static void Settle() => Engine.RunUntil(() => false, 0.4f);
        static void Hide(Game g, string path) { g.Do("call " + path + " GameObject.SetActive false"); }
        /// <summary>
        /// C and S only build command strings: "call &lt;path&gt; &lt;Component.method args&gt;"
        /// and "set &lt;path&gt; &lt;value&gt;". A value with spaces goes in escaped quotes, as in
        /// "\"Ace Alicia\"".
        /// </summary>
        static void C(Game g, string path, string call) => g.Do("call " + path + " " + call);
        static void S(Game g, string pathAndValue) => g.Do("set " + pathAndValue);
        static string In(string path) => Engine.Find(path).GetComponent<InputField>().text;
        /// <summary>
        /// activeInHierarchy makes a field under a hidden view count as hidden, even if the field
        /// itself is active.
        /// </summary>
        static bool Active(string path) => Engine.Find(path).activeInHierarchy;
        /// <summary>
        /// This reads interactable, which InputField, Dropdown and Button all share. It tests
        /// whether a control is locked, not whether it is visible.
        /// </summary>
        static bool Enabled(string path) => Engine.Find(path).GetComponent<Selectable>().interactable;
        /// <summary>
        /// This reads the server's own record, so asserts on it check what was saved rather than
        /// what the client shows.
        /// </summary>
        static GameServer.User U(Game g, string name) => g.Server.State.FindUser(name);

        static string Photo()
        {
            // The file is rewritten on each call and is 11 bytes long. The photo upload test
            // compares that length with the stored upload.
            string f = Path.Combine(Engine.Settings["data"], "photo.png");
            File.WriteAllBytes(f, new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 1, 2, 3 });
            return f;
        }

        [Fact]
        public void Profile_ShowsTheUsersDetailsBalancesAndVerifiedMarks()
        {
            using var g = Boot("alice");
            Show(g, P);
            Assert.Equal(("Alice", "Sharma", "Alice Sharma"), (In(P + "/fisrtName"), In(P + "/lastName"), In(P + "/displayName")));
            Assert.Equal(("alice@example.com", "9876500001"), (In(P + "/emailId"), In(P + "/mobileNo")));
            // Balances are shown with two decimals, so a balance of 2500 reads "2500.00".
            Assert.Equal(("2500.00", "10000.00", "150.00"), (Text(P + "/realChips"), Text(P + "/funChips"), Text(P + "/bonusChips")));
            Assert.Equal(("Regular", "Player Id: alice"), (Text(P + "/vipLevel"), Text(P + "/playerId")));
            Assert.True(Active(P + "/approvedEmailImage") && Active(P + "/approvedMobileNoImage"));
            Assert.False(Active(P + "/emailVarifyResendButton") || Active(P + "/varifyMobileButton") || Active(P + "/refreshFunChipButton"));
        }

        [Fact]
        public void EditProfile_RefusesABlankDisplayName_SavesAndRefreshesTheUser()
        {
            using var g = Boot("alice");
            Show(g, P);
            C(g, P, "ProfileView.edit");
            // emailId stays locked for alice, whose e-mail carries the verified mark. carol's
            // unverified e-mail does unlock under edit in the resend test.
            Assert.True(Enabled(P + "/displayName") && Enabled(P + "/fisrtName") && !Enabled(P + "/emailId"));
            // A display name of only spaces must count as blank.
            S(g, P + "/displayName \"  \"");
            C(g, P, "ProfileView.update");
            Assert.Equal("Please enter Display Name.", Text(P + "/error"));
            // The refusal also ends edit mode, so edit is called again before retyping.
            Assert.False(Enabled(P + "/displayName"));
            C(g, P, "ProfileView.edit");
            S(g, P + "/fisrtName Alicia");
            S(g, P + "/lastName Verma");
            S(g, P + "/displayName \"Ace Alicia\"");
            S(g, P + "/Address \"4 Lake View\"");
            S(g, P + "/state Maharashtra");
            S(g, P + "/city Pune");
            C(g, P, "ProfileView.update");
            // Both conditions are waited for: the saved message, and the dashboard header showing
            // the new display name from the refreshed user.
            g.Until(() => Text(P + "/error") == "Profile updated successfully." && Text("Dashboard/userName") == "Ace Alicia", "saved profile");
            Assert.Equal(("Alicia", "Verma", "Ace Alicia"), (U(g, "alice").firstName, U(g, "alice").lastName, U(g, "alice").fullName));
            var a = U(g, "alice").address;
            Assert.Equal(("4 Lake View", "Maharashtra", "Pune"), (a["ADDRESS"], a["STATE"], a["CITY"]));
            // Hiding and showing again reloads the fields, which must now come from the updated
            // user.
            Hide(g, P);
            Show(g, P);
            Assert.Equal(("Alicia", "Verma", "Ace Alicia"), (In(P + "/fisrtName"), In(P + "/lastName"), In(P + "/displayName")));
        }

        [Fact]
        public void EditProfile_RefusedByTheServer_ShowsWhy()
        {
            using var g = Boot("carol");
            Show(g, P);
            C(g, P, "ProfileView.edit");
            // The address is bobby's, so the server refuses it and carol's record keeps her own.
            S(g, P + "/emailId bobby@example.com");
            C(g, P, "ProfileView.update");
            g.Until(() => Text(P + "/error") == "Email Id already exist.", "refusal shown");
            Assert.Equal("carol@example.com", U(g, "carol").email);
        }

        [Fact]
        public void RefreshChips_ShownUnder800_TopsUpThePracticeChips()
        {
            using var g = Boot("bobby");
            U(g, "bobby").playChips = 300;
            // The balance is changed on the server and pushed, so the client sees it without
            // signing in again. The next Until waits for the client's copy to become 300.
            g.Server.PushUserInfo(U(g, "bobby"));
            g.Until(() => ApplicationModel.user.playChips == 300, "balance 300");
            Show(g, P);
            Assert.Equal("300.00", Text(P + "/funChips"));
            Assert.True(Active(P + "/refreshFunChipButton"));
            C(g, P, "ProfileView.refreshFunChips");
            // The refresh tops the practice balance back up to 10000.00, after which the refresh
            // button must be hidden again.
            g.Until(() => Text(P + "/funChips") == "10000.00", "refreshed chips");
            Assert.False(Active(P + "/refreshFunChipButton"));
        }

        [Fact]
        public void ResendEmail_ChecksTheAddressThenSendsTheLink()
        {
            using var g = Boot("carol");
            Show(g, P);
            Assert.True(Active(P + "/emailVarifyResendButton"));
            C(g, P, "ProfileView.edit");
            Assert.True(Enabled(P + "/emailId"));
            S(g, P + "/emailId \" \"");
            // The three calls show the order of checks: blank first, then an address with no dot
            // in its domain ("carol@mail"), then a valid one is sent.
            C(g, P, "ProfileView.resendVarificationEmail");
            Assert.Equal("Please enter email Id.", Text(P + "/error"));
            S(g, P + "/emailId carol@mail");
            C(g, P, "ProfileView.resendVarificationEmail");
            Assert.Equal("Please enter valid email Id.", Text(P + "/error"));
            S(g, P + "/emailId carol.s@mail.com");
            C(g, P, "ProfileView.resendVarificationEmail");
            // The message names the newly typed address, so the link goes there rather than to the
            // stored one.
            g.Until(() => Text(P + "/error") == "Verification link has been sent to carol.s@mail.com.", "link sent");
            Assert.False(Active(Dlg));
        }

        [Fact]
        public void VerifyMobile_ByOtp_RetriesAWrongCodeAndKeepsTheNumberVerified()
        {
            using var g = Boot("carol");
            Show(g, P);
            C(g, P, "ProfileView.edit");
            // Five digits are refused before any request; the ten-digit number that follows
            // passes.
            S(g, P + "/mobileNo 98765");
            C(g, P, "ProfileView.resentOtpMobile");
            Assert.Equal("Please enter valid mobile no.", Text(P + "/error"));
            S(g, P + "/mobileNo 9876500003");
            C(g, P, "ProfileView.resentOtpMobile");
            const string D = Dlg + "/DialogInputView";
            g.Until(() => Active(D) && Text(D + "/Label") == "OTP:", "OTP prompt");
            Game.Wait(0.2f);
            Assert.Equal("OTP sent to 9876500003.", Text(P + "/error"));
            S(g, D + "/InputField 123");
            g.Do("click " + D + "/Yes");
            // A three-digit code is refused inside the dialog itself, with no Until, so this check
            // is local and the dialog stays open.
            Assert.Equal("Please enter valid OTP.", Text(D + "/Message"));
            string otp = g.Server.State.Otps["carol"][0];
            // The code typed is always different from the real one: 222222 when the real code is
            // 111111, otherwise 111111.
            S(g, D + "/InputField " + (otp == "111111" ? "222222" : "111111"));
            g.Do("click " + D + "/Yes");
            g.Until(() => Active(D) && Text(D + "/Message").StartsWith("You have entered invalid OTP."), "retry prompt");
            // The server's refusal shows on the profile's error label while the dialog asks again.
            Assert.Equal("Invalid otp.", Text(P + "/error"));
            S(g, D + "/InputField " + otp);
            g.Do("click " + D + "/Yes");
            g.Until(() => Text(P + "/error") == "Mobile number verified successfully.", "verified");
            Assert.False(Enabled(P + "/mobileNo") || Enabled(P + "/varifyMobileButton"));
            Assert.Equal(("Y", "9876500003"), (U(g, "carol").phoneVerified, U(g, "carol").mobile));
            // The server record is already updated at this point, but the client's user only
            // changes when refreshed user info arrives, so that is waited for separately.
            g.Until(() => ApplicationModel.user.mobileVerify == "Y", "user info refreshed");
            Hide(g, P);
            Show(g, P);
            Assert.True(Active(P + "/approvedMobileNoImage") && !Active(P + "/varifyMobileButton"));
            Assert.Equal("9876500003", In(P + "/mobileNo"));
        }

        [Fact]
        public void VerificationTab_ShowsEmailAndPhoneStatus_TabsShowOnePanel()
        {
            using var g = Boot("bobby");
            Show(g, Kyc);
            C(g, Kyc, "AccountTabView.verificationClick");
            const string V = Kyc + "/VerificationView";
            // bobby's e-mail is editable and has a resend button, while his mobile is locked. The
            // test reads this as e-mail unverified and mobile verified.
            g.Until(() => In(V + "/emailid") == "bobby@example.com", "verification details");
            Assert.Equal(("9876500002", "Player Id: bobby"), (In(V + "/mobileNo"), Text(V + "/playerId")));
            Assert.True(Enabled(V + "/emailid") && Active(V + "/emailVarifyResendButton"));
            Assert.False(Enabled(V + "/mobileNo") || Active(V + "/varifyMobileButton"));
            // Only the verification panel may be open. Choosing the PAN tab must swap it for the
            // PAN panel.
            Assert.False(Active(Pan) || Active(Uid) || Active(Bank));
            C(g, Kyc, "AccountTabView.pancardClick");
            Assert.True(Active(Pan) && !Active(V));
        }

        [Fact]
        public void Avatar_ListedPickedAndSaved_BecomesTheProfilePicture()
        {
            using var g = Boot("alice");
            Show(g, P);
            C(g, P, "ProfileView.pickProfileImage");
            Transform list = Engine.Find("Dashboard/Account/AvatarView/List").transform;
            // The scale is set before the rows arrive. The next assert requires a newly added row
            // to carry that same scale, compared by the stub's exact Vector3.Equals.
            list.localScale = new Vector3(0.5f, 0.8f, 1);
            g.Until(() => list.childCount == 3, "3 avatars");
            Assert.Equal(list.localScale, list.GetChild(0).localScale);
            Assert.True(Active(P + "/updateButton"));
            // clickImage works from the EventSystem's current selection, which is set directly
            // here. Row index 1 corresponds to avatar2.png, because the file names count from 1.
            EventSystem.current.SetSelectedGameObject(list.GetChild(1).gameObject, null);
            g.Do("call Dashboard/Account/AvatarView AvatarView.clickImage");
            // Only the picked row's first child may be active afterwards.
            Assert.True(list.GetChild(1).GetChild(0).gameObject.activeSelf && !list.GetChild(0).GetChild(0).gameObject.activeSelf);
            g.Do("call Dashboard/Account/AvatarView AvatarView.save");
            Assert.False(Active("Dashboard/Account/AvatarView"));
            g.Until(() => (ApplicationModel.user.profilePic ?? "").EndsWith("/avatars/avatar2.png"), "new picture in the user");
            Assert.EndsWith("/avatars/avatar2.png", U(g, "alice").profilePic);
        }

        [Fact]
        public void Photo_UploadedThenSaved_StoresTheUploadedUrl_AnAvatarPickedLaterIsKept()
        {
            using var g = Boot("alice");
            Show(g, P);
            C(g, P, "ProfileView.edit");
            // The photo is chosen in edit mode, and update runs only after the server holds
            // exactly one upload.
            C(g, P, "ProfileView.onProfileImageCompleted " + Photo());
            g.Until(() => g.Server.State.Uploads.Count == 1, "upload");
            Game.Wait(0.5f);
            C(g, P, "ProfileView.update");
            g.Until(() => U(g, "alice").profilePic.Contains("/BlueBox/uploads/"), "saved picture");
            // Uploads are keyed by file name, so the saved URL's file name finds the stored bytes:
            // 11, the length written by Photo.
            Assert.Equal(11, g.Server.State.Uploads[Path.GetFileName(U(g, "alice").profilePic)].Length);
            C(g, P, "ProfileView.pickProfileImage");
            Transform list = Engine.Find("Dashboard/Account/AvatarView/List").transform;
            g.Until(() => list.childCount == 3, "3 avatars");
            // Row index 2 gives avatar3.png.
            EventSystem.current.SetSelectedGameObject(list.GetChild(2).gameObject, null);
            g.Do("call Dashboard/Account/AvatarView AvatarView.clickImage");
            g.Do("call Dashboard/Account/AvatarView AvatarView.save");
            g.Until(() => (ApplicationModel.user.profilePic ?? "").EndsWith("/avatars/avatar3.png"), "avatar in the user");
            // A later profile save must keep avatar3. The photo URL uploaded earlier in this test
            // must not be sent again over it.
            S(g, P + "/displayName \"Ace Alice\"");
            C(g, P, "ProfileView.update");
            g.Until(() => U(g, "alice").fullName == "Ace Alice", "saved name");
            Assert.EndsWith("/avatars/avatar3.png", U(g, "alice").profilePic);
        }

        [Fact]
        public void Shortcuts_OpenTheKycDialogAndThePasswordChange()
        {
            using var g = Boot("bobby");
            Show(g, P);
            C(g, P, "ProfileView.openWithdraw");
            // openWithdraw swaps the profile for the KYC tab view. resetPassword likewise hides
            // the profile behind the password dialog.
            Assert.True(Active(Kyc) && !Active(P));
            Show(g, P);
            C(g, P, "ProfileView.resetPassword");
            Assert.True(Active(Dlg + "/PasswordChange") && !Active(P));
        }

        [Fact]
        public void Logout_FromProfile_AsksFirst_CancelKeepsTheSettings()
        {
            using var g = Boot("alice");
            // The stored location is waited for first, so the No branch has something to keep and
            // Yes has something that could be cleared.
            g.Until(() => PlayerPrefs.GetString("LATITUDE", "") != "", "stored location");
            Show(g, P);
            C(g, P, "ProfileView.logout");
            Assert.Equal("Are you sure you want to logout?", Text(Dlg + "/DialogJoinConfirm/Message"));
            Assert.False(Active(P));
            g.Do("click " + Dlg + "/DialogJoinConfirm/Buttons/No");
            // Cancelling keeps both the stored location and alice's one server session.
            Assert.NotEqual("", PlayerPrefs.GetString("LATITUDE", ""));
            Assert.Single(g.Server.SessionsOf("alice"));
            Show(g, P);
            C(g, P, "ProfileView.logout");
            g.Do("click " + Dlg + "/DialogJoinConfirm/Buttons/Yes");
            g.Until(() => g.Server.SessionsOf("alice").Count == 0, "zone logout");
        }

        // Opens a DropDownSearch (tap on its input), filters it and picks the single row left.
        static void Pick(Game g, string search, string filter)
        {
            g.Do("call " + search + "/Input InputField.OnPointerClick null");
            S(g, search + "/Input " + filter);
            // For a search path ending in /State, this sets
            // Dashboard/List/Content/StateItem(Clone) on.
            g.Do("set Dashboard/List/Content/" + search.Substring(search.LastIndexOf('/') + 1) + "Item(Clone) on");
            Game.Wait(0.2f);
        }

        [Fact]
        public void Address_LoadsTheSavedFirstState_ChecksAndSavesANewCity()
        {
            using var g = Boot("alice");
            Show(g, Addr);
            // The form loads the saved state, Delhi, and the saved city, New Delhi. Settle lets
            // the view's second load finish before anything is typed.
            g.Until(() => In(Addr + "/City/Input") == "New Delhi", "saved city of the first state");
            Settle();
            Assert.Equal(("12 MG Road", "Delhi"), (In(Addr + "/address"), In(Addr + "/State/Input")));
            Pick(g, Addr + "/State", "Mahar");
            g.Until(() => Engine.Find(Addr + "/City/List/Content").transform.childCount == 3, "cities of Maharashtra");
            // Choosing a new state empties the city and loads that state's three cities.
            Assert.Equal(("Maharashtra", ""), (In(Addr + "/State/Input"), In(Addr + "/City/Input")));
            C(g, Addr, "AddressView.updateAddress");
            // The city is checked before the address text.
            Assert.Equal("Please select city.", Text(Addr + "/error"));
            Pick(g, Addr + "/City", "Pu");
            S(g, Addr + "/address \" \"");
            C(g, Addr, "AddressView.updateAddress");
            Assert.Equal("Please enter address.", Text(Addr + "/error"));
            S(g, Addr + "/address \"4 Lake View\"");
            C(g, Addr, "AddressView.updateAddress");
            g.Until(() => Text(Addr + "/error") == "Address updated successfully.", "saved address");
            var a = U(g, "alice").address;
            Assert.Equal(("4 Lake View", "Maharashtra", "Pune"), (a["ADDRESS"], a["STATE"], a["CITY"]));
        }

        [Fact]
        public void Kyc_VerifiedPanAndAadhar_AreShownLocked()
        {
            using var g = Boot("alice");
            Show(g, Kyc);
            C(g, Kyc, "AccountTabView.pancardClick");
            g.Until(() => In(Pan + "/pancardNoEdit") == "ABCDE1234F", "PAN details");
            // The birth-date dropdown captions show 01, 02, 1990, and every control of a verified
            // PAN is locked.
            Assert.Equal(("01", "02", "1990"), (Text(Pan + "/bday/captionText"), Text(Pan + "/bmonth/captionText"), Text(Pan + "/byear/captionText")));
            Assert.True(Active(Pan + "/pancardStatus"));
            // bday stands for all three date dropdowns here.
            Assert.False(Enabled(Pan + "/pancardNoEdit") || Enabled(Pan + "/bday") || Enabled(Pan + "/updateButton"));
            C(g, Kyc, "AccountTabView.idClick");
            g.Until(() => In(Uid + "/aadharNumberInput") == "123412341234", "Aadhar details");
            Assert.True(Active(Uid + "/idStatus"));
            Assert.False(Enabled(Uid + "/aadharNumberInput") || Enabled(Uid + "/updateButton"));
        }

        [Fact]
        public void PanCard_ChecksNumberDateAndImage_ThenSubmits()
        {
            using var g = Boot("carol");
            Show(g, Kyc);
            C(g, Kyc, "AccountTabView.pancardClick");
            g.Until(() => Text(Pan + "/playerId") == "Player Id: carol" && Enabled(Pan + "/updateButton"), "empty PAN form");
            Settle();
            C(g, Pan, "PancardView.updateKyc");
            Assert.Equal("Pancard No can't be empty!", Text(Pan + "/message"));
            // Eight characters pass the emptiness check but fail the format check.
            S(g, Pan + "/pancardNoEdit abcd1234");
            C(g, Pan, "PancardView.updateKyc");
            Assert.Equal("Pancard No is not valid!", Text(Pan + "/message"));
            S(g, Pan + "/pancardNoEdit pqrst6789u");
            // The lower-case number is upper-cased as soon as it is set, with no wait.
            Assert.Equal("PQRST6789U", In(Pan + "/pancardNoEdit"));
            C(g, Pan, "PancardView.updateKyc");
            Assert.Equal("Please select Date of birth!", Text(Pan + "/message"));
            S(g, Pan + "/bday 09");
            S(g, Pan + "/bmonth 04");
            S(g, Pan + "/byear 2012");
            C(g, Pan, "PancardView.updateKyc");
            Assert.Equal("Pancard image can't be empty!", Text(Pan + "/message"));
            C(g, Pan, "PancardView.onPancardImageCompleted " + Photo());
            g.Until(() => Text(Pan + "/message") == "File upload successfully.", "uploaded");
            C(g, Pan, "PancardView.updateKyc");
            // A birth year of 2012 passes every local check, and only the server refuses it for
            // age. The button stays enabled so the user can correct the year.
            g.Until(() => Text(Pan + "/message") == "You must be 18 years or older.", "age refused");
            Assert.True(Enabled(Pan + "/updateButton"));
            S(g, Pan + "/byear 1994");
            C(g, Pan, "PancardView.updateKyc");
            g.Until(() => Text(Pan + "/message") == "PAN card details submitted for verification.", "submitted");
            Assert.False(Enabled(Pan + "/updateButton"));
            var k = U(g, "carol").kyc;
            // The date is stored day/month/year. PAN_VERIFIED stays N until someone approves it.
            Assert.Equal(("PQRST6789U", "09/04/1994", "N"), (k["PAN_CARD"], k["PAN_DOB"], k["PAN_VERIFIED"]));
            Assert.Contains("/BlueBox/uploads/", k["PAN_IMG"]);
        }

        [Fact]
        public void Aadhar_ChecksNumberDateAndImage_ThenSubmits()
        {
            using var g = Boot("carol");
            Show(g, Kyc);
            C(g, Kyc, "AccountTabView.idClick");
            g.Until(() => Text(Uid + "/playerId") == "Player Id: carol" && Enabled(Uid + "/updateButton"), "empty Aadhar form");
            Settle();
            S(g, Uid + "/aadharNumberInput 12341234");
            C(g, Uid, "AadharCardView.updateKyc");
            // Eight digits fail the local length check.
            Assert.Equal("Aadhar card number can't be empty or required 12 digit!", Text(Uid + "/message"));
            // Twelve characters including letters pass the local check, since the next message is
            // about the date. The server refuses them only after submit.
            S(g, Uid + "/aadharNumberInput 1234abcd5678");
            C(g, Uid, "AadharCardView.updateKyc");
            Assert.Equal("Please select Date of birth!", Text(Uid + "/message"));
            S(g, Uid + "/bday 28");
            S(g, Uid + "/bmonth 02");
            S(g, Uid + "/byear 1990");
            C(g, Uid, "AadharCardView.updateKyc");
            Assert.Equal("Image can't be empty!", Text(Uid + "/message"));
            C(g, Uid, "AadharCardView.onIDImageCompleted " + Photo());
            g.Until(() => Text(Uid + "/message") == "File upload successfully.", "uploaded");
            C(g, Uid, "AadharCardView.updateKyc");
            g.Until(() => Text(Uid + "/message") == "Aadhar card number must be 12 digits.", "letters refused");
            S(g, Uid + "/aadharNumberInput 432143214321");
            C(g, Uid, "AadharCardView.updateKyc");
            g.Until(() => Text(Uid + "/message") == "Aadhar card details submitted for verification.", "submitted");
            var k = U(g, "carol").kyc;
            Assert.Equal(("432143214321", "28/02/1990"), (k["UID"], k["UID_DOB"]));
        }

        // The combined form: PAN with its image and an ID type from the server's list with its image, in one USER_KYC_UPDATION.
        [Fact]
        public void KycForm_ChecksImagesAndPan_ThenSubmitsPanWithIdType()
        {
            const string K = "Dashboard/Account/KycView";
            using var g = Boot("carol");
            Show(g, K);
            // Four ID types arrive from the server. Settle then waits out the view's second load.
            g.Until(() => Text(K + "/playerId") == "Player Id: carol" && g.Get<Dropdown>(K + "/idTypeDropDown").options.Count == 4, "ID types");
            Settle();
            C(g, K, "KycView.updateKyc");
            // On this form the PAN image is checked before the PAN number, unlike the PAN panel,
            // which checks the number first.
            Assert.Equal("Pancard image can't be empty!", Text(K + "/message"));
            C(g, K, "KycView.onPancardImageCompleted " + Photo());
            // Each image upload is finished once the simple message dialog has closed.
            g.Until(() => !Shown(Dlg + "/DialogSimpleMessageView"), "PAN image uploaded");
            S(g, K + "/pancardNoEdit abcd1234");
            C(g, K, "KycView.updateKyc");
            Assert.Equal("Pancard No is not valid.", Text(K + "/message"));
            S(g, K + "/pancardNoEdit abcde1234f");
            C(g, K, "KycView.updateKyc");
            Assert.Equal("Image can't be empty!", Text(K + "/message"));
            C(g, K, "KycView.onIDImageCompleted " + Photo());
            g.Until(() => !Shown(Dlg + "/DialogSimpleMessageView"), "ID image uploaded");
            S(g, K + "/idTypeDropDown 1");
            C(g, K, "KycView.updateKyc");
            // Upper-cased, this number equals alice's verified PAN, so the server refuses the
            // whole document.
            g.Until(() => Text(K + "/message") == "Your document not updated. Please try again later!", "alice's PAN refused");
            S(g, K + "/pancardNoEdit pqrst6789u");
            C(g, K, "KycView.updateKyc");
            g.Until(() => Text(K + "/message") == "Your document update successfully.", "submitted");
            Assert.False(Enabled(K + "/updateButton"));
            var k = U(g, "carol").kyc;
            // UID holds the name of the chosen ID type: option 1 is Passport.
            Assert.Equal(("PQRST6789U", "Passport"), (k["PAN_CARD"], k["UID"]));
            Assert.Contains("/BlueBox/uploads/", k["UID_IMG"]);
        }

        [Fact]
        public void BankDetails_ApprovedAccountIsLocked()
        {
            using var g = Boot("alice");
            Show(g, Kyc);
            C(g, Kyc, "AccountTabView.bankDetailClick");
            g.Until(() => In(Bank + "/accountNo") == "50100123456789", "bank details");
            Assert.Equal(("HDFC Bank", "HDFC0000123", "Alice Sharma"), (Engine.Find(Bank + "/bankNameDropDown").GetComponent<Dropdown>().captionText.text,
                In(Bank + "/IFSCCode"), In(Bank + "/accountHolderName")));
            // An approved account locks its number and the edit button, and hides submit.
            Assert.False(Enabled(Bank + "/accountNo") || Enabled(Bank + "/edit") || Active(Bank + "/submit"));
        }

        [Fact]
        public void BankDetails_CheckedUpperCasedAndSubmittedWithThePassbook()
        {
            using var g = Boot("carol");
            Show(g, Kyc);
            C(g, Kyc, "AccountTabView.bankDetailClick");
            g.Until(() => Engine.Find(Bank + "/bankNameDropDown").GetComponent<Dropdown>().options.Count == 4 && Active(Bank + "/submit"), "bank form");
            Settle();
            S(g, Bank + "/accountNo 123");
            C(g, Bank, "BankDetailView.updateBankDetail");
            // Three characters are below the allowed 5 to 30.
            Assert.Equal("Account No should be 5 to 30 characters only.", Text(Bank + "/errorText"));
            S(g, Bank + "/accountNo 001234567890");
            C(g, Bank, "BankDetailView.updateBankDetail");
            // With a valid number, the still-empty bank name, holder and IFSC fail together.
            Assert.Equal("Please fill all fields.", Text(Bank + "/errorText"));
            S(g, Bank + "/bankNameDropDown \"ICICI Bank\"");
            S(g, Bank + "/accountHolderName \"Carol Singh\"");
            S(g, Bank + "/IFSCCode icic0001234");
            // The IFSC code is upper-cased as soon as it is set.
            Assert.Equal("ICIC0001234", In(Bank + "/IFSCCode"));
            C(g, Bank, "BankDetailView.updateBankDetail");
            Assert.Equal("Passbook image can't be empty.", Text(Bank + "/errorText"));
            C(g, Bank, "BankDetailView.onBankImageCompleted " + Photo());
            g.Until(() => Text(Bank + "/errorText") == "File upload successfully.", "uploaded");
            C(g, Bank, "BankDetailView.updateBankDetail");
            // The form locks right after submit, before the server's answer arrives.
            Assert.False(Enabled(Bank + "/accountNo"));
            g.Until(() => Text(Bank + "/errorText") == "Bank details submitted for approval.", "submitted");
            var b = U(g, "carol").bank;
            Assert.Equal(("ICICI Bank", "001234567890", "ICIC0001234", "pending"), (b["BANK_NAME"], b["ACCOUNT_NUMBER"], b["IFSC_CODE"], b["APPROVED_STATUS"]));
        }

        [Fact]
        public void AddressPicker_OutsideCatcherCoversTheCanvas_AndClosesTheList()
        {
            using var g = Boot("alice");
            Show(g, Addr);
            g.Until(() => In(Addr + "/City/Input") == "New Delhi", "saved city of the first state");
            Settle();
            g.Do("call " + Addr + "/State/Input InputField.OnPointerClick null");
            Assert.True(Active("Dashboard/List"));
            var r = (RectTransform)Engine.Find("Dashboard/DropDownSearchOuterClick").transform;
            // Anchors from (0,0) to (1,1) with zero offsets stretch the catcher over its whole
            // parent, so a tap anywhere outside the list lands on it.
            Assert.Equal((new Vector2(0, 0), new Vector2(1, 1), new Vector2(0, 0), new Vector2(0, 0)), (r.anchorMin, r.anchorMax, r.offsetMin, r.offsetMax));
            g.Do("click Dashboard/DropDownSearchOuterClick");
            Assert.False(Active(Addr + "/State/List"));
        }

        // Saved documents with their images: changing only the details resubmits the saved image.
        [Fact]
        public void Kyc_SavedImages_AreResentWhenOnlyTheDetailsChange()
        {
            using var g = Boot("bobby");
            // An image URL already on the test host stands for documents saved earlier.
            string img = "http://" + Game.Host + "/avatars/avatar1.png";
            var k = U(g, "bobby").kyc;
            // The asserts below read k, the dictionary taken before the submits. They see the new
            // values only if the server writes into that same dictionary.
            k["PAN_IMG"] = img; k["UID"] = "432143214321"; k["UID_DOB"] = "28/02/1990"; k["UID_IMG"] = img;
            U(g, "bobby").bank = new() { ["BANK_NAME"] = "ICICI Bank", ["ACCOUNT_HOLDER_NAME"] = "Bobby Kumar", ["ACCOUNT_NUMBER"] = "001234567890",
                ["IFSC_CODE"] = "ICIC0001234", ["BANK_IMG"] = img, ["APPROVED_STATUS"] = "rejected" };
            Show(g, Kyc);
            C(g, Kyc, "AccountTabView.pancardClick");
            g.Until(() => In(Pan + "/pancardNoEdit") == "FGHIJ5678K" && Enabled(Pan + "/updateButton"), "saved PAN");
            Settle();
            // Only the year changes, so the saved 15/08 is kept and the stored date becomes
            // 15/08/1993.
            S(g, Pan + "/byear 1993");
            C(g, Pan, "PancardView.updateKyc");
            g.Until(() => Text(Pan + "/message") == "PAN card details submitted for verification.", "PAN resubmitted");
            Assert.Equal(("15/08/1993", img), (k["PAN_DOB"], k["PAN_IMG"]));
            C(g, Kyc, "AccountTabView.idClick");
            g.Until(() => In(Uid + "/aadharNumberInput") == "432143214321", "saved Aadhar");
            Settle();
            // Only the last digit changes, and no new image is chosen before submit.
            S(g, Uid + "/aadharNumberInput 432143214322");
            C(g, Uid, "AadharCardView.updateKyc");
            g.Until(() => Text(Uid + "/message") == "Aadhar card details submitted for verification.", "Aadhar resubmitted");
            Assert.Equal(("432143214322", img), (k["UID"], k["UID_IMG"]));
            C(g, Kyc, "AccountTabView.bankDetailClick");
            g.Until(() => In(Bank + "/accountNo") == "001234567890", "saved bank details");
            Settle();
            S(g, Bank + "/accountNo 001234567891");
            C(g, Bank, "BankDetailView.updateBankDetail");
            g.Until(() => Text(Bank + "/errorText") == "Bank details submitted for approval.", "bank details resubmitted");
            Assert.Equal(("001234567891", img), (U(g, "bobby").bank["ACCOUNT_NUMBER"], U(g, "bobby").bank["BANK_IMG"]));
        }

        // The combined form with a verified (locked) PAN: a new ID document goes with the saved PAN image.
        [Fact]
        public void KycForm_VerifiedPan_SubmitsANewIdWithTheSavedPanImage()
        {
            const string K = "Dashboard/Account/KycView";
            using var g = Boot("alice");
            var k = U(g, "alice").kyc;
            // UID_VERIFIED N keeps the ID part open while the PAN stays verified and locked.
            k["PAN_IMG"] = "http://" + Game.Host + "/avatars/avatar1.png"; k["UID_VERIFIED"] = "N";
            Show(g, K);
            g.Until(() => In(K + "/pancardNoEdit") == "ABCDE1234F" && Enabled(K + "/idTypeDropDown"), "verified PAN, open ID");
            Settle();
            // A verified PAN also locks its image chooser, so its saved image has to be sent as
            // is.
            Assert.False(Enabled(K + "/pancardImageChoose"));
            C(g, K, "KycView.onIDImageCompleted " + Photo());
            g.Until(() => !Shown(Dlg + "/DialogSimpleMessageView"), "ID image uploaded");
            S(g, K + "/idTypeDropDown 1");
            C(g, K, "KycView.updateKyc");
            g.Until(() => Text(K + "/message") == "Your document update successfully.", "submitted");
            Assert.Equal(("Passport", "N"), (k["UID"], k["UID_VERIFIED"]));
        }
    }
}
