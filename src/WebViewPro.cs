/*
 * Any script can open a page through the static LoadUrl, which uses the most recently constructed
 * WebViewPro. OpenUrl calls setup, which builds the view from webViewPrefab only when none exists,
 * then shows the panel and the view and loads the URL. Back with no history left, Close and the
 * view's own close request each hide webViewPanel, destroy the view's GameObject and null the
 * field. The next OpenUrl then builds a fresh view.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Opens URLs in one UniWebView framed to referenceRectTransform, built on first use and destroyed
/// with its GameObject on close.
/// </summary>
public class WebViewPro : MonoBehaviour
{

    static WebViewPro instance;

    public GameObject webViewPrefab;
    public GameObject webViewPanel;
    public RectTransform referenceRectTransform;

    UniWebView webView;

    public WebViewPro()
    {
        // Set in the constructor, so instance is whichever WebViewPro was constructed last.
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public static void LoadUrl(string url)
    {
        instance.OpenUrl(url);
    }

    public void OpenUrl(string url)
    {
        setup();
        webViewPanel.SetActive(true);
        webView.Show();
        webView.Load(url);
    }

    public void setup()
    {
        if(this.webView!=null)
        {
            return ;
        }
        GameObject webViewGameObject = Instantiate(webViewPrefab);
        this.webView = webViewGameObject.GetComponent<UniWebView>();
        this.webView.ReferenceRectTransform = referenceRectTransform;
        // Frame copies the reference rect's size at the moment of setup.
        this.webView.Frame = referenceRectTransform.rect;
        this.webView.SetShowSpinnerWhileLoading(true);
        this.webView.SetZoomEnabled(true);
        this.webView.SetBackButtonEnabled(true);
        this.webView.OnPageErrorReceived += (webView, errorCode, errorMessage) => {
            Debug.Log("OnPageErrorReceived=>" + errorMessage);
        };
        
        this.webView.OnMessageReceived+= (webView, message) =>
        {
            Debug.Log("OnMessageReceived=>" + message.ToString());
        };
        // Returning true lets the view close; nulling the field makes the next setup build a new
        // one.
        this.webView.OnShouldClose += (view) => {
            webViewPanel.SetActive(false);
            Destroy(this.webView.gameObject);
            this.webView = null;
            return true;
        };
        
    }

    public void Back()
    {
        // With no page to go back to, Back closes the view like Close, but destroys it without
        // calling Hide.
        if (webView != null && !webView.CanGoBack) {
            Debug.Log("OnShouldClose");
            
            webViewPanel.SetActive(false);
            
            Destroy(webView.gameObject);
            webView = null;
            return ;
        }
        if(webView!=null)
        {
            webView.GoBack();
        }
       
    }

    public void Forword()
    {
        if(webView!=null)
        {
            webView.GoForward();
        }
        
    }

    public void Reload()
    {
        if(webView!=null)
        {
            webView.Reload();
        }
    }

    public void Close()
    {
       
            webViewPanel.SetActive(false);
            if (webView != null)
            {
                webView.Hide();
                Destroy(webView.gameObject);
            }
            // Nulling after the destroy means setup will build a new view on the next OpenUrl.
            webView = null;
        
    }
}
