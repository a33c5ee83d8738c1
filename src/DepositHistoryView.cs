/*
 * Shows the user's deposit history as rows built from a server array. Requests go out through
 * ServerManager on Start and on each OnEnable, and replies come back through the static
 * DepositHistoryEventer. The handler is subscribed while the panel is enabled and removed on
 * disable. On first activation, OnEnable and Start both send a request; updateHistory clears the
 * container before every rebuild, so the rows are not duplicated.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;
public class DepositHistoryView : MonoBehaviour
{
    public GameObject itemPrefab;
    public GameObject container;
    public Text emptyText;
    // Start is called before the first frame update
    void Start()
    {
        ServerManager.Instance.depositHistoryRequest(new SFSObject());
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void OnEnable()
    {
        ServerManager.DepositHistoryEventer += ServerManager_DepositHistoryEventer;
        // Skips the clear and the request when no prefab is assigned.
        if(itemPrefab != null)
        {
            GameUtil.Clear(container.transform);
            ServerManager.Instance.depositHistoryRequest(new SFSObject());
        }
    }
    public void OnDisable()
    {
        ServerManager.DepositHistoryEventer -= ServerManager_DepositHistoryEventer;
        // The container is emptied on disable, so old rows are never seen briefly when the panel
        // opens again.
        if (container.transform != null)
        {
            GameUtil.Clear(container.transform);
        }
    }
    public void ServerManager_DepositHistoryEventer(ISFSObject param)
    {
        Debug.Log("History Received.........");
        // Rows come from the DEPOSIT_CHIPS_HISTORY array of the reply.
        updateHistory(param.GetSFSArray("DEPOSIT_CHIPS_HISTORY"));
    }
    public void updateHistory(ISFSArray arr)
    {
        Debug.Log("arr=" + arr.GetDump());
        GameUtil.Clear(container.transform);
        // The empty message is shown only for a zero-length array; otherwise it is hidden before
        // the rows are added.
        if (arr.Count == 0)
        {
            emptyText.gameObject.SetActive(true);
        }
        else
        {
            emptyText.gameObject.SetActive(false);
        }
        for (int i = 0; i < arr.Count; i++)
        {
            ISFSObject item = arr.GetSFSObject(i);
            GameObject row = Instantiate(itemPrefab, container.transform.position, container.transform.rotation);
            row.transform.SetParent(container.transform);
            row.SetActive(true);
            // Copies the container's full scale, including z.
            row.transform.localScale = container.transform.localScale;
            // The "0" prefix turns an empty or missing CREATED_TIME into 0 instead of a parse
            // error; "1500" becomes "01500", which is still 1500.
            System.DateTime date = GameUtil.dateTimeFromMilliSeconds(long.Parse("0" + item.GetUtfString("CREATED_TIME")));
            GameUtil.findChildGameObject(row, "Amount").GetComponent<Text>().text = item.GetUtfString("AMOUNT");
			GameUtil.findChildGameObject(row, "TidValue").GetComponent<Text>().text = item.GetUtfString("TRANSACTION_ID");
            // Formatted as a two-digit day, short month name, four-digit year and 12-hour time
            // with AM or PM, in the device's local time.
            GameUtil.findChildGameObject(row, "RDateValue").GetComponent<Text>().text = string.Format("{0:dd MMM yyyy hh:mm tt}", date.ToLocalTime());
            GameUtil.findChildGameObject(row, "FinalAmount").GetComponent<Text>().text = item.GetUtfString("AFTER_AMOUNT");
            GameUtil.findChildGameObject(row, "TTypeValue").GetComponent<Text>().text = item.GetUtfString("PAYMENT_TYPE");
        }
    }
}
