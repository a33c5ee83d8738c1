/*
 * Extends ToggleGroup with an OnChange event that reports the newly active toggle. Start hooks
 * each direct child Toggle present at that moment, so toggles added later raise nothing. Each hook
 * ignores the off change and passes the group's first active toggle to DoOnChange.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


public class BetterToggleGroup : ToggleGroup
{

	public delegate void ChangedEventHandler( Toggle newActive );
	public event ChangedEventHandler OnChange;
	
	
	public void Start()
	{
		// Get all children transforms.
		foreach(Transform child in this.gameObject.transform)
		{
			Toggle t = child.gameObject.GetComponent<Toggle>();
			if(t!=null)
			{
				t.onValueChanged.AddListener
				(
				    ( isSelected ) =>
			        {
						// A switch fires off for the old toggle and on for the new one; only the
						// on change raises OnChange, so one switch gives one event.
						if(!isSelected)
						{
							return;
						}
						DoOnChange(Active());
				    }
				);
			}
		}
		
	}

	public Toggle Active()
	{
		// Returns null when no toggle in the group is on.
		return ActiveToggles().FirstOrDefault();
	}

	protected virtual void DoOnChange( Toggle newactive )
	{
		// Copying the event to a local first means a handler removed on another thread cannot turn
		// it null between the check and the call.
		ChangedEventHandler handler = OnChange;
		if(handler!=null)
		{
			handler(newactive);
		}
		
	}

	/// <summary>
	/// Sets every direct child toggle whose name matches; it returns true even when nothing matched.
	/// </summary>
	public bool select(string toggleName)
	{
		foreach(Transform child in this.gameObject.transform)
		{
			Toggle t = child.gameObject.GetComponent<Toggle>();
			if(t!=null && t.name==toggleName)
			{
				t.isOn = true;
			}
		}
		return true;
	}
}
