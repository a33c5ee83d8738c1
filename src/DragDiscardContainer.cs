/*
 * A UI drop target for cards. When whatever objectBeingDragged holds is released here, it is
 * reparented under this object and DropDiscardCardEventer is raised with that card. No drop is
 * accepted while view.countHandsCards() equals 13.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragDiscardContainer : MonoBehaviour, IDropHandler, IPointerEnterHandler
{

    public GameBoardView view;
    public delegate void DropDiscardCardEvent(GameObject card);
    public static event DropDiscardCardEvent DropDiscardCardEventer;
    /// <summary>
    /// Static, so every instance shares it; each Awake resets it to null.
    /// </summary>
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
        // Set before any check, so even a rejected drop marks the drag as ended.
        isDropEnd = true;
        Debug.Log("DragDiscardContainer: Drop called at ="+this);
        Debug.Log("DragDiscardContainer: Drop called at ="+ view.countHandsCards());
        if (view.countHandsCards() == 13)
        {
            return;
        }
        GameObject card = objectBeingDragged;
        // A card already under this object is not moved again and raises no event.
        if (card != null && card.transform.parent.gameObject != this.gameObject)
        {
            objectBeingDragged.transform.SetParent(this.transform);
            if (DropDiscardCardEventer != null)
                DropDiscardCardEventer(card);
        }
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        Debug.Log("DragDiscardContainer: OnPointerEnter");
    }
    // Update is called once per frame
    void Update()
    {

    }
}
