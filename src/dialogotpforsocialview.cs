/*
 * Runs a phone OTP check: sendOtp posts the number, and on a success reply Open slides the dialog
 * in. Each activation starts a 60-second countdown that hides the resend button. resendOtp sends a
 * server request using the number stored by sendOtp, and ServerManager's ResendOtpEventer reply
 * restarts the countdown. onValueChanged mirrors the typed code into the boxes, and varifyOtp
 * posts it and loads the Game scene on success.
 */
using DG.Tweening;
using Sfs2X.Entities.Data;
using SimpleJSON;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class dialogotpforsocialview : MonoBehaviour
{
    public static dialogotpforsocialview instance;
    public Text resendTxt;
    public Text message;
    public Button btnResend;

    public Transform otpDialogViewPopUp;
    public Text[] optBoxText;
    public InputField otpOutInputfield;
    private string mobileNo;
    /// <summary>
    /// Resend cooldown in milliseconds: 60 * 1000 = 60000, which is 60 seconds.
    /// </summary>
    private int maxMili = 60 * 1000;

    dialogotpforsocialview()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // OnDestroy removes this handler; a new delegate for the same method and target compares
        // equal, so the removal matches.
        ServerManager.ResendOtpEventer += new ServerManager.ResendOtpEvent(ResendOtpEvent);
    }
    private void OnEnable()
    {
        // Open activates the object, so every showing restarts the resend cooldown.
        StartCoroutine(waitResend());
    }
    private void OnDestroy()
    {
        ServerManager.ResendOtpEventer -= new ServerManager.ResendOtpEvent(ResendOtpEvent);
    }
    public void Open()
    {
        transform.gameObject.SetActive(true);
        // The backdrop starts fully transparent and fades to 70% black over half a second while
        // the popup slides to local Y 0.
        transform.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
        otpDialogViewPopUp.DOLocalMoveY(0, 0.5f);
        transform.GetComponent<Image>().DOColor(new Color(0f, 0f, 0f, 0.7f), 0.5f);
        ReferalCodForSocial.instance.gameObject.SetActive(false);
    }
    public void Close()
    {
        transform.gameObject.SetActive(false);
        SceneManager.LoadSceneAsync(Constants.Scenes.Game);
    }
    void ResendOtpEvent(ISFSObject param)
    {
        message.text = "";
        MessageView.open(param.GetUtfString("RESULT_MESSAGE"));
        StartCoroutine(waitResend());
    }
    IEnumerator waitResend()
    {
        // Starting at 60000 makes the first label read 60 seconds.
        long waitTime = maxMili;
        btnResend.gameObject.SetActive(false);
        resendTxt.gameObject.SetActive(true);
        long startTime = GameUtil.milliSecond();

        while (waitTime > 0)
        {
            // Integer division drops the remainder, so 59430 ms shows as 59.
            resendTxt.text = "You can resend otp after " + (waitTime / 1000) + " seconds";
            yield return new WaitForSeconds(0.99f);
            // The remaining time is recomputed from the start stamp, so slow frames do not add
            // drift. For example, start 1000 and now 31500 gives 1000 + 60000 - 31500 = 29500.
            waitTime = startTime + maxMili - GameUtil.milliSecond();
        }
        btnResend.gameObject.SetActive(true);
        resendTxt.gameObject.SetActive(false);
    }
    public void resendOtp()
    {
        MessageView.open("Requesting...");
        ISFSObject sendRequest = new Sfs2X.Entities.Data.SFSObject();
        sendRequest.PutUtfString("USER_NAME", ApplicationModel.user.userName);
        // mobileNo is only set by sendOtp and is null before that call.
        sendRequest.PutUtfString("PHONE_NO", mobileNo);
        ServerManager.Instance.resendOtpRequest(sendRequest);
    }

    public void onValueChanged()
    {
        emptyBox();
        // Fills one box per character and stops at whichever runs out first. For example, "1234"
        // with six boxes fills four and leaves two blank.
        for (int i = 0; i < otpOutInputfield.text.Length && i < optBoxText.Length; i++)
        {
            optBoxText[i].text = otpOutInputfield.text.Substring(i, 1);
        }
    }
    public void sendOtp(string mobileNo)
    {
        this.mobileNo = mobileNo;
        Dictionary<string, string> postData = new Dictionary<string, string>();
        postData.Add("username", ApplicationModel.user.userName);
        postData.Add("phone_number", mobileNo);
        ServerManager.Instance.wsPost(Constants.SiteUrl.VARIFICATION_MOBILE_RESEND_OTP, postData, (str) => {
            Debug.Log("ResendVarificationEmail=" + str);
            JSONNode res = JSONNode.Parse(str);
            message.text = (string)res["message"] ?? "";
            // On an error reply the dialog stays closed and the server message is shown instead.
            if (!res["error"].AsBool)
                Open();
            else
                MessageView.open(res["message"]);
        });
    }
    public void varifyOtp()
    {
        // Rejects fewer than six characters after trimming; longer input is sent untrimmed as
        // typed.
        if (otpOutInputfield.text.Trim().Length < 6)
        {
            message.text = "Please enter six digits of OTP.";
            return;
        }
        message.text = "";
        message.text = "";
        Dictionary<string, string> postData = new Dictionary<string, string>();
        postData.Add("username", ApplicationModel.user.userName);
        postData.Add("otp", otpOutInputfield.text);
        MessageView.open("Requesting...");
        ServerManager.Instance.wsPost(Constants.SiteUrl.VARIFICATION_MOBILE_OTP, postData, (str) => {
            MessageView.close();
            JSONNode res = JSONNode.Parse(str);
            Debug.Log("ResendVarificationEmail=" + str);
            message.text = (string)res["message"] ?? "";
            // Success needs error false and no "Invalid otp" text in the message; otherwise the
            // input and boxes are cleared for a retry.
            if ((bool)res["error"] == false && !message.text.Contains("Invalid otp"))
            {
                transform.gameObject.SetActive(false);
                SceneManager.LoadSceneAsync(Constants.Scenes.Game);
            }
            else
            {
                message.text = "You have entered invalid OTP Please enter right OTP.";
                otpOutInputfield.text = "";
                emptyBox();
            }
        });
    }
    public void emptyBox()
    {
        for (int i = 0; i < optBoxText.Length; i++)
        {
            optBoxText[i].text = "";
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
