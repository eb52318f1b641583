/*
 * Pairs a reward ID with an item id and an amount, all set once by the constructor.
 */
using UnityEngine;

[System.Serializable]
public class DailyReward
{
	public int ID { get; set;}
	public int ITEM_ID { get; set;}
	public int AMOUNT { get; set;}

	// Constructor
	public DailyReward(int _ID, int _ITEM_ID, int _AMOUNT)
	{
		ID = _ID;
		ITEM_ID = _ITEM_ID;
		AMOUNT = _AMOUNT;
	}
}
