/*
 * A single message popup driven by static calls on the last constructed instance. open sets the
 * text and callback, hides OK and shows the close button. OK is the only thing that runs the
 * callback, so callers who want it must call enableOkButton after open.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageView : MonoBehaviour
{
	public static MessageView instance;
	public Text messageText;
	public Button closeButton;
	public Button okButton;

	public System.Action okAction;

	public MessageView()
	{
		instance = this;
	}

	// Use this for initialization
	void Start()
	{
		// The listener reads okAction at click time, so a later open or OnOkClick replaces the
		// action without registering again.
		okButton.onClick.AddListener(() =>
		   {
			   okAction?.Invoke();
		   });
	}
	private void OnDestroy()
	{
		
	}
	private void OnEnable()
	{
		// The close button is shown again each time the popup appears, undoing disableCloseButton
		// from an earlier showing.
		closeButton.gameObject.SetActive(true);
	}

	// Update is called once per frame
	void Update()
	{

	}

	public static void open(string str, System.Action action = null)
	{
		instance.okAction = action;
		instance.messageText.text = str;
		instance.gameObject.SetActive(true);
		// OK starts hidden on every open, even when an action was passed.
		instance.okButton.gameObject.SetActive(false);
        instance.closeButton.gameObject.SetActive(true);
	}


	public static void close()
	{
		instance.gameObject.SetActive(false);
	}


	public void disableCloseButton()
	{
		closeButton.gameObject.SetActive(false);
	}

	public void enableOkButton(bool enable = true)
	{
		okButton.gameObject.SetActive(enable);
	}
	public void OnOkClick(System.Action okAction)
	{
		this.okAction = okAction;
	}
}
