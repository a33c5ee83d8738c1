using UnityEngine;


/// <summary>
/// Holds the add buttons for card groups: one per other non-empty group of the selected card.
/// </summary>
public class AddGroupView : MonoBehaviour
{
    public GameObject superContainer;
    public GameObject[] addButtons;


    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void showAddButtons( GameObject cardSelected )
    {
        for (int i = 0; i < addButtons.Length; i++)
        {
            Transform group = i < superContainer.transform.childCount ? superContainer.transform.GetChild(i) : null;
            addButtons[i].SetActive(group != null && group.childCount > 0 && group != cardSelected.transform.parent);
        }
    }



}
