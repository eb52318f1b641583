/// <summary>
/// Serializable record holding an ID with two double counters, CANTIDAD and CANTIDAD_TOTAL, both
/// set by the constructor.
/// </summary>
[System.Serializable]public class MaterialsDataSave{public int ID { get; set; }public double CANTIDAD { get; set; }public double CANTIDAD_TOTAL { get; set; }public MaterialsDataSave (int _ID, double _CANTIDAD, double _CANTIDAD_TOTAL){ID = _ID;CANTIDAD = _CANTIDAD;CANTIDAD_TOTAL=_CANTIDAD_TOTAL;}}
