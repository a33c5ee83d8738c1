namespace Splash
{
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    using Version = Models.Version; using ApiBase = Models.ApiBase; using GameLogin = Models.GameLogin;
    using SiteUrl = Constants.SiteUrl; using Scenes = Constants.Scenes;


    public class SplashController : MonoBehaviour
    {
        public GameObject mainatancePopup;

        [SerializeField] private ServerManager serverManager;
        [SerializeField] private ServerHandler serverHandler;
        private Models.Version version;

        public void loadLoginScreen()
        {
            if (checkNetwork())
            {
                ServerManager.Instance.wsGet(SiteUrl.MATAINANCE_URL, data =>
                {
                    Debug.Log("MATAINANCE_RESPONSE_DATA=" + data);
                    if (data != null && data != "")
                    {
                        version = JsonConvert.DeserializeObject<Version>(data);
                        if (version.is_maintenance)
                        {
                            Debug.Log(" Stop");
                            MessageView.open(version.message);
                            MessageView.instance.disableCloseButton();
                        }
                        else
                        {
                            Debug.Log(" Go to game server reg.");
                            registerToGameServer();
                        }
                    }
                    else
                    {
                        MessageView.open("Server is not responding");
                    }
                });
            }
            else
            {
                MessageView.open("Please check your Network connection");
                StartCoroutine(ServerManager.Instance.delay(() =>
                {
                    Debug.Log("Connect to server calling in 2 seconds");
                    loadLoginScreen();
                }, 2f));
            }
        }

        IEnumerator Timer()
        {
            yield return new WaitForSeconds(1);
            Debug.Log("Load Level Start");
            StartCoroutine(LoadALevel());
        }

        internal AsyncOperation async;

        IEnumerator LoadALevel()   
        {
            async = SceneManager.LoadSceneAsync(Scenes.Game);
            Debug.Log(100*async.progress);
            yield return async;
        }

        void Start()
        {
            int index = Application.absoluteURL.IndexOf("?");
            Debug.Log("pm=" + index);
            if (index != -1)
            {
                string str = Application.absoluteURL.Split("?"[0])[1].Split("&"[0])[0];
                Debug.Log("Url Of browser=" + str);
                Debug.Log("Session Id=" + str.Substring(str.IndexOf("="[0]) + 1));
                ApplicationModel.session= str.Substring(str.IndexOf("="[0]) + 1);
            }
            else
            {
                ApplicationModel.session= "a0j111lk95p4sq4vv13ph2a356"+secureRandomNumber().ToString();
                if(PlayerPrefs.GetString("session",null)=="")
                {
                    ApplicationModel.session= "a0j111lk95p4sq4vv13ph2a356"+secureRandomNumber().ToString();
                    PlayerPrefs.SetString("session",ApplicationModel.session);
                }
                else
                {
                    ApplicationModel.session= PlayerPrefs.GetString("session");
                }
            }          
        }

        private static int secureRandomNumber()
        {
            var bytes = new byte[4];
            using (var rng = System.Security.Cryptography.RandomNumberGenerator.Create())
            {
                rng.GetBytes(bytes);
            }
            return 1 + (int)(System.BitConverter.ToUInt32(bytes, 0) % 999999999u);
        }

        public void updateApk()
        {
            Application.OpenURL(version.url);
        }

        public bool checkNetwork()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                return false;
            }
            return true;
        }       

        void registerToGameServer()
        {
            string intentData = "";

#if UNITY_ANDROID

            AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject intent = activity.Call<AndroidJavaObject>("getIntent");
            intentData = intent.Call<string>("getStringExtra", "DATA") ?? "{}";

#endif

            Debug.Log("intentData=" + intentData);
            var data = JsonConvert.DeserializeObject<Dictionary<string, string>>(intentData);
            ServerManager.Instance.wsPost(SiteUrl.GAME_SERVER_LOGIN_CHECK, data,
                (response) =>
                {
                    Debug.Log("Game Login Res=" + response);
                    var reply = JsonConvert.DeserializeObject<ApiBase>(response);
                    if (!reply.error)
                    {
                        var login = JsonConvert.DeserializeObject<GameLogin>(reply.data.ToString());
                        serverManager.setSfsUserName(login.username);
                        serverHandler.connectToServer();
                        StartCoroutine(Timer());
                    }
                    else
                    {
                        MessageView.open(reply.message);
                    }
                    
                });
        }
    }
}

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }

    public enum JSONTextMode
    {
        Compact,
        Indent
    }
}
