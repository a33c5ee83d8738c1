/*
 * Holds references to the value, online-player, entry-fee-or-point and open-table texts for one
 * game entry, along with its GameRecord.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameSelectItemView : MonoBehaviour
{
	public Text value;
	public Text OnlinePlayer;
	public Text entryFeeTextOrPointText;
	public Text openTableStatus;

	public GameRecord gr;


	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
	public void onPlayNowClick()
	{
		
	}
}
