/*
 * Kicks off the splash flow through the SplashController on the same object and, each frame,
 * copies that controller's scene-load progress into a fill bar.
 */
namespace Splash
{
    using UnityEngine;
    using UnityEngine.UI;
    public class SplashView : MonoBehaviour
    {
        public Image fillImage;
        SplashController splashController;

        void Awake()
        {
        }

        void Start()
        {
            PlayerPrefs.SetString("LATITUDE", "");
            PlayerPrefs.SetString("LONGITUDE", "");
            splashController = GetComponent<SplashController>();
            splashController.loadLoginScreen();
            ApplicationModel.gameBoards = 0;
            PlayerPrefs.SetString("Load", "true");
        }

        void Update()
        {
            // The async field stays null until the controller begins loading the game scene, so
            // the bar is left unchanged before that.
            if (splashController.async != null)
            {
                fillImage.fillAmount = splashController.async.progress;
            }
        }

    }

}
