/*
 * A "please wait" overlay shown and hidden through static calls on the last constructed instance.
 * open sets the message, which defaults to "Please wait".
 */
using UnityEngine;
using UnityEngine.UI;

public class LoaderView : MonoBehaviour
{
	public static LoaderView instance;
	public Text messageText;
	public LoaderView()
	{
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

	public static void open(string msg = "Please wait")
	{
		instance.messageText.text = msg;
		instance.gameObject.SetActive(true);
	}


	public static void close()
	{
		// close does nothing when no instance exists; open has no such check.
		if (instance != null)
		{
			instance.gameObject.SetActive(false);
		}
	}
}
