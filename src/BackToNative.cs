using UnityEngine;

public class BackToNative : MonoBehaviour
{
  
    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void back()
    {
        #if UNITY_ANDROID
        AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer")
            .GetStatic<AndroidJavaObject>("currentActivity");
        var OtherActivity = new AndroidJavaClass("com.app.ui.aafinal.main.dashboard.DashboardActivity");
        AndroidJavaObject intentObject =
            new AndroidJavaObject("android.content.Intent", new object[2] { currentActivity, OtherActivity });
        currentActivity.Call("startActivity", intentObject);
        currentActivity.Call("finish");
        #endif
    }

    public void backToWallet()
    {
        #if UNITY_ANDROID
        AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer")
            .GetStatic<AndroidJavaObject>("currentActivity");
        var OtherActivity = new AndroidJavaClass("com.app.ui.wallet.WalletActivity");
        AndroidJavaObject intentObject =
            new AndroidJavaObject("android.content.Intent", new object[2] { currentActivity, OtherActivity });
        currentActivity.Call("startActivity", intentObject);
        currentActivity.Call("finish");
        #endif
    }
    public void backToFantasy()
    {
        #if UNITY_ANDROID
        AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer")
            .GetStatic<AndroidJavaObject>("currentActivity");
        var OtherActivity = new AndroidJavaClass("com.app.ui.aafinal.main.dashboard.DashboardActivity");
        AndroidJavaObject intentObject =
            new AndroidJavaObject("android.content.Intent", new object[2] { currentActivity, OtherActivity });
        intentObject.Call<AndroidJavaObject>("putExtra", "type","fantasy");
        currentActivity.Call("startActivity", intentObject);
        currentActivity.Call("finish");
#endif
    }
    public void backToPopup()
    {
        #if UNITY_ANDROID
        AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer")
            .GetStatic<AndroidJavaObject>("currentActivity");
        var OtherActivity = new AndroidJavaClass("com.app.ui.aafinal.main.dashboard.DashboardActivity");
        AndroidJavaObject intentObject =
            new AndroidJavaObject("android.content.Intent", new object[2] { currentActivity, OtherActivity });
        intentObject.Call<AndroidJavaObject>("putExtra", "type","popup");
        currentActivity.Call("startActivity", intentObject);
        currentActivity.Call("finish");
#endif
    }

    public void logout()
    {
       
    }

    public void login()
    {
      
    }
}
