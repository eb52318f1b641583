/*
 * Describes one drop item by ID, TIER and NAME, with SPECIAL and MATERIAL flags, all set once by
 * the constructor.
 */
using UnityEngine;

[System.Serializable]
public class BossDropData
{
	public int ID { get; set;}
	public int TIER { get; set;}
	public string NAME { get; set;}
	public bool SPECIAL { get; set;}
	public bool MATERIAL{ get; set;}

	// Constructor
	public BossDropData(int _ID, int _TIER, string _NAME, bool _SPECIAL, bool _MATERIAL)
	{
		ID = _ID;
		TIER = _TIER;
		NAME = _NAME;
		SPECIAL = _SPECIAL;
		MATERIAL = _MATERIAL;
	}
}
