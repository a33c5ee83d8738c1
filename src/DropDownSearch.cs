/*
 * Makes a searchable dropdown from an InputField and a ScrollRect list. Focusing the input through
 * FocusHandler shows the list and filters mList by a case-insensitive substring. Each filtered
 * string becomes a cloned item row. When a row's toggle turns on, its text goes into the input,
 * its index in mList goes to onChange and the list hides. While shown, the list sits on the
 * outermost canvas above a full-canvas click catcher that also hides it. setList must run first,
 * because a null mList only hides the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class DropDownSearch: MonoBehaviour {
	public delegate void OnChange(int index);
	public event OnChange onChange;
	[SerializeField] private InputField input;
	[SerializeField] private ScrollRect templateList;
	[Header("Item")]
	[SerializeField] private Transform item;
	[SerializeField] private Text itemText;
	[SerializeField] private bool showZeroIndexAlways;

	private BetterToggleGroup toggleGroup;
	private List<string> mList;
	private List<string> filteredList;
	private GameObject outerClick;
	/// <summary>
	/// -1 means nothing chosen; it is also what onChange gets when the chosen text is not found in
	/// mList.
	/// </summary>
	int selectedIndex = -1;

	void Start()
	{
		input.GetComponent<FocusHandler>().onFocus += OnFocus;
		toggleGroup = templateList.content.GetComponent<BetterToggleGroup>();
		updateItem();
	}
	

	
	void Update()
	{
		
	}


	void OnEnable()
	{
		
	}

	public void OnDisable()
	{
		if(outerClick!=null)
		{
			Destroy(outerClick);
		}
		
	}

	public void OnDestroy()
	{
		input.GetComponent<FocusHandler>().onFocus -= OnFocus;
	}

	public void setList(List<string> listData)
	{
		mList = listData;
		FilterDropdown("");
	}

	public void OnFocus(bool enable)
	{
		Debug.Log("On Focus");
		if(enable)
		{
			show();
			FilterDropdown(input.text.Trim());
		}
		
	}

	public void clear()
	{
		if (mList != null)
		{
			mList.Clear();
			selectedIndex = -1;
			input.text = "";
			FilterDropdown("");
		}
	}

	public void FilterDropdown(string inputText)
	{
		if(mList==null)
		{
			hide();
			return;
		}
		if(string.IsNullOrWhiteSpace(inputText))
		{
			filteredList = mList;
		}else{
			// With input "ra", both "Rajasthan" and "Kerala" match.
			filteredList = mList.FindAll(str => str.ToLower().Contains(inputText.ToLower()));	
			if(showZeroIndexAlways)
			{
				// The first entry of mList is put at the top of every non-empty search result.
				filteredList.Insert(0,mList[0]);
			}
		}
		
		updateItem();

	}

	private void updateItem()
	{
		if(templateList.content==null)
		{
			Debug.Log("templateList.content iis null");
			return ;
		}else{
			Debug.Log("templateList.content iis not null");
		}
		Clear(templateList.content);
		for(int i=0;filteredList!=null && i <filteredList.Count;i++)
		{
			// Rows are clones of the item template; SetActive makes a clone show even when the
			// template is kept inactive.
			Transform row = Instantiate(item, templateList.content.position, templateList.content.rotation);
			row.transform.SetParent(templateList.content);
			row.gameObject.SetActive(true);
			// Scale x and y follow the content's scale; z stays 1.
			row.transform.localScale = new Vector3(templateList.content.localScale.x, templateList.content.localScale.y, 1f);
			// The label is found by itemText's name among the row's direct children.
			findChildGameObject(row.gameObject ,itemText.name).GetComponent<Text>().text = filteredList[i];
			Toggle rowToggle = row.GetComponent<Toggle>();
			Button rowButton = row.GetComponent<Button>();
			// Sharing one group keeps a single row on at a time, and a row that is turned on again
			// raises nothing.
			rowToggle.group = toggleGroup;
			
			rowToggle.onValueChanged.AddListener
			(
			    ( isSelected ) =>
		        {
					if(!isSelected)
					{
						return;
					}
					Toggle tActive = toggleGroup.Active();
					tActive.isOn = true;
					Debug.Log(string.Format("Toggle {0} selected", tActive.name));
					input.text = findChildGameObject(tActive.gameObject , itemText.name).GetComponent<Text>().text;
					Debug.Log("mList=" + mList.Count );
					// The index comes from mList by text, not from the row's position, so it stays
					// right under filtering; with duplicate strings the first match wins.
					selectedIndex = mList.FindIndex(str=> str == input.text);
					if(onChange!=null)
					{
						onChange(selectedIndex);
					}
					hide();
			    }
			);
						
		}
	}

	public void show()
	{
		Canvas[] canvases = templateList.GetComponentsInParent<Canvas>();
		// GetComponentsInParent lists canvases from the nearest outward, so the last one is the
		// outermost canvas.
		Canvas canvas = canvases[canvases.Length-1];
		if( outerClick==null)
		{
			outerClick = new GameObject("DropDownSearchOuterClick");
			outerClick.transform.localScale = new Vector3(1f,1f,1f);
			var outerClickImage = outerClick.AddComponent<Image>();
			var outerClickButton = outerClick.AddComponent<Button>();
			outerClickButton.onClick.AddListener(()=>{
				hide();
			});
			// An alpha of 1 of 255 leaves the catcher almost invisible, but it is still an Image
			// and still receives clicks.
			outerClickImage.color = new Color32(255,255,255,1);
		}
		
		outerClick.transform.SetParent(canvas.transform);
		// The catcher stretches over the whole canvas, so a click anywhere outside the list hides it.
		RectTransform outerClickRect = outerClick.GetComponent<RectTransform>();
		outerClickRect.anchorMin = new Vector2(0f,0f);
		outerClickRect.anchorMax = new Vector2(1f,1f);
		outerClickRect.offsetMin = new Vector2(0f,0f);
		outerClickRect.offsetMax = new Vector2(0f,0f);
		outerClick.SetActive(true);
		
		// SetParent places the list after the catcher among the canvas's children, so the list
		// draws and takes clicks above it.
		templateList.transform.SetParent(canvas.transform);
		templateList.gameObject.SetActive(true);

	}

	public void hide()
	{
		if(outerClick!=null)
		{
			outerClick.SetActive(false);
		}
		// Moving the list back under this object undoes show; OnDisable destroys the catcher.
		templateList.transform.SetParent(gameObject.transform);
		templateList.gameObject.SetActive(false);
	}

	public void select(int index)
	{
		// Sets the text and index without raising onChange.
		selectedIndex = index;
		if(mList!=null)
		{
			input.text = mList[index];
		}
		
	}

	public string getSelectedValue()
	{
		return input.text;
	}

	public int getSelectedIndex()
	{
		return selectedIndex;
	}

	public void OnItemSelect(BaseEventData eventData)
	{
		Debug.Log("On Focus");
		templateList.gameObject.SetActive(true);
		FilterDropdown(input.text);
	}

	#region Private Method
	private Transform Clear(Transform transform)
	{
		int childCount = transform.childCount;
		for (int i = 0; i < childCount; i++)
		{
			// DestroyImmediate removes the child at once, so index 0 is the next child on every
			// pass.
			DestroyImmediate(transform.GetChild(0).gameObject);
		}
		
		return transform;
	}

	private GameObject findChildGameObject(GameObject parent, string name)
	{
		GameObject child = null;

		Transform transform = parent.transform;
		Transform child_t;

		for(int i=0;i<transform.childCount;i++)
		{
			child_t = transform.GetChild(i);
			if(child_t.gameObject.name == name)
			{
			 	child = child_t.gameObject;
			 	break;
			}
		}

		return child;
	}
	#endregion
}
