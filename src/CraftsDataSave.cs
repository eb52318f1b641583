/*
 * Holds a craft's saved state by ID: an unlock flag, two completion counters, whether crafting is
 * running, and FINISH_TIME as a double.
 */
using UnityEngine;

[System.Serializable]
public class CraftsDataSave
{
	public int ID { get; set;}
	public bool UNLOCKED { get; set;}
	public int TIMES_COMPLETED { get; set;}
	public bool IS_CRAFTING { get; set;}
	public double FINISH_TIME { get; set;}
	/// <summary>
	/// TIMES_COMPLETED_TOTAL is stored separately from TIMES_COMPLETED, so the two counters can
	/// hold different values.
	/// </summary>
	public int TIMES_COMPLETED_TOTAL { get; set;}

	// Constructor
	public CraftsDataSave(int _ID, bool _UNLOCKED, int _TIMES_COMPLETED, bool _IS_CRAFTING, double _FINISH_TIME, int _TIMES_COMPLETED_TOTAL)
	{
		ID = _ID;
		UNLOCKED = _UNLOCKED;
		TIMES_COMPLETED = _TIMES_COMPLETED;
		IS_CRAFTING = _IS_CRAFTING;
		FINISH_TIME = _FINISH_TIME;
		TIMES_COMPLETED_TOTAL = _TIMES_COMPLETED_TOTAL;
	}
}
