/*
 * Collects a name, mobile number and referral code after a social login and posts them to the
 * server. setupSocialEnum records which login type to report, Open slides the popup in and fades
 * in the backdrop, and submit sends the form. On a success code the flow moves to OTP verification
 * when a mobile number was entered, and otherwise straight to the game scene. An error code is
 * shown in a message view.
 */
using DG.Tweening;
using Sfs2X.Entities.Data;
using SimpleJSON;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ReferalCodForSocial : MonoBehaviour
{
    public static ReferalCodForSocial instance;
    public InputField Name;
    public InputField mobile;
    public InputField referalCode;
    private bool hasMobile;
    public Transform referalDialogViewPopUp;

    public enum REGTYPE { FACEBOOK,GOOGLE,NORMAL };
    REGTYPE social;

    /// <summary>
    /// Unity runs this constructor when it creates the component, so the static instance points at
    /// the most recently created one.
    /// </summary>
    private ReferalCodForSocial() { instance = this; }
    // Start is called before the first frame update
    void Start()
    {

    }

    void OnDestroy()
    {
    }

    public void submit()
    {
        if ((mobile.text).ToString()!="")
        {
            // Remembered here and read in the reply callback to choose between the OTP step and
            // the game scene.
            hasMobile = true;
        }
        else
        {
            hasMobile = false;

        }
        referalDataSendApiCall();
        // The reply callback closes the loader only when a response string arrives.
        LoaderView.open("Please wait");
    }

    public void setupSocialEnum(REGTYPE socialFromLogin)
    {
        social = socialFromLogin;
    }
    public void Open()
    {
        this.transform.gameObject.SetActive(true);
        this.transform.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        referalDialogViewPopUp.DOLocalMoveY(0f, 0.5f);
        this.transform.GetComponent<Image>().DOColor(new Color(0, 0, 0, 0.7f), 0.5f);
    }

    public void Close()
    {
        this.transform.gameObject.SetActive(false);
        SceneManager.LoadSceneAsync(Constants.Scenes.Game);
    }


    public void referalDataSendApiCall()
    {
       
        ISFSObject data = new SFSObject();
        data.PutUtfString("USER_NAME", ApplicationModel.user.userName);
        data.PutUtfString("USER_FULL_NAME", Name.text);
        data.PutUtfString("PHONE_NO", mobile.text);
        data.PutUtfString("REFERAL_CODE", referalCode.text);
        // The login type is sent by its enum name, for example "FACEBOOK".
        data.PutUtfString("REG_TYPE",social.ToString());
        Dictionary<String, String> jsonBody = new Dictionary<string, string>();
        jsonBody.Add("username",ApplicationModel.user.userName);
        jsonBody.Add("userfullname",Name.text);
        jsonBody.Add("mobilenumber", mobile.text);
        jsonBody.Add("referal_code", referalCode.text);
        jsonBody.Add("reg_type", social.ToString());
        Debug.Log("data" + data.GetDump());
   
        // The dictionary is what gets posted; its keys carry the same values as the SFSObject
        // logged above.
        ServerManager.Instance.wsPost(Constants.SiteUrl.REFERAL_DATA_SEND_ON_SOCIAL, jsonBody, str =>
        {
            Debug.Log("referalDataSendApi Response " + str);
            if (str != null)
            {
                LoaderView.close();
                JSONNode json = SimpleJSON.JSONNode.Parse(str);
                if (json["code"] == 0)
                {

                    if (hasMobile)
                    {
                        // Cleared before the OTP step so that a later reply does not reuse it.
                        hasMobile = false;
                        dialogotpforsocialview.instance.sendOtp((mobile.text).ToString());
                    }
                    else
                    {
                        SceneManager.LoadSceneAsync(Constants.Scenes.Game);
                    }
                }
                else
                {
                    MessageView.open((string)json["message"]);
                    // Keeps the form visible so the user can correct it after reading the message.
                    this.transform.gameObject.SetActive(true);

                }
            }
        });
    }

    void Update()
    {

    }
}
