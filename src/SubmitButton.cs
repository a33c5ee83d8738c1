using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Button whose keyboard submit does nothing, so Enter is left to RootSubmitHandler alone.
/// </summary>
public class SubmitButton : Button
{
    // Start is called before the first frame update
    
	void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    public override void OnSubmit(UnityEngine.EventSystems.BaseEventData eventData)
    {
        
    }

    public void submitCall()
	{
		onClick.Invoke();
		Debug.Log("Submit Calleddddddddddddddddddddd");
	}
}
