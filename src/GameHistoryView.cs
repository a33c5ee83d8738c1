/*
 * Lists the player's past games. It requests history from the server and rebuilds one row per
 * entry when GameHistoryEventer fires. The handler is attached only while the object is enabled.
 * Rows are cleared on disable, so old rows are not seen when the view reopens.
 */
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;

public class GameHistoryView : MonoBehaviour
{
	public GameObject itemPrefab;
	public GameObject container;


	void Start()
	{
		ServerManager.Instance.gameHistoryRequest(new SFSObject());
	}

	// Update is called once per frame
	void Update()
	{

	}
	public void OnEnable()
	{
		ServerManager.GameHistoryEventer += gameHistoryEvent;
		// A fresh request is sent only when a row prefab is assigned.
		if (itemPrefab != null)
		{
			GameUtil.Clear(container.transform);
			ServerManager.Instance.gameHistoryRequest(new SFSObject());
		}
	}

	public void OnDisable()
	{
		ServerManager.GameHistoryEventer -= gameHistoryEvent;
		if (container.transform != null)
		{
			GameUtil.Clear(container.transform);
		}
	}

	public void gameHistoryEvent(ISFSObject param)
	{
		Debug.Log("History Received.........");
		updateHistory(param.GetSFSArray("GAME_DATA_HISTORY"));
	}

	public void updateHistory(ISFSArray arr)
	{
		
		Debug.Log("arr=" + arr.GetDump());
		// Clearing first means each response fully replaces the rows.
		GameUtil.Clear(container.transform);
		for (int i = 0; i < arr.Count; i++)
		{
			GameObject itemObj = Instantiate(itemPrefab, container.transform.position, container.transform.rotation);
			itemObj.transform.SetParent(container.transform);
			itemObj.SetActive(true);
			// The row takes the container's x and y scale but keeps z at 1.
			itemObj.transform.localScale = new Vector3(container.transform.localScale.x, container.transform.localScale.y, 1);
			ISFSObject historyObj = arr.GetSFSObject(i);
			// Rows are numbered from 1 in array order. Each row needs children named SerialNo,
			// RoomName, Amount and TotalAmount, each carrying a Text.
			GameUtil.findChildGameObject(itemObj, "SerialNo").GetComponent<Text>().text = ("" + (i + 1));
			GameUtil.findChildGameObject(itemObj, "RoomName").GetComponent<Text>().text = historyObj.GetUtfString("ROOM_NAME");
			GameUtil.findChildGameObject(itemObj, "Amount").GetComponent<Text>().text = historyObj.GetUtfString("AMOUNT");
			GameUtil.findChildGameObject(itemObj, "TotalAmount").GetComponent<Text>().text = historyObj.GetUtfString("TOTAL_AMOUNT");
		}
	}
}
