using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Enter presses the first active, interactable SubmitButton found under this object.
/// </summary>
public class RootSubmitHandler : MonoBehaviour
{
	ArrayList childButtons;
    // Start is called before the first frame update
    void Start()
    {
        childButtons = new ArrayList();
        findButtons();
    }

	private void findButtons()
	{
		Transform[] list = gameObject.GetComponentsInChildren<Transform>(true);
		Debug.Log("Total Child=" + list.Length);
        foreach (var item in list)
        {
        	SubmitButton button = item.GetComponent<SubmitButton>();
        	if( button != null)
        	{
        		// Inserting at the front reverses hierarchy order, so the deepest or last button
        		// in the hierarchy wins.
        		childButtons.Insert(0,button);
        	}
        }
	}

    // Update is called once per frame
    void Update()
    {
		// GetKeyDown is true only on the frame the key goes down, so a held Enter calls the button
		// once.
		if (Input.GetKeyDown(KeyCode.Return))
		{
            for (int i = 0; i < childButtons.Count; i++)
            {
                if(((SubmitButton)childButtons[i]).gameObject.activeInHierarchy && ((SubmitButton)childButtons[i]).IsInteractable())
    			{
    					
    					((SubmitButton)childButtons[i]).onClick.Invoke();
    				break;
    			}
            }
			
		}
    }
}
