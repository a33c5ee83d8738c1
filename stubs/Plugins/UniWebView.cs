// Replaces the UniWebView plug-in: no renderer; Load records the URL, keeps a history and logs "WebView <url>" to Engine.Log.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
    public delegate void MessageReceivedDelegate(UniWebView webView, UniWebViewMessage message);
    public delegate void PageErrorReceivedDelegate(UniWebView webView, int errorCode, string errorMessage);
    public delegate bool ShouldCloseDelegate(UniWebView webView);

    public event MessageReceivedDelegate OnMessageReceived;
    public event PageErrorReceivedDelegate OnPageErrorReceived;
    public event ShouldCloseDelegate OnShouldClose;

    public Rect Frame { get; set; }
    public RectTransform ReferenceRectTransform { get; set; }
    public string Url { get; private set; }
    public bool Visible { get; private set; }

    readonly List<string> history = new List<string>();
    int index = -1;
    bool backButtonEnabled;

    public bool CanGoBack { get { return index > 0; } }

    public void Load(string url, bool skipEncoding = false, string readAccessURL = null)
    {
        if (url.StartsWith("uniwebview://"))
        {
            if (OnMessageReceived != null) OnMessageReceived(this, new UniWebViewMessage(url));
            return;
        }
        history.RemoveRange(index + 1, history.Count - index - 1);
        history.Add(url);
        index++;
        Open();
    }

    void Open()
    {
        Url = history[index];
        Engine.Log.Add("WebView " + Url);
        Console.WriteLine("[engine] WebView " + Url);
        if (!Url.StartsWith("http") && !Url.StartsWith("file:") && OnPageErrorReceived != null)
            OnPageErrorReceived(this, -1002, "unsupported URL");
    }

    public void GoBack() { if (CanGoBack) { index--; Open(); } }
    public void GoForward() { if (index < history.Count - 1) { index++; Open(); } }
    public void Reload() { if (index >= 0) Open(); }

    public bool Show(bool fade = false, UniWebViewTransitionEdge edge = UniWebViewTransitionEdge.None, float duration = 0.4f, Action completionHandler = null)
    {
        // Fade, edge and duration are ignored here, and completionHandler runs at once. UniWebView
        // animates the transition when fade or an edge is set and calls the handler when the
        // animation ends.
        Visible = true;
        if (completionHandler != null) completionHandler();
        return true;
    }

    public bool Hide(bool fade = false, UniWebViewTransitionEdge edge = UniWebViewTransitionEdge.None, float duration = 0.4f, Action completionHandler = null)
    {
        Visible = false;
        if (completionHandler != null) completionHandler();
        return true;
    }

    public void SetBackButtonEnabled(bool enabled) { backButtonEnabled = enabled; }
    /// <summary>
    /// These two setters do nothing here, unlike UniWebView, where they switch the loading spinner
    /// and zoom of the native view.
    /// </summary>
    public void SetShowSpinnerWhileLoading(bool flag) { }
    public void SetZoomEnabled(bool enabled) { }

    // The device back button: back in the history, else ask OnShouldClose and close the view.
    void Update()
    {
        if (!backButtonEnabled || !Visible || !Input.GetKeyDown(KeyCode.Escape)) return;
        if (CanGoBack) GoBack();
        else if (OnShouldClose == null || OnShouldClose(this)) Destroy(this);
    }
}

public struct UniWebViewMessage
{
    public string RawMessage { get; private set; }
    public UniWebViewMessage(string rawMessage) : this() { RawMessage = rawMessage; }
    public override string ToString() { return RawMessage; }
}
