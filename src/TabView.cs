using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A strip of tab buttons: the selected tab shows selectedImage, the others unSelectedImage. What
/// a tab shows is opened by its own click handler (e.g. LobbyView.cashPoolOpen). instance is the
/// strip enabled last, so a dialog carrying a strip makes it current when it opens.
/// </summary>
public class TabView : MonoBehaviour
{
    public static TabView instance;

    public Image[] tabs;
    public Sprite selectedImage;
    public Sprite unSelectedImage;

    private int selectedIndex = 0;

    private void Start()
    {
        for (int i = 0; i < tabs.Length; i++)
        {
            int index = i;
            Button button = tabs[i].GetComponent<Button>();
            if (button != null)
            {
                button.onClick.AddListener(delegate
                {
                    select(index);
                });
            }
        }
    }

    private void OnEnable()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public void select(int index)
    {
        selectedIndex = index;
        for (int i = 0; i < tabs.Length; i++)
        {
            tabs[i].sprite = (i == index) ? selectedImage : unSelectedImage;
        }
    }

    /// <summary>
    /// Re-applies the selected tab's look, e.g. after its dialog was shown again.
    /// </summary>
    public void activeTabOnLeftMenuHandleClick()
    {
        select(selectedIndex);
    }
}
