/*
 * A right-hand menu whose buttons each do one thing and then ask DashboardView to close the menu.
 * Settings and Contact Us are child dialogs of dialogParent. The parent is activated first,
 * because a child stays hidden under an inactive parent. Terms and privacy open in the external
 * browser.
 */
using UnityEngine;
using DG.Tweening;

public class MenuRightView : MonoBehaviour
{
    public DashboardView dashView;
    public GameObject dialogParent;
    public GameObject dialogContactUs;
    public GameObject dialogSetting;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void openSetting()
    {
        dialogParent.SetActive(true);
        dialogSetting.SetActive(true);
        dashView.closeRightMenu();
    }
    public void rateUs()
    {
        // This is the same store listing, keyed by this app's identifier, that the left menu
        // opens.
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
        dashView.closeRightMenu();
    }
    public void openGameRules()
    {
        // Game rules and history are opened by DashboardView itself rather than by this menu.
        dashView.openGameRules();
        dashView.closeRightMenu();
    }
    public void openGameHistory()
    {
        dashView.openGameHistory();
        dashView.closeRightMenu();
    }
    public void openContactUs()
    {
        dialogParent.SetActive(true);
        dialogContactUs.SetActive(true);
        dashView.closeRightMenu();
    }
    public void openTermsNConditions()
    {
        Application.OpenURL(Constants.SiteUrl.TERMS_CONDITION);
        dashView.closeRightMenu();
    }
    public void openPrivacyPolicy()
    {
        Application.OpenURL(Constants.SiteUrl.PRIVACY_POLICY);
        dashView.closeRightMenu();
    }
}
