/*
 * Plain data holder for a player's profile, session token, verification flags and chip balances;
 * chips appear both as text and as doubles, and nothing here keeps the pairs in step.
 */
using UnityEngine;
 
public class User
{
	public string userid;
	public string userName;
	public string fullName;
	public bool IS_NEW;
	public string userLevel;
	public string token;
    public string realChipsStr;
    public string playChipsStr;
    public double realChips;
	public double playChips;
	public string bonusChips;
	public string profilePic;
	public string referCode;
	public double points;
	public string winning;

	public string firstName;
	public string lastName;
	public string emailId;
	public string mobileNo;
	public string mobileVerify;
	public string emailVerify;
}
