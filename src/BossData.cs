/*
 * Holds a boss record that is set once through one positional constructor: an ID and NOMBRE, two
 * float timings, five per-colour resistances, attack values, hit points, ten drop slots and a free
 * text field. The type has no methods, checks or derived values. Any rule on ranges, on empty drop
 * slots or on how chances are scaled is left to the code that reads these properties.
 */
using UnityEngine;

[System.Serializable]
public class BossData
{
    public int ID{ get; set;}
    public string NOMBRE{ get; set;}
    public float RECARGA{ get; set;}
    public float KILL_TIME{ get; set;}
    /// <summary>
    /// The five resistances, DMG and HP are doubles, while RECARGA, KILL_TIME and CD are floats.
    /// Arithmetic that mixes the two groups is done in double.
    /// </summary>
    public double RED_RESIST{ get; set;}
    public double BLUE_RESIST{ get; set;}
    public double GREEN_RESIST{ get; set;}
    public double PURPLE_RESIST{ get; set;}
    public double YELLOW_RESIST{ get; set;}
    public double DMG{ get; set;}
    public float CD{ get; set;}
    public int TARGETS{ get; set;}
    public double HP{ get; set;}
    /// <summary>
    /// Drops come as ten numbered slots, each made of an item id, an amount (_AM) and a chance
    /// (_CHANCE). There is no array, so code that walks the drops has to name every slot one by
    /// one.
    /// </summary>
    public int DROP_1{ get; set;}
    public int DROP_1_AM{ get; set;}
    public float DROP_1_CHANCE{ get; set;}
    public int DROP_2{ get; set;}
    public int DROP_2_AM{ get; set;}
    public float DROP_2_CHANCE{ get; set;}
    public int DROP_3{ get; set;}
    public int DROP_3_AM{ get; set;}
    public float DROP_3_CHANCE{ get; set;}
    public int DROP_4{ get; set;}
    public int DROP_4_AM{ get; set;}
    public float DROP_4_CHANCE{ get; set;}
    public int DROP_5{ get; set;}
    public int DROP_5_AM{ get; set;}
    public float DROP_5_CHANCE{ get; set;}
    public int DROP_6{ get; set;}
    public int DROP_6_AM{ get; set;}
    public float DROP_6_CHANCE{ get; set;}
    public int DROP_7{ get; set;}
    public int DROP_7_AM{ get; set;}
    public float DROP_7_CHANCE{ get; set;}
    public int DROP_8{ get; set;}
    public int DROP_8_AM{ get; set;}
    public float DROP_8_CHANCE{ get; set;}
    public int DROP_9{ get; set;}
    public int DROP_9_AM{ get; set;}
    public float DROP_9_CHANCE{ get; set;}
    public int DROP_10{ get; set;}
    public int DROP_10_AM{ get; set;}
    public float DROP_10_CHANCE{ get; set;}
    public string EXTRA_INF{ get; set;}
    // Constructor
    public BossData(int _ID, string _NOMBRE, float _RECARGA, float _KILL_TIME, double _RED_RESIST, double _BLUE_RESIST, double _GREEN_RESIST, double _PURPLE_RESIST, double _YELLOW_RESIST, double _DMG, float _CD, int _TARGETS, double _HP, int _DROP_1, int _DROP_1_AM, float _DROP_1_CHANCE, int _DROP_2, int _DROP_2_AM, float _DROP_2_CHANCE, int _DROP_3, int _DROP_3_AM, float _DROP_3_CHANCE, int _DROP_4, int _DROP_4_AM, float _DROP_4_CHANCE, int _DROP_5, int _DROP_5_AM, float _DROP_5_CHANCE, int _DROP_6, int _DROP_6_AM, float _DROP_6_CHANCE, int _DROP_7, int _DROP_7_AM, float _DROP_7_CHANCE, int _DROP_8, int _DROP_8_AM, float _DROP_8_CHANCE, int _DROP_9, int _DROP_9_AM, float _DROP_9_CHANCE, int _DROP_10, int _DROP_10_AM, float _DROP_10_CHANCE, string _EXTRA_INF)
    {
        // The constructor copies each of its 44 parameters into the property of the same name and
        // checks nothing. The parameters are positional, so passing an int where a float or double
        // is expected still compiles through implicit conversion. Swapping a drop id with its
        // amount also compiles without a warning.
        ID = _ID;
        NOMBRE = _NOMBRE;
        RECARGA = _RECARGA;
        KILL_TIME = _KILL_TIME;
        RED_RESIST = _RED_RESIST;
        BLUE_RESIST = _BLUE_RESIST;
        GREEN_RESIST = _GREEN_RESIST;
        PURPLE_RESIST = _PURPLE_RESIST;
        YELLOW_RESIST = _YELLOW_RESIST;
        DMG = _DMG;
        CD = _CD;
        TARGETS = _TARGETS;
        HP = _HP;
        DROP_1 = _DROP_1;
        DROP_1_AM = _DROP_1_AM;
        DROP_1_CHANCE = _DROP_1_CHANCE;
        DROP_2 = _DROP_2;
        DROP_2_AM = _DROP_2_AM;
        DROP_2_CHANCE = _DROP_2_CHANCE;
        DROP_3 = _DROP_3;
        DROP_3_AM = _DROP_3_AM;
        DROP_3_CHANCE = _DROP_3_CHANCE;
        DROP_4 = _DROP_4;
        DROP_4_AM = _DROP_4_AM;
        DROP_4_CHANCE = _DROP_4_CHANCE;
        DROP_5 = _DROP_5;
        DROP_5_AM = _DROP_5_AM;
        DROP_5_CHANCE = _DROP_5_CHANCE;
        DROP_6 = _DROP_6;
        DROP_6_AM = _DROP_6_AM;
        DROP_6_CHANCE = _DROP_6_CHANCE;
        DROP_7 = _DROP_7;
        DROP_7_AM = _DROP_7_AM;
        DROP_7_CHANCE = _DROP_7_CHANCE;
        DROP_8 = _DROP_8;
        DROP_8_AM = _DROP_8_AM;
        DROP_8_CHANCE = _DROP_8_CHANCE;
        DROP_9 = _DROP_9;
        DROP_9_AM = _DROP_9_AM;
        DROP_9_CHANCE = _DROP_9_CHANCE;
        DROP_10 = _DROP_10;
        DROP_10_AM = _DROP_10_AM;
        DROP_10_CHANCE = _DROP_10_CHANCE;
        EXTRA_INF = _EXTRA_INF;
    }
}
