/*
 * Switches an account screen between five tabs, each a button paired with a panel. Every click
 * handler first calls deselectAllTab, which restyles all five buttons as unselected and hides all
 * five panels. It then calls selectTab on its own button and shows its own panel, so one panel is
 * visible after any click. deselectAllTab dereferences every button, panel and button label, so
 * each Inspector reference must be assigned or it throws.
 */
using UnityEngine;
using UnityEngine.UI;

public class AccountTabView : MonoBehaviour
{
   
    public Button idButton, pancardButton, bankDetailButton, varificationButton, upiButton;
    public Sprite selectSprite, unselectSprite;
    /// <summary>
    /// selectedColor and unselectedColor only color the button labels; the button image tint is set
    /// with fixed values in deselectAllTab and selectTab.
    /// </summary>
    public Color32 selectedColor = new Color32(32, 32, 32, 255), unselectedColor = new Color32(255, 255, 255, 255);


    
    /// <summary>
    /// Marked serializable so the five panel references are assigned in the Inspector as one
    /// grouped field.
    /// </summary>
    public Panels panels;
    [System.Serializable]
    public class Panels
    {
        public GameObject idPanel, pancardPanel, bankDetailPanel, varificationPanel, upiPanel;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void idClick()
    {
        // Order matters: deselectAllTab hides every panel, including this tab's own, so showing
        // the panel must come after it.
        deselectAllTab();
        selectTab(idButton);
        panels.idPanel.SetActive(true);

    }


    public void verificationClick()
    {
        deselectAllTab();
        selectTab(varificationButton);
        panels.varificationPanel.SetActive(true);

    }

    public void bankDetailClick()
    {
        deselectAllTab();
        selectTab(bankDetailButton);
        panels.bankDetailPanel.SetActive(true);
    }

    public void pancardClick()
    {
        deselectAllTab();
        selectTab(pancardButton);
        panels.pancardPanel.SetActive(true);

    }

    public void upiClick()
    {
        deselectAllTab();
        selectTab(upiButton);
        panels.upiPanel.SetActive(true);

    }
   

    /// <summary>
    /// Resets every tab rather than only the previously selected one, so no field tracks which tab
    /// is active.
    /// </summary>
    public void deselectAllTab()
    {
        idButton.image.sprite = unselectSprite;
        bankDetailButton.image.sprite = unselectSprite;
        pancardButton.image.sprite = unselectSprite;
        varificationButton.image.sprite = unselectSprite;
        upiButton.image.sprite = unselectSprite;

        // Color32 alpha runs from 0 to 255, so an alpha of 1 is about 0.4% opacity and leaves the
        // unselected image almost invisible.
        idButton.image.color = new Color32(0, 0, 0, 1);

        bankDetailButton.image.color = new Color32(0, 0, 0, 1);

        pancardButton.image.color = new Color32(0, 0, 0, 1);


        varificationButton.image.color = new Color32(0, 0, 0, 1);

        upiButton.image.color = new Color32(0, 0, 0, 1);



        // GetComponentInChildren searches the button and its children, so each button needs a Text
        // somewhere under it.
        idButton.GetComponentInChildren<Text>().color = unselectedColor;
        bankDetailButton.GetComponentInChildren<Text>().color = unselectedColor;
        pancardButton.GetComponentInChildren<Text>().color = unselectedColor;
        varificationButton.GetComponentInChildren<Text>().color = unselectedColor;
        upiButton.GetComponentInChildren<Text>().color = unselectedColor;

        panels.idPanel.SetActive(false);
        panels.bankDetailPanel.SetActive(false);
        panels.pancardPanel.SetActive(false);
        panels.varificationPanel.SetActive(false);
        panels.upiPanel.SetActive(false);
      
    }

    /// <summary>
    /// Only restyles the given button; hiding the others and showing a panel are left to the
    /// caller.
    /// </summary>
    public void selectTab(Button button)
    {
        button.image.sprite = selectSprite;
        button.GetComponentInChildren<Text>().color = selectedColor;
        // A white, fully opaque tint shows selectSprite in its own colors, replacing the
        // near-transparent tint set by deselectAllTab.
        button.image.color = new Color32(255, 255, 255, 255);

    }
}
