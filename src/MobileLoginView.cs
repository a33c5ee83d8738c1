using UnityEngine;

/// <summary>
/// Mobile-number login screen; the OTP view returns here on close and after verification.
/// </summary>
public class MobileLoginView : MonoBehaviour
{
    public static MobileLoginView instance;

    private MobileLoginView() { instance = this; }

    public void Open()
    {
        this.transform.gameObject.SetActive(true);
    }
}
