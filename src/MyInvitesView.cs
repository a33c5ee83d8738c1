/*
 * Requests the invite history whenever the panel is enabled and fills a list with one row per
 * invited player. The event is subscribed only while the panel is enabled, so replies that arrive
 * while it is hidden are ignored.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

public class MyInvitesView : MonoBehaviour
{
    // Start is called before the first frame update
    public GameObject itemPref, container;

    void Start()
    {

    }
    private void OnEnable()
    {
        ServerManager.OnGetInviteHistoryEvent += ServerManager_OnGetInviteHistoryEvent;
        ServerManager.Instance.getInviteRequest(new SFSObject());
    }
    private void OnDisable()
    {
        ServerManager.OnGetInviteHistoryEvent -= ServerManager_OnGetInviteHistoryEvent;
    }
    // Update is called once per frame
    void Update()
    {

    }

    private void ServerManager_OnGetInviteHistoryEvent(ISFSObject param)
    {
        // Only an OPCODE of "200" fills the list.
        if (param.GetUtfString("OPCODE") == "200")
        {
            pointsHistory(param.GetSFSArray("USER_REWARD_HISTORY"));
        }
    }

    public void pointsHistory(ISFSArray arr)
    {
        // An empty result returns before clearing, so the previous rows stay on screen.
        if (arr.Size() == 0)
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
            // Falls back to USER_NAME when PLAYER_NAME is blank.
            GameUtil.findGameObject(row, "Text").GetComponent<Text>().text = item.GetUtfString("PLAYER_NAME").Trim() == "" ? item.GetUtfString("USER_NAME") : item.GetUtfString("PLAYER_NAME");
        }
    }
}
