/*
 * A single reusable yes/no prompt. open stores both callbacks, sets the message and shows the
 * object. The ok and cancel handlers each run their callback if one was given. Neither handler
 * hides the dialog; callers use close for that.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmView : MonoBehaviour
{
	public static ConfirmView instance;
	public Text messageText;
	public Text okText, cancelText;
	System.Action okDel, cancelDel;

	public ConfirmView()
	{
		// instance points to the last constructed view, and open and close use it without a null
		// check.
		instance = this;
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	public void ok()
	{
		if (okDel != null)
		{
			okDel();
		}
	}


	public void cancel()
	{
		if (cancelDel != null)
		{
			cancelDel();
		}
	}


	public static ConfirmView open(string message, System.Action ok, System.Action cancel)
	{
		instance.okDel = ok;
		instance.cancelDel = cancel;
		instance.messageText.text = message;
		instance.gameObject.SetActive(true);
		// The instance is returned so callers can chain changeOkName or changeCancelName.
		return instance;
	}


	public static void close()
	{
		instance.gameObject.SetActive(false);
	}

	public void changeOkName(string name)
	{
		okText.text = name;
	}
	public void changeCancelName(string name)
	{
		cancelText.text = name;
	}
}
