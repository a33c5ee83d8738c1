/*
 * Holds a button height, a header key name and a WebViewObject field; all its Unity callbacks have
 * empty bodies.
 */
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public class SampleCustomHeader : MonoBehaviour
{
    const float BUTTON_HEIGHT = 50f;
    const string CUSTOM_HEADER_KEY_NAME = "custom_timestamp";
    private WebViewObject _webviewObject;

    void Start()
    {
    }

    void Update()
    {
    }

    void OnGUI()
    {
    }
}
