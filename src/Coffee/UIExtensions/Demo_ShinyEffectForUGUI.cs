using UnityEngine;
using UnityEngine.UI;
namespace Coffee.UIExtensions
{
    /// <summary>
    /// Demo shiny effect for UGUI.
    /// </summary>
    public class Demo_ShinyEffectForUGUI : MonoBehaviour
    {
        [SerializeField] RectMask2D mask;

        private void Start()
        {
            // Turns the mask on at start, clipping children to its rect.
            mask.enabled = true;
        }
    }
}
