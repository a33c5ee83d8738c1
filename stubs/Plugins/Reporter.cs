// Replaces Reporter of the Unity Logs Viewer plug-in: a plain stand-in with no log window (nothing to draw here).
using UnityEngine;

public class Reporter : MonoBehaviour
{
    public void OnGUIDraw() { }
}
