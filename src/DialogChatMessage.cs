/*
 * Runs the in-game chat panel. sendMessage and preFixChatSend pass text to the game controller,
 * and receiveMessage adds one row per incoming message for this room. Start queues a greeting with
 * an empty USER_NAME, and deleteChat holds real messages back until that first row exists.
 * delayWork then blanks the greeting's text and hides the blanked first row once a later row
 * exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using System;
using Sfs2X;
using Sfs2X.Requests;
using Sfs2X.Entities.Data;
using UnityEngine.EventSystems;
public class DialogChatMessage : MonoBehaviour
{

    public GameObject gamePlay;
    public GameObject messageContainer;
    public GameObject chatMessagePref;
    public InputField inputText;
    GameBoardController gbc;


    bool oddRow;

    /// <summary>
    /// Stays true until the first row has been blanked; while it is true, messages with a non-empty
    /// USER_NAME wait in receiveMessage.
    /// </summary>
    public bool deleteChat = true;

    void Start()
    {
        gbc = gamePlay.GetComponent<GameBoardController>();

        ISFSObject msg = new SFSObject();
        msg.PutUtfString("ROOM_NAME", gbc.getRoomName());
        msg.PutUtfString("USER_NAME", "");
        msg.PutUtfString("CHAT_MESSAGE", "Hi");

        // The greeting never goes to the server; it only creates the first, later hidden, row.
        Animations.Instance.StartCoroutine(receiveMessage(msg));
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnDestroy()
    {


    }
    public void sendMessage()
    {

        // Whitespace-only input is not sent, and the field is cleared only after a send.
        if (inputText.text.Trim() != "")
        {
            ISFSObject msg = new SFSObject();
            msg.PutUtfString("CHAT_MESSAGE", inputText.text);
            gbc.chatMessageRequest(msg);
            inputText.text = "";
        }







    }
    public IEnumerator receiveMessage(ISFSObject obj)
    {
        // Waits until Start has set the controller, since messages can arrive before then, and a
        // real message also until delayWork has blanked the greeting row, so its row comes after it.
        yield return new WaitWhile(() => gbc == null || (deleteChat && obj.GetUtfString("USER_NAME") != ""));
        // Messages for any other room are dropped without a row.
        if (gbc.getRoomName() != obj.GetUtfString("ROOM_NAME"))
        {

            yield break;


        }
        string fullName = obj.GetUtfString("USER_FULL_NAME");


        // Shows the trimmed full name, or the user name when the full name is missing or blank.
        string shownName = (fullName == null || fullName.Trim() == "") ? obj.GetUtfString("USER_NAME") : fullName.Trim();
        string msg = obj.GetUtfString("CHAT_MESSAGE");
        // The time is the local time of receipt in 12-hour "hh:mm" form, with no AM/PM marker.
        string time = DateTime.Now.ToString("hh:mm");
        GameObject clone = null;




        clone = Instantiate(chatMessagePref,
                   messageContainer.transform.position,
                   messageContainer.transform.rotation);

        clone.transform.SetParent(messageContainer.transform);
        clone.SetActive(true);
        clone.transform.localScale = new Vector3(messageContainer.transform.localScale.x, messageContainer.transform.localScale.y, 1);

        GameUtil.findGameObject(clone, "UserName").GetComponent<Text>().text = shownName;
        GameUtil.findGameObject(clone, "MessageForChat").GetComponent<Text>().text = msg;
        GameUtil.findGameObject(clone, "Time").GetComponent<Text>().text = time;
        clone.SetActive(true);


        messageContainer.transform.parent.parent.GetComponent<ScrollRect>().verticalScrollbar.value = 0;
        // Scrolling is done again one frame later, because the new row's layout is not settled in
        // this frame.
        Animations.Instance.StartCoroutine(delayWork(clone));





    }
    IEnumerator delayWork(GameObject go)
    {

        yield return new WaitForSeconds(0.0f);
        messageContainer.transform.parent.parent.GetComponent<ScrollRect>().verticalScrollbar.value = 0;
        // Only the first row built, the greeting, has its text blanked; clearing the flag releases
        // the waiting real messages.
        if (deleteChat)
        {
            GameUtil.findGameObject(go, "MessageForChat").GetComponent<Text>().text = "";
            deleteChat = false;
        }
        // Only the first child is checked, and it is hidden only when its text is empty, so real
        // message rows stay visible.
        if (messageContainer.transform.childCount > 1)
        {
            Text tx = GameUtil.findGameObject(messageContainer.transform.GetChild(0).gameObject, "MessageForChat").GetComponent<Text>();
            
            if (tx.text == "")
            {
                messageContainer.transform.GetChild(0).gameObject.SetActive(false);
            }

        }
    }
    /// <summary>
    /// Sends the text of the clicked preset button, read from the Text inside the currently
    /// selected UI object, and then hides this panel.
    /// </summary>
    public void preFixChatSend()
    {
        string msg = EventSystem.current.currentSelectedGameObject.GetComponentInChildren<Text>().text;
        ISFSObject request = new SFSObject();
        request.PutUtfString("CHAT_MESSAGE", msg);
        gbc.chatMessageRequest(request);
        this.gameObject.SetActive(false);

    }




}
