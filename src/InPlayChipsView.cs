using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;

using Sfs2X.Entities.Data;

/// <summary>
/// Hovering asks the server for in-play chip amounts to show in the tooltips. Asks at most once
/// every 30 seconds.
/// </summary>
public class InPlayChipsView : MonoBehaviour, IPointerEnterHandler {

	public GameObject playChips;
	public GameObject realChips;

	private bool requestEnable;

	// Use this for initialization
	void Start () {
		ServerManager.InPLayChipsEventer += inPLayChipsEvent;
		requestEnable = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Unsubscribes from the static event so a destroyed view is not called later.
	/// </summary>
	void OnDestroy() {
		ServerManager.InPLayChipsEventer -= inPLayChipsEvent;
	}

	public void OnPointerEnter(PointerEventData eventData) {
		// Disables the request until timer re-enables it 30 s later, so repeated hovers send one
		// request. The timer runs on the ServerManager so that disabling this view does not stop it.
		if (requestEnable) {
			ServerManager.Instance.getInPlayChipsRequest();
			requestEnable = false;
			ServerManager.Instance.StartCoroutine(timer());
		}
	}

	/// <summary>
	/// Expects IN_PLAY_PLAY_CHIPS and IN_PLAY_REAL_CHIPS as UTF strings in the reply.
	/// </summary>
	public void inPLayChipsEvent(ISFSObject param) {
		playChips.GetComponent<ToolTipView>().toolTipText = "In Play " + param.GetUtfString("IN_PLAY_PLAY_CHIPS");
		realChips.GetComponent<ToolTipView>().toolTipText = "In Play " + param.GetUtfString("IN_PLAY_REAL_CHIPS");
	}

	IEnumerator timer() {
		yield return new WaitForSeconds(30f);
		requestEnable = true;
	}
}
