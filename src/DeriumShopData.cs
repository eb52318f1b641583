/*
 * Holds one shop entry: ORDER, BOUGHT and REPETIBLE flags, NAME, DESC, a double COST, a NEXT id
 * and FINISH_TXT.
 */
using UnityEngine;

[System.Serializable]
public class DeriumShopData
{
	public int ID { get; set;}
	public int ORDER { get; set;}
	public bool BOUGHT { get; set;}
	public bool REPETIBLE { get; set;}
	public string NAME { get; set;}
	public string DESC { get; set;}
	public double COST { get; set;}
	public int NEXT { get; set;}
	public string FINISH_TXT { get; set;}

	// Constructor
	public DeriumShopData(int _ID, int _ORDER, bool _BOUGHT, bool _REPETIBLE, string _NAME, string _DESC, double _COST, int _NEXT, string _FINISH_TXT)
	{
		// The assignments follow a different order from the parameters. Each one is independent,
		// so the order changes nothing.
		ID = _ID;
		ORDER = _ORDER;
		NAME = _NAME;
		DESC = _DESC;
		COST = _COST;
		NEXT = _NEXT;
		BOUGHT = _BOUGHT;
		REPETIBLE = _REPETIBLE;
		FINISH_TXT = _FINISH_TXT;
	}
}
