/// <summary>
/// Serializable record of ID, MAP, NAME and REQ_MAP_LVL, with REQ_MAP_LVL held as a double rather
/// than an int.
/// </summary>
[System.Serializable]public class MapShopData{public int ID { get; set; }public int MAP { get; set; }public double REQ_MAP_LVL { get; set; }public string NAME { get; set; }public MapShopData (int _ID, int _MAP, double _REQ_MAP_LVL, string _NAME){ID = _ID;MAP = _MAP;REQ_MAP_LVL=_REQ_MAP_LVL;NAME = _NAME;}}
