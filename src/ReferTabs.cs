/*
 * Switches between the refer, rewards and invites panels when the toggle group changes: all three
 * are hidden, then one is shown according to the name of the active toggle's GameObject. A toggle
 * with any other name leaves every panel hidden.
 */
using UnityEngine;

public class ReferTabs : MonoBehaviour
{
    // Start is called before the first frame update
    public BetterToggleGroup toggleGroup;
    public GameObject referPanel, myRewardPanel, myInvitePanel;
    void Start()
    {
        toggleGroup.OnChange += ToggleGroup_OnChange;
        
    }

    private void ToggleGroup_OnChange(UnityEngine.UI.Toggle newActive)
    {
        referPanel.SetActive(false);
        myRewardPanel.SetActive(false);
        myInvitePanel.SetActive(false);

        switch (newActive.name)
        {
            case "ReferNow":
                referPanel.SetActive(true);
                break;
            case "MyReward":
                myRewardPanel.SetActive(true);
                break;
            case "MyInvite":
                myInvitePanel.SetActive(true);
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
