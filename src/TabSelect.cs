using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TabSelect : MonoBehaviour
{
    EventSystem eventSystem;
    // Start is called before the first frame update
    void Start()
    {
        eventSystem = EventSystem.current;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Tab) && eventSystem.currentSelectedGameObject != null)
        {
            // Moves to the selectable below the current one; with nothing selected Tab does nothing.
            Selectable next = eventSystem.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();

            if (next != null)
            {
                InputField inputfield = next.GetComponent<InputField>();
                if (inputfield != null)
                    inputfield.OnPointerClick(new PointerEventData(eventSystem));  //if it's an input field, also set the text caret

                eventSystem.SetSelectedGameObject(next.gameObject, new BaseEventData(eventSystem));
            }
        }
    }
}
