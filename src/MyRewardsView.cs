/*
 * Shows the referral reward history: when enabled it subscribes to the history and collect events
 * and requests the history. Each row shows the referee name and reward points with a collect
 * button. Clicking sends a collect request, and the collect reply triggers a new history request,
 * so the list is redrawn from the server.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

public class MyRewardsView : MonoBehaviour
{
    // Start is called before the first frame update
    public GameObject itemPref, container;
    public Sprite collectSprite, collectedSprite;

    void Start()
    {

        
    }
    private void OnEnable()
    {
        ServerManager.OnGetRewardPointsHistoryEvent += ServerManager_OnGetRewardPointsHistoryEvent;
        ServerManager.OnCollectRewardEvent += ServerManager_OnCollectRewardEvent;
        ServerManager.Instance.getRewardPointsRequest(new SFSObject());
    }

    private void OnDisable()
    {
        ServerManager.OnGetRewardPointsHistoryEvent -= ServerManager_OnGetRewardPointsHistoryEvent;
        ServerManager.OnCollectRewardEvent -= ServerManager_OnCollectRewardEvent;
    }


    // Update is called once per frame
    void Update()
    {
        
    }

    private void ServerManager_OnGetRewardPointsHistoryEvent(ISFSObject param)
    {
        // Only an OPCODE of "200" fills the list.
        if (param.GetUtfString("OPCODE") == "200")
        {
            pointsHistory(param.GetSFSArray("USER_REWARD_HISTORY"));
        }
    }

    public void pointsHistory(ISFSArray arr)
    {
        // An empty result returns before clearing, so the previous rows remain.
        if(arr.Size() == 0)
        {
            return;
        }
        GameUtil.Clear(container.transform);
        for (int i = 0; i < arr.Size(); i++)
        {
            
            ISFSObject item = arr.GetSFSObject(i);
            GameObject row = Instantiate(itemPref, container.transform.position, container.transform.rotation);
            row.transform.SetParent(container.transform);
            row.transform.localScale = new Vector3(container.transform.localScale.x, container.transform.localScale.y, 1);
            row.SetActive(true);
            GameUtil.findGameObject(row, "Name").GetComponent<Text>().text = item.GetUtfString("REFEREE_USERNAME");
            GameUtil.findGameObject(row, "Points").GetComponent<Text>().text = item.GetUtfString("REWARD_POINTS")+" Points";
            GameObject collectBtn = GameUtil.findGameObject(row, "Button");
            // Only "active" rows get a clickable button, which sends that row's referee username;
            // every other status disables the button and shows the collected sprite.
            if (item.GetUtfString("COLLECT_STATUS") == "active")
            {
                collectBtn.GetComponent<Image>().sprite = collectSprite;
                collectBtn.GetComponent<Button>().onClick.AddListener(() => {
                    ISFSObject param = new SFSObject();
                    param.PutUtfString("REFEREE_USERNAME", item.GetUtfString("REFEREE_USERNAME"));
                    ServerManager.Instance.collectRewardPoints(param);
                });
            }
            else
            {
                collectBtn.GetComponent<Button>().interactable = false;

                collectBtn.GetComponent<Image>().sprite = collectedSprite;
            }

            
        }
    }

    /// <summary>
    /// The reply content is not checked; any collect reply reloads the whole history.
    /// </summary>
    private void ServerManager_OnCollectRewardEvent(ISFSObject param)
    {
        
        ServerManager.Instance.getRewardPointsRequest(new SFSObject());

    }
}
