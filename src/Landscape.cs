using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class Landscape : MonoBehaviour
{
	void Start ()
	{
		// Set once in Start, so later changes to the orientation by other code are not undone
		// here.
		Screen.orientation = ScreenOrientation.LandscapeLeft;
	}

	// Update is called once per frame
	void Update ()
	{
        
	}
}
