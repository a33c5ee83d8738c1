using UnityEngine;
using UnityEngine.EventSystems;

public class CardClick : MonoBehaviour, IPointerClickHandler
{
    public delegate void OnCardClickEvent(GameObject card);

    public static event OnCardClickEvent OnCardClickEventer;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Tells all subscribers which card object was clicked. Turning this component off stops the
    /// event.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if(OnCardClickEventer!= null)
        {
            OnCardClickEventer(this.gameObject);
        }
    }
}
