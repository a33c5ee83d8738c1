/*
 * Holds the player's game settings. Sound and vibration live in PlayerPrefs as "t" or "f", while
 * discard display and auto-rebuy live in a server SFSObject stored by setSetting. Start wires the
 * toggle groups, hides the rebuy button for some game types and tournaments, and restores the
 * local toggles. Each server-side change writes "1" or "0" into that stored object and sends the
 * whole object through ServerManager.updateGameSettingRequest. When no object is stored, those
 * changes are not sent.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

public class SettingView : MonoBehaviour {
    public Toggle vibrateToggle;
    public Toggle soundToggle;
    public Toggle autoRebuyToggle;
    public GameObject discardToggle;
    public GameObject rebuyButton;
    public GameBoardView gameBoardView;
    /// <summary>
    /// Set in the constructor, so it refers to the last instance created.
    /// </summary>
    public static SettingView settingView;
    private ISFSObject data;
    private BetterToggleGroup discardGroup;
    [SerializeField] BetterToggleGroup pointGroup;
    [SerializeField] BetterToggleGroup poolGroup;
    [SerializeField] BetterToggleGroup dealGroup;

    public SettingView() {
        settingView = this;
    }

    void Start() {
        // The point, pool and deal groups are wired only when the discard toggle exists, and their
        // handlers only log.
        if (discardToggle != null) {
            discardGroup = discardToggle.GetComponent<BetterToggleGroup>();
            discardGroup.OnChange += discardToggler;

            //Make Point Choice
            pointGroup.OnChange += PointGroup_OnChange;

            //Make Pool Choice
            poolGroup.OnChange += PoolGroup_OnChange;

            //Make Deal Choice
            dealGroup.OnChange += DealGroup_OnChange;
        }
        Debug.Log("Setting Fetch..................................................................................................................");
        // Rebuy is hidden for game sub types 101, 201, BT2 and BT3 and for any game in the
        // TOURNAMENT category.
        if (gameBoardView != null) {
            if (gameBoardView.getController().getGameRecord().gameSubType == "101"
 || gameBoardView.getController().getGameRecord().gameSubType == "201"
 || gameBoardView.getController().getGameRecord().gameSubType == "BT2"
 || gameBoardView.getController().getGameRecord().gameSubType == "BT3"
 || gameBoardView.getController().getGameRecord().gameCategoryType == "TOURNAMENT") {
                rebuyButton.SetActive(false);
            }
        }
        // A missing key defaults to "t", so sound and vibration start enabled.
        soundToggle.isOn = (PlayerPrefs.GetString("Sound", "t") == "t" ? true : false);
        vibrateToggle.isOn = (PlayerPrefs.GetString("Vibrate", "t") == "t" ? true : false);
        setSetting(data);
    }

    private void DealGroup_OnChange(Toggle newActive) {
        if (newActive == null)
            return;
        Debug.Log(string.Format("Toggle {0} selected", newActive.name));
    }

    private void PoolGroup_OnChange(Toggle newActive) {
        if (newActive == null)
            return;
        Debug.Log(string.Format("Toggle {0} selected", newActive.name));
    }

    private void PointGroup_OnChange(Toggle newActive) {
        if (newActive == null)
            return;
        Debug.Log(string.Format("Toggle {0} selected", newActive.name));
    }

    // Update is called once per frame
    void Update() {
    }

    public void vibrateChange(bool enable) {
        PlayerPrefs.SetString("Vibrate", (enable ? "t" : "f"));
    }

    /// <summary>
    /// Saves locally first. If a server object is stored, it then sets GAME_SOUND to "1" or "0" and
    /// sends the full object.
    /// </summary>
    public void soundChange(bool enable) {
        Debug.Log("soundChange:" + enable);
        PlayerPrefs.SetString("Sound", (enable ? "t" : "f"));
        if (data != null) {
            data.PutUtfString("GAME_SOUND", (enable ? "1" : "0"));
            ServerManager.Instance.updateGameSettingRequest(data);
        }
    }

    private void discardToggler(Toggle newActive) {
        if (newActive == null)
            return;
        Debug.Log(string.Format("Toggle {0} selected", newActive.name));
        if (data != null) {
            // Only a toggle named "On" counts as enabled; any other name sends "0".
            data.PutUtfString("SHOW_DISCARDS_ON_PROFILE", (newActive.name == "On" ? "1" : "0"));
            ServerManager.Instance.updateGameSettingRequest(data);
        }
    }

    private void autoRebuyToggler(Toggle newActive) {
        if (newActive == null)
            return;
        Debug.Log(string.Format("Toggle {0} selected", newActive.name));
        if (data != null) {
            data.PutUtfString("AUTO_REBUY", (newActive.name == "On" ? "1" : "0"));
            ServerManager.Instance.updateGameSettingRequest(data);
        }
    }

    public void autoRebuyChange(bool enable) {
        if (data != null) {
            data.PutUtfString("AUTO_REBUY", (enable ? "1" : "0"));
            ServerManager.Instance.updateGameSettingRequest(data);
        }
    }

    /// <summary>
    /// Needs both the object and discardGroup, which Start creates, so calls made before Start are
    /// ignored. Any value other than "0" selects On for discards and ticks auto-rebuy.
    /// </summary>
    public void setSetting(ISFSObject obj) {
        if (obj == null || discardGroup == null)
            return;
        data = obj;
        if (obj.GetUtfString("SHOW_DISCARDS_ON_PROFILE") != "0") {
            discardGroup.select("On");
        }
        else {
            discardGroup.select("Off");
        }
        if (obj.GetUtfString("AUTO_REBUY") != "0") {
            autoRebuyToggle.isOn = true;
        }
        else {
            autoRebuyToggle.isOn = false;
        }
    }

    public bool isAudio() {
        if (PlayerPrefs.GetString("Sound", "t") == "t") {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns false when no object is stored. Otherwise any AUTO_REBUY value other than "0" counts
    /// as on.
    /// </summary>
    public bool isAutoReBuy() {
        if (data != null) {
            if (data.GetUtfString("AUTO_REBUY") != "0") {
                return true;
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// Reads the toggle rather than PlayerPrefs, unlike isAudio.
    /// </summary>
    public bool isVibrate() {
        return vibrateToggle.isOn;
    }

    /// <summary>
    /// Each time the panel is enabled with a stored object, current settings are requested from the
    /// server.
    /// </summary>
    public void OnEnable() {
        if (data != null)
            ServerManager.Instance.getGameSettingRequest(data);
    }

    public ISFSObject getSettingISFSobject() {
        return data;
    }

    /// <summary>
    /// Sends the new auto-rebuy value, syncs the toggle and hides the panel. With no stored object
    /// it returns at once, without hiding the panel.
    /// </summary>
    public void setAutoBuy(bool enable) {
        Debug.Log("setAutoBuy Before=" + enable);
        if (data == null)
            return;
        data.PutUtfString("AUTO_REBUY", (enable ? "1" : "0"));
        ServerManager.Instance.updateGameSettingRequest(data);
        if (!enable) {
            autoRebuyToggle.isOn = false;
        }
        else {
            autoRebuyToggle.isOn = true;
        }
        Debug.Log("setAutoBuy=" + enable);
        gameObject.SetActive(false);
    }

    public void open() {
        Debug.Log("Setting open()");
        this.gameObject.SetActive(true);
        Debug.Log("Setting open() End");
    }
}
