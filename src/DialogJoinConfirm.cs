/*
 * Confirmation dialog with configurable Yes/No labels, an optional close button and an optional
 * countdown appended to the message. Start wires Yes to dialogCallback, and wires both No and
 * close to dialogCallbackNo. Timer rebuilds its text from the message stored by setMessage, so
 * setMessage must come before Timer is started as a coroutine. Disabling the dialog resets the
 * button labels to "Ok" and "Cancel".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Assertions;
public class DialogJoinConfirm : MonoBehaviour
{
    private GameObject msg;
    public UnityEngine.Events.UnityAction dialogCallback;
    public UnityEngine.Events.UnityAction dialogCallbackNo;
    public Text title;
    public Text message;
    public Text temp;
    public Text yesText;
    public Text noText;
    public Button close;
    /// <summary>
    /// Holds the last message given to setMessage, so Timer can rebuild the full text every second.
    /// </summary>
    private string msgStr;
    private int seconds;
    void Start()
    {

        // Both buttons must sit under a child named "Buttons".
        GameObject yesBtn = GameUtil.findChildGameObject(GameUtil.findChildGameObject(gameObject, "Buttons"), "Yes");
        yesBtn.GetComponent<Button>().onClick.AddListener(() =>
        {
            if (dialogCallback != null)
            {
                dialogCallback();
            }

        });

        GameObject noBtn = GameUtil.findChildGameObject(GameUtil.findChildGameObject(gameObject, "Buttons"), "No");
        noBtn.GetComponent<Button>().onClick.AddListener(() =>
        {
            if (dialogCallbackNo != null)
            {
                dialogCallbackNo();
            }

        });

        if (close != null)
        {
            // Closing counts as the negative choice and runs the same callback as No.
            close.onClick.AddListener(() =>
            {
                if (dialogCallbackNo != null)
                {
                    dialogCallbackNo();
                }

            });

        }


    }
    public void SetupDelegateCallback(UnityEngine.Events.UnityAction pdialogCallback)
    {
        dialogCallback = pdialogCallback;
    }
    public void SetupDelegateCallbackNo(UnityEngine.Events.UnityAction pdialogCallbackNo)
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
        Destroy(this.gameObject);
    }
    void OnDisable()
    {
        // Skips the label reset when the label references are unassigned or already destroyed.
        if (yesText == null) return;
        yesText.text = "Ok";
        noText.text = "Cancel";


    }
    public void positiveEnable(bool enable)
    {
        // Hides the whole button, which is the label's parent, not just its text.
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
        // Setting -1 ends Timer's loop at its next check, which comes after the current one-second
        // wait.
        seconds = -1;
    }
    public IEnumerator Timer(int startValue)
    {
        seconds = startValue;
        // Counts down inclusively: a start value of 3 shows 03, 02, 01 and 00, one per second, and
        // then the coroutine ends.
        while (seconds >= 0)
        {

            if (message != null)
                message.text = msgStr + "\n" + (seconds <= 9 ? ("0" + seconds) : "" + seconds) + " second(s) remaining.";
            seconds--;
            yield return new WaitForSeconds(1f);
        }
    }



}
