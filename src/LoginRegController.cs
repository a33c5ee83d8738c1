/*
 * Sits between the login view and ServerManager: it validates credentials, sends login, session
 * login, sign-up or logout requests, and passes each server reply to a callback supplied by the
 * caller. Every public request first stores that callback in delLoginResponse, so only the latest
 * caller is notified. loginResponse and logoutResponse update ApplicationModel and
 * DashboardController around that notification. After a successful login it waits two seconds,
 * then asks for the private table list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoginRegController : MonoBehaviour
{
    // Start is called before the first frame update
    ServerManager.LoginResponse delLoginResponse;
    DashboardController dashController;
    TableView tableView;
    DashboardView dashView;
    void Start()
    {
        // All three components are looked up on this same GameObject, so they must sit alongside
        // this controller.
        dashController = GetComponent<DashboardController>();
        dashView = GetComponent<DashboardView>();
        tableView = GetComponent<TableView>();
        // Removed again in OnDestroy, so the static event keeps no reference to a destroyed
        // controller.
        ServerManager.LogoutEventer += logoutEventer;
    }

    // Update is called once per frame
    void Update()
    {
      
    }

    private void OnDestroy()
    {
        ServerManager.LogoutEventer -= logoutEventer;
    }
    /// <summary>
    /// Handles a logout pushed by the server: it clears the saved password and runs the normal
    /// logout path with no error, which resets the user and opens the login dialog.
    /// </summary>
    public void logoutEventer(Sfs2X.Entities.Data.ISFSObject obj)
    {
        Debug.Log ("logoutEventer View....");
        PlayerPrefs.SetString ("r_password", "");
        logoutResponse (null, null, false);
    }
    /// <summary>
    /// Logs in with a stored session token and does no local validation; dialogs are closed and a
    /// "Login..." message stays up until loginResponse runs.
    /// </summary>
    public void loginViaSession(string session, ServerManager.LoginResponse res){
      string error = null;
      delLoginResponse = res;
      if (error == null || error == "") {
        dashView.hideDialogs();
        dashView.hideDialogStanderd();
        ServerManager.Instance.SfsCustomLoginViaSession(session, new ServerManager.LoginResponse(loginResponse));
        dashView.openSimpleMessageDialog("Login...", false, true);
      } else {

        User user = null;
        if (delLoginResponse != null) {
            delLoginResponse(user, error, true);
        }
      }
    }
    /// <summary>
    /// Validation gets a fixed, well-formed email, so only username length (4–30) and password
    /// length (5–16) decide it; e.g. username "bob" fails and the callback gets (null, error,
    /// false) with no server call.
    /// </summary>
    public void login (string username, string password, string session, ServerManager.LoginResponse res) {
      
      string error = loginValidation ("abc@gmail.com", username, password);
      delLoginResponse = res;
      if (error == null || error == "") {
        dashView.hideDialogs();
        dashView.hideDialogStanderd();
        ServerManager.Instance.SfsCustomLogin(username, password, session, new ServerManager.LoginResponse(loginResponse));
        dashView.openSimpleMessageDialog("Login...", false, true);
      } else {

        User user = null;
        if (delLoginResponse != null) {
            delLoginResponse(user, error, false);
        }
      }
    }
     /// <summary>
     /// loginValidation returns null on success, so only a null error sends the request. Google and
     /// Facebook sign-ups show "Login...", normal ones "Registration...".
     /// </summary>
     public void registration(string email, string username, string password, string regType, string session, string referalcode, string name, string profileImage, ServerManager.LoginResponse res) {
      string error = loginValidation (email, username, password);
      delLoginResponse = res;
       
      if(error==null)
      {
        ServerManager.Instance.SfsCustomSignUp(email, username, password, regType, session, referalcode, name, profileImage, new ServerManager.LoginResponse(loginResponse));
  
        if(regType==LoginRegistrationView.REGTYPE.GOOGLE.ToString() || regType==LoginRegistrationView.REGTYPE.FACEBOOK.ToString()){
          dashView.openSimpleMessageDialog("Login...", false, true);
        }else{
          dashView.openSimpleMessageDialog("Registration...", false, true);
        }
      }
      else
      {
        User user = null;
        if (delLoginResponse != null) {
            delLoginResponse(user, error, true);
        }
      }
    }

    /// <summary>
    /// Refuses while ApplicationModel.gameBoards is above 0 and only shows a message; in that case
    /// the stored callback is not replaced.
    /// </summary>
    public void logout (ServerManager.LoginResponse res) {

      if (ApplicationModel.gameBoards > 0) {
          Debug.Log("Please close the game windows before you logout.");
          dashView.openSimpleMessageDialog ("Please close the game windows before you logout.", true, false);
          return;
      }
      dashView.openSimpleMessageDialog ("Logout...", true, true);
      delLoginResponse = res;
      ServerManager.Instance.logout(PlayerPrefs.GetString (Constants.PrefsKey.USER_ID), new ServerManager.LoginResponse(logoutResponse));
    }

    /// <summary>
    /// On a null or empty error it clears the user id, marks the dashboard logged out, opens the
    /// login dialog and then notifies the stored callback with hideDialog true. The hideDialog
    /// argument itself is not read.
    /// </summary>
    public void logoutResponse(User user, string error, bool hideDialog)
    {
      Debug.Log("Logout Response Controller" + user + " " + error);
      PlayerPrefs.SetString ("r_password", "");
      if (error == null || error == "") {
        ApplicationModel.userId = null;
        dashController.setUser(null);
        dashController.setLogin(false);
        dashView.openLoginDialog ();
          if (delLoginResponse != null) {
            delLoginResponse(user, error, true);
          }
      }
    }
    

    /// <summary>
    /// A non-null user means success: the id is stored, the caller is notified first, then the
    /// dashboard gets the user and loadList starts. A null user forwards only the error.
    /// </summary>
    public void  loginResponse(User user, string error, bool hideDialog)
    {
      if (user != null) {
        ApplicationModel.userId = user.userid;
        if (delLoginResponse != null) {
        delLoginResponse(user, null, hideDialog);
        }
        dashController.setUser(user);
        dashController.setLogin(true);
        StartCoroutine(loadList());
     } else {
         if (delLoginResponse != null) {
            delLoginResponse(null, error, hideDialog);
         }
     }
    }
    IEnumerator  loadList(){
    yield return new WaitForSeconds(2);
    tableView.onServerConnected();
    ServerManager.Instance.getPrivateTableList();
    }

     /// <summary>
     /// Checks in order: username length 4–30, password length 5–16, then the email only when it is
     /// not blank; the first failing message is returned and null means valid. E.g. ("", "alice",
     /// "pass1") passes because both lengths are 5 and the blank email is skipped. All three
     /// arguments must be non-null.
     /// </summary>
     public string loginValidation(string email, string username, string password)
    {
		if (username.Length < 4 || username.Length > 30)
		{
            return "Username should be 4 to 30 characters only.";
		}

		if (password.Length < 5 || password.Length > 16)
		{
            return "You must be provide at least 5 to 16 characters for password.";
		}

        if (email.Trim() != "" && !IsValidEmail(email))
        {
            return "You have entered an invalid email address.";
        }

        return null;
    }
    bool IsValidEmail(string email)
    {
        int atpos = email.IndexOf("@");
        int dotpos = email.LastIndexOf(".");
        if (atpos != -1 && atpos != 0 && atpos != email.Length - 1 && dotpos != -1 && dotpos != 0 && dotpos != email.Length - 1 && dotpos > atpos + 1)
        {
            return true;
        }
        return false;
    }
}
