using UnityEngine;


/// <summary>
/// Holds the add buttons for card groups; showAddButtons currently has no effect.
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

    }



}
