/// <summary>
/// Serializable pair that links an ID to an integer MAX_ZONE_REACHED value.
/// </summary>
[System.Serializable]public class MapDataSave{public int ID { get; set; }public int MAX_ZONE_REACHED { get; set; }public MapDataSave (int _ID, int _MAX_ZONE_REACHED){ID=_ID;MAX_ZONE_REACHED=_MAX_ZONE_REACHED;}}
