using UnityEngine;

public class DialogTopHow : MonoBehaviour
{
    public GameObject dialogHow;
    public GameObject dialogSetting;
    public GameObject settingToggle;

     
	void Start ()
	{
	}

	
	void Update ()
	{
	}

	/// <summary>
	/// Closes both panels and the setting toggle, so at most one is open at any time.
	/// </summary>
	public void hideAllDialog()
	{
		dialogHow.SetActive(false);
		dialogSetting.SetActive(false);
		settingToggle.SetActive(false);
	}

	/// <summary>
	/// Works as a toggle: a second tap closes the help panel.
	/// </summary>
	public void openHowDialog()
	{
		if (dialogHow.activeSelf)
		{
			hideAllDialog();
			return;
		}

		hideAllDialog();
		
		dialogHow.SetActive(true);

	}

	/// <summary>
	/// The setting toggle object is shown and hidden along with the settings panel.
	/// </summary>
	public void openSettingDialog()
	{
		if (dialogSetting.activeSelf)
		{
			hideAllDialog();
			settingToggle.SetActive(false);

			return;
		}
		hideAllDialog();
		
		dialogSetting.SetActive(true);
		settingToggle.SetActive(true);

	}

	public void activeSettingButton()
	{
	}

}
