// Replaces the (customised) gree unity-webview WebViewObject: no renderer; LoadURL records the URL, logs "WebView <url>" and reports it loaded the next frame.
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    Action<string> callFromJS, onError, onLoaded;
    string pending;
    int progress = 100;

    public string Url { get; private set; }
    public bool Visible { get; private set; }
    public string UserAgent { get; private set; }

    public void Init(Action<string> cb, string title, string objectName, bool transparent, string ua, Action<string> err, Action<string> ld, bool enableWKWebView)
    {
        callFromJS = cb; onError = err; onLoaded = ld;
        UserAgent = string.IsNullOrEmpty(ua) ? "Mozilla/5.0 (Linux; Android) WebViewObject" : ua;
    }

    public void LoadURL(string url)
    {
        Url = pending = url;
        progress = 0;
        Engine.Log.Add("WebView " + url);
        Console.WriteLine("[engine] WebView " + url);
    }

    public int Progress() { return progress; }
    public void SetVisibility(bool v) { Visible = v; }
    public void titleSetup(string colorHex, float fontSize) { }
    public void headerSetup(string colorHex, int height) { }
    public void backButtonSetup(string colorHex) { }

    // Only page-to-Unity messages, Unity.call(<'literal' or navigator.userAgent> + ...), reach the cb callback.
    public void EvaluateJS(string js)
    {
        Match m = Regex.Match(js.Trim(), @"^Unity\.call\((.*)\)$");
        if (!m.Success || callFromJS == null) return;
        string msg = "";
        foreach (string part in m.Groups[1].Value.Split('+'))
        {
            string p = part.Trim();
            msg += p == "navigator.userAgent" ? UserAgent : p.Trim('\'', '"');
        }
        callFromJS(msg);
    }

    void Update()
    {
        if (pending == null) return;
        string url = pending;
        pending = null;
        progress = 100;
        // The outcome depends only on the URL's prefix, and no page is fetched. Other schemes go
        // to the error callback, whereas the real plugin reports only after its native view
        // actually loads or fails the page.
        if (url.StartsWith("http") || url.StartsWith("file:")) { if (onLoaded != null) onLoaded(url); }
        else if (onError != null) onError(url);
    }
}
