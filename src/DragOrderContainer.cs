using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
/// <summary>
/// Reorders cards in the hand: the card is moved when the pointer enters, not when it is dropped.
/// </summary>
public class DragOrderContainer : MonoBehaviour, IDropHandler, IPointerEnterHandler
{
    public delegate void DropCardEvent();
    public static event DropCardEvent DropCardEventer;
    public static GameObject objectBeingDragged { get; set; }
    public static bool isDropEnd { get; set; }
    // Start is called before the first frame update
    void Awake()
    {
        objectBeingDragged = null;
    }
    void Start()
    {
        
    }
    public void OnDrop(PointerEventData eventData)
    {
        // Only records that the drop ended; the move already happened in OnPointerEnter.
        isDropEnd = true;
        Debug.Log("DragOrderContainer: Drop called at ="+this);

    }
    /// <summary>
    /// Each time the pointer enters during a drag, a card from another group moves here and
    /// listeners are told with no arguments.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        Debug.Log("DragOrderContaine: OnPointerEnter="+this);
        GameObject card = objectBeingDragged;
        if (card != null && card.transform.parent.gameObject != this.gameObject)
        {
            objectBeingDragged.transform.SetParent(this.transform);
            if(DropCardEventer!=null)
                DropCardEventer();
        }
    }
}
