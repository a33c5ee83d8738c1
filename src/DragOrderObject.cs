/*
 * Lets a card in a UI hand be dragged as a floating copy. OnBeginDrag builds an image proxy under
 * the card's great-grandparent, OnDrag moves it with the pointer, and OnEndDrag either animates it
 * back or destroys it, depending on whether anything flagged a drop. The drag state lives in
 * static fields: dragCard, isDropEnd, and the objectBeingDragged and isDropEnd fields of the three
 * container classes. Hovering over another card moves the dragged card into that card's sibling
 * slot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class DragOrderObject : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IBeginDragHandler, IDragHandler, IEndDragHandler {

	/// <summary>
	/// Static, so all cards share one proxy; starting a new drag destroys any proxy still alive.
	/// </summary>
	private static GameObject dragCard;

	private RectTransform rParent;
	/// <summary>
	/// Fraction of the screen that rParent does not cover. For example, (1920 - 1280) / 1920 ≈
	/// 0.333.
	/// </summary>
	private float singlePointX;
	private float singlePointY;
	private bool DragEnable=false;
	/// <summary>
	/// True while the pointer is over any card, false after it leaves; OnEndDrag reads it with the
	/// containers' flags.
	/// </summary>
	private static bool isDropEnd;
	public delegate void DragStartEvent();
	public static event DragStartEvent DragStartEventer;

	// Use this for initialization
	void Start () {
	}
	
	public void OnBeginDrag(PointerEventData eventData){
		DragOrderContainer.objectBeingDragged = gameObject;
		DragFinishContainer.objectBeingDragged = gameObject;
		DragDiscardContainer.objectBeingDragged = gameObject;
		DragOrderContainer.isDropEnd= false;
		DragFinishContainer.isDropEnd= false;
		DragDiscardContainer.isDropEnd= false;
		Debug.Log ("OnBeginDrag");
		if (dragCard != null) {
			Destroy (dragCard);
		}
		dragCard= new GameObject ();
		// DragEnable is cleared and only turns on after 0.3 s. A quick tap that ends sooner never
		// raises DragStartEventer.
		DragEnable = false;
		StartCoroutine (waitDrag());
		
		rParent = gameObject.transform.parent.parent.parent.GetComponent<RectTransform> ();
		singlePointX = (Screen.width - rParent.rect.width) / Screen.width;
		singlePointY = (Screen.height - rParent.rect.height) / Screen.height;
		RectTransform dragRect = dragCard.AddComponent<RectTransform> ();
		dragRect.sizeDelta = new Vector2 (67, 96);
		dragCard.AddComponent<UnityEngine.UI.Image> ().sprite = gameObject.GetComponent<UnityEngine.UI.Image>().sprite;
		gameObject.GetComponent<UnityEngine.UI.Image> ().color = new Color32 (200, 200, 200, 250);
		dragCard.transform.SetParent (gameObject.transform.parent.parent.parent);
		// Sets the proxy's draw order among rParent's children, counted back from childCount.
		dragCard.transform.SetSiblingIndex (gameObject.transform.parent.parent.parent.childCount-15);
		// Copies the card's x and y scale.
		dragCard.transform.localScale = new Vector3 (gameObject.transform.localScale.x, gameObject.transform.localScale.y, 1f);
	}
		
	public void OnDrag(PointerEventData  data){
		if (dragCard != null) {
			// Maps screen to local coordinates: x·(1 − singlePointX) − width/2. With a pointer x
			// of 960, screen 1920 and rect 1280, 960 − 640 − 320 = 0, the centre.
			dragCard.transform.localPosition= new Vector3(data.position.x-(rParent.rect.width/2)-(data.position.x*singlePointX),data.position.y-(rParent.rect.height/2)-(data.position.y*singlePointY),0);
		}
	}
	IEnumerator waitDrag() {
		yield return new WaitForSeconds(0.3f);
		DragEnable = true;
	}

	public void OnEndDrag(PointerEventData  eventData){
		Debug.Log ("DragOrderObject: OnEndDrag................................");
		gameObject.GetComponent<UnityEngine.UI.Image> ().color = new Color32 (255, 255, 255, 255);
		if (dragCard != null) {
			dragCard.SetActive (false);
			// With no drop flagged by a card or container, the proxy animates back and is
			// destroyed in the callback; otherwise it is destroyed at once.
			if (!isDropEnd && !DragOrderContainer.isDropEnd && !DragFinishContainer.isDropEnd && !DragDiscardContainer.isDropEnd) {
				Animations.Instance.StartCoroutine (Animations.Instance.cardMove (dragCard.transform.parent.gameObject, dragCard, gameObject, delegate() {
					Debug.Log("Hello This from On End drag=");
				Destroy (dragCard);
			}));
			}
			else {
				Destroy (dragCard);
			}
		} 
		// Clears only references still pointing at this card, so another card's drag is left
		// intact.
		if (DragOrderContainer.objectBeingDragged == gameObject) {
			DragOrderContainer.objectBeingDragged = null;
		}
		if (DragFinishContainer.objectBeingDragged == gameObject) {
			DragFinishContainer.objectBeingDragged = null;
		}
		if (DragDiscardContainer.objectBeingDragged == gameObject) {
			DragDiscardContainer.objectBeingDragged = null;
		}
		StartCoroutine (waitDeselect());
	}
	public void OnPointerEnter(PointerEventData eventData){
		isDropEnd = true;
		Debug.Log ("DragOrderObject: OnPointerEnter" + dragCard);
		GameObject dragObject = DragOrderContainer.objectBeingDragged;
		// Takes the hovered card's sibling index, so the hand reorders live while the drag passes
		// over it.
		if (dragObject != null && dragObject != gameObject) {
			dragObject.transform.SetSiblingIndex(transform.GetSiblingIndex());
		}
		if (dragCard != null) {
			dragCard.SetActive (false);
		}
	}

	public void OnPointerExit(PointerEventData eventData){
		isDropEnd = false;
		if (dragCard != null) {
			dragCard.SetActive (true);
		}
	}

	IEnumerator waitDeselect() {
		yield return new WaitForSeconds(0.1f);
		// Raised only once DragEnable has become true, 0.3 s after the drag began.
		if (DragStartEventer != null && DragEnable) DragStartEventer.Invoke ();
	}
}
