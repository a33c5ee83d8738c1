using UnityEngine;
public class MeldGroupView : MonoBehaviour
{
	public GameObject superContainer;

	public GameObject[] meldButtons;

	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// Lays out one button per non-empty group, for the first four groups at most, beside its
	/// group.
	/// </summary>
	public void showMeldButtons()
	{
		for (int i = 0; i < meldButtons.Length; i++)
		{
			meldButtons[i].SetActive(value: false);
		}
		// left is the running left edge. It starts at a 2.5 margin and each group's width is added
		// whether or not it is empty. With widths 100, 0, 80 the buttons sit at 2.5-385 and
		// 102.5-385.
		float left = 2.5f;
		for (int j = 0; j < superContainer.transform.childCount && j < 4; j++)
		{
			GameObject group = superContainer.transform.GetChild(j).gameObject;
			Vector2 sizeDelta = group.GetComponent<RectTransform>().sizeDelta;
			if (group.transform.childCount == 0)
			{
				left += sizeDelta.x;
				continue;
			}
			// meldButtons must hold at least as many entries as the groups checked, up to 4.
			RectTransform buttonRect = meldButtons[j].GetComponent<RectTransform>();
			Vector3 localPosition = buttonRect.localPosition;
			buttonRect.localPosition = new Vector3(left - 385f, localPosition.y, localPosition.z);
			meldButtons[j].SetActive(value: true);
			localPosition = buttonRect.localPosition;
			left += sizeDelta.x;
		}
	}
}
