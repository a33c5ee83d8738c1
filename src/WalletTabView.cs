/*
 * Switches a three-tab wallet screen between deposit, withdraw and history. Each click handler
 * resets all three buttons and hides every panel through deselectAllTab, then restyles the clicked
 * button and shows its panel. The reset must come first, since it deactivates every panel,
 * including the one about to be shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class WalletTabView : MonoBehaviour
{
    public Button depositButton, withdrawButton, historyButton;
    public Sprite selectSprite, unselectSprite;
    /// <summary>
    /// Serializable so the three panel references appear grouped in the Inspector.
    /// </summary>
    [System.Serializable]
    public class Panels
    {
        public GameObject depositPanel, withdrawPanel, historyPanel;
    }

    public Panels panels;

    public Color32 selectedColor = new Color32(32, 32, 32, 255);
    public Color32 unselectedColor = new Color32(255, 255, 255, 255);
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void depositClick()
    {
        deselectAllTab();
        selectTab(depositButton);
        panels.depositPanel.SetActive(true);
    }

    public void withdrawClick()
    {
        deselectAllTab();
        selectTab(withdrawButton);
        panels.withdrawPanel.SetActive(true);
    }

    public void historyClick()
    {
        deselectAllTab();
        selectTab(historyButton);
        panels.historyPanel.SetActive(true);
    }

    public void deselectAllTab()
    {
        depositButton.image.sprite = unselectSprite;
        withdrawButton.image.sprite = unselectSprite;
        historyButton.image.sprite = unselectSprite;

        // An alpha of 1 out of 255 leaves unselected button images almost transparent; selectTab
        // restores opaque white for the chosen one.
        withdrawButton.image.color = new Color32(0, 0, 0, 1);
        historyButton.image.color = new Color32(0, 0, 0, 1);
        depositButton.image.color = new Color32(0, 0, 0, 1);

        depositButton.GetComponentInChildren<Text>().color = unselectedColor;
        withdrawButton.GetComponentInChildren<Text>().color = unselectedColor;
        historyButton.GetComponentInChildren<Text>().color = unselectedColor;
        panels.depositPanel.SetActive(false);
        panels.withdrawPanel.SetActive(false);
        panels.historyPanel.SetActive(false);
    }

    /// <summary>
    /// Changes only the button's look; showing the matching panel is left to the caller.
    /// </summary>
    public void selectTab(Button button)
    {
        button.image.sprite = selectSprite;
        button.GetComponentInChildren<Text>().color = selectedColor;
        button.image.color = new Color32(255, 255, 255, 255);
    }
}
