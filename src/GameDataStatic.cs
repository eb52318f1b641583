/// <summary>
/// Bundles seven serializable settings filled by one constructor. Its argument order puts MAX_PINS
/// between NOSE2 and NOSE3, and NOSE5 is an int while NOSE1 to NOSE4 are doubles, so positional
/// calls must follow that order.
/// </summary>
[System.Serializable]public class GameDataStatic{public double NOSE1 { get; set; }public double NOSE2 { get; set; }public int MAX_PINS { get; set; }public double NOSE3 { get; set; }public double NOSE4 { get; set; }public int NOSE5 { get; set; }public float MOB_SPEED_REDUCTION { get; set; }public  GameDataStatic (double _NOSE1, double _NOSE2, int _MAX_PINS, double _NOSE3, double _NOSE4, int _NOSE5, float _MOB_SPEED_REDUCTION){NOSE1 = _NOSE1;NOSE2 = _NOSE2;MAX_PINS = _MAX_PINS;NOSE3 = _NOSE3;NOSE4 = _NOSE4;NOSE5 = _NOSE5;MOB_SPEED_REDUCTION=_MOB_SPEED_REDUCTION;}}
