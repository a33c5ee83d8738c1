/*
 * Forwards every OnGUI call to the Reporter component fetched once in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReporterGUI : MonoBehaviour
{
    private Reporter reporter;

    void Awake()
    {
        reporter = this.gameObject.GetComponent<Reporter>();
    }

    void OnGUI()
    {
        reporter.OnGUIDraw();
    }
}
