/*
 * Lists the user's transaction history. It asks ServerManager for the history, listens on
 * OnTransactionHistoryEvent while enabled, and rebuilds one prefab row per record inside
 * container. OnEnable attaches the handler before sending its request, so the listener is in place
 * before any reply, and OnDisable detaches it and empties the list.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;
using System;

public class WithdrawHistoryView : MonoBehaviour
{
    public GameObject itemPrefab;
    public GameObject container;
    public Text emptyText;
    // Start is called before the first frame update
    void Start()
    {
        // OnEnable runs before Start, so the first activation sends this request in addition to
        // the one from OnEnable.
        ServerManager.Instance.userTransactionRequest(new SFSObject());
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void OnEnable()
    {
        ServerManager.OnTransactionHistoryEvent += ServerManager_OnTransactionHistoryEvent;
        if (itemPrefab != null)
        {
            GameUtil.Clear(container.transform);
            ServerManager.Instance.userTransactionRequest(new SFSObject());
        }

    }
    public void OnDisable()
    {
        ServerManager.OnTransactionHistoryEvent -= ServerManager_OnTransactionHistoryEvent;
        if (container.transform != null)
        {
            GameUtil.Clear(container.transform);
        }
    }

    public void ServerManager_OnTransactionHistoryEvent(ISFSObject param)
    {
        Debug.Log("History Received.........");
        updateHistory(param.GetSFSArray("TRANSACTION_HISTORY"));
    }
    public void updateHistory(ISFSArray arr)
    {
        Debug.Log("arr=" + arr.GetDump());
        if (arr.Count == 0)
        {
            emptyText.gameObject.SetActive (true);
        }
        else
        {
            emptyText.gameObject.SetActive(false);
        }
        // Rows from an earlier reply are removed first, so two replies in a row, as on first
        // activation, do not duplicate the list.
        GameUtil.Clear(container.transform);
        for (int i = 0; i < arr.Count; i++)
        {
            GameObject row = Instantiate(itemPrefab, container.transform.position, container.transform.rotation);
            // SetParent keeps the world position by default, which is why the row is instantiated
            // at the container's position and rotation.
            row.transform.SetParent(container.transform);
            row.SetActive(true);
            // The row matches the container's scale.
            row.transform.localScale = container.transform.localScale;
            ISFSObject node = arr.GetSFSObject(i);

            GameUtil.findChildGameObject(row, "SerialNo").GetComponent<Text>().text = node.GetUtfString("TRANSACTION_ID");
            // Prefixing "0" turns a null or empty CREATED_TIME into "0" and leaves digits
            // unchanged in value: "1234" becomes "01234", which parses to 1234; other text still
            // makes long.Parse throw.
            DateTime dateTime = GameUtil.dateTimeFromMilliSeconds(long.Parse("0" + node.GetUtfString("CREATED_TIME")));
            // Shown in local time as day, short month name, year and a 12-hour clock with AM or
            // PM.
            GameUtil.findChildGameObject(row, "DateNTime").GetComponent<Text>().text = string.Format("{0:dd MMM yyyy hh:mm tt}", dateTime.ToLocalTime());
            GameUtil.findChildGameObject(row, "Status").GetComponent<Text>().text = node.GetUtfString("TYPE");
            GameUtil.findChildGameObject(row, "Amount").GetComponent<Text>().text = node.GetUtfString("AMOUNT");
            GameUtil.findChildGameObject(row, "FinalAmount").GetComponent<Text>().text = node.GetUtfString("AFTER_AMOUNT");
        }
    }
}
