/*
 * Holds one craft definition and copies the constructor's values in unchanged. It stores the map
 * requirement, craft time, image, sort order and a repeatable flag. It also has five material id
 * and amount pairs, a phrase and a NEXT_CRAFT id.
 */
using UnityEngine;

[System.Serializable]
public class CraftsData
{
	public int ID { get; set;}
	public int MAP_REQ { get; set;}
	public string NAME { get; set;}
	public float CRAFT_TIME { get; set;}
	public int IMG { get; set;}
	public int ORDEN { get; set;}
	public bool REPETIBLE { get; set;}
	/// <summary>
	/// Materials are five fixed id/amount pairs rather than a list, so a craft cannot list more
	/// than five materials.
	/// </summary>
	public int MAT_1_ID { get; set;}
	public int MAT_1_AM { get; set;}
	public int MAT_2_ID { get; set;}
	public int MAT_2_AM { get; set;}
	public int MAT_3_ID { get; set;}
	public int MAT_3_AM { get; set;}
	public int MAT_4_ID { get; set;}
	public int MAT_4_AM { get; set;}
	public int MAT_5_ID { get; set;}
	public int MAT_5_AM { get; set;}
	public string FRASE { get; set;}
	/// <summary>
	/// NEXT_CRAFT is only an int here; nothing in this type resolves it to another craft.
	/// </summary>
	public int NEXT_CRAFT {get; set;}

	// Constructor
	public CraftsData(int _ID, int _MAP_REQ, string _NAME, float _CRAFT_TIME, int _IMG, int _ORDEN, bool _REPETIBLE, int _MAT_1_ID, int _MAT_1_AM, int _MAT_2_ID, int _MAT_2_AM, int _MAT_3_ID, int _MAT_3_AM, int _MAT_4_ID, int _MAT_4_AM, int _MAT_5_ID, int _MAT_5_AM, string _FRASE, int _NEXT_CRAFT)
	{
		ID = _ID;
		MAP_REQ = _MAP_REQ;
		NAME = _NAME;
		CRAFT_TIME = _CRAFT_TIME;
		IMG = _IMG;
		ORDEN = _ORDEN;
		REPETIBLE = _REPETIBLE;
		MAT_1_ID = _MAT_1_ID;
		MAT_1_AM = _MAT_1_AM;
		MAT_2_ID = _MAT_2_ID;
		MAT_2_AM = _MAT_2_AM;
		MAT_3_ID = _MAT_3_ID;
		MAT_3_AM = _MAT_3_AM;
		MAT_4_ID = _MAT_4_ID;
		MAT_4_AM = _MAT_4_AM;
		MAT_5_ID = _MAT_5_ID;
		MAT_5_AM = _MAT_5_AM;
		FRASE = _FRASE;
		NEXT_CRAFT = _NEXT_CRAFT;
	}

}
