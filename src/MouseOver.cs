using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// This script, when attached to a UI element, will
/// automatically switch to a new cursor on MouseOver
/// and restore the old cursor on MouseExit
/// </summary>
public class MouseOver : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public bool isOver;

    public Texture2D cursorTexture;

    public CursorMode cursorMode;

    public Vector2 hotSpot = Vector2.zero;


    public void OnPointerEnter(PointerEventData eventData)
    {
        isOver = true;
        Cursor.SetCursor(cursorTexture, hotSpot, cursorMode);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isOver = false;
        // A null texture restores the default cursor. isOver lets other scripts poll the hover
        // state.
        Cursor.SetCursor(null, Vector2.zero, cursorMode);
    }
}
