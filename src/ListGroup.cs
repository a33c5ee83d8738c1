/*
 * Tracks which of this object's child rows are selected by tinting their Image components. In
 * single-select mode one row is highlighted at a time. In multi-select mode each click toggles a
 * row in or out of the selection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class ListGroup : MonoBehaviour
{
    public Color normalColor;
    public Color selectedColor;
    public bool multipleSelect;
    private ArrayList selectedRows;
    void Start()
    {
        selectedRows = new ArrayList();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void selectItem(GameObject go)
    {
        // In single-select mode every child is reset to normalColor first, so each child needs an
        // Image. In multi-select mode the loop breaks at once and other rows keep their tint.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (multipleSelect == false)
            {
                transform.GetChild(i).GetComponent<Image>().color = normalColor;
            }
            else
            {
                break;
            }

        }
        Image img = go.GetComponent<Image>();
  

        if (multipleSelect)
        {
            if (selectedRows.Contains(go))
            {
                img.color = normalColor;
                selectedRows.Remove(go);


            }
            else
            {
                img.color = selectedColor;
                selectedRows.Add(go);
            }



        }
        else
        {
            img.color = selectedColor;
            selectedRows.Clear();
            selectedRows.Add(go);
        }


    }

    /// <summary>
    /// Returns the live list, so changes made by the caller alter the selection. The list is null
    /// until Start has run.
    /// </summary>
    public ArrayList getSelectedRows()
    {
        return selectedRows;
    }
    public GameObject getSelectedRow()
    {

        if (selectedRows.Count > 0)
        {
            // In multi-select mode this is the earliest row still selected, since new selections
            // are appended.
            return ((GameObject)selectedRows[0]);
        }
        return null;
    }


}
