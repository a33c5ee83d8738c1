using UnityEngine;

public class GameController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Opens the buy-chips page in the external browser.
    /// </summary>
    public void buyChipsUrl()
    {
        Application.OpenURL(Constants.SiteUrl.BUY_CHIP_URL);
    }
}
