/*
 * Wraps one card's values for exchange with a SmartFoxServer object: setData reads the card keys
 * into the public fields, and getData writes the fields back into the held object and returns that
 * same instance, not a new one.
 */
using UnityEngine;

using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Entities;
using Sfs2X.Logging;
using Sfs2X.Requests;
using Sfs2X.Util;

public class CardProperty : MonoBehaviour
{
    public string cardNo;
    public int cardSuit;
    public int cardValue;
    public string cardDrawType;
    public string index = null;
    public string userName="NONE";
    public ISFSObject data;

    // Start is called before the first frame update
    void Start()
    {
        // If setData is called right after instantiation, Start runs later and replaces data with
        // an empty object; the fields keep their values, and getData writes them back.
        data = new SFSObject();
    }
    // Update is called once per frame
    void Update()
    {
        
    }

    public void setData(ISFSObject data )
    {
        this.data = data;
        cardNo = data.GetUtfString("CARD_RESOURCE_VALUE");
        cardDrawType = data.GetUtfString("CARD_DRAW_TYPE");
        // A null USER_NAME becomes "NONE", matching the field's default.
        userName = data.GetUtfString("USER_NAME")==null?"NONE": data.GetUtfString("USER_NAME");
        cardSuit = data.GetInt("CARD_SUIT");
        cardValue = data.GetInt("CARD_VALUE");
        index=data.GetUtfString("CARD_INDEX");
    }

    public ISFSObject getData()
    {
        // Covers a call made before Start has created the object.
        if(data == null)
            data = new SFSObject();
        data.PutUtfString("CARD_RESOURCE_VALUE", cardNo);
        data.PutUtfString("CARD_DRAW_TYPE", cardDrawType);
        data.PutUtfString("USER_NAME", userName);
        data.PutInt("CARD_SUIT", cardSuit);
        data.PutInt("CARD_VALUE", cardValue);
        data.PutUtfString("CARD_INDEX", index);
        return data;
    }
}
