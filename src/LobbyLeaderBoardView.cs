/*
 * Shows a lobby leaderboard fetched from the server. Start subscribes to the static
 * ServerManager.LeaderBoardLobbyEventer event and requests the DAILY board; each tab method clears
 * the list and requests another type, sent as the enum name under "LEADERBOARD_TYPE". The reply
 * arrives in the event handler, which rebuilds one prefab item per history entry. OnDestroy
 * unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Requests;
using Sfs2X.Entities;
using Sfs2X.Entities.Variables;
using Sfs2X.Entities.Data;
using System;

public class LobbyLeaderBoardView : MonoBehaviour
{

    public GameObject itemPrefab;

    public GameObject container;
    public Text emptyText;
    public Text DateText;
    public enum Types { DAILY,WEEKLY,FBFRIEND ,LAST_WEEK };
 
  // Start is called before the first frame update
    void Start()
    {
        ServerManager.LeaderBoardLobbyEventer += ServerManager_LeaderBoardLobbyEventer;
        ISFSObject sfsobj = new SFSObject();
        sfsobj.PutUtfString("LEADERBOARD_TYPE", Types.DAILY.ToString());
        ServerManager.Instance.lobbyLeaderBoardRequest(sfsobj);
    }

    private void OnDestroy()
    {
        // The event is static, so without this it would keep calling the handler on a destroyed
        // view.
        ServerManager.LeaderBoardLobbyEventer -= ServerManager_LeaderBoardLobbyEventer;
    }
    // Update is called once per frame
    private void Update()
    {

    }

    public void fbFriendTab()
    {
        GameUtil.Clear(container.transform);
        ISFSObject sfsobj = new SFSObject();
        sfsobj.PutUtfString("LEADERBOARD_TYPE", Types.FBFRIEND.ToString());
        ServerManager.Instance.lobbyLeaderBoardRequest(sfsobj);
    }

    public void dailyTab()
    {
        GameUtil.Clear(container.transform);
        ISFSObject sfsobj = new SFSObject();
        sfsobj.PutUtfString("LEADERBOARD_TYPE", Types.DAILY.ToString());
        ServerManager.Instance.lobbyLeaderBoardRequest(sfsobj);
    }
 
    public void weeklyTab()
    {
        GameUtil.Clear(container.transform);
        ISFSObject sfsobj = new SFSObject();
        sfsobj.PutUtfString("LEADERBOARD_TYPE", Types.WEEKLY.ToString());
        ServerManager.Instance.lobbyLeaderBoardRequest(sfsobj);
    }

    private void ServerManager_LeaderBoardLobbyEventer(ISFSObject sfsObject)
    {
        ISFSArray history = sfsObject.GetSFSArray("LEADERBOARD_HISTORY");
        emptyText.text = "";

        // An empty history shows the message, and the loop below then builds nothing.
        if (history.Count==0)
        {
            emptyText.text = "No record found!";
        }
        // Clearing here as well as in the tabs means each reply replaces the list, including the
        // first one from Start, which never clears.
        GameUtil.Clear(container.transform);

        for (int i = 0; i < history.Count; i++)
        {
            GameObject item = Instantiate(itemPrefab, container.transform.position, container.transform.rotation);
            item.transform.SetParent(container.transform); item.SetActive(true);
            // The item takes the container's x and y scale.
            item.transform.localScale = new Vector3(container.transform.localScale.x, container.transform.localScale.y, 1);
            ISFSObject data = history.GetSFSObject(i);

            item.GetComponent<LeaderBoardItem>().setData(data);

        }

    }

    public void setDateOnLeaderBoard(int day,int Lastday) {



        // Days back to this week's Monday, with Sunday (0) counted as 7. Wednesday gives 3 - 1 = 2
        // and Sunday gives 6.
        int diff = (System.DateTime.Now.DayOfWeek == 0 ? 7 : (int)System.DateTime.Now.DayOfWeek) - 1;
        DateTime monday = System.DateTime.Now.AddDays(-diff);           
        // The range starts day days after Monday and ends Lastday days later. With 0 and 6 it runs
        // from Monday to Sunday.
        DateTime date=monday.AddDays(day);
        DateTime endDate = date.AddDays(Lastday);

        DateText.text = date.ToShortDateString()+"--"+ endDate.ToShortDateString();

    }
    
}
