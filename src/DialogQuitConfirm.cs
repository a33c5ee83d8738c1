/*
 * A configurable dialog whose Yes, No and optional close buttons run callbacks set by its owner.
 * It also has a countdown that rewrites the message every second. Start finds the buttons under a
 * child named "Buttons" by the names "Yes" and "No". The button listeners read the callback fields
 * at click time, so callbacks can be set before or after Start. The labels go back to Ok and
 * Cancel whenever the object is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DialogQuitConfirm : MonoBehaviour
{
	GameObject msg;
	public Text title;
	public Text message;
	public Text temp;
	public Text yesText, noText;
	public Button close;
	public UnityAction dialogCallback, dialogCallbackNo;
	string msgStr;
	int seconds;

	void Start()
	{
		GameObject yesButton, noButton;
		yesButton = GameUtil.findChildGameObject(GameUtil.findChildGameObject(gameObject, "Buttons"), "Yes");
		noButton = GameUtil.findChildGameObject(GameUtil.findChildGameObject(gameObject, "Buttons"), "No");
		yesButton.GetComponent<Button>().onClick.AddListener(delegate ()
		{
            // With no callback set, a click does nothing.
            if (dialogCallback != null)
            {
                dialogCallback();
            }
            return;
        });

		noButton.GetComponent<Button>().onClick.AddListener(delegate ()
		{
            if (dialogCallbackNo != null)
			{
                dialogCallbackNo();
            }
			return;
		});

		if (close != null)
		{
			// The close button shares the No callback.
			close.onClick.AddListener(delegate ()
			{
                if (dialogCallbackNo != null)
                {
                    dialogCallbackNo();
                }
                return;
			});
		}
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
	void Update()
	{

	}




	public void setPositiveName(string name)
	{
		yesText.text = name;
	}
	public void setNegativeName(string name)
	{
		noText.text = name;
	}


	public void closeDailog()
	{
		Destroy(gameObject);
	}


	private void OnDisable()
	{
		// The label reset is skipped when the texts are not assigned.
		if (yesText == null)
		{
			return;
		}
		yesText.text = "Ok";
		noText.text = "Cancel";
	}


	public void positiveEnable(bool enable)
	{
		yesText.transform.parent.gameObject.SetActive(enable);
	}


	public void negativeEnable(bool enable)
	{
		noText.transform.parent.gameObject.SetActive(enable);
	}


	public void setMessage(string msg)
	{
		msgStr = msg;
		message.text = msg;
	}


	public void enableCloseButton(bool enable)
	{
		close.gameObject.SetActive(enable);
	}

	public void stopTimer()
	{
		// Timer checks seconds only after each one-second wait, so it stops within a second and
		// does not rewrite the message again.
		seconds = -1;
	}


	/// <summary>
	/// This must be run with StartCoroutine. Each call restarts the count from startValue.
	/// </summary>
	public IEnumerator Timer(int startValue)
	{
		this.seconds = startValue;
		while (seconds >= 0)
		{
			if (message != null)
			{
				// Values below ten get a leading zero, so a start of 10 shows 10, 09, … 00, which
				// is eleven updates. msgStr keeps the base message, so each tick replaces the
				// countdown line instead of adding another.
				message.text = msgStr + "\n" + (seconds <= 9 ? "0" + seconds : seconds + "") + " second(s) remaining.";
			}
			seconds--;
			yield return new WaitForSeconds(1.0f);
		}
	}
}
