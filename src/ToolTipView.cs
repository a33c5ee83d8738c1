/*
 * Shows toolTipText in an immediate-mode GUI box near the mouse while the pointer is over this UI
 * element. Pointer enter and exit set or clear currentToolTipText, and OnGUI draws only while that
 * text is not empty.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ToolTipView : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
	private string currentToolTipText = "";
	public string toolTipText;
	
	GUIStyle guiStyleFore;
	GUIStyle guiStyleBack;
	float xP, wP, hP;
	int len;
    // Start is called before the first frame update
    void Start()
    {
        guiStyleFore = new GUIStyle();
		guiStyleFore.normal.textColor = Color.white;
		guiStyleFore.alignment = TextAnchor.UpperCenter;
		guiStyleFore.wordWrap = true;
		guiStyleBack = new GUIStyle();
		guiStyleBack.normal.textColor = Color.black;
		guiStyleBack.alignment = TextAnchor.UpperCenter;
		guiStyleBack.wordWrap = true;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

	public void OnPointerEnter(PointerEventData eventData)
	{
		
		currentToolTipText = toolTipText;
	}
	
	public void OnPointerExit(PointerEventData eventData)
	{
		currentToolTipText = "";
	}

	void OnGUI()
	{

		
		if(currentToolTipText !="")
		{

			float x = Event.current.mousePosition.x;
			float y = Event.current.mousePosition.y;
			GUI.backgroundColor = new Color32( 0 , 255, 0 , 255);
			// The width is 10 px per character, up to 300. The height is 15 px per started
			// 30-character line plus 5. For 45 characters: width 300, 45/30+1 = 2 lines, height
			// 35. For 30 characters: 2 minus 1 = 1 line, height 20.
			len = currentToolTipText.Length;
			if(len >=30)
			{
				wP = 300;
			}else{
				wP = len * 10;
			}

			xP = wP/2;
			hP = len/30 + 1;
			if(len%30==0)
			{
				hP =hP-1;
			}
			hP = hP*15 + 5;
			// GUI y counts from the top. Beyond 150 px down, the box is drawn 40 px above the
			// pointer (y − 60 + 20) instead of 20 px below it.
			if( y>150)
			{
				y = y-60;
			}
			// Subtracting half the width centres the box on the pointer; the label is inset 5 px
			// on each side.
			GUI.Box( new Rect( x-xP ,y + 20,wP,hP), new GUIContent());
			GUI.Label(new Rect(x-xP+5 ,y + 21 , wP -10,hP), currentToolTipText, guiStyleFore);
		}
	}
}
