using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Lists deposit history rows returned by the server.
/// </summary>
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
        // The handler is added here and removed in OnDisable, so a hidden view gets no events and
        // showing it again does not add the handler twice.
        ServerManager.DepositHistoryEventer += ServerManager_DepositHistoryEventer;
        // This check skips the clear and request when no prefab is assigned.
        if(itemPrefab != null)
        {
            GameUtil.Clear(container.transform);
            ServerManager.Instance.depositHistoryRequest(new SFSObject());
        }
    }
    public void OnDisable()
    {
        ServerManager.DepositHistoryEventer -= ServerManager_DepositHistoryEventer;
        if (container.transform != null)
        {
            GameUtil.Clear(container.transform);
        }
    }
    public void ServerManager_DepositHistoryEventer(ISFSObject param)
    {
        Debug.Log("History Received.........");
        updateHistory(param.GetSFSArray("DEPOSIT_CHIPS_HISTORY"));
    }
    public void updateHistory(ISFSArray arr)
    {
        Debug.Log("arr=" + arr.GetDump());
        // Clearing first means that replies arriving for both the Start and OnEnable requests do
        // not stack rows twice.
        GameUtil.Clear(container.transform);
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
            ISFSObject notification = arr.GetSFSObject(i);
            GameObject eventObj = Instantiate(itemPrefab, container.transform.position, container.transform.rotation);
            eventObj.transform.SetParent(container.transform);
            eventObj.SetActive(true);
            eventObj.transform.localScale = new Vector3(container.transform.localScale.x, container.transform.localScale.y, container.transform.localScale.z);
            // CREATED_TIME is in milliseconds. A missing value becomes "0" and so time zero, not
            // an exception.
            System.DateTime date = GameUtil.dateTimeFromMilliSeconds(long.Parse("0" + notification.GetUtfString("CREATED_TIME")));
            GameUtil.findChildGameObject(eventObj, "Amount").GetComponent<Text>().text = notification.GetUtfString("AMOUNT");
			GameUtil.findChildGameObject(eventObj, "TidValue").GetComponent<Text>().text = notification.GetUtfString("TRANSACTION_ID");
            GameUtil.findChildGameObject(eventObj, "RDateValue").GetComponent<Text>().text = string.Format("{0:dd MMM yyyy hh:mm tt}", date.ToLocalTime());
            GameUtil.findChildGameObject(eventObj, "FinalAmount").GetComponent<Text>().text = notification.GetUtfString("AFTER_AMOUNT");
            GameUtil.findChildGameObject(eventObj, "TTypeValue").GetComponent<Text>().text = notification.GetUtfString("PAYMENT_TYPE");
        }
    }
}
