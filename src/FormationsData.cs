/*
 * Holds a formation's name, id and rarity. Its types, images and info are each kept as a single
 * string, with no parsing done here.
 */
using UnityEngine;

[System.Serializable]
public class FormationsData
{
    public string NOMBRE { get; set;}
    public int ID {get; set;}
    public string RAREZA {get; set;}
    public string TIPOSLIST { get; set;}
    public string IMAGELIST { get; set;}
    public string INFO { get; set;}

    // Constructor
    public FormationsData(string _nombre, int _id, string _rareza, string _tiposList, string _imagelist, string _info)
    {
        NOMBRE = _nombre;
        ID = _id;
        RAREZA = _rareza;
        TIPOSLIST = _tiposList;
        IMAGELIST = _imagelist;
        INFO = _info;
    }
}
