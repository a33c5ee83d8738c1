/*
 * Holds the dashboard's user in a static field and opens site pages in the browser, most of them
 * with "/" and the user's token appended, or just "/" when no user is set. The left-menu handlers
 * also close the menu on the DashboardView set through setView or the Inspector. Other members
 * report back through delegates: a coroutine pushes the formatted clock every second, and the
 * login flag is passed to a UserLoginManagement callback. refreshPlayChips asks the server for
 * chips when the balance is low.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DashboardController : MonoBehaviour
{
    public delegate void SetDateTime(string dateTime);

    public delegate void UserLoginManagement(bool login);

    /// <summary>
    /// Static, so adOpen uses whatever link was last assigned, shared by all instances.
    /// </summary>
    public static string adLinkUrl = "";
    private bool login;
    /// <summary>
    /// Static: setUser, logout and getUserStatic all share this single user, and it outlives any
    /// one controller.
    /// </summary>
    internal static User user;
    public DashboardView view;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnDestroy()
    {

    }

    public void setView(DashboardView view)
    {
        this.view = view;
    }

    public void watchVideo() //onclick textureUI in dashboard
    {
        view.loadUrl(Constants.SiteUrl.WATCH_DEMO_URL);
        if (view != null)
        {
            view.closeLeftMenu();
        }
    }

    public void gameRules()
    {
        Application.OpenURL(Constants.SiteUrl.GAME_RULE_URL);
        if (view != null)
        {
            view.closeLeftMenu();
        }

    }
    public void messageUrl()
    {
        // With no user the URL ends in a bare slash.
        Application.OpenURL(Constants.SiteUrl.MESSAGE_URL + "/" + (user != null ? user.token : ""));
        if (view != null)
        {
            view.closeLeftMenu();
        }
    }
    public void myAccountUrl()
    {
        Application.OpenURL(Constants.SiteUrl.MY_ACCOUNT_URL + "/" + (user != null ? user.token : ""));
        if (view != null)
        {
            view.closeLeftMenu();
        }
    }
    public void kycUrl()
    {
        Application.OpenURL(Constants.SiteUrl.KYC_UPDATE_URL + "/" + (user != null ? user.token : ""));
        if (view != null)
        {
            view.closeLeftMenu();
        }
    }
    public void referAndEarn()
    {
        Application.OpenURL(Constants.SiteUrl.REFER_AND_EARN_URL + "/" + (user != null ? user.token : ""));
        if (view != null)
        {
            view.closeLeftMenu();
        }
    }
    public void promotion()
    {
        Application.OpenURL(Constants.SiteUrl.PROMOTION_URL + "/" + (user != null ? user.token : ""));
        if (view != null)
        {
            view.closeLeftMenu();
        }

    }

    public void buyChipsUrl()
    {
        Application.OpenURL(Constants.SiteUrl.BUY_CHIP_URL + "/" + (user != null ? user.token : ""));
    }
    public void bonusDetailUrl()
    {
        Application.OpenURL(Constants.SiteUrl.BONUS_DETAIL_URL + "/" + (user != null ? user.token : ""));
    }
    public void acePointsUrl()
    {
        Application.OpenURL(Constants.SiteUrl.ACE_POINT_URL + "/" + (user != null ? user.token : ""));
    }
    public void forgotPassword()
    {
        // Opens the same page as myAccountUrl.
        Application.OpenURL(Constants.SiteUrl.MY_ACCOUNT_URL + "/" + (user != null ? user.token : ""));
    }

    public void tournamentInfo()
    {
        Application.OpenURL(Constants.SiteUrl.GAME_TOURNA_INFO_URL + "/" + (user != null ? user.token : ""));
    }

    public void howDiscardUrl()
    {
        Application.OpenURL(Constants.SiteUrl.HOW_TO_DISCARD_URL + "/" + (user != null ? user.token : ""));
        if (view != null)
        {
            view.closeLeftMenu();
        }
    }

    public void howShowUrl()
    {
        Application.OpenURL(Constants.SiteUrl.HOW_TO_SHOW_URL + "/" + (user != null ? user.token : ""));
        if (view != null)
        {
            view.closeLeftMenu();
        }
    }

    public void howDrawUrl()
    {
        Application.OpenURL(Constants.SiteUrl.HOW_TO_DRAW_URL + "/" + (user != null ? user.token : ""));
        if (view != null)
        {
            view.closeLeftMenu();
        }
    }
    
    public void howGroupUrl()
    {
        Application.OpenURL(Constants.SiteUrl.HOW_TO_GROUP_URL + "/" + (user != null ? user.token : ""));
        if (view != null)
        {
            view.closeLeftMenu();
        }
    }

    public void adOpen()
    {
        // Opens adLinkUrl as stored, with no token appended.
        Application.OpenURL(adLinkUrl);
    }

    /// <summary>
    /// Each call starts another endless coroutine. It runs until this component is destroyed or its
    /// GameObject is deactivated, so repeated calls leave several timers calling their callbacks.
    /// </summary>
    public void updateTime(SetDateTime SetDateTime)
    {
        StartCoroutine(timer(SetDateTime));
    }

    IEnumerator timer(SetDateTime SetDateTime)
    {
        while (true)
        {
            // The text has an abbreviated month name and 24-hour time in the current culture.
            // Minutes are the finest unit, so most per-second updates repeat the same text.
            SetDateTime(System.DateTime.Now.ToString("MMM dd, yyyy HH:mm"));
            yield return new WaitForSeconds(1f);
        }
    }

    public void userLoginManage(UserLoginManagement userLogin)
    {
        // Reports the stored flag without changing it; it is false until setLogin is called.
        userLogin(login);
    }

    public void logout(UserLoginManagement userLogin)
    {
        // Clears the shared user, so from now on the URL methods append an empty token.
        user = null;
        login = false;
        userLogin(login);
    }

    public void setLogin(bool isLogin)
    {
        login = isLogin;
    }

    public void setUser(User user)
    {
        DashboardController.user = user;
    }

    public static User getUserStatic()
    {
        return user;
    }

    public User getUser()
    {
        return user;
    }

    public void refreshPlayChips()
    {
        if (user == null)
        {
            return;
        }
        // Only a balance below 800 triggers a refresh request; with no user the method already
        // returned.
        if (user.playChips < 800)
        {
            Debug.Log("refreshChipsRequest on refreshPlayChips");
            ServerManager.Instance.refreshChipsRequest(user.userid);
        }
    }
}
