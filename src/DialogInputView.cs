/*
 * Yes/No dialog with a text field. Start wires the child buttons named "Yes" and "No" to callbacks
 * supplied through the SetupDelegateCallback methods. A callback can read the typed text with
 * getInputValue before the field is cleared.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Assertions;
public class DialogInputView : MonoBehaviour
{
    private GameObject msg;
    public UnityEngine.Events.UnityAction dialogCallback;
    public UnityEngine.Events.UnityAction dialogCallbackNo;

    public Text label;
    public Text message;
    public InputField inputField;

    void Start()
    {

        // The lookup depends on these exact child names in the dialog's hierarchy.
        GameObject yesBtn = GameUtil.findGameObject(gameObject, "Yes");

        yesBtn.GetComponent<Button>().onClick.AddListener(() =>
        {
            if (dialogCallback != null)
            {
                // The field is cleared only after the callback returns, so the callback still sees
                // the input. When no callback is set, the text stays.
                dialogCallback();
                inputField.text = "";
            }

        });

        GameObject noBtn = GameUtil.findGameObject(gameObject, "No");

        noBtn.GetComponent<Button>().onClick.AddListener(() =>
        {
            if (dialogCallbackNo != null)
            {
                dialogCallbackNo();
                inputField.text = "";
            }

        });

    }
    /// <summary>
    /// Replaces any earlier callback rather than adding to it. The button listener reads the field
    /// at click time, so setting the callback after Start still takes effect.
    /// </summary>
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
    public string getInputValue()
    {
        return inputField.text;
    }
    public void setInputLabel(string labelStr)
    {
        label.text = labelStr;
    }
    public void setBodyMessage(string msg)
    {
        message.text = msg;
    }

}
