using UnityEngine;
using UnityEngine.UI;

public class InputTextUtil : MonoBehaviour
{
    public Text placeholder;
    public Text placeholderAfterInput;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame, so the second label always shows exactly when the placeholder is
        // hidden.
        placeholderAfterInput.enabled = !placeholder.enabled;
    }
}
