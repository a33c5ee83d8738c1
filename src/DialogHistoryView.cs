/*
 * Builds a history table from GAME_HISTORY_LIST, a list of per-game arrays of player entries. The
 * first array sets the header names, and each array, including the first, becomes one numbered row
 * of GAME_COUNT values. A final Total row takes GAME_TOTAL_CHIPS from the first array. Every cell
 * is found by USER_NAME, so column order follows the header rather than each array's own order.
 */
using UnityEngine;
using UnityEngine.UI;


using System;
using Sfs2X;
using Sfs2X.Requests;
using Sfs2X.Entities.Data;

public class DialogHistoryView : MonoBehaviour
{

    public GameObject historyRowPref;
    public GameObject container;
    public GameObject headerView;
    public Text netValue;
    bool oddRow;

    void Start()
    {



    }

    // Update is called once per frame
    void Update()
    {

    }

    public void loadHistory(ISFSObject data)
    {

        ISFSArray array = data.GetSFSArray("GAME_HISTORY_LIST");
        // An empty list returns before clearing, so the previously shown table stays.
        if (array.Count == 0)
        {
            return;
        }

        GameUtil.Clear(container.transform);

        // The first array serves both as the header and as row 1 of the body.
        ISFSArray header = array.GetSFSArray(0);
        setHeaderData(header);
        GameObject clone = null;
        
        for (int i = 0; i < array.Size(); i++)
        {
            ISFSArray body = array.GetSFSArray(i);

            clone = Instantiate(historyRowPref,
                   container.transform.position,
                   container.transform.rotation);

            clone.transform.SetParent(container.transform);
            clone.transform.localScale = new Vector3(container.transform.localScale.x, container.transform.localScale.y, 1);
            clone.SetActive(true);

            // Rows are numbered from 1, so the first game shows as "1".
            GameUtil.findGameObject(clone, "Sno").GetComponent<Text>().text = (i + 1).ToString();
            for (int j = 0; j < header.Size(); j++)
            {

                // A player missing from this game's array gets a placeholder, so the cell shows
                // "-".
                ISFSObject entry = getObjectByUserName(header.GetSFSObject(j).GetUtfString("USER_NAME"), body);

                GameUtil.findGameObject(clone, "P"+(j+1)).GetComponent<Text>().text = entry.GetUtfString("GAME_COUNT");
            }

        }

        clone = Instantiate(historyRowPref,
                   container.transform.position,
                   container.transform.rotation);
        clone.transform.SetParent(container.transform);
        clone.transform.localScale = new Vector3(container.transform.localScale.x, container.transform.localScale.y, 1);
        clone.SetActive(true);

        GameUtil.findGameObject(clone, "Sno").GetComponent<Text>().text = "Total";
        for (int j = 0; j < header.Size(); j++)
        {

            // Totals are read from the first array's entries, not summed from the rows.
            ISFSObject entry = getObjectByUserName(header.GetSFSObject(j).GetUtfString("USER_NAME"), header);

            GameUtil.findGameObject(clone, "P"+(j+1)).GetComponent<Text>().text = entry.GetUtfString("GAME_TOTAL_CHIPS");
        }



    }
    private void setHeaderData(ISFSArray arr)
    {
        for (int i = 0; i < arr.Size(); i++)
        {
            ISFSObject isf = arr.GetSFSObject(i);
             // Header cells are found by names P1, P2 and so on, matching the row cells filled
             // above.
             Debug.Log("P" + (i + 1) + " "+ isf.GetUtfString("USER_FULL_NAME"));
            // A missing or blank USER_FULL_NAME shows the user name.
            GameUtil.findChildGameObject(headerView, "P" + (i + 1) ).GetComponent<Text>().text = 
            ((isf.GetUtfString("USER_FULL_NAME") ?? "").Trim() == "")? isf.GetUtfString("USER_NAME") :isf.GetUtfString("USER_FULL_NAME");
        }
    }
    /// <summary>
    /// Linear search where the first entry with a matching USER_NAME wins. With no match it returns
    /// an entry whose shown fields are "-", so callers always get a non-null object.
    /// </summary>
    private ISFSObject getObjectByUserName(string userName, ISFSArray arr)
    {
        for (int i = 0; i < arr.Size(); i++)
        {
            ISFSObject isf = arr.GetSFSObject(i);
            Debug.Log( userName +"="+ isf.GetUtfString("USER_NAME")); 
            if (userName == isf.GetUtfString("USER_NAME"))
            {
                return isf;
            }
        }
        Debug.Log("*****User Not Found***************************");
        ISFSObject placeholder = new SFSObject();
        placeholder.PutUtfString("GAME_UNIQUE_ID", "");
        placeholder.PutUtfString("USER_FULL_NAME", "-");
        placeholder.PutUtfString("USER_NAME", userName);
        placeholder.PutUtfString("GAME_COUNT", "-");
        placeholder.PutUtfString("GAME_TOTAL_CHIPS", "-");
        placeholder.PutUtfString("RESULT_TEXT", "-");

        return placeholder;
    }


}
