/*
 * Drives the login, sign-up, social sign-in, logout and change-password panels: it reads the input
 * fields, shows inline errors, and hands requests to LoginRegController with its own methods as
 * reply callbacks. Saved PlayerPrefs entries "r_username" and "r_password" prefill the login
 * fields and let guestUserLoginEventer log in again automatically. loginResponse and regResponse
 * show the result on DashboardView, while server-pushed logouts and the confirmed logout both end
 * in regResponseLogout. Password changes are checked locally, then sent as an SFSObject through
 * ServerManager.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using Sfs2X.Entities.Data;

public class LoginRegistrationView : MonoBehaviour
{
    /// <summary>
    /// Both are fetched in Start from this same GameObject.
    /// </summary>
    DashboardView dashboardView;
    LoginRegController loginRegController;
    public GameObject registrationSuccessDialog;

    public InputField nickName, password, emailid;
    public Text regError;
    public Button refresh;

    public InputField nickNameLogin, passwordLogin;
    public Toggle remeber;
    public Text loginError;

    public InputField oldPassword, newPassword, reNewPassword;
    public Text error;

    public Toggle oldPassToglle, newPassToggle, reNewPassToggle;

    /// <summary>
    /// Read by loginResponse to decide whether a failed attempt is retried with the typed
    /// credentials.
    /// </summary>
    bool lastLoginBySession = false;
    /// <summary>
    /// Set in Start to the most recently started instance so other code can reach it statically.
    /// </summary>
    public static LoginRegistrationView instance;


    /// <summary>
    /// Passed around as strings: ToString() of these values becomes regType and is compared in
    /// LoginRegController.registration.
    /// </summary>
    public enum REGTYPE { 
    FACEBOOK, GOOGLE, NORMAL
}
    /// <summary>
    /// If ApplicationModel.user is already set, its login result is replayed so the dashboard shows
    /// the user without a new request.
    /// </summary>
    void Start()
    {      instance = this;
        dashboardView = GetComponent<DashboardView>();
        loginRegController = GetComponent<LoginRegController>();
        
        Debug.Log(" loginRegController="+loginRegController+"nickNameLogin="+nickNameLogin+"  passwordLogin="+passwordLogin);
        

       
        // Both subscriptions are removed in OnDestroy.
        ServerManager.GuestUserLoginEventer += guestUserLoginEventer;
        nickNameLogin.text = PlayerPrefs.GetString("r_username");
        passwordLogin.text = PlayerPrefs.GetString("r_password");
        ServerManager.LogoutEventer +=logoutEventer;

        if (ApplicationModel.user != null)
        {
            this.loginResponse(ApplicationModel.user, null, true);
        }
       
    }
    
    
    /// <summary>
    /// Reloads the saved credentials and logs in only when both are non-blank; otherwise it opens
    /// the login dialog and hides the disconnect dialog.
    /// </summary>
    public void guestUserLoginEventer()
    {
      
       
        Debug.Log("loginViaSession Before*****************************"+ApplicationModel.gameBoards);
        nickNameLogin.text = PlayerPrefs.GetString("r_username");
        passwordLogin.text = PlayerPrefs.GetString("r_password");
        Debug.Log("=Before Go To Login.............="+PlayerPrefs.GetString("r_username"));
        if (nickNameLogin.text.Trim()!="" && passwordLogin.text.Trim()!="") {
           
            Debug.Log("Go To Login.............");
                login();
        }
        else
        {
            dashboardView.openLoginDialog();
            DialogDisconnectView.hide();
        }
    }
    

    public void openLogin() {
        dashboardView.openLoginDialog();
        regError.text = "";

        
    }
    private void OnDestroy()
    {
      
        ServerManager.GuestUserLoginEventer -= guestUserLoginEventer;
        ServerManager.LogoutEventer -= logoutEventer;

    }

    private void Update()
    {
        
    }

    

    public void openSignup()
    {
        nickName.text = "";
        password.text = "";
        emailid.text = "";

        loginError.text = "";
        dashboardView.openSignUpDialog();
    }

    /// <summary>
    /// Only nickname and password are required; an empty email passes and loginValidation skips it.
    /// The nickname also becomes the display name, and the reply goes to regResponse.
    /// </summary>
    public void signup() {

        loginError.text = "";
        regError.text = "";

        if (nickName.text.ToString() ==""||password.text.ToString() == "") {

            loginError.text = "";
            regError.text="Please fill all fields.";
            return;
        } else {

            loginRegController.registration(emailid.text.ToString(), nickName.text.ToString(), password.text.ToString(),LoginRegistrationView.REGTYPE.NORMAL.ToString(), ApplicationModel.session, "", nickName.text.ToString(), "", regResponse);
        }
    }
    /// <summary>
    /// The first branch catches an empty username, so the second can only trigger on an empty
    /// password. After sending, "Remember" stores only the username and blanks the stored password;
    /// the password field is cleared either way.
    /// </summary>
    public void login() {

        loginError.text = "";
        regError.text = "";
        Debug.Log(" loginRegController=" + loginRegController + "nickNameLogin=" + nickNameLogin + "  passwordLogin=" + passwordLogin);

        if (nickNameLogin.text.ToString() ==  "") {

            loginError.text = "Please enter username.";
            return;
        } else if (nickNameLogin.text.ToString() == "" || passwordLogin.text.ToString() == "") {

            loginError.text = "Please enter password";
            return;
        } 
        else {
            loginRegController.login(nickNameLogin.text.ToString(), passwordLogin.text.ToString(), ApplicationModel.session, loginResponse);
            if(remeber != null && remeber.isOn)
              {
              PlayerPrefs.SetString("r_username",nickNameLogin.text.ToString());
              PlayerPrefs.SetString("r_password","");
      
             }
                passwordLogin.text = "";
        }
    }

    /// <summary>
    /// Signs in through the registration request, using username "fb" plus the id and a password
    /// made by appending a fixed suffix to the id. With "Remember" on, both are saved so
    /// guestUserLoginEventer can replay them.
    /// </summary>
    public void fbLogin(string fbId, string emailId, string name, string profileImage) {
        Debug.Log("Fb Login Called..........to sfs");

        loginRegController.registration(emailId, "fb" + fbId, fbId + "56482", LoginRegistrationView.REGTYPE.FACEBOOK.ToString(), ApplicationModel.session, "", name,profileImage, regResponse);
         if(remeber != null && remeber.isOn)
              {
              PlayerPrefs.SetString("r_username","fb"+ fbId);
              PlayerPrefs.SetString("r_password",fbId + "56482");
               Debug.Log("fbLogin remeber");
             }

        
    }
    /// <summary>
    /// Only shows a "Processing..." message; the overload with ids sends the actual request.
    /// </summary>
    public void googleLogin()
    {

        dashboardView.openSimpleMessageDialog("Processing...",false,true);

    }

    /// <summary>
    /// Username is "g" plus the id; the password is the first ten characters of the id followed by
    /// the same suffix, e.g. id "123456789012" gives "1234567890". The id needs at least five
    /// characters, otherwise Substring(0, 10) throws.
    /// </summary>
    public void googleLogin(string gId, string emailId, string name, string profileImage)
    {
        Debug.Log("googleLogin Login Called..........to sfs");
       
        loginRegController.registration(emailId, "g" + gId, (gId + "56482").Substring(0, 10), LoginRegistrationView.REGTYPE.GOOGLE.ToString(), ApplicationModel.session, "", name, profileImage, regResponse);
       
         if(remeber != null && remeber.isOn)
              {
              PlayerPrefs.SetString("r_username","g"+ gId);
              PlayerPrefs.SetString("r_password",(gId + "56482").Substring(0, 10));
      
             }
       
    }

    public void logout() {
        // Everything inside runs only after the user confirms.
        dashboardView.openMessageDialog(()=> { 
       
          dashboardView.hideDialogs();
          dashboardView.hideDialogStanderd();
          loginRegController.logout(regResponseLogout);
          PlayerPrefs.SetString("r_username","");
          PlayerPrefs.SetString("r_password","");
          // DeleteAll wipes every preference, so the FCM token is read first and written back to
          // survive logout.
          String fcmToken = PlayerPrefs.GetString (Constants.PrefsKey.FCM_TOKEN, "");
          PlayerPrefs.DeleteAll();
          PlayerPrefs.SetString (Constants.PrefsKey.FCM_TOKEN, fcmToken);
          }, "Are you sure you want to logout?", null, "Rummy Cluster");
        dashboardView.closeLeftMenu();
    }
    

    /// <summary>
    /// obj must be non-null, because its RESULT_MESSAGE is shown as the login error.
    /// </summary>
    public void logoutEventer(Sfs2X.Entities.Data.ISFSObject obj)
    {
        Debug.Log ("logoutEventer View....");
        PlayerPrefs.SetString ("r_password", "");
        regResponseLogout (null, null, true);
        loginError.text = obj.GetUtfString("RESULT_MESSAGE");
    }


    /// <summary>
    /// Both login fields are cleared first. On success the refresh button shows only when playChips
    /// is below 800, so 799 shows it and 800 hides it. On failure the error goes to both labels,
    /// and the login dialog opens only if the dashboard has no user.
    /// </summary>
    public void loginResponse(User user, string error, bool hideDialog = true)
    {
        Debug.Log("Response At LoginView="+user);
        nickNameLogin.text = "";
        passwordLogin.text = "";
        if (user != null)
        {
            dashboardView.displayUser(user);
            dashboardView.hideLogin();

	       if(user.playChips < 800)
	       {
	           refresh.gameObject.SetActive(true);
	       }
	       else
	       {
	           refresh.gameObject.SetActive(false);
	       }
        }
        else
        {   
            dashboardView.hideDialogStanderd();
            dashboardView.hideDialogs();
            if (nickNameLogin.text.Trim()!="" && passwordLogin.text.Trim()!="" && lastLoginBySession) {
                lastLoginBySession = false;
                login();
                return;
            }
            else {
                loginError.text = error;
                regError.text = error;
                if (dashboardView.controller.getUser() == null) {
                    dashboardView.openLoginDialog();
                }
            }
        }
        Debug.Log("hideDialog="+hideDialog);
        if (hideDialog) {
            dashboardView.hideDialogStanderd();
            dashboardView.hideDialogs();
        }
    }
    /// <summary>
    /// On success it closes dialogs, shows the user, opens the welcome dialog for new accounts, and
    /// points ServerManager.loginResponse at this view's loginResponse. On failure it shows the
    /// error and reopens sign-up. The sign-up fields are cleared in both cases.
    /// </summary>
    public void regResponse(User user, string error, bool hideDialog)
    {
        if (user != null)
        {
            dashboardView.hideDialogStanderd();
            dashboardView.hideDialogs();
            dashboardView.displayUser(user);
            dashboardView.hideLogin();
            
            if(user.IS_NEW){
                registrationSuccessDialog.SetActive(true);
            }
                
                // Later login replies from ServerManager then go straight to this view.
                ServerManager.Instance.loginResponse=loginResponse;
                if(remeber != null && remeber.isOn && nickName.text.Trim()!="")
              {
              PlayerPrefs.SetString("r_username",nickName.text);
              PlayerPrefs.SetString("r_password","");
              }
                emailid.text = "";
                nickName.text = "";
                password.text = "";
        }
        else
        {
            loginError.text = error;
            regError.text = error;
           dashboardView.openSignUpDialog();
           dashboardView.hideDialogStanderd();
           dashboardView.hideDialogs();
            emailid.text = "";
            nickName.text = "";
            password.text = "";
        }
    }

    /// <summary>
    /// Ignores its arguments: it always resets the dashboard to no user, closes dialogs and empties
    /// the login fields.
    /// </summary>
    public void regResponseLogout(User user, string error, bool hideDialog)
    {
      
        dashboardView.displayUser(null);
        dashboardView.hideDialogStanderd();
        dashboardView.hideDialogs();
        nickNameLogin.text="";
        passwordLogin.text="";
    }

    public void PasswordChangeInputFieldsClear()
    {
        oldPassword.text = "";
        newPassword.text = "";
        reNewPassword.text = "";
        error.text = "";

    }

    /// <summary>
    /// Checks in order that all three fields are non-blank, that the new password matches the
    /// confirmation, and finally loginValidation. Its fixed email and ten-letter username pass
    /// their checks, so only the 5–16 length rule can fail there.
    /// </summary>
    public void changePassword()
    {
        string oldPass = oldPassword.text;

        string newPass = newPassword.text;
      
        string reNewPass = reNewPassword.text;

        if (oldPass.Trim()=="" || oldPass==null)
        {
            error.text = "";
            error.text = "Required old password";
            return;

        }else if (newPass.Trim() == "" || newPass == null)
        {
            error.text = "";
            error.text = "Required new password";
            return;
        }
        else if (reNewPass.Trim() == "" || reNewPass == null)
        {
            error.text = "";
            error.text = "Required confirm password";
            return;
        }
        
        if (newPass != reNewPass)
        {
            error.text = "";
            error.text = "Re-Typed Password not match";
            return;
        }

        string validationError = loginRegController.loginValidation("email@gmail.com", "qwertyuiop", newPass);
        if (validationError != null)
        {
            error.text = "";
            error.text = validationError;
            return;
        }
      
        

        SFSObject param = new SFSObject();

        param.PutUtfString("OLD_PASSWORD", oldPass);

        param.PutUtfString("NEW_PASSWORD", newPass);

        // Fields are cleared before the request goes out, so they are already empty when the reply
        // arrives.
        oldPassword.text = "";
        newPassword.text = "";
        reNewPassword.text = "";

        dashboardView.openSimpleMessageDialog("Password Changing...", false, true);
        // The reply's RESULT_MESSAGE is shown in a message dialog that can be dismissed.
        ServerManager.Instance.changePasswordRequest(param, (ISFSObject obj) => {

            if (dashboardView == null)
            {
                Debug.Log("dashboardView is null");
            }

            if (obj == null) {

                Debug.Log("obj is null in chnagePassword");
            }

            dashboardView.openSimpleMessageDialog(obj.GetUtfString("RESULT_MESSAGE"), true, false);

        }
        );




    }
    /// <summary>
    /// Empty input returns at once; otherwise the text is only logged, with an extra log when it
    /// ends in a newline.
    /// </summary>
    public void onLoginTextChange(string text)
    {
        if (text.Length < 1)
        {
            return;
        }
        if (text.Substring(text.Length - 1) == "\n")
        {

            Debug.Log("Enter:="+text);

        }

        Debug.Log("Text:="+text);
    }
    /// <summary>
    /// Toggle on masks the field and toggle off shows plain text; afterwards the field is selected
    /// and sent a pointer click so it stays focused.
    /// </summary>
    public void oldPassToggleClick()
    {
        if (oldPassToglle.isOn)
        {
            oldPassword.contentType= InputField.ContentType.Password;
            EventSystem.current.SetSelectedGameObject(oldPassword.gameObject, null);
            oldPassword.OnPointerClick(new PointerEventData(EventSystem.current));

        }
        else
        {
            oldPassword.contentType = InputField.ContentType.Standard;
            EventSystem.current.SetSelectedGameObject(oldPassword.gameObject, null);
            oldPassword.OnPointerClick(new PointerEventData(EventSystem.current));

        }
    }
    /// <summary>
    /// Same masking switch as oldPassToggleClick, applied to the new password field.
    /// </summary>
    public void newPassToggleClick()
    {
        if (newPassToggle.isOn)
        {
            newPassword.contentType = InputField.ContentType.Password;
            EventSystem.current.SetSelectedGameObject(newPassword.gameObject, null);
            newPassword.OnPointerClick(new PointerEventData(EventSystem.current));
        }
        else
        {
            newPassword.contentType = InputField.ContentType.Standard;
            EventSystem.current.SetSelectedGameObject(newPassword.gameObject, null);
            newPassword.OnPointerClick(new PointerEventData(EventSystem.current));

        }
    }

    /// <summary>
    /// Same masking switch, applied to the confirmation field.
    /// </summary>
    public void reNewPassToggleClick()
    {
        if (reNewPassToggle.isOn)
        {
            reNewPassword.contentType = InputField.ContentType.Password;
            EventSystem.current.SetSelectedGameObject(reNewPassword.gameObject, null);
            reNewPassword.OnPointerClick(new PointerEventData(EventSystem.current));

        }
        else
        {
            reNewPassword.contentType = InputField.ContentType.Standard;
            EventSystem.current.SetSelectedGameObject(reNewPassword.gameObject, null);
            reNewPassword.OnPointerClick(new PointerEventData(EventSystem.current));

        }
    }
}
