/*
 * Static helpers with no shared state: masking a phone number, grouping card GameObjects into
 * joker and suit lists kept in insertion order, searching and clearing Transform hierarchies,
 * converting Sfs2X arrays and epoch milliseconds, copying same-named properties by reflection,
 * picking a card sprite from Resources, and UTF-8 Base64 conversion. No call order is required.
 * milliSecond produces values that the dateTimeFromMilliSeconds overloads turn back into a
 * DateTime.
 */
using System.Collections;
using System.Text;
using System.Reflection;
using UnityEngine;
using DG.Tweening;
using Sfs2X.Entities.Data;
using System;

/// <summary>
/// Some common utility functions for the game
/// </summary>
public static class GameUtil
{
    /// <summary>
    /// Keeps characters 0-1, 4-5 and 8 onward and puts XX in place of 2-3 and 6-7, so 9876543210
    /// becomes 98XX54XX10. Null or a string shorter than 10 characters is returned unchanged.
    /// </summary>
    public static string mobileNoMasking(string mobno)
    {
        string pmob = mobno;
        if (mobno != null && mobno.Length >= 10)
        {
            pmob = mobno.Substring(0, 2);
            pmob += "XX";
            pmob += mobno.Substring(4, 2);
            pmob += "XX";
            pmob += mobno.Substring(8);       

        }
        return pmob;     
    }
    /// <summary>
    /// Buckets each card by the first of j, h, d, s, c found in its lower-cased code, so a code
    /// holding both j and h counts as a joker. Codes with none of these letters are dropped.
    /// Returns five ArrayLists of GameObjects in the order jokers, hearts, diamonds, spades, clubs.
    /// </summary>
    public static ArrayList sortCards(GameObject[] cardGameObjects)
    {
        ArrayList jokerList = new ArrayList();
        ArrayList hartList = new ArrayList();
        ArrayList diamondList = new ArrayList();
        ArrayList spadeList = new ArrayList();
        ArrayList clubList = new ArrayList();

        for (int i = 0; i < cardGameObjects.Length; i++)
        {
            string cardNo = cardGameObjects[i].GetComponent<CardProperty>().cardNo;
            if (cardNo.ToLower().Contains("j"))
            {
                if (jokerList.Count == 0)
                {
                    jokerList.Add(cardGameObjects[i]);
                }
                else
                {
                    int j;
                    for (j = 0; j < jokerList.Count; j++)
                    {
                        string c = ((GameObject)jokerList[j]).GetComponent<CardProperty>().cardNo;
                        // A joker goes before the first entry whose code compares greater, so
                        // jokers stay in ascending string order.
                        if (c.CompareTo(cardNo) > 0)
                        {
                            jokerList.Insert(j, cardGameObjects[i]);
                            break;
                        }
                    }
                    // Reaching the end without an insert means no greater code was found, so the
                    // card is appended.
                    if (j == jokerList.Count)
                    {
                        jokerList.Add(cardGameObjects[i]);
                    }
                }
            }
            else if (cardNo.ToLower().Contains("h"))
            {
                int j;
                for (j = 0; j < hartList.Count; j++)
                {
                    string c = ((GameObject)hartList[j]).GetComponent<CardProperty>().cardNo;
                    // Only codes of equal length are compared. A card goes before the first
                    // same-length code that sorts after it, or is appended if there is none.
                    if (cardNo.CompareTo(c) < 0 && cardNo.Length == c.Length)
                    {
                        hartList.Insert(j, cardGameObjects[i]);
                        break;
                    }
                }
                if (j == hartList.Count)
                {
                    hartList.Add(cardGameObjects[i]);
                }
            }
            else if (cardNo.ToLower().Contains("d"))
            {
                int j;
                for (j = 0; j < diamondList.Count; j++)
                {
                    string c = ((GameObject)diamondList[j]).GetComponent<CardProperty>().cardNo;
                    if (cardNo.CompareTo(c) < 0 && cardNo.Length == c.Length)
                    {
                        diamondList.Insert(j, cardGameObjects[i]);
                        break;
                    }
                }
                if (j == diamondList.Count)
                {
                    diamondList.Add(cardGameObjects[i]);
                }
            }
            else if (cardNo.ToLower().Contains("s"))
            {
                int j;
                for (j = 0; j < spadeList.Count; j++)
                {
                    string c = ((GameObject)spadeList[j]).GetComponent<CardProperty>().cardNo;
                    if (cardNo.CompareTo(c) < 0 && cardNo.Length == c.Length)
                    {
                        spadeList.Insert(j, cardGameObjects[i]);
                        break;
                    }
                }
                if (j == spadeList.Count)
                {
                    spadeList.Add(cardGameObjects[i]);
                }
            }
            else if (cardNo.ToLower().Contains("c"))
            {
                int j;
                for (j = 0; j < clubList.Count; j++)
                {
                    string c = ((GameObject)clubList[j]).GetComponent<CardProperty>().cardNo;
                    if (cardNo.CompareTo(c) < 0 && cardNo.Length == c.Length)
                    {
                        clubList.Insert(j, cardGameObjects[i]);
                        break;
                    }
                }
                if (j == clubList.Count)
                {
                    clubList.Add(cardGameObjects[i]);
                }
            }
        }
        ArrayList sortedCardList = new ArrayList();
        sortedCardList.Add(jokerList);
        sortedCardList.Add(hartList);
        sortedCardList.Add(diamondList);
        sortedCardList.Add(spadeList);
        sortedCardList.Add(clubList);
        return sortedCardList;
    }

    /// <summary>
    /// Searches depth-first through descendants, inactive ones included, including parent itself,
    /// and returns the first name match. A null argument gives null.
    /// </summary>
    public static GameObject findGameObject(GameObject parent, string name)
    {
        if ((parent == null) || (name == null))
        {
            return null;
        }
        GameObject go = null;
        Transform[] comps = parent.GetComponentsInChildren<Transform>(true);
        foreach (Transform t in comps)
        {
            if (t.gameObject.name == name)
            {
                go = t.gameObject;
                break;
            }
        }
        return go;
    }

    /// <summary>
    /// Looks only at direct children, in sibling order, and returns the first name match or null.
    /// parent must not be null.
    /// </summary>
    public static GameObject findChildGameObject(GameObject parent, string name)
    {
        GameObject go = null;
        Transform par = parent.transform;
        int childCnt = par.childCount;
        for (int i = 0; i < childCnt; i++)
        {
            Transform possibleTarget = par.GetChild(i);
            if (possibleTarget.gameObject.name == name)
            {
                go = possibleTarget.gameObject;
                break;
            }
        }
        return go;
    }

    /// <summary>
    /// Object.Destroy takes effect at the end of the frame, so the children are still listed under
    /// transform until then. The same transform is returned for chaining.
    /// </summary>
    public static Transform Clear(Transform transform)
    {
        foreach (Transform child in transform)
        {
            UnityEngine.Object.Destroy(child.gameObject);
        }
        return transform;
    }

    /// <summary>
    /// Reads each element with GetSFSObject in index order. An empty array gives an empty list.
    /// </summary>
    public static ArrayList arrayListFromIsfsArray(ISFSArray array)
    {
        ArrayList list = new ArrayList();
        for (int i = 0; i < array.Size(); i++)
        {
            list.Add(array.GetSFSObject(i));
        }
        return list;
    }
    /// <summary>
    /// Current UTC time as milliseconds since the Unix epoch, with the fraction cut off by the
    /// cast.
    /// </summary>
    public static long milliSecond()
    {
        var epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        return (long)((System.DateTime.UtcNow - epochStart).TotalSeconds * 1000);
    }
    public static DateTime dateTimeFromMilliSeconds(long milliSeconds)
    {
        return dateTimeFromMilliSeconds(milliSeconds + "");
    }
    /// <summary>
    /// Parses the text as a double in the current culture and adds it to the Unix epoch as a
    /// DateTime of Unspecified kind. For example, 86400000 gives one day after the epoch.
    /// </summary>
    public static DateTime dateTimeFromMilliSeconds(string milliSeconds)
    {
        TimeSpan time = TimeSpan.FromMilliseconds(Convert.ToDouble(milliSeconds + ""));
        return new DateTime(1970, 1, 1) + time;
    }
    /// <summary>
    /// For each public property of S, every property of T with the same name is set to S's value
    /// through its setter. Matching is by name only.
    /// </summary>
    public static void CopyTo(this object S, object T)
    {
        foreach (PropertyInfo pS in S.GetType().GetProperties())
        {
            foreach (PropertyInfo pT in T.GetType().GetProperties())
            {
                if (pT.Name != pS.Name) continue;
                pT.GetSetMethod().Invoke(T, new object[] { pS.GetGetMethod().Invoke(S, null) });
            }
        }
    }



    /// <summary>
    /// Returns cardBack when either argument is null. Otherwise, a card whose cardValue equals the
    /// cut joker's CARD_VALUE loads from smjoker, and any other card loads from sm, both by cardNo.
    /// Resources.Load gives null if no sprite is found.
    /// </summary>
    public static Sprite loadCard(CardProperty cp, ISFSObject cutJoker, Sprite cardBack = null)
    {
        if (cp == null || cutJoker == null)
        {
            return cardBack;
        }
        string path;
        // When the resource value contains J, CARD_VALUE 14 is written into the caller's object,
        // so cards with cardValue 14 then match.
        if (cutJoker.GetUtfString("CARD_RESOURCE_VALUE").Contains("J"))
        {
            cutJoker.PutInt("CARD_VALUE", 14);
        }

        if (cutJoker.GetInt("CARD_VALUE") == cp.cardValue)
        {
            path = "smjoker/" + cp.cardNo;
        }
        else
        {
            path = "sm/" + cp.cardNo;
        }
        return Resources.Load(path, typeof(Sprite)) as Sprite;
    }

    /// <summary>
    /// Null or empty input is returned as is. Otherwise the UTF-8 bytes are encoded, so hi becomes
    /// aGk=.
    /// </summary>
    public static string ToBase64Encode(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }
        return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(text));
    }
    /// <summary>
    /// Convert.FromBase64String throws FormatException on text that is not valid Base64.
    /// </summary>
    public static string ToBase64Decode(string base64EncodedText)
    {
        if (string.IsNullOrEmpty(base64EncodedText))
        {
            return base64EncodedText;
        }
        return System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(base64EncodedText));
    }
}
