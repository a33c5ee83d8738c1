/*
 * Fades the attached Image's alpha with DOTween. CondenseFader makes it opaque almost at once
 * (0.01 s), and DisolveFader fades it out over one second. Instance is set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class FaderController : MonoBehaviour
{
	public static FaderController Instance;

	void Awake()
	{
		Instance = this;
	}
	public void CondenseFader()
	{
		gameObject.GetComponent<Image>().DOFade(1, 0.01f);
	}
	public void DisolveFader()
	{
		gameObject.GetComponent<Image>().DOFade(0, 1f).OnComplete(delegate ()
		{
			return;
		});
	}
}
