using SimpleJSON;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Bonus history list: rebuilds one row per entry each time the panel is enabled.
/// </summary>
public class BonusHistoryView : MonoBehaviour
{
    public GameObject itemPrefab;
    public GameObject container;
    public Sprite slectedSprite;
    public Sprite unslectedSprite;
    // Use this for initialization
    void Start()
    {
        ServerManager.Instance.bonusHistoryRequest(new SFSObject());
    }


    // Update is called once per frame
    void Update()
    {

    }

    public void OnEnable()
    {
        // Subscribed only while enabled, so replies that come in while the panel is hidden are
        // ignored.
        ServerManager.OnBonusHistoryEventer += this.ServerManager_OnBonusHistoryEventer;
        if (itemPrefab != null)
        {
            GameUtil.Clear(container.transform);
            // The request in Start and this one can both fire on first show; updateHistory clears
            // first, so only one set of rows remains.
            ServerManager.Instance.bonusHistoryRequest(new SFSObject());
        }
    }
    public void OnDisable()
    {
        ServerManager.OnBonusHistoryEventer -= this.ServerManager_OnBonusHistoryEventer;
        if (container.transform != null)
        {
            GameUtil.Clear(container.transform);
        }
    }

    public void ServerManager_OnBonusHistoryEventer(ISFSObject param)
    {
        Debug.Log("Bonus History Received.........");
        updateHistory(param.GetSFSArray("BONUS_CHIPS_HISTORY"));
    }
    public void updateHistory(ISFSArray arr)
    {
        Debug.Log("arr=" + arr.GetDump());
        // Clearing before building keeps repeat replies from duplicating rows.
        GameUtil.Clear(container.transform);
        for (int i = 0; i < arr.Count; i++)
        {
            ISFSObject item = arr.GetSFSObject(i);
            GameObject go = Instantiate(itemPrefab, container.transform.position, container.transform.rotation);
            go.transform.SetParent(container.transform);
            go.SetActive(true);
            // The row matches the container's scale.
            go.transform.localScale = container.transform.localScale;
            GameUtil.findChildGameObject(go, "Date").GetComponent<Text>().text = item.GetUtfString("CREATED_TIME");
            GameUtil.findChildGameObject(go, "Type").GetComponent<Text>().text = item.GetUtfString("TYPE");
            GameUtil.findChildGameObject(go, "BonusAmount").GetComponent<Text>().text = item.GetUtfString("BONUS_AMOUNT");
            GameUtil.findChildGameObject(go, "ReleaseBonus").GetComponent<Text>().text = item.GetUtfString("REMAIN_BONUS");
            GameUtil.findChildGameObject(go, "ExpiryDate").GetComponent<Text>().text = item.GetUtfString("EXPIRY_TIME");
            GameUtil.findChildGameObject(go, "Status").GetComponentInChildren<Text>().text = item.GetUtfString("BONUS_STATUS");
            // Only the exact lowercase "active" gets the selected sprite.
            if (item.GetUtfString("BONUS_STATUS") == "active")
            {
                GameUtil.findChildGameObject(go, "Status").GetComponent<Image>().sprite = slectedSprite;
            }
            else
            {
                GameUtil.findChildGameObject(go, "Status").GetComponent<Image>().sprite = unslectedSprite;
            }
        }
    }
}
