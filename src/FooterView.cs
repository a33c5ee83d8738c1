using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds footer objects for last hand, history, lobby and signal.
/// </summary>
public class FooterView : MonoBehaviour {

    public GameObject lastHand;
    public GameObject history;
    public GameObject tLobby;
    public GameObject signal;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    
    /// <summary>
    /// Does nothing, so the enable flag has no effect.
    /// </summary>
    public void pointsRummyEnable(bool enable)
    {

    }
}
