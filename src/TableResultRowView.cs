/*
 * Fills one row of a game result table. setData writes the player's name, counts, chips, result
 * text, dealer badge and win marker, then lays out up to six card groups for a player whose status
 * is not ACTIVE. makeGroup clones the cardsContainer template once for each non-empty group and
 * fills it with card prefabs whose sprites come from GameUtil.loadCard with the cut joker. It then
 * sizes the group to its card count. The shared count field caps the whole row at 13 cards across
 * all groups.
 */
using DG.Tweening;
using Sfs2X.Entities.Data;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TableResultRowView : MonoBehaviour {
    public GameObject col1;
    public Text counts;
    public Text totalChips;
    public Text resultText;
    public Text cardText;
    public GameObject resultWin;
    public GameObject resultWinText;
    public GameObject cardsContainer;

    /// <summary>
    /// Card prefab, cloned once for each card shown.
    /// </summary>
    public GameObject preFabsCardBack55;

    Text userName;
    GameObject dealerImage;

    ISFSObject data;
    /// <summary>
    /// Cards placed so far in this row. setData resets it before building groups, and makeGroup
    /// checks it.
    /// </summary>
    int count = 0;
    // Use this for initialization
    void Awake() {

    }

    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// The name falls back to the masked USER_NAME when the full name is null, empty or whitespace.
    /// </summary>
    public void setData(ISFSObject data, ISFSObject cutJoker, bool isAllDroped = false) {
        if (cardsContainer == null) {
            new WaitForSeconds(0.5f);
        }
        dealerImage = GameUtil.findGameObject(col1, "Dealer");

        userName = GameUtil.findGameObject(col1, "Name").GetComponent<Text>();
        this.data = data;
        String name = data.GetUtfString("USER_FULL_NAME");

        userName.text
            = (name == null || name.Trim() == "") ?
            GameUtil.mobileNoMasking(data.GetUtfString("USER_NAME"))
            : name;

        counts.text = data.GetUtfString("GAME_COUNT");
        totalChips.text = data.GetUtfString("GAME_TOTAL_CHIPS");
        resultText.text = data.GetUtfString("RESULT_TEXT");
        string winner = data.GetUtfString("GAME_WINNER");

        // Only the exact string "TRUE" shows the dealer badge.
        dealerImage.SetActive((data.GetUtfString("IS_DEALER") == "TRUE" ? true : false));
        // A WINNER status shows the win marker and hides the text result; any other status does
        // the reverse.
        if (data.GetUtfString("USER_STATUS") == "WINNER") {
            resultWin.SetActive(true);
            resultWinText.SetActive(false);
        }
        else {
            resultWin.SetActive(false);
            resultWinText.SetActive(true);
        }
        String result = resultText.text;
        result.ToLower();
        // An ACTIVE player gets a waiting message instead of the card area, and no groups are
        // built for them.
        if (data.GetUtfString("USER_STATUS") == "ACTIVE") {
            cardText.text = "Waiting for update...";
            cardsContainer.transform.parent.gameObject.SetActive(false);
            cardText.gameObject.SetActive(true);
        }
        else {
            cardsContainer.transform.parent.gameObject.SetActive(true);
            cardText.gameObject.SetActive(false);
        }    

        if (data.GetUtfString("USER_STATUS") != "ACTIVE") {

            // Groups are built in key order from GROUP_1 to GROUP_6, so earlier groups claim cards
            // first under the 13-card cap.
            ISFSObject resultGroups = data.GetSFSObject("CARDS_FOR_RESULT");

            ISFSArray group1 = resultGroups.GetSFSArray("GROUP_1");
            ISFSArray group2 = resultGroups.GetSFSArray("GROUP_2");
            ISFSArray group3 = resultGroups.GetSFSArray("GROUP_3");
            ISFSArray group4 = resultGroups.GetSFSArray("GROUP_4");
            ISFSArray group5 = resultGroups.GetSFSArray("GROUP_5");
            ISFSArray group6 = resultGroups.GetSFSArray("GROUP_6");
            count = 0;

            makeGroup(GameUtil.arrayListFromIsfsArray(group1), cutJoker);
            makeGroup(GameUtil.arrayListFromIsfsArray(group2), cutJoker);
            makeGroup(GameUtil.arrayListFromIsfsArray(group3), cutJoker);
            makeGroup(GameUtil.arrayListFromIsfsArray(group4), cutJoker);
            makeGroup(GameUtil.arrayListFromIsfsArray(group5), cutJoker);
            makeGroup(GameUtil.arrayListFromIsfsArray(group6), cutJoker);
        }
    }

    /// <summary>
    /// Each call adds one clone of the template under the template's parent and finally empties the
    /// list passed in. An empty list returns at once.
    /// </summary>
    public void makeGroup(ArrayList list, ISFSObject cutJoker) {
        // No group is made once the 13-card cap is reached.
        if (list.Count == 0 || count >= 13) {
            return;
        }
        GameObject parent = cardsContainer.transform.parent.gameObject;
        parent.GetComponent<HorizontalLayoutGroup>().enabled = true;
        GameObject group = Instantiate(cardsContainer,
            cardsContainer.transform.position,
            cardsContainer.transform.rotation);
        group.transform.SetParent(parent.transform);
        group.SetActive(true);
        group.transform.localScale = cardsContainer.transform.localScale;
        group.GetComponent<HorizontalLayoutGroup>().enabled = true;

        // Removes any children copied from the template so the clone holds only the new cards.
        for (int c = 0; c < group.transform.childCount; c++) {
            Destroy(group.transform.GetChild(c).gameObject);
        }
        // Cards past the 13th are skipped, and the group width below counts only the cards placed.
        int first = count;
        for (int i = 0; i < list.Count && count < 13; i++) {
            count++;
            GameObject card = Instantiate(preFabsCardBack55);
            card.transform.SetParent(group.transform);
            card.SetActive(true);

            CardProperty cp = card.GetComponent<CardProperty>();

            //put data into cp comming from data
            cp.setData((ISFSObject)list[i]);

            Image img = card.GetComponent<Image>();
            Sprite sprite = GameUtil.loadCard(cp, cutJoker);
            img.sprite = sprite;
            // A one-card group is set to width 31.4. The width set after the loop gives the same
            // value: 1 × 13.4 + 18 = 31.4.
            if (list.Count == 1) {// mean a joker
                RectTransform rt = group.GetComponent<RectTransform>();
                Vector2 size = rt.sizeDelta;
                Debug.Log(group.transform.childCount + "Size Delta=" + (group.transform.childCount * 13.4f + 18));
                rt.sizeDelta = new Vector2(31.4f, size.y);
            }
        }

        RectTransform rectTransform = group.GetComponent<RectTransform>();
        Vector2 sizeDelta = rectTransform.sizeDelta;
        // Width is 13.4 per placed card plus 18, so three cards give 3 × 13.4 + 18 = 58.2.
        rectTransform.sizeDelta = new Vector2((count - first) * 13.4f + 18f, sizeDelta.y);
        // Empties the caller's list; setData builds a fresh list for each call.
        list.Clear();

    }
}
