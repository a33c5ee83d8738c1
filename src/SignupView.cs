/*
 * Drives a sign-up form. Each time the view is shown its text fields are cleared. signup checks
 * the fields in turn, shows the first problem in a message box and stops there. When every check
 * passes, it saves the mobile number, shows a loader and sends the form through ServerManager. The
 * server's reply comes back through the OnCustomRegEventer event, which closes the loader and
 * either opens the OTP view or shows the server's message. The static open and close methods act
 * on the single instance set in the constructor.
 */
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SignupView : MonoBehaviour
{
    public static SignupView instance;
    public InputField userNameInput;
    public InputField passwordInput;
    public InputField emailInput;
    public InputField referralInput;
    public InputField mobileNoInput;
    public Toggle termOfService;
    public Toggle showPassword;

    public SignupView()
    {
        instance = this;
    }

    void Start()
    {
        // Paired with the removal in OnDestroy so that the static event stops calling this view
        // once it is destroyed.
        ServerManager.OnCustomRegEventer += OnCustomRegEvent;
    }

    void OnDestroy()
    {
        ServerManager.OnCustomRegEventer -= OnCustomRegEvent;
    }

    void OnEnable()
    {
        // Runs each time the view becomes active; the two toggles keep their previous state.
        userNameInput.text = "";
        passwordInput.text = "";
        mobileNoInput.text = "";
        emailInput.text = "";
        referralInput.text = "";
    }

    private void Update()
    {
    }

    public void signup()
    {
        // Referral is not checked here, so it is optional. A whitespace-only email gets past this
        // check, and loginValidation then skips the format test because it trims the email first.
        if ((passwordInput.text.ToString() == "" || mobileNoInput.text.ToString() == "" || emailInput.text.ToString() == "" || userNameInput.text.ToString() == ""))
        {
            MessageView.open("Please fill all fields.", null);
            return;
        }

      
        var errorMessage = loginValidation(emailInput.text, passwordInput.text);
        if (errorMessage != null)
        {
            MessageView.open(errorMessage, null);
            return;
        }

        if (!IsCorrectMobileNumber(mobileNoInput.text.ToString()))
        {
            MessageView.open("Please enter correct mobile NO.", null);
            return;
        }

        if (!termOfService.isOn)
        {
            MessageView.open("Please accept terms of services for continue", null);
            return;
        }

        // Stored before the request is sent, so it is kept even if the server rejects the sign-up.
        PlayerPrefs.SetString("r_username", mobileNoInput.text.ToString());
        LoaderView.open("Please wait");
        ServerManager.Instance.SfsCustomSignUp(emailInput.text, mobileNoInput.text, passwordInput.text, LoginView.REGTYPE.NORMAL.ToString(), ApplicationModel.session, referralInput.text, userNameInput.text, "",null);
    }

    private void OnCustomRegEvent(ISFSObject objIn)
    {
        // Closes the loader opened in signup. An OPCODE of "200" opens the OTP view; any other
        // code shows RESULT_MESSAGE.
        LoaderView.close();
        Debug.Log("Login Done =" + objIn.GetDump());
        if (objIn.GetUtfString("OPCODE") == "200")
        {
            SignupOtpView.instance.Open();
   
        }
        else
        {
            MessageView.open(objIn.GetUtfString("RESULT_MESSAGE"), null);
        }

    }
    public static void open()
    {
        instance.gameObject.SetActive(true);
    }

    // close view
    public static void close()
    {
        instance.gameObject.SetActive(false);
    }

    public void openLogin()
    {
        LoginView.open();
        close();
    }

    public string loginValidation(string email, string password)
    {
        // Accepts 5 to 16 characters inclusive. The email is checked only when it is not blank.
        if (password.Length < 5 || password.Length > 16)
        {
            return "You must be provide at least 5 to 16 characters for password.";
        }
        if (email.Trim() != "" && IsValidEmail(email) == false)
        {
            return "You have entered an invalid email address.";
        }
        return null;
    }

    public bool IsCorrectMobileNumber(string strNumber)
    {
        // Needs a non-empty string, which signup ensures by checking for empty fields first. For
        // example, "9876543210" passes, while "5876543210" or a nine-digit number fails.
        if ((strNumber.Substring(0, 1).ToString() == "6") || (strNumber.Substring(0, 1).ToString() == "7") || (strNumber.Substring(0, 1).ToString() == "8") || (strNumber.Substring(0, 1).ToString() == "9"))
        {
            if (strNumber.Length == 10)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }
    private bool IsValidEmail(string email)
    {
        int atIndex = email.IndexOf("@");
        int dotIndex = email.LastIndexOf(".");
        if (atIndex != -1 && atIndex != 0 && atIndex != email.Length - 1 &&
            dotIndex != -1 && dotIndex != 0 && dotIndex != email.Length - 1 && dotIndex > atIndex + 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void showIconClick()
    {
        // With the toggle on, the field is masked; with it off, the text shows. Either way, the
        // field is then reselected and given a pointer click, leaving it focused.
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

    public void openTermsNConditions()
    {
        Application.OpenURL(Constants.SiteUrl.TERMS_CONDITION);
    }

    public void openPrivacyPolicy()
    {
        Application.OpenURL(Constants.SiteUrl.PRIVACY_POLICY);
    }

}
