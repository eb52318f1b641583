/// <summary>
/// Serializable record of an ID, an integer AM and a boolean FUSABLE.
/// </summary>
[System.Serializable]public class NewPinsSave{public int ID { get; set; }public int AM { get; set; }public bool FUSABLE { get; set; }public NewPinsSave (int _ID, int _AM, bool _FUSABLE){ID=_ID;AM = _AM;FUSABLE = _FUSABLE;}}
