/*
 * Collects a problem report. Start fills the dropdown with four issue categories, and the
 * dropdown's change callback records the chosen index. send packs the category and the typed
 * comment into an SFSObject for GameBoardController.reportProblem.
 */
using Sfs2X.Entities.Data;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ReportProblemView : MonoBehaviour {
    public GameObject gamePlay;
    public InputField comment;
    public Dropdown issuesDropDown;
    private GameBoardController gbc;
    private List<string> list = new List<string> {
                                "Payment",
                                "Gaming",
                                "Redeem",
                                "Other"
                            };
    private int selecetedIndex;

    // Start is called before the first frame update
    void Start() {
        gbc = gamePlay.GetComponent<GameBoardController>();
        issuesDropDown.AddOptions(list);
    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Dialogs are hidden before sending, and the comment box is cleared afterward. The index
    /// starts at 0, so with no dropdown change the first list entry, "Payment", is sent.
    /// </summary>
    public void send() {
        gbc.dialogGames.hideAllDialog();
        ISFSObject data = new SFSObject();
        data.PutUtfString("REPORT_ISSUE", list[selecetedIndex]);
        data.PutUtfString("REPORT_MESSAGE", comment.text);
        gbc.reportProblem(data);
        comment.text = "";
    }

    public void dropDownIndexChange(int index) {
        selecetedIndex = index;
    }

}
