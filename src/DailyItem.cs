using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Holds references for one reward day, which DailyFreeCashView fills in.
/// </summary>
public class DailyItem : MonoBehaviour
{
    public Text amountText;
    public Image cashImage;
    public Image bonusImage;
    public Text bonusTypeText;
    public Text conditionText;
    public Animator animator;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
