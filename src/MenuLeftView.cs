/*
 * A slide-out left menu showing the user's name, real-chip balance and picture from
 * ApplicationModel.user, refreshed in Start and again on each OnEnable. Every action hides the
 * menu first and then opens its target. Targets are the KYC dialog with a pop-in animation, a
 * content page through DashboardView, the store page, settings, the password change dialog, or
 * logout through the dashboard's LoginRegistrationView.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MenuLeftView : MonoBehaviour

{
    public GameObject dialogKyc;
    public DashboardView dashView;
    public Text nameText, chipsext;

    public Image profilePic;

    // Start is called before the first frame update
    void Start()
    {
        nameText.text = ApplicationModel.user.fullName;
        chipsext.text = ("₹" + ApplicationModel.user.realChipsStr);
        DashboardView.loadImage(ApplicationModel.user.profilePic, profilePic, null);

    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnEnable()
    {

        // The refresh is skipped when nameText is not assigned.
        if (nameText == null)
        {
            return;
        }
        nameText.text = ApplicationModel.user.fullName;
        chipsext.text = ApplicationModel.user.realChipsStr;
        DashboardView.loadImage(ApplicationModel.user.profilePic, profilePic, null);
    }
    public void openWithdraw()
    {
        gameObject.SetActive(false);
        dialogKyc.SetActive(true);
        // The zero-duration tween snaps the dialog to 75% scale. It then grows to 110% over 0.2 s
        // and settles at 100% over 0.1 s, which gives a pop-in.
        dialogKyc.transform.DOScale(new Vector3(0.75f, 0.75f, 1f), 0);
        dialogKyc.transform.DOScale(new Vector3(1.1f, 1.1f, 1f), 0.2f).OnComplete(delegate ()
        {
            dialogKyc.transform.DOScale(new Vector3(1f, 1f, 1f), 0.1f);
            return;
        });
    }
    public void openKyc()
    {
        gameObject.SetActive(false);
        dialogKyc.SetActive(true);
        dialogKyc.transform.DOScale(new Vector3(0.75f, 0.75f, 1f), 0);
        dialogKyc.transform.DOScale(new Vector3(1.1f, 1.1f, 1f), 0.2f).OnComplete(delegate ()
        {
            dialogKyc.transform.DOScale(new Vector3(1f, 1f, 1f), 0.1f);
            return;
        });
        // After the same pop-in, the dialog's AccountTabView switches to its pancard section.
        // openWithdraw opens the same dialog without this step.
        dialogKyc.GetComponentInChildren<AccountTabView>().pancardClick();
    }

    public void privacyPolicy()
    {
        gameObject.SetActive(false);
        // The address is handed to DashboardView's loadUrl, whereas MenuRightView opens its site
        // addresses with Application.OpenURL.
        DashboardView.Instance.loadUrl(Constants.SiteUrl.PRIVACY_POLICY_CONTENT);
    }
    public void termsCondition()
    {
        gameObject.SetActive(false);
        DashboardView.Instance.loadUrl(Constants.SiteUrl.TERMS_CONDITION_CONTENT);
    }
    public void rateUs()
    {
        gameObject.SetActive(false);
        // Opens the store listing built from this app's identifier.
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }

    public void openSettings()
    {
        gameObject.SetActive(false);
        DialogSettingView.instnace.open();
        Debug.Log("Setting Open..........");
    }
    public void openPasswordChange()
    {
        gameObject.SetActive(false);
        dashView.openChangePasswordDialog();
    }
    public void openLogout()
    {
        gameObject.SetActive(false);
        // Logout goes through the LoginRegistrationView on the dashboard's object, which must
        // carry one.
        dashView.gameObject.GetComponent<LoginRegistrationView>().logout();
    }
}
