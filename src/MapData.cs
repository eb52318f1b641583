/// <summary>
/// Serializable record holding ID, NOMBRE and the integer pair MIN_ID and MAX_ID, all set by its
/// constructor.
/// </summary>
[System.Serializable]public class MapData{public int ID { get; set; }public string NOMBRE { get; set; }public int MIN_ID { get; set; }public int MAX_ID { get; set; }public MapData (int _ID, string _NOMBRE, int _MIN_ID, int _MAX_ID){ID = _ID;NOMBRE = _NOMBRE;MIN_ID=_MIN_ID;MAX_ID=_MAX_ID;}}
