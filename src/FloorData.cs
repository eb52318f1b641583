/*
 * Stores one floor's enemy stats next to its rewards. Hit points, damage, speed and target each
 * keep a tier int beside a double value, along with image, quality and kills. Four drop ids
 * follow, but only the third and fourth have a chance stored.
 */
using UnityEngine;

/// <summary>
/// A floor's data, plain data built with new by the tower's roll and the save's load.
/// </summary>
public class FloorData
{
	//-----------------
	// Enemy Data
	//-----------------
	public int MOB_IMG { get; set;}
	/// <summary>
	/// Tier and value sit side by side and nothing here derives one from the other, so callers must
	/// set both together.
	/// </summary>
	public int QUALITY { get; set;}
	public int HP_TIER { get; set;}
	public double HP { get; set;}
	public int DMG_TIER { get; set;}
	public double DMG { get; set;}
	public int SPEED_TIER { get; set;}
	public double SPEED { get; set;}
	public int TARGET_TIER { get; set;}
	public double TARGET { get; set;}
	public double KILLS { get; set;}
	
	//-----------------
	// Floor Rewards
	//-----------------
	public int DROP1 { get; set;}
	public int DROP2 { get; set;}
	public int DROP3 { get; set;}
	public int DROP4 { get; set;}
	public float DROP3_CHANCE { get; set;}
	public float DROP4_CHANCE { get; set;}

	// Constructor
	public FloorData(int _MOB_IMG, int _QUALITY, int _HP_TIER, double _HP,  int _DMG_TIER, double _DMG, int _SPEED_TIER, double _SPEED, int _TARGET_TIER, double _TARGET, double _KILLS, int _DROP1, int _DROP2, int _DROP3, int _DROP4, float _DROP3_CHANCE, float _DROP4_CHANCE)
	{
		// The 17 parameters are positional. Neighbouring int/double pairs such as _HP_TIER and _HP
		// still compile when swapped, because an int converts implicitly to double.
		MOB_IMG = _MOB_IMG;
		QUALITY = _QUALITY;
		HP_TIER = _HP_TIER;
		HP = _HP;
		DMG_TIER = _DMG_TIER;
		DMG = _DMG;
		SPEED_TIER = _SPEED_TIER;
		SPEED = _SPEED;
		TARGET_TIER = _TARGET_TIER;
		TARGET = _TARGET;
		KILLS = _KILLS;
		DROP1 = _DROP1;
		DROP2 = _DROP2;
		DROP3 = _DROP3;
		DROP4 = _DROP4;
		DROP3_CHANCE = _DROP3_CHANCE;
		DROP4_CHANCE = _DROP4_CHANCE;
	}

}
