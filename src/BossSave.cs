/*
 * Holds saved progress for one boss ID: KILLS, RELOAD_TIME, EXP, the IS_ON_CD flag and LVL_SEL.
 * These are plain values that the constructor copies in without any checks.
 */
using UnityEngine;

[System.Serializable]
public class BossSave
{
	public int ID { get; set;}
	public int KILLS { get; set;}
	public double RELOAD_TIME { get; set;}
	public double EXP { get; set;}
	public bool IS_ON_CD { get; set;}
	public double LVL_SEL { get; set;}

	// Constructor
	public BossSave(int _ID, int _KILLS, double _RELOAD_TIME, double _EXP, bool _IS_ON_CD, double _LVL_SEL)
	{
		ID = _ID;
		KILLS = _KILLS;
		RELOAD_TIME = _RELOAD_TIME;
		EXP = _EXP;
		IS_ON_CD = _IS_ON_CD;
		LVL_SEL = _LVL_SEL;
	}
}
