// Stand-in for the game's servers: the account's profile, avatar, address, KYC (PAN, Aadhar), bank details and e-mail verification.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Sfs2X.Entities.Data;

namespace GameServer
{
    public partial class User
    {
        public string firstName, lastName;
        /// <summary>ADDRESS, STATE, CITY.</summary>
        public Dictionary<string, string> address = new Dictionary<string, string>();
        /// <summary>BANK_NAME, BRANCH_NAME, ACCOUNT_HOLDER_NAME, ACCOUNT_NUMBER, IFSC_CODE, BANK_IMG, APPROVED_STATUS.</summary>
        public Dictionary<string, string> bank = new Dictionary<string, string>();
    }

    public partial class Server
    {
        /// <summary>user name → (code, e-mail) of the last verification link sent.</summary>
        private readonly Dictionary<string, string[]> emailCodes = new Dictionary<string, string[]>();

        private JToken Account(string key) { return State.Raw["account"]?[key] ?? new JArray(); }

        private static string Of(Dictionary<string, string> d, string key, string fallback = "")
        {
            string v;
            return d.TryGetValue(key, out v) && v != null ? v : fallback;
        }

        private string WebOrigin { get { return "http://" + Host + (WebPort == 80 ? "" : ":" + WebPort); } }

        private void Reply(Session s, string cmd, string opcode, string key, string message)
        {
            s.Send(cmd, Obj("OPCODE", opcode, key, message));
        }

        /// <summary>A dd/mm/yyyy date of birth of someone 18 or older, else the error.</summary>
        private static string DobError(string dob)
        {
            DateTime d;
            if (!DateTime.TryParseExact(dob, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return "Please select a valid date of birth.";
            return d.AddYears(18) > DateTime.Today ? "You must be 18 years or older." : null;
        }

        // ---- profile and avatar ----

        /// <summary>The profile save: names, e-mail (a new one needs verifying again), the uploaded picture and the address parts given.</summary>
        [Cmd("UPDATE_PROFILE_REQUEST")]
        void UpdateProfile(Session s, ISFSObject p)
        {
            User u = s.User;
            string name = Str(p, "USER_FULL_NAME").Trim(), email = Str(p, "EMAIL").Trim();
            User other = State.FindUser(email);
            string error = u == null ? "Please login." : name == "" ? "Please enter Display Name."
                : email != "" && !Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$") ? "Please enter valid email Id."
                : other != null && other != u ? "Email Id already exist." : null;
            if (error != null) { Reply(s, "UPDATE_PROFILE_REQUEST", "201", "MESSAGE", error); return; }
            u.firstName = Str(p, "FIRST_NAME").Trim();
            u.lastName = Str(p, "LAST_NAME").Trim();
            u.fullName = name;
            if (email != "" && !string.Equals(email, u.email, StringComparison.OrdinalIgnoreCase)) { u.email = email; u.emailVerified = "N"; }
            if (Str(p, "IMAGE_URL") != "") u.profilePic = Str(p, "IMAGE_URL");
            foreach (string k in new[] { "ADDRESS", "STATE", "CITY" }) if (Str(p, k).Trim() != "") u.address[k] = Str(p, k).Trim();
            Reply(s, "UPDATE_PROFILE_REQUEST", "200", "MESSAGE", "Profile updated successfully.");
            PushUserInfo(u);
        }

        [Cmd("AVATAR_LIST_REQUEST")]
        void AvatarList(Session s, ISFSObject p)
        {
            ISFSArray list = new SFSArray();
            foreach (string a in Account("avatars").Values<string>()) list.AddSFSObject(Obj("AVATAR_FULL_URL", WebOrigin + "/avatars/" + a, "AVATAR_URL", a));
            ISFSObject o = Obj("OPCODE", "200");
            o.PutSFSArray("AVATAR_LIST", list);
            s.Send("AVATAR_LIST_REQUEST", o);
        }

        [Web("/avatars/")]
        object AvatarImage(WebRequest r)
        {
            if (Account("avatars").Values<string>().Contains(System.IO.Path.GetFileName(r.Path))) return new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            r.Status = 404;
            return "Not found";
        }

        /// <summary>The avatar choice: IMAGE_URL is an avatar's short name; the profile picture becomes its full URL.</summary>
        [Cmd("USER_PROFILE_UPDATION")]
        void UserProfileUpdation(Session s, ISFSObject p)
        {
            User u = s.User;
            string avatar = Str(p, "IMAGE_URL");
            if (u == null || !Account("avatars").Values<string>().Contains(avatar)) { Reply(s, "USER_PROFILE_UPDATION", "201", "MESSAGE", u == null ? "Please login." : "Unknown avatar."); return; }
            u.profilePic = WebOrigin + "/avatars/" + avatar;
            if (Str(p, "USER_FULL_NAME").Trim() != "") u.fullName = Str(p, "USER_FULL_NAME").Trim();
            Reply(s, "USER_PROFILE_UPDATION", "200", "MESSAGE", "Profile picture updated.");
            PushUserInfo(u);
        }

        // ---- e-mail verification ----

        /// <summary>Sends (prints) a verification link for the given e-mail, or the user's own when none is given.</summary>
        [Web("/v1/apis/resendemail")]
        object ResendEmail(WebRequest r)
        {
            User u = State.FindUser(r["username"]);
            string email = r["email"].Trim() != "" ? r["email"].Trim() : u?.email ?? "";
            User other = State.FindUser(email);
            if (u == null) return Api(true, "Invalid user.");
            if (!Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$")) return Api(true, "Please enter valid email Id.");
            if (other != null && other != u) return Api(true, "Email Id already exist.");
            if (u.emailVerified == "Y" && string.Equals(email, u.email, StringComparison.OrdinalIgnoreCase)) return Api(true, "Your email Id is already verified.");
            string code = State.NewToken().Substring(0, 12);
            emailCodes[u.username] = new[] { code, email };
            Log("verification link for " + u.username + " (" + email + "): " + WebOrigin + "/v1/apis/verifyemail?username=" + u.username + "&code=" + code);
            return Api(false, "Verification link has been sent to " + email + ".");
        }

        /// <summary>The link of the verification e-mail: the e-mail becomes the user's, verified.</summary>
        [Web("/v1/apis/verifyemail")]
        object VerifyEmail(WebRequest r)
        {
            User u = State.FindUser(r["username"]);
            string[] v;
            if (u == null || !emailCodes.TryGetValue(u.username, out v) || v[0] != r["code"]) return Api(true, "Invalid or expired link.");
            emailCodes.Remove(u.username);
            u.email = v[1];
            u.emailVerified = "Y";
            PushUserInfo(u);
            return Api(false, "Email Id verified successfully.");
        }

        // ---- address ----

        [Cmd("GET_ADDRESS_REQUEST")]
        void GetAddress(Session s, ISFSObject p)
        {
            Dictionary<string, string> a = s.User?.address ?? new Dictionary<string, string>();
            ISFSObject o = Obj("OPCODE", "200", "ADDRESS", Of(a, "ADDRESS"), "STATE", Of(a, "STATE"), "CITY", Of(a, "CITY"));
            ISFSArray states = new SFSArray();
            foreach (JToken st in Account("states")) states.AddSFSObject(Obj("ID", (string)st["ID"], "NAME", (string)st["NAME"]));
            o.PutSFSArray("STATE_LIST", states);
            s.Send("GET_ADDRESS_REQUEST", o);
        }

        private JToken StateBy(string key, string value) { return Account("states").FirstOrDefault(st => (string)st[key] == value); }

        [Cmd("CITIES_LIST_REQUEST")]
        void CitiesList(Session s, ISFSObject p)
        {
            JToken st = StateBy("ID", Str(p, "ID"));
            ISFSArray cities = new SFSArray();
            if (st != null) foreach (string c in st["CITIES"].Values<string>()) cities.AddSFSObject(Obj("NAME", c));
            ISFSObject o = Obj("OPCODE", st != null ? "200" : "201", "ID", Str(p, "ID"));
            o.PutSFSArray("DATA", cities);
            s.Send("CITIES_LIST_REQUEST", o);
        }

        [Cmd("UPDATE_ADDRESS_REQUEST")]
        void UpdateAddress(Session s, ISFSObject p)
        {
            string addr = Str(p, "ADDRESS").Trim(), state = Str(p, "STATE"), city = Str(p, "CITY");
            JToken st = StateBy("NAME", state);
            string error = s.User == null ? "Please login." : addr == "" ? "Please enter address." : st == null ? "Please select state."
                : !st["CITIES"].Values<string>().Contains(city) ? "Please select a city of " + state + "." : null;
            if (error == null) s.User.address = new Dictionary<string, string> { { "ADDRESS", addr }, { "STATE", state }, { "CITY", city } };
            Reply(s, "UPDATE_ADDRESS_REQUEST", error == null ? "200" : "201", "MESSAGE", error ?? "Address updated successfully.");
        }

        // ---- KYC: PAN and Aadhar ----

        private static readonly string[] kycKeys = { "PAN_CARD", "PAN_DOB", "PAN_IMG", "PAN_VERIFIED", "UID", "UID_DOB", "UID_IMG", "UID_VERIFIED" };

        [Cmd("USER_KYC_DETAILS")]
        void KycDetails(Session s, ISFSObject p)
        {
            User u = s.User;
            if (u == null) { Reply(s, "USER_KYC_DETAILS", "105", "RESULT_MESSAGE", "Please login."); return; }
            ISFSObject o = Obj("OPCODE", "200", "EMAIL", u.email, "EMAIL_ID_VERIFIED", u.emailVerified, "PHONE_NO", u.mobile, "PHONE_ID_VERIFIED", u.phoneVerified);
            foreach (string k in kycKeys) o.PutUtfString(k, Of(u.kyc, k, k.EndsWith("VERIFIED") ? "N" : ""));
            ISFSArray types = new SFSArray();
            foreach (string n in Account("idTypes").Values<string>()) types.AddUtfString(n);
            o.PutSFSArray("UID_TYPE", types);
            s.Send("USER_KYC_DETAILS", o);
        }

        /// <summary>Stores a PAN (5 letters, 4 digits, 1 letter; one account per PAN) for review, unless already verified.</summary>
        [Cmd("USER_PAN_UPDATION")]
        void PanUpdation(Session s, ISFSObject p)
        {
            User u = s.User;
            string pan = Str(p, "PAN_CARD").Trim().ToUpperInvariant(), dob = Str(p, "PAN_DOB");
            string error = u == null ? "Please login." : Of(u.kyc, "PAN_VERIFIED") == "Y" ? "Your PAN card is already verified."
                : !Regex.IsMatch(pan, "^[A-Z]{5}[0-9]{4}[A-Z]$") ? "Pancard No is not valid!"
                : State.Users.Any(x => x != u && Of(x.kyc, "PAN_CARD") == pan) ? "This PAN card is registered with another account."
                : DobError(dob) ?? (Str(p, "PAN_IMG") == "" ? "Pancard image can't be empty!" : null);
            if (error == null)
            {
                u.kyc["PAN_CARD"] = pan; u.kyc["PAN_DOB"] = dob; u.kyc["PAN_IMG"] = Str(p, "PAN_IMG"); u.kyc["PAN_VERIFIED"] = "N";
            }
            Reply(s, "USER_PAN_UPDATION", error == null ? "200" : "201", "RESULT_MESSAGE", error ?? "PAN card details submitted for verification.");
        }

        /// <summary>Stores an Aadhar number (12 digits; one account per number) for review, unless already verified.
        /// The combined form sends PAN_CARD instead: see KycFormUpdation.</summary>
        [Cmd("USER_KYC_UPDATION")]
        void KycUpdation(Session s, ISFSObject p)
        {
            if (p.ContainsKey("PAN_CARD")) { KycFormUpdation(s, p); return; }
            User u = s.User;
            string uid = Str(p, "UID").Trim(), dob = Str(p, "UID_DOB");
            string error = u == null ? "Please login." : Of(u.kyc, "UID_VERIFIED") == "Y" ? "Your Aadhar card is already verified."
                : !Regex.IsMatch(uid, "^[0-9]{12}$") ? "Aadhar card number must be 12 digits."
                : State.Users.Any(x => x != u && Of(x.kyc, "UID") == uid) ? "This Aadhar card is registered with another account."
                : DobError(dob) ?? (Str(p, "UID_IMG") == "" ? "Image can't be empty!" : null);
            if (error == null)
            {
                u.kyc["UID"] = uid; u.kyc["UID_DOB"] = dob; u.kyc["UID_IMG"] = Str(p, "UID_IMG"); u.kyc["UID_VERIFIED"] = "N";
            }
            Reply(s, "USER_KYC_UPDATION", error == null ? "200" : "201", "RESULT_MESSAGE", error ?? "Aadhar card details submitted for verification.");
        }

        /// <summary>The combined form: a PAN with its image and an ID type of UID_TYPE (sent as UID) with its image; a verified part is kept.</summary>
        private void KycFormUpdation(Session s, ISFSObject p)
        {
            User u = s.User;
            string pan = Str(p, "PAN_CARD").Trim().ToUpperInvariant(), type = Str(p, "UID");
            bool panDone = u != null && Of(u.kyc, "PAN_VERIFIED") == "Y", uidDone = u != null && Of(u.kyc, "UID_VERIFIED") == "Y";
            string error = u == null ? "Please login." : panDone && uidDone ? "Your KYC is already verified."
                : !Regex.IsMatch(pan, "^[A-Z]{5}[0-9]{4}[A-Z]$") ? "Pancard No is not valid!"
                : State.Users.Any(x => x != u && Of(x.kyc, "PAN_CARD") == pan) ? "This PAN card is registered with another account."
                : !Account("idTypes").Values<string>().Contains(type) ? "Please select an ID type."
                : Str(p, "PAN_IMG") == "" || Str(p, "UID_IMG") == "" ? "Image can't be empty!" : null;
            if (error == null && !panDone) { u.kyc["PAN_CARD"] = pan; u.kyc["PAN_IMG"] = Str(p, "PAN_IMG"); u.kyc["PAN_VERIFIED"] = "N"; }
            if (error == null && !uidDone) { u.kyc["UID"] = type; u.kyc["UID_IMG"] = Str(p, "UID_IMG"); u.kyc["UID_VERIFIED"] = "N"; }
            Reply(s, "USER_KYC_UPDATION", error == null ? "200" : "201", "RESULT_MESSAGE", error ?? "KYC details submitted for verification.");
        }

        // ---- bank details ----

        private static readonly string[] bankKeys = { "BANK_NAME", "BRANCH_NAME", "ACCOUNT_HOLDER_NAME", "ACCOUNT_NUMBER", "IFSC_CODE", "BANK_IMG", "APPROVED_STATUS" };

        [Cmd("USER_BANK_DETAILS")]
        void BankDetails(Session s, ISFSObject p)
        {
            Dictionary<string, string> b = s.User?.bank ?? new Dictionary<string, string>();
            ISFSObject o = Obj("OPCODE", s.User != null ? "200" : "105");
            foreach (string k in bankKeys) o.PutUtfString(k, Of(b, k));
            ISFSArray banks = new SFSArray();
            foreach (string n in Account("banks").Values<string>()) banks.AddUtfString(n);
            o.PutSFSArray("ALL_BANKS_NAME", banks);
            s.Send("USER_BANK_DETAILS", o);
        }

        /// <summary>Stores the bank account for approval: a listed bank, holder, 5-30 digit account number, IFSC (4 letters, 0, 6 letters/digits), passbook image.</summary>
        [Cmd("UPDATE_USER_BANK_DETAILS")]
        void UpdateBankDetails(Session s, ISFSObject p)
        {
            User u = s.User;
            string error = u == null ? "Please login." : Of(u.bank, "APPROVED_STATUS") == "approved" ? "Your bank details are already approved."
                : !Account("banks").Values<string>().Contains(Str(p, "BANK_NAME")) ? "Please select your bank."
                : Str(p, "ACCOUNT_HOLDER_NAME").Trim() == "" ? "Please fill all fields."
                : !Regex.IsMatch(Str(p, "ACCOUNT_NUMBER"), "^[0-9]{5,30}$") ? "Account No should be 5 to 30 digits."
                : !Regex.IsMatch(Str(p, "IFSC_CODE"), "^[A-Z]{4}0[A-Z0-9]{6}$") ? "IFSC code is not valid."
                : Str(p, "BANK_IMG") == "" ? "Passbook image can't be empty." : null;
            if (error == null)
            {
                foreach (string k in bankKeys) u.bank[k] = Str(p, k).Trim();
                u.bank["APPROVED_STATUS"] = "pending";
            }
            Reply(s, "UPDATE_USER_BANK_DETAILS", error == null ? "200" : "201", "RESULT_MESSAGE", error ?? "Bank details submitted for approval.");
        }
    }
}
