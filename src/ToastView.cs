/*
 * Shows a text toast through the immediate-mode GUI: toastShow stores the message, sets a static
 * flag and restarts a timer coroutine, run on Animations.Instance, that clears the flag; OnGUI
 * draws the box while the flag is set. Instance is assigned in Start, so toastShow needs a started
 * ToastView.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ToastView : MonoBehaviour
{
	// Use this for initialization
	static ToastView Instance;
	void Start(){
		Instance = this;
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
	void Update () {
		
	}
	static bool isMessage;
	private string currentMessage;
	private GUIStyle guiStyleFore;
	private GUIStyle guiStyleBack;
	private Coroutine toastCoroutine;
	private float xP, wP, hP;
	private int len;
	void toast(string msg, float seconds = 1.5f){
		this.currentMessage = msg;
		if (toastCoroutine != null) {
			Animations.Instance.StopCoroutine (toastCoroutine);
		}
		toastCoroutine= Animations.Instance.StartCoroutine (toastTimer (msg, seconds));
	}
	IEnumerator toastTimer(string msg, float seconds){
		yield return new WaitForSeconds (seconds);
		toastCoroutine = null;
		isMessage = false;
	}
	public static void toastShow(string msg, float seconds = 1.5f){
		Instance.toast (msg, seconds);
		isMessage = true;
	}
	void OnGUI(){
		if (isMessage) {
			float x = 512;
			float y = 354;
			UnityEngine.GUI.backgroundColor = new Color32(0,255,0,255);

			// Width is 10 per character, capped at 300 from 30 characters; height is 15 per
			// 30-character line plus 5. Example: 45 characters give width 300 and two lines,
			// height 35; exactly 30 give one line, height 20.
			len = currentMessage.Length;
			if (len >= 30) {
				wP = 300;
			} else {
				wP = len * 10;
			}
			xP = wP / 2;
			hP = len / 30 + 1;
			if (len % 30 == 0) {
				hP--;
			}
			hP = hP * 15 + 5;
			if (y > 150) {
				y -= 60;
			}
			GUI.Box (new Rect (x - xP, y+20, wP, hP), new GUIContent());
			GUI.Label (new Rect (x - xP+5, y+21, wP-10, hP), currentMessage, guiStyleFore);


		}
	}
}
