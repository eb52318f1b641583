/*
 * Holds a saved set of counters: current and total PRESENTS as doubles, an ELFS count and eight
 * REW_ slots. The constructor copies all of them in order.
 */
using UnityEngine;

[System.Serializable]
public class ChristData
{
	public double PRESENTS { get; set;}
	public double PRESENTS_TOTAL { get; set;}
	public int ELFS { get; set;}
	/// <summary>
	/// REW_1 to REW_8 are separate int properties with no array behind them, so each must be read
	/// and written by its own name.
	/// </summary>
	public int REW_1 { get; set;}
	public int REW_2 { get; set;}
	public int REW_3 { get; set;}
	public int REW_4 { get; set;}
	public int REW_5 { get; set;}
	public int REW_6 { get; set;}
	public int REW_7 { get; set;}
	public int REW_8 { get; set;}

	// Constructor
	public ChristData(double _PRESENTS, double _PRESENTS_TOTAL, int _ELFS, int _REW_1, int _REW_2, int _REW_3, int _REW_4, int _REW_5, int _REW_6, int _REW_7, int _REW_8)
	{
		PRESENTS = _PRESENTS;
		PRESENTS_TOTAL = _PRESENTS_TOTAL;
		ELFS = _ELFS;
		REW_1 = _REW_1;
		REW_2 = _REW_2;
		REW_3 = _REW_3;
		REW_4 = _REW_4;
		REW_5 = _REW_5;
		REW_6 = _REW_6;
		REW_7 = _REW_7;
		REW_8 = _REW_8;
	}
}
