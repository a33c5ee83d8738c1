/*
 * Appends table chat messages to a scrolling list while this object exists, subscribing to
 * ServerManager.TabletMessageEventer in Start and unsubscribing in OnDestroy. Messages for other
 * rooms are ignored; each kept one becomes a text row stamped with the local time and the sender's
 * name, and every second row is recoloured black.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI; 
using Image = UnityEngine.UI.Image;

public class DialogTableMessage : MonoBehaviour
{
    public GameObject gamePlay;
    public GameObject messageContainer;
    public GameObject chatMessagePref;

    private GameBoardController gbc;
    
    private bool oddRow = false;
    void Start()
    {
        gbc = gamePlay.GetComponent<GameBoardController>();
        // Depends on gbc being set on the line above, since receiveMessage compares room names
        // through it.
        ServerManager.TabletMessageEventer += receiveMessage;
    }

    void Update()
    {
    }

    public void OnDestroy()
    {
        ServerManager.TabletMessageEventer -= receiveMessage;
    }

    public void receiveMessage(Sfs2X.Entities.Data.ISFSObject obj)
    {
        // Only messages whose ROOM_NAME matches the controller's current room are shown.
        if (gbc.getRoomName() != obj.GetUtfString("ROOM_NAME"))
        {
            return;
        }
        
        var fullname = obj.GetUtfString("USER_FULL_NAME");
        // A blank or whitespace-only full name falls back to the user name.
        string name = fullname.Trim() == "" ? obj.GetUtfString("USER_NAME") : fullname.Trim();
        string message = obj.GetUtfString("MESSAGE");
        // "hh" is a 12-hour clock, so 14:05 shows as 02:05.
        string messageTime = System.DateTime.Now.ToString("hh:mm");
        GameObject row = null;

        
        row = Instantiate(chatMessagePref, messageContainer.transform.position, messageContainer.transform.rotation);

        row.transform.SetParent(messageContainer.transform);
        row.SetActive(true);
        row.transform.localScale = new Vector3(messageContainer.transform.localScale.x, messageContainer.transform.localScale.y, 1);
        row.GetComponent<Text>().text = "[" + messageTime + "] " + name + ": " + message;
        row.SetActive(true);

        // Rows alternate: the first keeps the prefab colour, the second turns black, and so on.
        if (oddRow)
        {
            Color color= row.GetComponent<Text>().color;
            color =new Color(0f,0f,0f,1f);
            row.GetComponent<Text>().color = color;
        }
        oddRow = !oddRow;
        // The ScrollRect is expected two levels above the container. The value is set now and
        // again after 0.2 s, so it also holds once the new row has been laid out.
        messageContainer.transform.parent.parent.GetComponent<ScrollRect>().verticalScrollbar.value=0;
        Animations.Instance.StartCoroutine(delayWork());
        
    }
     
     
    System.Collections.IEnumerator delayWork()
    {
        yield return new WaitForSeconds(0.2f);
        if (messageContainer != null)
        {
            messageContainer.transform.parent.parent.GetComponent<ScrollRect>().verticalScrollbar.value=0;
        }
    }
}
