/*
 * Runs the OTP dialog that finishes sign-up. Six text boxes mirror a single input field, and
 * verifyOTP and resendOtp send requests for the username saved under "r_username". ServerManager's
 * verify and resend events report the results. A 60-second countdown hides the resend button; it
 * starts on each enable and after each resend reply. A verified code loads the game scene, while
 * Close slides the dialog away, clears the saved username and opens the mobile login view.
 */
using DG.Tweening;
using Sfs2X.Entities.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SignupOtpView : MonoBehaviour
{
    public static SignupOtpView instance;

    public Text resendTxt;
    public Text message;
    public Button btnResend;
    public DashboardView dashView;
    public LoginRegistrationView registrationView;
    private User user;
    public Transform otpDialogViewPopUp;
    public Text[] optBoxText;
    public InputField otpOutInputfield;
    /// <summary>
    /// Countdown length in milliseconds: 60000 is 60 seconds.
    /// </summary>
    private int maxMili = 60000;

    /// <summary>
    /// Unity runs this constructor when it creates the component, so the static instance points at
    /// the most recently created one.
    /// </summary>
    private SignupOtpView() { instance = this; }
    // Start is called before the first frame update
    void Start()
    {
        user = DashboardController.getUserStatic();

        ServerManager.ResendOtpEventer += ResendOtpEvent;
        ServerManager.VerifyOtpEventer += VerifyOtpEvent;
    }

    private void OnEnable()
    {
       

        // Unity stops an object's coroutines when the object is deactivated, so each activation
        // begins a fresh countdown.
        StartCoroutine(waitResend());
    }

    void Update()
    {
    }


    void OnDestroy()
    {
        ServerManager.ResendOtpEventer -= ResendOtpEvent;
        ServerManager.VerifyOtpEventer -= VerifyOtpEvent;
    }


    public void Open()
    {
        this.transform.gameObject.SetActive(true);
        this.transform.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        otpDialogViewPopUp.DOLocalMoveY(0f, 0.5f);
        this.transform.GetComponent<Image>().DOColor(new Color(0, 0, 0, 0.7f), 0.5f);
    }

    public void Close()
    {

        // The popup slides to y 508 while the backdrop fades out; deactivation and the hand-off to
        // the mobile login view wait until the slide finishes.
        otpDialogViewPopUp.DOLocalMoveY(508f, 0.5f).OnComplete(() =>
        {

            this.transform.gameObject.SetActive(false);
           
            PlayerPrefs.SetString("r_username", "");
            MobileLoginView.instance.Open();

        }); 
        this.transform.GetComponent<Image>().DOColor(new Color(0, 0, 0, 0), 0.5f);
    }

    public void onValueChanged()
    {
        // All six boxes are cleared first so that deleted digits disappear. Each character then
        // goes into the box with the same index, so "4821" fills boxes 0 to 3.
        for (int i = 0; i < 6; i++)
        {
            optBoxText[i].text = "";
        }
        for (int i = 0; i < otpOutInputfield.text.Length; i++)
        {
            optBoxText[i].text = otpOutInputfield.text.Substring(i, 1);
        }
    }



    void ResendOtpEvent(ISFSObject param)
    {
        LoaderView.close();
        MessageView.open(param.GetUtfString("RESULT_MESSAGE"));

       
        StartCoroutine(waitResend());
    }


    void VerifyOtpEvent(ISFSObject param)
    {
        LoaderView.close();

        if (param.GetUtfString("OPCODE") == "200")
        {
            this.gameObject.SetActive(false);
            SignupView.instance.gameObject.SetActive(false);
            // The sign-up and OTP views are swapped for the mobile login view before the game
            // scene loads.
            MobileLoginView.instance.gameObject.SetActive(true);

            UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(Constants.Scenes.Game);
        }
        else
        {
            MessageView.open(param.GetUtfString("RESULT_MESSAGE"));
        }
    }

    private IEnumerator waitResend()
    {
        long remaining = maxMili;
        btnResend.gameObject.SetActive(false);
        resendTxt.gameObject.SetActive(true);
        long startTime = GameUtil.milliSecond();
        // Remaining time is recomputed from the clock rather than counted down by the waits, so a
        // slow frame cannot stretch the countdown. Integer division shows whole seconds: 59010 ms
        // left reads 59.
        while (remaining > 0)
        {
            resendTxt.text = "You can resend otp after " + (remaining / 1000) + " seconds";
            yield return new WaitForSeconds(.99f);
            remaining = startTime + maxMili - GameUtil.milliSecond();
        }
        btnResend.gameObject.SetActive(true);
        resendTxt.gameObject.SetActive(false);
    }

    public void resendOtp()
    {
        LoaderView.open("Requesting...");
        ISFSObject data = new SFSObject();

        data.PutUtfString("USER_NAME", PlayerPrefs.GetString("r_username", ""));
        // Both fields carry the same stored "r_username" value.
        data.PutUtfString("PHONE_NO", PlayerPrefs.GetString("r_username", ""));

        ServerManager.Instance.resendOtpRequest(data);
    }

    public void verifyOTP()
    {
        // Input with fewer than six characters after trimming is rejected before any request is
        // made.
        if (otpOutInputfield.text.Trim().Length < 6)
        {
                MessageView.open("Please enter six digits of OTP.");
            return;
        }

            message.text = "";


        ISFSObject data = new SFSObject();

        data.PutUtfString("USER_NAME",PlayerPrefs.GetString("r_username",""));
        data.PutUtfString("OTP_CODE",otpOutInputfield.text.Trim());

        LoaderView.open("Requesting...");
        ServerManager.Instance.otpVerifyRequest(data);
    }
}
