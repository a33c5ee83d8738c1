using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the user name and full name of a discard tab; nothing else is kept here.
/// </summary>
public class DiscardTabView : MonoBehaviour {


    public string username;
    public string fullName;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
