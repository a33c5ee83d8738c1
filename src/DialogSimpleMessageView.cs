using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Message dialog with toggles for its close button and loading image.
/// </summary>
public class DialogSimpleMessageView : MonoBehaviour
{
    public GameObject closeButton;
    public GameObject loadinImage;
    public GameObject messageText;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void setMessage(string message)
    {
        // The messageText object must carry a Text component.
        messageText.GetComponent<Text>().text = message;
    }
    public void closeActive(bool enable)
    {
        closeButton.SetActive(enable);
    }
    public void loadinImageActive(bool enable)
    {
        loadinImage.SetActive(enable);
    }
}
