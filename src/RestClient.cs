using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using Newtonsoft.Json.Linq;

public class RestClient : MonoBehaviour
{

    public delegate void OnApiSuccess(string response);
    public delegate void OnApiFailure(string message);
    static RestClient _instance;

    public static RestClient Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// The first instance to wake becomes Instance and persists across scene loads. A later one
    /// destroys its own GameObject.
    /// </summary>
    void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            _instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }

}
