/*
 * Holds a USADO flag with TYPE, INDEX and MIX_ID values, all set once by the constructor without
 * checks.
 */
using UnityEngine;

[System.Serializable]
public class EmptyPinInfoStatic
{
	public bool USADO { get; set;}
	public int TYPE { get; set;}
	public int INDEX { get; set;}
	public int MIX_ID { get; set;}

	// Constructor
	public EmptyPinInfoStatic(bool _USADO, int _TYPE, int _INDEX, int _MIX_ID)
	{
		USADO = _USADO;
		TYPE = _TYPE;
		INDEX = _INDEX;
		MIX_ID = _MIX_ID;
	}
}
