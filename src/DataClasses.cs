/*
 * Plain record types that only hold values: each is marked [Serializable], exposes public
 * auto-properties and has one constructor that copies every argument, in order, into the matching
 * property with no checks or conversions. None of them declares a parameterless constructor, so
 * code that builds one must supply every value at once. The classes carry no behaviour and share
 * no state; they are grouped only by the banner comments above each one.
 */
using System;

// this is where we will store data structures to be put into our json data

// DATA CLASSES AND SAVE CLASSES

//PINS //////////////////////////////////////

[Serializable]
public class PinsData
{
    // UNITY VALUES

    public string NAME {get;set;}
    public string SET {get;set;}
    public string INFO {get;set;}
    public int ID {get;set;}
    public int TIER {get;set;}
    public int TYPE {get;set;}
    public int ORDEN {get;set;}
    public bool RECYCLABLE {get;set;}

    // FORMULA VALUES

    public double PIN_VALUE {get;set;}
    public double CD {get;set;}
    public double HP {get;set;}
    public int SOULS {get;set;}
    public int COLOR {get;set;}
    public int LUZ {get;set;}
    public int SPEED {get;set;}
    public int RESULTADO {get;set;}
    public int IMG {get;set;}

    public string FRASE {get;set;}

    /// <summary>
    /// Arguments map onto properties purely by position: three strings, four ints, a bool, three
    /// doubles, six ints and a final string. Because so many neighbours share a type, swapping two
    /// same-typed arguments at a call site still compiles but stores each value in the wrong
    /// property.
    /// </summary>
    public PinsData(string _NAME, string _SET, string _INFO, int _ID, int _TIER, int _TYPE, int _ORDEN, bool _RECYCLABLE, double _PIN_VALUE,
    double _CD, double _HP, int _SOULS, int _COLOR, int _LUZ, int _SPEED, int _RESULTADO, int _IMG, string _FRASE){

        NAME = _NAME;
        SET = _SET;
        INFO = _INFO;
        ID = _ID;
        TIER = _TIER;
        TYPE = _TYPE;
        ORDEN = _ORDEN;
        RECYCLABLE = _RECYCLABLE;
        PIN_VALUE = _PIN_VALUE;
        CD = _CD;
        HP = _HP;
        SOULS = _SOULS;
        COLOR = _COLOR;
        LUZ = _LUZ;
        SPEED = _SPEED;
        RESULTADO = _RESULTADO;
        IMG = _IMG;
        FRASE = _FRASE;
    }

}

// TUNED PINS //////////////////////////////////////
[Serializable]
public class PinsTunedSaveData
{

    // UNITY VALUES
    public string NOMBRE {get;set;}
    public int LIST_ID {get;set;}

    // FORMULA VALUES
    public double FACTOR {get;set;}
    public double DAMAGE {get;set;}
    public double CRIT_CHANCE {get;set;}
    public double CRI_DAMAGE {get;set;}
    public double PIN_LEECH {get;set;}
    public double EXTRA_HIT {get;set;}
    public double MAX_HEAL {get;set;}
    public double HEAL_SPEED {get;set;}
    public double GLOBAL_DAMAGE {get;set;}
    public double GLOBAL_HEAL_SPEED {get;set;}
    public double GLOBAL_MAX_HEAL {get;set;}
    public double FREE_MIX {get;set;}
    public double EXP {get;set;}
    public double CELLS {get;set;}

    /// <summary>
    /// Parameters are short abbreviations matched by position, not by name: _CD fills CRI_DAMAGE,
    /// not a CD property, and _C fills CELLS. The fourteen consecutive doubles after _ID mean any
    /// reordering at a call site still compiles.
    /// </summary>
    public PinsTunedSaveData(string _N, int _ID, double _F, double _D, double _CC, double _CD, double _L, double _EH,
    double _MH, double _HS, double _GD, double _GHS, double _GMH, double _FM, double _XP, double _C){

        NOMBRE = _N;
        LIST_ID = _ID;
        FACTOR = _F;
        DAMAGE = _D;
        CRIT_CHANCE = _CC;
        CRI_DAMAGE = _CD;
        PIN_LEECH = _L;
        EXTRA_HIT = _EH;
        MAX_HEAL = _MH;
        HEAL_SPEED = _HS;
        GLOBAL_DAMAGE = _GD;
        GLOBAL_HEAL_SPEED = _GHS;
        GLOBAL_MAX_HEAL = _GMH;
        FREE_MIX = _FM;
        EXP = _XP;
        CELLS = _C;
    }
}


// PRESETS /////////////////////////////////

[Serializable]
public class PresetData
{

    public string NOM {get;set;}
    public int FORM_ID {get;set;}
    public string PINS {get;set;}

    /// <summary>
    /// PINS is held as one string rather than a collection, and this class does no parsing of it,
    /// so any structure inside it is handled by whatever code reads and writes it.
    /// </summary>
    public PresetData(string _NOM, int _FORM_ID, string _PINS){
        NOM = _NOM;
        FORM_ID = _FORM_ID;
        PINS = _PINS;
    }

}

// PRESTIGE IN DATA AND SAVE TYPE

[Serializable]
public class PrestigeData
{
    public bool IS_SPECIAL {get;set;}
    public int ID {get;set;}
    public string NAME {get;set;}
    public string DESC {get;set;}
    public int IMG {get;set;}
    public int REQ_POINTS {get;set;}
    public int REQ_SKILL1 {get;set;}
    public int REQ_SKILL2 {get;set;}
    public int REQ_SKILL3 {get;set;}
    public float POS_X {get;set;}
    public float POS_Y {get;set;}


    /// <summary>
    /// REQ_POINTS and REQ_SKILL1 to REQ_SKILL3 are stored as plain ints with no lookup or
    /// validation. POS_X and POS_Y are floats, while every other number in this class is an int.
    /// </summary>
    public PrestigeData(bool _IS_SPECIAL, int _ID, string _NAME, string _DESC, int _IMG, int _REQ_POINTS, int _REQ_SKILL1, int _REQ_SKILL2, int _REQ_SKILL3,
    float _POS_X, float _POS_Y){
        IS_SPECIAL = _IS_SPECIAL;
        ID = _ID;
        NAME = _NAME;
        DESC = _DESC;
        IMG = _IMG;
        REQ_POINTS = _REQ_POINTS;
        REQ_SKILL1 = _REQ_SKILL1;
        REQ_SKILL2 = _REQ_SKILL2;
        REQ_SKILL3 = _REQ_SKILL3;
        POS_X = _POS_X;
        POS_Y = _POS_Y;
    }

}

[Serializable]
public class PrestigeSaveData
{
    public int COMPRADO {get;set;}

    /// <summary>
    /// Holds a single int and no ID, so pairing this saved value with its PrestigeData is left
    /// entirely to the caller.
    /// </summary>
    public PrestigeSaveData(int _COMPRADO)
    {
        COMPRADO = _COMPRADO;
    }

}

// TUNING STATS DATA

[Serializable]
public class TuningStatsData
{
    public int ID {get;set;}
    public string NAME {get;set;}
    public string INFO {get;set;}
    public double MIN1 {get;set;}
    public double MAX1 {get;set;}
    public double MIN2 {get;set;}
    public double MAX2 {get;set;}
    public double MIN3 {get;set;}
    public double MAX3 {get;set;}
    public double MIN4 {get;set;}
    public double MAX4 {get;set;}
    public double MIN5 {get;set;}
    public double MAX5 {get;set;}
    public double MIN6 {get;set;}
    public double MAX6 {get;set;}
    public double MIN7 {get;set;}
    public double MAX7 {get;set;}



    /// <summary>
    /// The fourteen bounds come in MIN/MAX pairs, MIN before MAX, for pairs 1 to 7. Nothing checks
    /// that a MIN is at or below its MAX, so each value is stored exactly as given.
    /// </summary>
    public TuningStatsData (int _ID, string _NAME, string _INFO, double _MIN1, double _MAX1, double _MIN2, double _MAX2, double _MIN3, double _MAX3,
    double _MIN4, double _MAX4, double _MIN5, double _MAX5, double _MIN6, double _MAX6, double _MIN7, double _MAX7){
        ID = _ID;
        NAME = _NAME;
        INFO = _INFO;
        MIN1 = _MIN1;
        MAX1 = _MAX1;
        MIN2 = _MIN2;
        MAX2 = _MAX2;
        MIN3 = _MIN3;
        MAX3 = _MAX3;
        MIN4 = _MIN4;
        MAX4 = _MAX4;
        MIN5 = _MIN5;
        MAX5 = _MAX5;
        MIN6 = _MIN6;
        MAX6 = _MAX6;
        MIN7 = _MIN7;
        MAX7 = _MAX7;
    }

}

// GENERAL SAVED INFO

[Serializable]
public class SavedPinsData
{
    public int ID {get;set;}
    public int bosterID {get;set;}
    public bool con {get;set;}
    public bool inFormation {get;set;} // if in formation
    public int formIndex {get;set;}

    /// <summary>
    /// Parameter names differ from the properties, but mapping is by position: boster goes to
    /// bosterID, conn goes to con, and _inFormation and _formIndex fill inFormation and formIndex.
    /// </summary>
    public SavedPinsData(int id, int boster, bool conn, bool _inFormation, int _formIndex){
        ID = id;
        bosterID = boster;
        con = conn;
        inFormation = _inFormation;
        formIndex = _formIndex;
    }
}

[Serializable]
public class PointsData
{
    public int ID {get;set;}
    public string NAME {get;set;}
    public double POINT_BASE {get;set;}

    /// <summary>
    /// The constructor only copies the three values; POINT_BASE is a double while ID is an int.
    /// </summary>
    public PointsData (int _ID, string _NAME, double _POINT_BASE){
        ID = _ID;
        NAME = _NAME;
        POINT_BASE = _POINT_BASE;
    }
}
