/// <summary>
/// Serializable record keeping an ID with two double counters, MATADOS and MATADOS_TOTAL.
/// </summary>
[System.Serializable]public class MobsKills{public int ID { get; set; }public double MATADOS { get; set; }public double MATADOS_TOTAL { get; set; }public MobsKills (int _ID, double _MATADOS, double _MATADOS_TOTAL){ID = _ID;MATADOS = _MATADOS;MATADOS_TOTAL=_MATADOS_TOTAL;}}
