/*
 * Runs a five-tab tournament screen in which one tab looks selected and only its panel is shown.
 * Each click handler first calls deselectAllTab, which restyles every button as unselected and
 * hides all five panels. It then restyles the clicked button with selectTab and activates the
 * matching panel from the Panels group. The order matters: reversing it would hide the panel just
 * shown and reset the chosen tab's look.
 */
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using DG.Tweening;



public class TournaTabView : MonoBehaviour
{
    /// <summary>
    /// The five tab buttons; each needs a Text among its children, since the styling uses
    /// GetComponentInChildren&lt;Text&gt;() directly.
    /// </summary>
    public Button tourney, schedule, prize, tables, leaderBoard;
    public Sprite selectSprite, unselectSprite;
    public Color32 selectColor, unselectColor;
    public Panels panels;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void tourneyClick() {
        deselectAllTab();
        selectTab(tourney);
        panels.tourneyPanel.SetActive(true);
    }

    public void scheduleClick() {
        deselectAllTab();
        selectTab(schedule);
        panels.schedulePanel.SetActive(true);
    }

    public void prizeClick() {
        deselectAllTab();
        selectTab(prize);
        panels.prizePanel.SetActive(true);
    }

    public void tableClick() {
        deselectAllTab();
        selectTab(tables);
        panels.tablesPanel.SetActive(true);

    }

    public void leaderboardClick() {
        deselectAllTab();
        selectTab(leaderBoard);
        panels.leaderboardPanel.SetActive(true);
    }

    /// <summary>
    /// Resets all five buttons and hides all five panels, so the caller only has to turn one back
    /// on.
    /// </summary>
    public void deselectAllTab()
    {
        tourney.image.sprite = unselectSprite;
        schedule.image.sprite = unselectSprite;
        prize.image.sprite = unselectSprite;
        tables.image.sprite = unselectSprite;
        leaderBoard.image.sprite = unselectSprite;
        tourney.GetComponentInChildren<Text>().color   = unselectColor;
        schedule.GetComponentInChildren<Text>().color = unselectColor;
        prize.GetComponentInChildren<Text>().color = unselectColor;
        tables.GetComponentInChildren<Text>().color = unselectColor;
        leaderBoard.GetComponentInChildren<Text>().color = unselectColor;

        panels.tourneyPanel.SetActive(false);
        panels.schedulePanel.SetActive(false);
        panels.prizePanel.SetActive(false);
        panels.tablesPanel.SetActive(false);
        panels.leaderboardPanel.SetActive(false);
        
    }

    /// <summary>
    /// Changes only the given button's sprite and label color, never a panel.
    /// </summary>
    public void selectTab(Button button)
    {
        button.image.sprite = selectSprite;
        button.GetComponentInChildren<Text>().color = selectColor;
    }
    /// <summary>
    /// Serializable so the five panel references can be set in the Inspector as one grouped field.
    /// </summary>
    [System.Serializable]
    public class Panels
    {
        public GameObject tourneyPanel, schedulePanel, prizePanel, tablesPanel, leaderboardPanel;
    }
}
