/*
 * Fills an info panel from the controller's GameRecord in Start, and slides the panel in and out
 * vertically with DOTween; the drop text depends on the game subtype.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameInformationView : MonoBehaviour {

	public Text gameId;
	public Text gameType;
	public Text pointLabel;
	public Text pointValue;
	public Text dropValue;

	public GameBoardController controller;

	void Start () {
		updateInfo();
	}

	void Update () {

	}

	public void open() {
		// Tweens to local y −54 over 0.5 s; close() tweens to 380.
		transform.DOLocalMoveY (-54, 0.5f);
	}

	public void close() {
		transform.DOLocalMoveY (380, 0.5f);
	}

	public void updateInfo() {
		GameRecord gr = controller.getGameRecord ();
		gameId.text = "#"+gr.gameUniqueId;
		gameType.text = Constants.KeyValue.value (gr.gameSubType);
		pointLabel.text = gr.gameSubType == "PRJ" ? "Point Value" : "Entry Fee";
		Debug.Log ("*********************BETTtttttttttttt=" + gr.bet);
		Debug.Log ("*********************gameUniqueId="+gr.gameUniqueId);

		pointValue.text = gr.bet;
		if (gr.gameSubType == "GUN") {
			// A bet of "100" gives 100 × 0.3 = 30, so "First:30,Mid:100,Full:100"; bet must parse
			// as an int. Other subtypes leave dropValue unchanged.
			dropValue.text = "First:" + (int.Parse (gr.bet) * 0.3).ToString () + ",Mid:" + gr.bet + ",Full:" + gr.bet;
		} else if (gr.gameSubType == "201") {
			dropValue.text = "First:25,Mid:50,Full:80";
		} else if (gr.gameSubType.Contains ("BT")) {
			dropValue.text = "No Drop";
		}
	}
}
