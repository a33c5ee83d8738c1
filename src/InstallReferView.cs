/*
 * Referral screen that shows the user's refer code and shares a fixed link by opening chat, SMS or
 * mail URLs. It also copies the code to the clipboard and shows "Copied" only when reading the
 * clipboard back returns the same code.
 */
using UnityEngine;
using UnityEngine.UI;

public class InstallReferView : MonoBehaviour
{
    public Text referCode;
    public Text statusCopy;
    // Start is called before the first frame update

    void Start()
    {
        referCode.text = DashboardController.getUserStatic().referCode;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Re-reading the clipboard on each enable keeps the label current: it clears if something else
    /// was copied in the meantime.
    /// </summary>
    void OnEnable()
    {
        if (statusCopy != null)
        {
            var clipboardText = Extension.GetFromClipboard();
            
            if (clipboardText == DashboardController.getUserStatic().referCode)
            {
                statusCopy.text = "Copied";
            }
            else
            {
                statusCopy.text = "";
            }

        }

    }

    /// <summary>
    /// Each share button opens an external app through a URL whose text or body carries the same
    /// share link.
    /// </summary>
    public void whatsappClick()
    {
        Application.OpenURL(string.Format("https://api.whatsapp.com/send?&text="+Constants.Share.LINK_TO_SHARE));
    }

    public void smsClick()
    {
                Application.OpenURL(string.Format("sms:?body="+Constants.Share.LINK_TO_SHARE));
    }

    public void mailClick()
    {
                Application.OpenURL(string.Format("mailto:?body="+Constants.Share.LINK_TO_SHARE));

    }


    public void copyClick()
    {
        DashboardController.getUserStatic().referCode.CopyToClipboard();

      
        // Reads the clipboard back instead of assuming the copy worked, so a failed write leaves
        // the label blank.
        var clipboardText = Extension.GetFromClipboard();

        if (clipboardText == DashboardController.getUserStatic().referCode)
        {
            statusCopy.text = "Copied";
        }
        else
        {
            statusCopy.text = "";
        }



    }
    public void facebookClick()
    {

    }
    public void termsClick()
    {
         loadUrl(Constants.SiteUrl.TERMS_CONDITION);
    }
    public void loadUrl(string url)
    {
        // DashboardView.loadUrl appends the token as the last path segment.
        DashboardView.Instance.loadUrl(url);
    }
     public void moreDetail()
    {
        Application.OpenURL(Constants.SiteUrl.MORE_DETAIL);





    }
}
