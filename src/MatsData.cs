/// <summary>
/// Serializable record of an integer ID, with NOMBRE and COLOR stored as strings.
/// </summary>
[System.Serializable]public class MatsData{public int ID { get; set; }public string NOMBRE { get; set; }public string COLOR { get; set; }public MatsData (int _ID, string _NOMBRE, string _COLOR){ID = _ID;NOMBRE = _NOMBRE;COLOR=_COLOR;}}
