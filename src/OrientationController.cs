using UnityEngine;

/// <summary>
/// Switches the screen between landscape (game table) and portrait (lobby), letting the device
/// rotate only within the chosen pair.
/// </summary>
public class OrientationController : MonoBehaviour
{
    public static OrientationController Instance;

    void Awake()
    {
        Instance = this;
    }

    public void showLandscape()
    {
        setOrientation(true);
    }

    public void showPortrait()
    {
        setOrientation(false);
    }

    void setOrientation(bool landscape)
    {
        Screen.autorotateToPortrait = !landscape;
        Screen.autorotateToPortraitUpsideDown = !landscape;
        Screen.autorotateToLandscapeLeft = landscape;
        Screen.autorotateToLandscapeRight = landscape;
        Screen.orientation = landscape ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
        Screen.orientation = ScreenOrientation.AutoRotation;
    }
}
