/*
 * Holds the disconnect dialog object behind a static instance that Start sets.
 * showDisconnectDialog opens that dialog with the given message, buttons and callbacks, and
 * returns null while no instance has started.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;

public class DialogOuterController : MonoBehaviour
{
	public GameObject dialogDisconnect;

	/// <summary>
	/// Also read by DialogController.showDisconnectDialog, so both entry points open this same
	/// dialog object.
	/// </summary>
	public static DialogOuterController Instance;

	void Start ()
	{
		Instance = this;
	}

	// Update is called once per frame
	void Update ()
	{

	}

	public static DialogDisconnectView showDisconnectDialog (UnityAction dialogCallback, string message = "Do you want to join Play Cash Table?",
	                                                         bool optionNo = false, bool close = false, bool outSideClickable = false, UnityAction dialogCallbackNo = null)
	{
		if(Instance != null) {
			return Instance.dialogDisconnect.GetComponent<DialogDisconnectView> ()
				              .openDialog (dialogCallback, message, optionNo, close, outSideClickable, dialogCallbackNo);
		}
		return null;
	}
}
