/*
 * The login screen. It checks inputs and sends a custom login through ServerManager. It handles
 * login, guest-login, logout and registration replies, which arrive as ServerManager static
 * events; these are subscribed in Start and removed in OnDestroy. Remembered credentials are kept
 * in PlayerPrefs under r_username and r_password, and autoLogin runs only when both are non-empty.
 * fbLogin stores both values, while a failed login or a logout clears them. A successful login
 * loads the game scene, or opens the referral-code popup for new Google or Facebook users, and
 * every success posts the device's FCM token.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using Sfs2X.Entities.Data;



public class LoginView : MonoBehaviour
{
    public enum REGTYPE
    {
        FACEBOOK,
        GOOGLE,
        NORMAL
    };
    public InputField userNameInput, passwordInput;
    public Toggle remember, showPassword;
    public Transform referDialogViewPopUp;
    public Transform referDialogViewPopUpParent;
    public static LoginView instance;
    REGTYPE social;
    /// <summary>
    /// Set in Awake, so the static open and close work once this object has woken.
    /// </summary>
    void Awake()
    {
        instance = this;
    }
    void OnEnable()
    {
        // Both fields are emptied each time the screen is shown.
        userNameInput.text = "";
        passwordInput.text = "";

    }
    // Start is called before the first frame update
    void Start()
    {
        ServerManager.OnCustomLoginEventer += OnCustomLoginEvent;
        ServerManager.GuestUserLoginEventer += GuestUserLoginEvent;
        ServerManager.LogoutEventer += logoutEventer;
        ServerManager.OnCustomRegEventer += OnCustomRegEvent;
    }

    void OnDestroy()
    {
        ServerManager.OnCustomLoginEventer -= OnCustomLoginEvent;
        ServerManager.GuestUserLoginEventer -= GuestUserLoginEvent;
        ServerManager.LogoutEventer -= logoutEventer;
        ServerManager.OnCustomRegEventer -= OnCustomRegEvent;
    }

    public void showIconClick()
    {
        // With the toggle on, the password is masked; with it off, the text is shown plainly.
        // Either way the field is reselected and clicked so it keeps focus after its content type
        // changes.
        if (showPassword.isOn)
        {
            passwordInput.contentType = InputField.ContentType.Password;
            EventSystem.current.SetSelectedGameObject(passwordInput.gameObject, null);
            passwordInput.OnPointerClick(new PointerEventData(EventSystem.current));
        }
        else
        {
            passwordInput.contentType = InputField.ContentType.Standard;
            EventSystem.current.SetSelectedGameObject(passwordInput.gameObject, null);
            passwordInput.OnPointerClick(new PointerEventData(EventSystem.current));
        }
    }
    void GuestUserLoginEvent()
    {
        // A guest-login event retries with the remembered credentials and does nothing if none are
        // stored.
        autoLogin();
    }
    void OnCustomLoginEvent(ISFSObject objIn)
    {

        LoaderView.close();
        Debug.Log("OnCustomLogin Login Done =" + objIn.GetDump());
        ISFSObject userInfo = objIn.GetSFSObject("USER_INFO");

        // A USER_INFO object marks success; if it is missing, the else branch below treats the
        // reply as a failure.
        if (userInfo != null)
        {
            // IS_NEW is compared as the string "false". Any other value, including a missing one,
            // falls through to the registration-type checks.
            if (userInfo.GetUtfString("IS_NEW") == "false")
            {
                SceneManager.LoadSceneAsync(Constants.Scenes.Game);
            }
            else if (userInfo.GetUtfString("REG_TYPE") == REGTYPE.GOOGLE.ToString())
            {
                Debug.Log("REGTYPE.GOOGLE.ToString() " + REGTYPE.GOOGLE.ToString());
                // A new social user is asked for a referral code instead of entering the game, and
                // the popup's own enum is set to match.
                ReferalCodForSocial.instance.Open();
                ReferalCodForSocial.instance.setupSocialEnum(ReferalCodForSocial.REGTYPE.GOOGLE);
            }
            else if (userInfo.GetUtfString("REG_TYPE") == REGTYPE.FACEBOOK.ToString())
            {
                Debug.Log("REGTYPE.facebook.ToString() " + REGTYPE.FACEBOOK.ToString());
                ReferalCodForSocial.instance.Open();
                ReferalCodForSocial.instance.setupSocialEnum(ReferalCodForSocial.REGTYPE.FACEBOOK);
            }
            else
            { 
                SceneManager.LoadSceneAsync(Constants.Scenes.Game);
            }

            // This runs after every successful login, whichever branch was taken. The token is an
            // empty string when none is stored.
            Dictionary<string, string> postValues = new Dictionary<string, string>();
            postValues.Add("username", userInfo.GetUtfString("USER_NAME"));
            postValues.Add("devicetoken", PlayerPrefs.GetString(Constants.PrefsKey.FCM_TOKEN, ""));
            ServerManager.Instance.wsPost(Constants.SiteUrl.FCM_URL, postValues, delegate (string res)
            {
                Debug.Log("FCM-RESPONCE ON LOGIN" + res);
                var data = SimpleJSON.JSON.Parse(res);
                var error = data.AsObject["error"].AsBool;
            });

        }
        else
        {
            // Clearing both keys stops autoLogin from retrying the failed account.
            PlayerPrefs.SetString("r_username", "");
            PlayerPrefs.SetString("r_password", "");
            MessageView.open(objIn.GetUtfString("RESULT_MESSAGE"),null);
        }
    }

    void Update()
    {
    }

    public void login()
    {
        // An empty username is reported first, so the next check can only fail on an empty
        // password.
        if (userNameInput.text.ToString() == "")
        {
            MessageView.open("Please enter Email/Mobile No.",null);
            return;
        }
        else if (userNameInput.text.ToString() == "" || passwordInput.text.ToString() == "")
        {
            MessageView.open("Please enter password", null);
            return;
        }
        if (remember != null)
        {
            // Only the username is remembered here, and the password is stored empty, so autoLogin
            // does not run for these accounts.
            if (remember.isOn)
            {
                PlayerPrefs.SetString("r_username", userNameInput.text.ToString());
                PlayerPrefs.SetString("r_password", "");
            }
        }
        LoaderView.open("Please wait");
        ServerManager.Instance.SfsCustomLogin(userNameInput.text, passwordInput.text, "YOUR_LOGIN_KEY", null);
        // The password field is cleared right after the request is sent.
        passwordInput.text = "";
    }

    public bool IsCorrectMobileNumber(string strNumber)
    {
        if (string.IsNullOrEmpty(strNumber))
            return false;
        // Returns true only for a 10-character string that starts with 6, 7, 8 or 9. For example,
        // "9876543210" passes, "5876543210" fails on its first character, and "987654321" fails on
        // length.
        if (strNumber.Substring(0, 1).ToString() == "6" || strNumber.Substring(0, 1).ToString() == "7" || strNumber.Substring(0, 1).ToString() == "8" || strNumber.Substring(0, 1).ToString() == "9")
        {
            if (strNumber.Length == 10)
                return true;
            else
                return false;
        }
        else
            return false;
    }

    public void rememberClick(bool enable)
    {

    }

    public void googleLogin()
    {
    }

    public void fbLogin(string fbId, string emailId, string name, string profileImage)
    {
        Debug.Log("Fb Login Called..........to sfs");
        LoaderView.open("Please wait");
        // The Facebook id builds both the username ("fb" + id) and the password. The email,
        // ApplicationModel.session, name and picture go with the sign-up.
        ServerManager.Instance.SfsCustomSignUp(emailId, "fb" + fbId, fbId + "56482", LoginView.REGTYPE.FACEBOOK.ToString(), ApplicationModel.session, "", name, profileImage, null);
        // Storing this pair lets autoLogin sign the user back in later.
        PlayerPrefs.SetString("r_username", "fb" + fbId);
        PlayerPrefs.SetString("r_password", fbId + "56482");
    }
    public void openForgot()
    {
        ForgotView.open();
    }
    public void openSignup()
    {
        SignupView.open();
        // The signup screen opens and this screen hides.
        close();
    }

    public static void open()
    {
        instance.gameObject.SetActive(true);
    }
    public static void close()
    {
        instance.gameObject.SetActive(false);
    }
    public void autoLogin()
    {
        string uname = PlayerPrefs.GetString("r_username", "");
        string pass = PlayerPrefs.GetString("r_password", "");
        if (uname == "" || pass == "")
        {
            return;
        }
        LoaderView.open("Please wait");
        ServerManager.Instance.SfsCustomLogin(uname, pass, "YOUR_LOGIN_KEY", null);
    }

    void logoutEventer(ISFSObject objIn)
    {
        // Logout forgets the stored credentials before showing the server's message.
        PlayerPrefs.SetString("r_username", "");
        PlayerPrefs.SetString("r_password", "");
        Debug.Log("logoutEventer View....");
        MessageView.open(objIn.GetUtfString("RESULT_MESSAGE"), null);
    }
    void OnCustomRegEvent(ISFSObject objIn)
    {
        LoaderView.close();
        Debug.Log("OnCustomRegEvent Login Done =" + objIn.GetDump());
        // Only an OPCODE of "200" together with an unverified phone opens the OTP view; any other
        // reply just closes the loader.
        if (objIn.GetUtfString("OPCODE") == "200" && objIn.GetUtfString("PHONE_ID_VERIFIED") == "N")
        {   
            SignupOtpView.instance.Open();
            return;
        }
    }
}
