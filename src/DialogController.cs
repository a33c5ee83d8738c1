/*
 * Gives static entry points for opening dialogs. The disconnect prompt is forwarded to the shared
 * DialogOuterController instance. The game info and save bet split dialogs are new copies of
 * prefabs placed under this controller's own object, using the instance that Start records.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;

public class DialogController : MonoBehaviour
{
    public GameObject dialogDisconnect;
    public GameObject dialogGameGlobleInfo;
    public GameObject dialogSaveBetSplit;

    /// <summary>
    /// Set only in Start, and both prefab-opening methods dereference it, so they need this
    /// controller to have started first.
    /// </summary>
    static DialogController Instance;

    void Start()
    {
        Instance = this;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Uses DialogOuterController's disconnect dialog rather than a field of this class, and
    /// returns null while that controller has no instance.
    /// </summary>
    public static DialogDisconnectView showDisconnectDialog(UnityAction dialogCallback, string message = "Do you want to join Play Cash Table?",
        bool optionNo = false, bool close = false, bool outSideClickable = false, UnityAction dialogCallbackNo = null)
    {
        if (DialogOuterController.Instance != null)
        {
            return DialogOuterController.Instance.dialogDisconnect.GetComponent<DialogDisconnectView>()
                .openDialog(dialogCallback, message, optionNo, close, outSideClickable, dialogCallbackNo);
        }
        return null;
    }

    public static GameObject openGameInfoDialog()
    {
        Transform parentPanel = Instance.gameObject.transform;
        // Each call makes a new copy under this controller's object and hands it back to the
        // caller; nothing here hides or destroys it.
        var dialog = Instantiate(Instance.dialogGameGlobleInfo, parentPanel, false);
        dialog.transform.SetParent(parentPanel);
        dialog.SetActive(true);
        // Takes the parent's x and y scale, as the lobby rows do.
        dialog.transform.localScale = new Vector3(parentPanel.localScale.x, parentPanel.localScale.y, 1);
        return dialog;
    }

    public static GameObject openSaveBetSplitDialog()
    {
        Transform parentPanel = Instance.gameObject.transform;
        var dialog = Instantiate(Instance.dialogSaveBetSplit, parentPanel, false);
        dialog.transform.SetParent(parentPanel);
        dialog.SetActive(true);
        dialog.transform.localScale = new Vector3(parentPanel.localScale.x, parentPanel.localScale.y, 1);
        return dialog;
    }
}
