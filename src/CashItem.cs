/*
 * Plain data holder for main, cash and bonus amounts, with an id and a status string.
 */
using UnityEngine;

public class CashItem
{
	public float main_amt { get; set; }
	public float cash_amt { get; set; }
	public float bonus_amt { get; set; }

	public int id { get; set; }
	public string status { get; set; }
}
