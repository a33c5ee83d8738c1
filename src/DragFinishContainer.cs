/*
 * A drop target that moves the dragged card under itself and raises DropCardFinishEventer with
 * that card. It uses the static objectBeingDragged and isDropEnd, which all instances share, and
 * it refuses drops while view.countHandsCards() equals 13.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class DragFinishContainer : MonoBehaviour, IDropHandler, IPointerEnterHandler
{
    public GameBoardView view;
    public delegate void DropCardFinishEvent(GameObject card);
    public static event DropCardFinishEvent DropCardFinishEventer;
    public static GameObject objectBeingDragged { get; set; }
    public static bool isDropEnd { get; set; }
    // Start is called before the first frame update
    void Awake()
    {
        // Resets the shared drag reference on every instance's Awake.
        objectBeingDragged = null;
    }
    void Start()
    {
        
    }
    public void OnDrop(PointerEventData eventData)
    {
        // Marks the drag as finished even when the drop is refused below.
        isDropEnd = true;
        Debug.Log("DragFinishContainer: Drop called at ="+this);
        Debug.Log("DragFinishContainer: Drop called at ="+ view.countHandsCards());
        if (view.countHandsCards() == 13)
        {
            return;
        }
        GameObject card = objectBeingDragged;
        // Skips a null card and one already parented here, so listeners hear only of real moves.
        if (card != null && card.transform.parent.gameObject != this.gameObject)
        {
            objectBeingDragged.transform.SetParent(this.transform);
            if (DropCardFinishEventer != null)
                DropCardFinishEventer(card);
        }
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        Debug.Log("DragFinishContainer: OnPointerEnter");
    }
    // Update is called once per frame
    void Update()
    {

    }
}
