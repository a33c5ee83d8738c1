/*
 * Shows the user's withdrawal history as rows built from a server array. Requests go out through
 * ServerManager on Start and on each OnEnable, and replies come back through the static
 * RedeemHistoryEventer, which is subscribed only while the panel is enabled. Rows are built only
 * when the reply's OPCODE is "200"; any other code shows the empty message. Each row shows the
 * amount, transaction id, request time, approval date and status.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;
public class DialogWithdrawalHistoryView : MonoBehaviour
{
    public GameObject itemPrefab;
    public GameObject container;
    public Text emptyText;

    // Start is called before the first frame update
    void Start()
    {
        ServerManager.Instance.redeemHistoryRequest(new SFSObject());
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void OnEnable()
    {
        ServerManager.RedeemHistoryEventer += ServerManager_RedeemHistoryEventer;
        // Skips the clear and the request when no prefab is assigned.
        if(itemPrefab != null)
        {
            GameUtil.Clear(container.transform);
            ServerManager.Instance.redeemHistoryRequest(new SFSObject());
        }
    }
    public void OnDisable()
    {
        ServerManager.RedeemHistoryEventer -= ServerManager_RedeemHistoryEventer;
        // Emptying on disable keeps stale rows from showing when the panel is reopened.
        if (container.transform != null)
        {
            GameUtil.Clear(container.transform);
        }
    }
    public void ServerManager_RedeemHistoryEventer(ISFSObject param)
    {
        Debug.Log("History Received.........");
        // The comparison is with the string "200"; on any other OPCODE the rows already cleared by
        // OnEnable stay empty.
        if(param.GetUtfString("OPCODE") == "200")
        {
            updateHistory(param.GetSFSArray("REDEEM_CHIPS_HISTORY"));
        }
        else
        {
            emptyText.gameObject.SetActive(true);
        }
       
    }
    public void updateHistory(ISFSArray arr)
    {
        Debug.Log("arr=" + arr.GetDump());
        // The empty message is set from the array length before the container is cleared.
        if (arr.Count == 0)
        {
            emptyText.gameObject.SetActive(true);
        }
        else
        {
            emptyText.gameObject.SetActive(false);
        }
        GameUtil.Clear(container.transform);
        for (int i = 0; i < arr.Count; i++)
        {
            ISFSObject item = arr.GetSFSObject(i);
            GameObject row = Instantiate(itemPrefab, container.transform.position, container.transform.rotation);
            row.transform.SetParent(container.transform);
            row.SetActive(true);
            // Takes the container's x and y scale and forces z to 1.
            row.transform.localScale = new Vector3(container.transform.localScale.x, container.transform.localScale.y, 1);
            // The "0" prefix makes an empty or missing REDEEM_DATE_AND_TIME parse as 0 instead of
            // throwing.
            System.DateTime date = GameUtil.dateTimeFromMilliSeconds(long.Parse("0" + item.GetUtfString("REDEEM_DATE_AND_TIME")));
            GameUtil.findChildGameObject(row, "Amount").GetComponent<Text>().text = item.GetUtfString("REDEEM_AMOUNT");
			GameUtil.findChildGameObject(row, "TrIdTV").GetComponent<Text>().text = item.GetUtfString("TRANSACTION_ID");
            GameUtil.findChildGameObject(row, "DateReqTV").GetComponent<Text>().text = string.Format("{0:dd MMM yyyy hh:mm tt}", date.ToLocalTime());
            // The approval date is shown as the raw server string, while the request date above is
            // formatted locally.
            GameUtil.findChildGameObject(row, "DateAppTV").GetComponent<Text>().text = item.GetUtfString("APPROVEL_DATE");
			GameUtil.findChildGameObject(row, "Status").GetComponent<Text>().text = item.GetUtfString("CHIPS_REDEEM_STATUS");
        }
    }
}
