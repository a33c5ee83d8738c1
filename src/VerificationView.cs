/*
 * Shows whether the user's email and mobile number are verified, and runs email re-sending and
 * mobile OTP verification. Start subscribes to the KYC detail event and requests details, and
 * OnEnable requests them again; userKycDetailEvent fills the fields and locks whichever ones are
 * verified. varifyMobile checks the number's length and calls sendOtp, whose successful reply
 * opens an OTP dialog that feeds varifyOtp, and varifyOtp reopens that dialog until the server
 * accepts the code.
 */
using SimpleJSON;
using Sfs2X.Entities.Data;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VerificationView : MonoBehaviour
{
    public Text message;
    public Text playerId;
    public InputField emailid;
    public InputField mobileNo;
    public Sprite approvedSprite;
    public Button emailVarifyResendButton;
    public Button varifyMobileButton;
    public Sprite defaultSpriteImage;
    public DashboardView dashView;
    /// <summary>
    /// Taken from DashboardController in Start and on every enable; the posts read userName from
    /// it.
    /// </summary>
    User user;
    // Use this for initialization
    void Start()
    {
        user = DashboardController.getUserStatic();
        // Subscribed in Start and removed only in OnDestroy, so replies are still handled while
        // the view is disabled.
        ServerManager.UserKycDetailEventer += this.userKycDetailEvent;
        ServerManager.Instance.getUserKyc(new SFSObject());
    }
    private void OnEnable()
    {
        if (message != null)
        {
            message.text = "";
            user = DashboardController.getUserStatic();
            ServerManager.Instance.getUserKyc(new SFSObject());
        }
    }

    private void OnDestroy()
    {
        ServerManager.UserKycDetailEventer -= this.userKycDetailEvent;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void userKycDetailEvent(ISFSObject param)
    {
        Debug.Log("userKycDetailEvent=" + param.GetDump());
        // With no user, nothing in the view is updated.
        if (user == null) { return; }
            playerId.text = "Player Id: " + user.userName;
            string value = param.GetUtfString("EMAIL_ID_VERIFIED");
            // A missing EMAIL_ID_VERIFIED returns before the email and phone fields are touched.
            if (value == null) {return; }
            string emailStr = param.GetUtfString("EMAIL");
            // An email containing "@fb.com" is shown as an empty field.
            emailid.text = emailStr.Contains("@fb.com") ? "" : emailStr;
        mobileNo.text = param.GetUtfString("PHONE_NO");
        if ("y" == value.Trim().ToLower())
        {
            emailVarifyResendButton.gameObject.SetActive(false);
            emailid.interactable = false;
        }
        else
        {
            emailVarifyResendButton.gameObject.SetActive(true);
            emailid.interactable = true;
        }
        // A missing PHONE_ID_VERIFIED returns after the phone number has already been filled in,
        // leaving the phone button and field as they were.
        value = param.GetUtfString("PHONE_ID_VERIFIED");

        if (value == null) {return; }
        if ("y" == value.Trim().ToLower())
        {
            varifyMobileButton.gameObject.SetActive(false);
            mobileNo.interactable = false;
        }
        else
        {
            varifyMobileButton.gameObject.SetActive(true);
            // Re-enables the button explicitly, since a successful varifyOtp disables it while
            // leaving it visible.
            varifyMobileButton.interactable = true;
            mobileNo.interactable = true;
        }
    }

    public void resendVarificationEmail()
    {
        message.text = "";
        if (emailid.text.Trim() == "")
        {
            message.text = "Please enter email Id.";
            return;
        }
        if (!IsValidEmail(emailid.text))
        {
            message.text = "Please enter valid email Id.";
            return;
        }

        //Pass The Details As Name Value Pair
        Dictionary<string, string> postData = new Dictionary<string, string>();
        postData.Add("username", user.userName);
        postData.Add("email", emailid.text);

        dashView.openSimpleMessageDialog("Requesting...", false, true);
        ServerManager.Instance.wsPost(Constants.SiteUrl.VARIFICATION_EMAIL_RESEND, postData, (str) => {
            var json = SimpleJSON.JSONNode.Parse(str);
            Debug.Log("ResendVarificationEmail=" + str);

            message.text = (string)json["message"] == null ? "": (string)json["message"];
            dashView.hideDialogStanderd();
            dashView.hideDialogs();

        });
    }
    public void varifyMobile()
    {
        
        message.text = "";
        Debug.Log("varifyMobile..........");
        // The trimmed number needs 10 to 12 characters, and the trimmed text is what gets sent.
        if (mobileNo.text.Trim() != "" && mobileNo.text.Trim().Length >= 10 && mobileNo.text.Trim().Length <= 12)
        {
            sendOtp(mobileNo.text.Trim());
        }
        else
        {
            message.text = "Please enter valid mobile no.";
        }


    }

    private bool IsValidEmail(string email)
    {
        int at = email.IndexOf("@");
        int dot = email.LastIndexOf(".");
        if (at != -1 && at!=0 && at != email.Length - 1 &&
            dot != -1 && dot != 0 && dot != email.Length - 1 &&
            dot > at + 1)
        {
            return true;
        }
        return false;
    }
    public void sendOtp(string mobileNo)
    {
        //Pass The Details As Name Value Pair
        Dictionary<string, string> postData = new Dictionary<string, string>();
        postData.Add("username", user.userName);
        postData.Add("phone_number", mobileNo);


        // Closes open dialogs so that only the waiting dialog shows while the post is pending.
        dashView.hideDialogStanderd();
        dashView.hideDialogs();

        dashView.openSimpleMessageDialog("Requesting...", false, true);
        ServerManager.Instance.wsPost(Constants.SiteUrl.VARIFICATION_MOBILE_RESEND_OTP, postData, (str) => {
            Debug.Log("ResendVarificationEmail=" + str);
            var json = SimpleJSON.JSONNode.Parse(str);


            message.text = (string)json["message"] == null ? "" : (string)json["message"];
            dashView.hideDialogs();
            dashView.hideDialogStanderd();
            // The OTP prompt opens only when the reply's error flag is false.
            if (!(bool)json["error"])
            {
                DialogInputView inputDialog = dashView.openInputDialog("Do you want to join Play Cash Table?", "Enter", false);
                inputDialog.label.text = "OTP:";
                inputDialog.message.text = "Please enter OTP.";
                inputDialog.inputField.placeholder.GetComponent<Text>().text = "Enter OTP";
                inputDialog.inputField.contentType = InputField.ContentType.IntegerNumber;
                inputDialog.SetupDelegateCallback(() =>
                {
                    // Accepts 6 to 8 characters after trimming. Shorter or longer input keeps the
                    // dialog open with a hint.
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

    public void varifyOtp(string otp)
    {
        message.text = "";

        Dictionary<string, string> postData = new Dictionary<string, string>();
        postData.Add("username", user.userName);
        postData.Add("otp", otp);

        dashView.openSimpleMessageDialog("Requesting...", false, true);
        ServerManager.Instance.wsPost(Constants.SiteUrl.VARIFICATION_MOBILE_OTP, postData, (str) =>
        {
            var json = SimpleJSON.JSONNode.Parse(str);
            Debug.Log("ResendVarificationEmail=" + str);

            message.text = (string)json["message"] == null ? "" : (string)json["message"];
            dashView.hideDialogStanderd();
            dashView.hideDialogs();
            // Success only locks the mobile field and its button here; the verified state in the
            // fields changes the next time userKycDetailEvent runs.
            if (!(bool)json["error"] && !message.text.Contains("Invalid otp"))
            {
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
                        // A valid retry calls varifyOtp again, which shows its own waiting dialog.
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
