/*
 * Stores the sound and vibration settings in PlayerPrefs as "t" or "f", with "t" when nothing is
 * stored yet. Start copies the stored values into the toggles. The change methods write them back.
 * isAudio reads PlayerPrefs directly, while isVibrate reads the toggle.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class DialogSettingView : MonoBehaviour
{
    [SerializeField] public Toggle vibrateToggle;
    [SerializeField] public Toggle soundToggle;
    BetterToggleGroup discardGroup;
    public static DialogSettingView instnace;
    /// <summary>
    /// The constructor puts the most recently created instance in the static field.
    /// </summary>
    public DialogSettingView()
    {
        instnace = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        soundToggle.isOn = PlayerPrefs.GetString("Sound", "t") == "t";
        vibrateToggle.isOn = PlayerPrefs.GetString("Vibrate", "t") == "t";
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void vibrateChange(bool enable)
    {
        PlayerPrefs.SetString("Vibrate", enable ? "t" : "f");
    }
    public void soundChange(bool enable)
    {
        Debug.Log("soundChange:" + enable);
        PlayerPrefs.SetString("Sound", enable ? "t" : "f");
    }
    public bool isAudio()
    {
        if (PlayerPrefs.GetString("Sound", "t") == "t")
            return true;
        return false;
    }
    /// <summary>
    /// The toggle holds the stored value only after Start has run.
    /// </summary>
    public bool isVibrate()
    {
        return vibrateToggle.isOn;
    }
    public void open()
    {
        Debug.Log("Setting open()");
        this.gameObject.SetActive(true);
        Debug.Log("Setting open() End");

    }
}
