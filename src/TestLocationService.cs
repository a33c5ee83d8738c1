using System.Collections;
using System.Globalization;
using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// Reads the device location once and keeps it in PlayerPrefs "LATITUDE"/"LONGITUDE", which
    /// ServerManager sends with CURRENT_LOCATION_REQUEST and requires before joining a table.
    /// Clearing locationOnOneTime and calling OnApplicationPause(false) reads it again.
    /// </summary>
    public class TestLocationService : MonoBehaviour
    {
        public static TestLocationService Instance;
        public bool locationOnOneTime;
        private bool reading;

        void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            OnApplicationPause(false);
        }

        public void OnApplicationPause(bool pause)
        {
            if (!pause && !locationOnOneTime && !reading)
            {
                StartCoroutine(readLocation());
            }
        }

        IEnumerator readLocation()
        {
            if (!Input.location.isEnabledByUser)
            {
                Debug.Log("Location service disabled by user");
                yield break;
            }
            reading = true;
            Input.location.Start();
            // At least one frame passes, so the splash has cleared the old values before they are set.
            int maxWait = 20;
            do
            {
                yield return new WaitForSeconds(1);
            } while (Input.location.status == LocationServiceStatus.Initializing && --maxWait > 0);

            if (Input.location.status == LocationServiceStatus.Running)
            {
                PlayerPrefs.SetString("LATITUDE", Input.location.lastData.latitude.ToString(CultureInfo.InvariantCulture));
                PlayerPrefs.SetString("LONGITUDE", Input.location.lastData.longitude.ToString(CultureInfo.InvariantCulture));
                locationOnOneTime = true;
            }
            else
            {
                Debug.Log("Unable to determine device location");
            }
            Input.location.Stop();
            reading = false;
        }
    }
}
