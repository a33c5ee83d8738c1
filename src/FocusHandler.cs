using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Turns select and deselect on a UI element into one onFocus(bool) event.
/// </summary>
public class FocusHandler : MonoBehaviour , ISelectHandler, IDeselectHandler
{
	public delegate void OnFocus(bool enable);
	public event OnFocus onFocus;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

	public void OnSelect(BaseEventData eventData)
	{
		
		// Invoked directly, so it throws if nobody has subscribed.
		onFocus(true);
	}
	
	
	public void OnDeselect(BaseEventData eventData)
	{
		
		onFocus(false);
	}

}
