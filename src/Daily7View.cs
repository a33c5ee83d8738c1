using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Holds references only; nothing here changes them.
/// </summary>
public class Daily7View : MonoBehaviour
{
    public Text daysText;
    public Image[] daysImage;
    public Sprite selectedSprite;
    public Sprite unselectedSprite;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
