using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class WebController : MonoBehaviour
{
    /* Loader Slider Element */
    public Slider progrss;
    public Text urlText;
    /* Web View Object */
    WebViewObject webViewObject;
    public static WebController instance;
    string Url;
    public WebController()
    {
        instance = this;
    }

    void Awake()
    {
        Debug.Log("WebViewObject Awake");

        instance = this;
    }

    void Start()
    {
    }
    public void close()
    {
        gameObject.SetActive(false);
        if (webViewObject != null)
        {
            webViewObject.SetVisibility(false);
            Destroy(webViewObject.gameObject);
        }
        // Restore screen orientation
        Screen.orientation = ScreenOrientation.LandscapeLeft;
    }
    public void load(string urlAddress, string title)
    {
        instance.gameObject.SetActive(true);
        StartCoroutine(loadUrl(urlAddress, title, gameObject.name));
    }
    IEnumerator loadUrl(string urlAddress, string title, string objectName)
    {
        urlText.text = urlAddress;
        gameObject.SetActive(true);
        Url = urlAddress;
        webViewObject = (new GameObject("WebViewObject")).AddComponent<WebViewObject>();
        webViewObject.Init(
            (msg) =>
            {
                Debug.Log(string.Format("CallFromJS[{0}]", msg));
            },
            title,
            objectName,
            false,
            "",
            (msg) =>
            {
                Debug.Log(string.Format("CallOnError[{0}]", msg));
            },
            (msg) =>
            {
                Debug.Log(string.Format("CallOnLoaded[{0}]", msg));
                webViewObject.EvaluateJS("Unity.call('ua=' + navigator.userAgent)");
            },
            true);
        webViewObject.SetVisibility(true);
#if !UNITY_WEBPLAYER && !UNITY_WEBGL
        if (Url.StartsWith("http"))
        {
            webViewObject.LoadURL(Url.Replace(" ", "%20"));
        }
        else
        {
            var exts = new string[]{
                    ".jpg",
                    ".js",
                    ".html"  // should be last
                };
            foreach (var ext in exts)
            {
                var url = Url.Replace(".html", ext);
                var src = System.IO.Path.Combine(Application.streamingAssetsPath, url);
                var dst = System.IO.Path.Combine(Application.persistentDataPath, url);
                byte[] result = null;
                if (src.Contains("://"))
                {  // for Android
                    var www = new WWW(src);
                    yield return www;
                    result = www.bytes;
                }
                else
                {
                    result = System.IO.File.ReadAllBytes(src);
                }
                System.IO.File.WriteAllBytes(dst, result);
                if (ext == ".html")
                {
                    webViewObject.LoadURL("file://" + dst.Replace(" ", "%20"));
                    break;
                }
            }
        }
#endif
    }
    void OnGUI()
    {

    }

    void Update()
    {
        if (webViewObject != null && webViewObject.Progress() < 100)
        {
            progrss.gameObject.SetActive(true);
            progrss.value = webViewObject.Progress() / 100f;
        }
        else
            progrss.gameObject.SetActive(false);
    }

    public void back(string msg)
    {
        close();
    }
    public void titleSetup(string colorHex = "#ffffff", float fontSize = 16f)
    {
        if (webViewObject != null)
        {
            webViewObject.titleSetup(colorHex, fontSize);
        }
    }
    public void headerSetup(string colorHex, int height)
    {
        if (webViewObject != null)
        {
            webViewObject.headerSetup(colorHex, height);
        }
    }
    public void backButtonSetup(string colorHex)
    {
        if (webViewObject != null)
        {
            webViewObject.backButtonSetup(colorHex);
        }
    }
}
