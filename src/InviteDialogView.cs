/*
 * Invite dialog for a private table. The user adds up to eight ids, each shown as a row with a
 * remove button, and sendInvite sends them together with the user's own name to the game server.
 * The reply arrives through ServerManager.InviteUserEventer, which is subscribed in Start and
 * removed in OnDestroy; inviteUserEvent then switches dialogs through DashboardView. setData must
 * run before sendInvite, because the table id is read from the stored object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class InviteDialogView : MonoBehaviour
{
    private DashboardView dashView;
    public GameObject mainCamera;
    public InputField inputEmail;
    public GameObject emailIdContainer;
    public GameObject emailItemPrefab;
    /// <summary>
    /// Ids waiting to be sent. addEmail and deleteEmails keep this list in step with the rows in
    /// emailIdContainer.
    /// </summary>
    private List<string> emailids = new List<string>();
    private Sfs2X.Entities.Data.ISFSObject data;
    public Text tableDetail;
    public Text startTime;
    public Button sendButton;
    private bool isInit;
    private int emailCount;
    // Start is called before the first frame update
    void Start()
    {
        dashView = mainCamera.GetComponent<DashboardView>();
        sendButton.interactable = false;
        ServerManager.InviteUserEventer += inviteUserEvent;
        isInit = true;



    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnEnable()
    {
        Debug.Log("OnEnable");
        // Rows and ids are removed each time the dialog opens.
        GameUtil.Clear(emailIdContainer.transform);
        emailids.Clear();
    }
    void OnDestroy()
    {
        ServerManager.InviteUserEventer -= inviteUserEvent;
    }

    public void addEmail()
    {
        // Once eight ids are queued, further adds are ignored without a message.
        if (emailids.Count == 8)
        {
            return;
        }
        // The comparison trims the input, so " abc " is rejected when the user name is "abc".
        if (inputEmail.text == "" || inputEmail.text.Trim() == dashView.controller.getUser().userName)
        {
            inputEmail.text = "";
            return;
        }
        GameObject go = Instantiate(emailItemPrefab);
        go.transform.SetParent(emailIdContainer.transform);
        // SetParent keeps the world scale by default, so the local scale is reset to 1 after
        // reparenting.
        go.transform.localScale = new Vector3(1, 1, 1);
        go.SetActive(true);
        GameUtil.findGameObject(go, "Text").GetComponent<Text>().text = inputEmail.text;
        Button btn = GameUtil.findGameObject(go, "close").GetComponent<Button>();
        btn.onClick.AddListener(deleteEmails);
        // The id is stored on the close button itself, so a click on that button alone identifies
        // which entry to remove.
        btn.GetComponent<EmailId>().emailId = inputEmail.text;



        emailCount = addEmail(inputEmail.text);
        inputEmail.text = "";
        sendButton.interactable = true;
    }

    public void clearTextFeild()
    {
        inputEmail.text = "";
    }

    public void clearEmails()
    {
        emailids.Clear();
        foreach (Transform child in emailIdContainer.transform)
        {
            Destroy(child.gameObject);
        }
        sendButton.interactable = false;
    }
    public void deleteEmails()
    {
        // The selected UI object is the close button just clicked; the row to destroy is its
        // parent.
        GameObject go = EventSystem.current.currentSelectedGameObject;
        EmailId emailObj = go.GetComponent<EmailId>();

        // Send is disabled when the last id is removed.
        if (deleteEmails(emailObj.emailId) == 0)
        {
            sendButton.interactable = false;
        }
        Destroy(go.transform.parent.gameObject);
    }

    public int addEmail(string emailid)
    {
        if (emailids.Count == 8)
        {
            return emailids.Count;
        }
        emailids.Add(emailid);
        foreach (string s in emailids)
        {
            Debug.Log(s);
        }
        return emailids.Count;
    }
    public int deleteEmails(string email)
    {
        // Removes the first equal entry only, and does nothing if there is no match.
        emailids.Remove(email);
        return emailids.Count;
    }
    public void sendInvite()
    {
        if (emailids.Count == 0)
        {
            return;
        }
        // The sender's own name is added last: ids "a" and "b" become "a,b,name".
        emailids.Add(dashView.controller.getUser().userName);
        string invite = "";
        for (int i = 0; i < emailids.Count; i++)
        {
            if (i == 0)
            {
                invite += emailids[i];
            }
            else
            {
                invite += "," + emailids[i];
            }
        }
        Debug.Log("Invite User=" + invite);

        Sfs2X.Entities.Data.ISFSObject param = new Sfs2X.Entities.Data.SFSObject();
        param.PutUtfString("PRIVATE_TABLE_ID", data.GetUtfString("ROOM_NAME"));
        param.PutUtfString("INVITED_USERS_IN_PRIVATE_TABLE", invite);
        ServerManager.Instance.inviteUserPrivateTable(param);

        // The list is cleared, but the rows stay visible until the dialog is re-enabled or
        // clearEmails runs.
        emailids.Clear();
        sendButton.interactable = false;



    }
    public void setData(Sfs2X.Entities.Data.ISFSObject param)
    {
        data = param;
        Debug.Log("");
        // CREATED_TIME and GAME_START_DELAY_TIME are parsed as longs and summed; a missing or
        // non-numeric value makes long.Parse throw.
        System.DateTime time = GameUtil.dateTimeFromMilliSeconds(long.Parse(param.GetUtfString("CREATED_TIME")) + long.Parse(param.GetUtfString("GAME_START_DELAY_TIME")));
        tableDetail.text = "Table ID : " + param.GetUtfString("ROOM_NAME") + " | " + Constants.KeyValue.value(param.GetUtfString("GAME_SUB_TYPE")) + " | Bet : " + param.GetUtfString("BET") + " Real Cash";
        // Shown in the device's local time, as day, short month, two-digit year and 24-hour time.
        startTime.text = "Start Time : " + time.ToLocalTime().ToString("dd MMM yy HH:mm");

    }

    public void inviteUserEvent(Sfs2X.Entities.Data.ISFSObject param)
    {
        Debug.Log(param.GetDump());

        // On success the dialogs close and the server's message is shown. Any other opcode reopens
        // the invite dialog with send enabled and shows a fixed message.
        if (param.GetUtfString("OPCODE") == Constants.Opcode.RESULT_SUCCESS)
        {
            dashView.hideDialogs();
            dashView.hideDialogStanderd();
            dashView.openSimpleMessageDialog(param.GetUtfString("RESULT_MESSAGE"), true, false);
        }
        else
        {
            dashView.hideDialogs();
            dashView.hideDialogStanderd();
            dashView.openInvitePlayerDialog();
            sendButton.interactable = true;
            dashView.openSimpleMessageDialog("Player ids are not find!", true, false);
        }



    }
}
