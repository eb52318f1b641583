/// <summary>
/// Serializable record whose constructor copies eight arguments, in declared order, into public
/// settable properties. COMPELTED is stored as an int and VALUE as a double.
/// </summary>
[System.Serializable]public class LogrosData{public int ID { get; set; }public int ORDEN { get; set; }public int RARITY { get; set; }public string NAME { get; set; }public string DESC { get; set; }public double VALUE { get; set; }public int REW { get; set; }public int COMPELTED { get; set; }public LogrosData (int _ID, int _ORDEN, int _RARITY, string _NAME, string _DESC, double _VALUE, int _REW, int _COMPELTED){ID = _ID;ORDEN = _ORDEN;RARITY = _RARITY;NAME = _NAME;DESC = _DESC;VALUE = _VALUE;REW = _REW;COMPELTED = _COMPELTED;}}
