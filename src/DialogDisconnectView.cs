/*
 * Drives a reusable yes/no prompt. openDialog shows it, stores both callbacks, sets the message
 * text and shows or hides the No and Close buttons. The button listeners are wired once in Start
 * and call whichever callbacks are stored at click time. The Yes button opens disabled and stays
 * inert until interactable(true) or interactableYesButton enables it. The static hide and
 * interactable calls reach the instance recorded by Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;

public class DialogDisconnectView : MonoBehaviour
{
	public Text title;
	public Text message;
	public Text temp;

	public UnityAction dialogCallback;
	public UnityAction dialogCallbackNo;

	static DialogDisconnectView Instance;

	// Use this for initialization
	void Start ()
	{
		GameObject goYes = GameUtil.findChildGameObject (GameUtil.findChildGameObject(gameObject,"Buttons"), "Yes");
		btnYes = goYes.GetComponent<Button> ();
		// The listener reads the field when clicked, so each openDialog can swap callbacks without
		// rewiring; a null callback makes the button do nothing.
		btnYes.onClick.AddListener(() => {
			if(dialogCallback != null) {
				dialogCallback();
			}
		});
		GameObject goNo = GameUtil.findChildGameObject (GameUtil.findChildGameObject(gameObject,"Buttons"), "No");
		goNo.GetComponent<Button>().onClick.AddListener(() => {
			if(dialogCallbackNo != null) {
				dialogCallbackNo();
			}
		});

		Instance = this;
	}

	public void SetupDelegateCallback(UnityAction pdialogCallback)
	{
		dialogCallback = pdialogCallback;
	}

	public void SetupDelegateCallbackNo(UnityAction pdialogCallbackNo)
	{
		dialogCallbackNo = pdialogCallbackNo;
	}

	// Update is called once per frame
	void Update ()
	{
	}

	Button btnYes; 
	GameObject closeButton;
	GameObject msg;
	/// <summary>
	/// Returns the same component so a caller can keep it, for example to enable Yes later.
	/// </summary>
	public DialogDisconnectView openDialog(UnityAction dialogCallback, string message = "Do you want to join Play Cash Table?",
		bool optionNo = false, bool close = false, bool outSideClickable = false, UnityAction dialogCallbackNo = null)
	{
		gameObject.SetActive (true);
		SetupDelegateCallback (dialogCallback);
		SetupDelegateCallbackNo (dialogCallbackNo);
		GameUtil.findGameObject (gameObject, "Message").GetComponent<Text> ().text = message;

		GameObject goYes = GameUtil.findChildGameObject(GameUtil.findChildGameObject(gameObject,"Buttons"), "Yes");
		btnYes = goYes.GetComponent<Button> ();
		// Yes is disabled on every open; the caller must enable it through interactable or
		// interactableYesButton.
		btnYes.interactable = false;

		GameObject goNo = GameUtil.findChildGameObject(GameUtil.findChildGameObject(gameObject,"Buttons"), "No");
		// No is shown only when optionNo is true, e.g. a plain notice passes false and gets a
		// single Yes button.
		goNo.SetActive (optionNo);

		// If no Close object is found, the reference from an earlier lookup is kept and toggled
		// instead.
		if(GameUtil.findGameObject(gameObject,"Close") != null) {
			closeButton = GameUtil.findGameObject(gameObject,"Close");
		}
		closeButton.SetActive (close);
		return this;
	}

	/// <summary>
	/// A no-op until Start has recorded an instance.
	/// </summary>
	public static void hide ()
	{
		if (Instance != null) {
			Instance.hideDialog ();
		}
	}

	public void hideDialog ()
	{
		if (gameObject != null) {
			gameObject.SetActive (false);	
		}
	}

	public static void interactable (bool enable)
	{
		if (Instance != null) {
			Instance.interactableYesButton (enable);
		}
	}

	public void interactableYesButton (bool enable)
	{
		if (gameObject != null) {
			btnYes.interactable = enable;
		}
	}

}
