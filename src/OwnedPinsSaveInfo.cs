/// <summary>
/// Serializable record whose constructor sets six properties: ID and the ints OWNED, MIXED,
/// RECYCLED and DEADS. TOTAL_CHARGE is the only double and is passed fourth.
/// </summary>
[System.Serializable]public class OwnedPinsSaveInfo{public int ID { get; set; }public int OWNED { get; set; }public int MIXED { get; set; }public double TOTAL_CHARGE { get; set; }public int RECYCLED { get; set; }public int DEADS { get; set; }public OwnedPinsSaveInfo (int _ID, int _OWNED, int _MIXED, double _TOTAL_CHARGE, int _RECYCLED, int _DEADS){ID = _ID;OWNED = _OWNED;MIXED = _MIXED;TOTAL_CHARGE=_TOTAL_CHARGE;RECYCLED=_RECYCLED;DEADS=_DEADS;}}
