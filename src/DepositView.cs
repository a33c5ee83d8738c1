/*
 * Shows the current user's name and real-chip balance, and opens web pages for buying chips with
 * the user's token appended as the last path segment.
 */
using UnityEngine;
using UnityEngine.UI;

public class DepositView : MonoBehaviour
{
    public Text playerId;
    public Text totalAmount;

    // Start is called before the first frame update
    void Start()
    {
        playerId.text = ApplicationModel.user.userName;
        totalAmount.text = ApplicationModel.user.realChipsStr;
    }

    /// <summary>
    /// OnEnable can run before Start on first activation, and the null check on playerId skips the
    /// refresh when the label is not assigned. Re-reading the values here updates the labels each
    /// time the panel is shown again.
    /// </summary>
    void OnEnable()
    {
        if (playerId != null)
        {
            playerId.text = ApplicationModel.user.userName;
            totalAmount.text = ApplicationModel.user.realChipsStr;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void addCash()
    {
        Application.OpenURL(Constants.SiteUrl.BUY_CHIP_URL + "/" + (ApplicationModel.user.token != null ? ApplicationModel.user.token : ""));
    }
    public void loadUrl(string url)
    {

        // Without a user the URL ends in "/" with an empty segment; otherwise it becomes
        // "url/token".
        url = url + "/" + (DashboardController.getUserStatic() != null ? DashboardController.getUserStatic().token : "");
        WebController.instance.load(url,"PrivotecRummy");
        WebController.instance.titleSetup("#ffffff", 20f);
        WebController.instance.headerSetup("#000000", 108);
        WebController.instance.backButtonSetup("#ffffff");
    }


}
