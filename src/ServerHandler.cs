/*
 * Watches the server connection and reconnects after it is lost, provided the device has network
 * access. Start clears several callback fields on ServerManager.Instance. The two event handlers
 * are attached in OnEnable and detached in OnDisable and OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class ServerHandler : MonoBehaviour
{

    void Awake()
    {
    }
    // Start is called before the first frame update
    void Start()
    {
        // Callbacks stored here from earlier use are dropped once this object starts.
        ServerManager.Instance.successCallback = null;
        ServerManager.Instance.failurCallback = null;
        ServerManager.Instance.loginResponse = null;
        ServerManager.Instance.funList = null;
        ServerManager.Instance.tournaList = null;
        ServerManager.Instance.cashList = null;
        ServerManager.Instance.onTableJoin = null;
        ServerManager.Instance.changePasswordDelegate = null;
    }

    void OnDestroy()
    {
        ServerManager.ConnectionLostEventer -= connectionLostEvent;
        // Removing a handler that is no longer attached has no effect, so detaching again here
        // after OnDisable does nothing more.
        ServerManager.OnSfsLoginEvent -= ServerManager_OnSfsLoginEvent;
    }

    private void OnEnable()
    {
        ServerManager.ConnectionLostEventer += connectionLostEvent;
        ServerManager.OnSfsLoginEvent += ServerManager_OnSfsLoginEvent;
    }

    private void OnDisable()
    {
        ServerManager.ConnectionLostEventer -= connectionLostEvent;
        ServerManager.OnSfsLoginEvent -= ServerManager_OnSfsLoginEvent;

    }

    void connectionLostEvent()
    {
        // A reconnect is attempted only when Application.internetReachability is not NotReachable;
        // otherwise the lost connection is left as it is.
        if (checkNetwork())
        {
            connectToServer();
        }
    }

    void Update()
    {

    }

    public void connectToServer()
    {
        Debug.Log("Connection Start.........................");
        // The success callback only logs the stored user id, and the failure callback only logs.
        ServerManager.Instance.ConnectToSfs((string message) =>
        {
            Debug.Log("UserId=" + PlayerPrefs.GetString(Constants.PrefsKey.USER_ID));
        }, (string error) =>
        {
            Debug.Log("Error.......................");
            if (checkNetwork())
            {
                Debug.Log("NetworkReachability.Reachable");
            }


        });
    }

    public bool checkNetwork()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {

            Debug.Log("NetworkReachability.NotReachable");
            return false;
        }
        return true;
    }

    private void ServerManager_OnSfsLoginEvent(Sfs2X.Core.BaseEvent e)
    {
        Debug.Log("username--------------------" + e);
    }
}
