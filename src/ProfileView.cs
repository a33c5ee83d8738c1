/*
 * Shows the signed-in user's profile, lets the user unlock fields for editing, and sends profile
 * edits, a picture upload, a fun chip refresh and email or mobile verification requests.
 * viewDataUpdate copies the User held by DashboardController into the fields, and editable decides
 * which fields accept input, keeping a verified email or mobile number locked either way. update
 * sends the trimmed fields together with profileImageUrl, which imageUploadEvent sets after a
 * successful PROFILE_IMAGE upload and UserProfileUpdateEvent clears after a successful save.
 * Mobile verification takes two web posts: sendOtp asks for a code and opens an OTP input dialog,
 * and that dialog's entry goes to varifyOtp, which reopens the dialog until the server accepts the
 * code.
 */
using DG.Tweening;
using Sfs2X.Entities.Data;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProfileView : MonoBehaviour
{
    public Image profileImage;
    public InputField fisrtName;
    public InputField lastName;
    public InputField displayName;
    public InputField emailId;
    public InputField mobileNo;
    public Image approvedMobileNoImage;
    public Image approvedEmailImage;
    public Sprite approvedSprite;
    public Button emailVarifyResendButton;
    public Button varifyMobileButton;
    public Sprite defaultSpriteImage;
    public InputField Address;
    public InputField state;
    public InputField city;
    public Text error;
    public Text realChips;
    public Text funChips;
    public Text bonusChips;
    public Text vipLevel;
    public Text playerId;
    public Button editButton;
    public Button updateButton;
    public Button refreshFunChipButton;
    public Button stateBtn;
    public Button cityBtn;
    public DashboardView dashView;
    public LobbyView lobbyView;
    public GameObject dialogKyc;
    public GameObject dialogAvatarPiker;
    /// <summary>
    /// Path of the most recently picked image file, used both for the local preview and for the
    /// upload.
    /// </summary>
    string profileImagePath;
    /// <summary>
    /// Server URL of the latest successful PROFILE_IMAGE upload, sent by the next update; Start and
    /// a successful profile save both reset it to empty.
    /// </summary>
    string profileImageUrl;
    /// <summary>
    /// Snapshot taken from DashboardController by viewDataUpdate; the other methods read userName,
    /// userid, playChips and the verify flags from it.
    /// </summary>
    User user;

    // Use this for initialization
    void Start()
    {
        editable(false);
        profileImageUrl = "";
        viewDataUpdate();
        // Subscribed in Start and removed only in OnDestroy, so these handlers stay attached while
        // the object is disabled and run until it is destroyed.
        ServerManager.ImageUploadEventer += this.imageUploadEvent;
        ServerManager.LobbyUserInfoEventer += this.lobbyUserInfoEvent;
        ServerManager.UserProfileUpdateEventer += this.UserProfileUpdateEvent;
        ServerManager.UpdateProfileRequestEventer += ServerManager_UpdateProfileRequestEventer;
    }

    private void OnEnable()
    {
            if (playerId != null)
            {
                error.text = "";
            viewDataUpdate();
            editable(false);
                // Pop-in: the panel snaps to 75% scale at once, grows to 110% over 0.2 s, and then
                // settles at 100% over 0.1 s.
                this.gameObject.transform.DOScale(new Vector3(0.75f, 0.75f, 1f), 0f);
                this.gameObject.transform.DOScale(new Vector3(1.1f, 1.1f, 1f), 0.2f).OnComplete(() => {
                    this.gameObject.transform.DOScale(new Vector3(1f, 1f, 1f), 0.1f);
                });
            }
        
        
    }

    private void OnDestroy()
    {
        ServerManager.ImageUploadEventer -= this.imageUploadEvent;
        ServerManager.LobbyUserInfoEventer -= this.lobbyUserInfoEvent;
        ServerManager.UserProfileUpdateEventer -= this.UserProfileUpdateEvent;
        ServerManager.UpdateProfileRequestEventer -= ServerManager_UpdateProfileRequestEventer;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void viewDataUpdate()
    {
        user = DashboardController.getUserStatic();
        // With no user available, the fields keep whatever text they already show.
        if (user == null) { return; }
        fisrtName.text = user.firstName == null ? "" : user.firstName;
        lastName.text = user.lastName == null ? "" : user.lastName;
        displayName.text = user.fullName == null ? "" : user.fullName;
        emailId.text = user.emailId == null ? "" : user.emailId;
        mobileNo.text = user.mobileNo == "" ? "" : user.mobileNo;
        realChips.text = user.realChipsStr == null ? "" : user.realChipsStr;
        funChips.text = user.playChipsStr == null ? "" : user.playChipsStr; ;
        bonusChips.text = user.bonusChips == null ? "" : user.bonusChips;
        vipLevel.text = Constants.KeyValue.value(user.userLevel);
        Debug.Log("Player Id: " + user.userName);
        playerId.text = "Player Id: " + user.userName;
        refreshFunChipButton.gameObject.SetActive(false);
        // The refresh button shows only below 800 play chips: 799 shows it and 800 hides it.
        // refreshFunChips checks the same limit before it sends anything.
        if (user.playChips < 800)
        {
            refreshFunChipButton.gameObject.SetActive(true);
        }
        else
        {
            refreshFunChipButton.gameObject.SetActive(false);
        }

        DashboardView.loadImage(user.profilePic, profileImage);
    }

    /// <summary>
    /// Email and mobile lock once verified, whatever ena is, and their verify buttons hide.
    /// Unverified ones follow ena and keep their button visible. Edit and Update swap, so only one
    /// of them shows at a time.
    /// </summary>
    public void editable(bool ena)
    {
        Debug.Log("editEnable Calledxxxxxxxxxx=" + ena);
        fisrtName.interactable = ena;
        lastName.interactable = ena;
        displayName.interactable = ena;
        // Trimmed and lowercased before the comparison, so " Y " counts as verified and any other
        // value counts as unverified.
        bool verified = "y" == user.emailVerify.Trim().ToLower();
        approvedEmailImage.gameObject.SetActive(verified);
        if (verified)
        {
            emailVarifyResendButton.gameObject.SetActive(false);
            emailId.interactable = false;
        }
        else
        {
            emailVarifyResendButton.gameObject.SetActive(true);
            emailId.interactable = ena;
        }

        verified = "y" == user.mobileVerify.Trim().ToLower();
        approvedMobileNoImage.gameObject.SetActive(verified);
        if (verified)
        {
            varifyMobileButton.gameObject.SetActive(false);
            mobileNo.interactable = false;
        }
        else
        {
            varifyMobileButton.gameObject.SetActive(true);
            mobileNo.interactable = ena;
        }
        Address.interactable = ena;
        state.interactable = ena;
        city.interactable = ena;
        stateBtn.interactable = ena;
        cityBtn.interactable = ena;
        editButton.gameObject.SetActive(!ena);
        updateButton.gameObject.SetActive(ena);
    }

    public void edit()
    {
        Debug.Log("Edit Called");
        editable(true);
    }
    /// <summary>
    /// The form locks before validation. A blank display name therefore shows its error on a
    /// read-only form, and Edit has to be pressed again to correct it.
    /// </summary>
    public void update()
    {
        editable(false);
        Debug.Log("Update Called");
        if (displayName.text.Trim() == "")
        {
            error.text = "Please enter Display Name.";
            return;
        }
        if (displayName.text.Trim() != "")
        {
            ISFSObject data = new SFSObject();
            // Sends whatever URL the last successful PROFILE_IMAGE upload returned, or empty if
            // there was none since the last avatar save.
            data.PutUtfString("IMAGE_URL", profileImageUrl==null ?"": profileImageUrl);
            data.PutUtfString("FIRST_NAME", fisrtName.text.Trim());
            data.PutUtfString("LAST_NAME", lastName.text.Trim());
            data.PutUtfString("USER_FULL_NAME", displayName.text.Trim());
            // The mobile number is not part of this request; this class changes it only through
            // the OTP posts.
            data.PutUtfString("EMAIL", emailId.text.Trim());
            data.PutUtfString("ADDRESS", Address.text.Trim());
            data.PutUtfString("STATE", state.text.Trim());
            data.PutUtfString("CITY", city.text.Trim());

            ServerManager.Instance.userUpdateProfileRequest(data);
        }

    }

    /// <summary>
    /// Unlocks the form first so that the new picture can go out with the next update. If an avatar
    /// dialog is assigned, it pops that dialog in with the same scale animation; otherwise it only
    /// shows an uploading message.
    /// </summary>
    public void pickProfileImage()
    {
        edit();
        if (dialogAvatarPiker != null)
        {
            dialogAvatarPiker.SetActive(true);
            dialogAvatarPiker.transform.DOScale(new Vector3(0.75f, 0.75f, 1f), 0f);
            dialogAvatarPiker.transform.DOScale(new Vector3(1.1f, 1.1f, 1f), 0.2f).OnComplete(() => {
                dialogAvatarPiker.transform.DOScale(new Vector3(1f, 1f, 1f), 0.1f);
            });
        }else
        {
            dashView.openSimpleMessageDialog("Profile Uploading...", false, true);
            Debug.Log("pickProfileImage.............");
            Debug.Log("pickImage Called");
        }
        
    }
    /// <summary>
    /// Previews the file locally and uploads it as &lt;userName&gt;_profile.png, tagged
    /// PROFILE_IMAGE. imageUploadEvent keeps the returned URL only for that tag.
    /// </summary>
    public void onProfileImageCompleted(string path)
    {
        Debug.Log("ID Image Path=" + path);
            profileImagePath = path;
                DashboardView.loadImageFromFile(profileImagePath, profileImage);
                string fileParam = "&__FILE_UPLOAD_ID=PROFILE_IMAGE";
                ServerManager.Instance.UploadFile(profileImagePath, user.userName + "_profile.png", fileParam);
    }
    /// <summary>
    /// An avatar pick is only previewed. Nothing is uploaded, and profileImageUrl keeps its
    /// previous value.
    /// </summary>
    public void onAvatarImageCompleted(string path)
    {
        Debug.Log("ID Image Path=" + path);
        profileImagePath = path;
        DashboardView.loadImageFromFile(profileImagePath, profileImage);
    }

    public void refreshFunChips()
    {
        // Applies the same below-800 limit as the button's visibility, so a call made at 800 or
        // more sends no request.
        if (user.playChips < 800)
        {
            Debug.Log("refreshChipsRequest on refreshFunChips");
            ServerManager.Instance.refreshChipsRequest(user.userid);
        }
    }

    /// <summary>
    /// Hides the profile panel and pops in the KYC dialog in its place.
    /// </summary>
    public void openWithdraw()
    {
        this.gameObject.SetActive(false);
        dialogKyc.SetActive(true);
        dialogKyc.transform.DOScale(new Vector3(0.75f, 0.75f, 1f), 0f);
        dialogKyc.transform.DOScale(new Vector3(1.1f, 1.1f, 1f), 0.2f).OnComplete(() => {
            dialogKyc.transform.DOScale(new Vector3(1f, 1f, 1f), 0.1f);
        });

    }

    /// <summary>
    /// The standard dialog hides on any reply. The URL is stored only when OPCODE is "200" and the
    /// tag is PROFILE_IMAGE, so failed or differently tagged uploads leave the earlier URL in
    /// place.
    /// </summary>
    public void imageUploadEvent(ISFSObject param)
    {
        dashView.hideDialogStanderd();
        if (param.GetUtfString("OPCODE") == "200")
        {
            if (param.GetUtfString("__FILE_UPLOAD_ID") == "PROFILE_IMAGE")
            {
                profileImageUrl = param.GetUtfString("IMAGE_URL");
            }
        }
    }

    /// <summary>
    /// A saved avatar is now the picture, so an update no longer sends an earlier upload's URL.
    /// </summary>
    public void UserProfileUpdateEvent(ISFSObject param)
    {
        string opcode = param.GetUtfString("OPCODE");
        if (opcode == "200") { profileImageUrl = ""; }
    }

    /// <summary>
    /// The server message is shown on success and on failure, so a refused save is not taken for a
    /// saved one.
    /// </summary>
    private void ServerManager_UpdateProfileRequestEventer(ISFSObject param)
    {
        error.text = param.GetUtfString("MESSAGE");
    }

    /// <summary>
    /// The User passed in is not read; the view reloads from DashboardController's copy instead.
    /// </summary>
    public void lobbyUserInfoEvent(User param)
    {
            viewDataUpdate();
    }

    /// <summary>
    /// Hides this panel, logs out through the LoginRegistrationView on the dashboard object, and
    /// then returns the lobby to its main menu.
    /// </summary>
    public void logout()
    {
        this.gameObject.SetActive(false);
        dashView.gameObject.GetComponent<LoginRegistrationView>().logout();
        lobbyView.openMainManu();
    }

    public void resetPassword()
    {
        this.gameObject.SetActive(false);
        dashView.openChangePasswordDialog();
    }

    public void resendVarificationEmail()
    {
        error.text = "";
        if (emailId.text.Trim() == "")
        {
            error.text = "Please enter email Id.";
            return;
        }
        // Format is checked on the untrimmed text, and the untrimmed text is also what gets
        // posted.
        if  (!IsValidEmail(emailId.text))
        {
            error.text = "Please enter valid email Id.";
            return;
        }

        //Pass The Details As Name Value Pair
        Dictionary<string, string> postData = new Dictionary<string, string>();
        postData.Add("username", user.userName);
        postData.Add("email", emailId.text);
        
        dashView.openSimpleMessageDialog("Requesting...", false, true);
        ServerManager.Instance.wsPost(Constants.SiteUrl.VARIFICATION_EMAIL_RESEND, postData, (str) => {
            var json = SimpleJSON.JSONNode.Parse(str);
            Debug.Log("ResendVarificationEmail=" + str);

            // A null message becomes empty text. Both dialogs close whatever the reply says.
            error.text = (string)json["message"] == null ? "" : (string)json["message"];
            dashView.hideDialogStanderd();
            dashView.hideDialogs();

        });
    }


    public void resentOtpMobile()
    {
        error.text = "";
        Debug.Log("varifyMobile..........");
        // The trimmed number must have 10 to 12 characters: "9876543210" passes and 9 digits fail.
        // The untrimmed text is what gets passed on.
        if (mobileNo.text.Trim() != "" && mobileNo.text.Trim().Length >= 10 && mobileNo.text.Trim().Length <=12)
        {
            sendOtp(mobileNo.text);
        } else
        {
            error.text = "Please enter valid mobile no.";
        }


    }

    private bool IsValidEmail(string email)
    {
        int at = email.IndexOf("@");
        int dot = email.LastIndexOf(".");
        if (at != -1 && at != 0 && at != email.Length - 1 &&
            dot != -1 && dot != 0 && dot != email.Length - 1 &&
            dot > at + 1)
        {
            return true;
        }
        return false;
    }
    private void sendOtp(string mobileNo)
    {
        //Pass The Details As Name Value Pair
        Dictionary<string, string> postData = new Dictionary<string, string>();
        postData.Add("username", user.userName);
        postData.Add("phone_number", mobileNo);


        // Any open dialogs close before the waiting dialog opens, so only "Requesting..." is shown
        // during the post.
        dashView.hideDialogStanderd();
        dashView.hideDialogs();

        dashView.openSimpleMessageDialog("Requesting...", false, true);
        ServerManager.Instance.wsPost(Constants.SiteUrl.VARIFICATION_MOBILE_RESEND_OTP, postData, (str) => {
            Debug.Log("ResendVarificationEmail=" + str);
            var json = SimpleJSON.JSONNode.Parse(str);


            error.text = (string)json["message"] == null ? "" : (string)json["message"];
            dashView.hideDialogs();
            dashView.hideDialogStanderd();
            // The OTP dialog opens only when the reply's error flag is false; otherwise only the
            // server message remains in the error text.
            if (!(bool)json["error"])
            {
                DialogInputView inputDialog = dashView.openInputDialog("Do you want to join Play Cash Table?", "Enter", false);
                inputDialog.label.text = "OTP:";
                inputDialog.message.text = "Please enter OTP.";
                inputDialog.inputField.placeholder.GetComponent<Text>().text = "Enter OTP";
                inputDialog.inputField.contentType = InputField.ContentType.IntegerNumber;
                inputDialog.SetupDelegateCallback(() =>
                {
                    // Accepts 6 to 8 characters after trimming, e.g. "123456". Anything shorter or
                    // longer keeps the dialog open with a hint.
                    if (inputDialog.inputField.text.Trim() != "" && inputDialog.inputField.text.Trim().Length >= 6 && inputDialog.inputField.text.Trim().Length <= 8)
                    {
                        dashView.hideDialogs();
                        dashView.hideDialogStanderd();
                        varifyOtp(inputDialog.inputField.text);
                        inputDialog.inputField.text = "";
                    }
                    else
                    {
                        inputDialog.message.text = "Please enter valid OTP.";
                    }
                });
            }
        });
    }

    /// <summary>
    /// Success needs the error flag false and a message that does not contain "Invalid otp". Any
    /// other reply reopens the OTP dialog, and a valid entry there calls varifyOtp again, so the
    /// retries repeat until the code is accepted.
    /// </summary>
    private void varifyOtp(string otp)
    {
        error.text = "";

        Dictionary<string, string> postData = new Dictionary<string, string>();
        postData.Add("username", user.userName);
        postData.Add("otp", otp);

        dashView.openSimpleMessageDialog("Requesting...", false, true);
        ServerManager.Instance.wsPost(Constants.SiteUrl.VARIFICATION_MOBILE_OTP, postData, (str) =>
        {
            var json = SimpleJSON.JSONNode.Parse(str);
            Debug.Log("ResendVarificationEmail=" + str);

            error.text = (string)json["message"] == null ? "" : (string)json["message"];
            dashView.hideDialogStanderd();
            dashView.hideDialogs();
            if (!(bool)json["error"] && !error.text.Contains("Invalid otp"))
            {
                // Requests fresh user info from the server and locks the mobile field and its
                // button right away, before that info arrives.
                ServerManager.Instance.getUserInfo(user.userid, ServerManager.Instance.loginResponse);
                mobileNo.interactable = false;
                varifyMobileButton.interactable = false;
            }
            else
            {
                DialogInputView inputDialog = dashView.openInputDialog("Do you want to join Play Cash Table?", "Enter", false);
                inputDialog.label.text = "OTP:";
                inputDialog.message.text = "You have entered invalid OTP.\nPlease enter right OTP.";
                inputDialog.inputField.placeholder.GetComponent<Text>().text = "Enter OTP";
                inputDialog.inputField.contentType = InputField.ContentType.IntegerNumber;
                inputDialog.SetupDelegateCallback(() =>
                {
                    if (inputDialog.inputField.text.Trim() != "" && inputDialog.inputField.text.Trim().Length >= 6 && inputDialog.inputField.text.Trim().Length <= 8)
                    {
                        // Unlike the first entry, this one does not close dialogs first; varifyOtp
                        // opens its own waiting dialog.
                        varifyOtp(inputDialog.inputField.text);
                        inputDialog.inputField.text = "";
                    }
                    else
                    {
                        inputDialog.message.text = "Please enter valid OTP.";
                    }
                });
            }
        });


    }
}
