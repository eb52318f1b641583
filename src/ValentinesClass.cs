/*
 * Holds the Valentines event progress as a serializable record: a finished flag, five chocolate
 * counters and sixty purchase flags, all public read-write properties. The constructor sets them
 * once, and any later change comes from the code holding the instance. The class has no logic;
 * every rule on amounts and purchases lives in the code that reads and writes these properties.
 */
using System;

// The Valentines event state: chocolates of the five tiers (stored at 22x the shown count) and the
// 60 shop slots bought. Valentines.Awake builds the only entry; its int and last bool have no reader.
[Serializable]
public class ValentinesClass
{
    public bool FINISHED { get; set; }
    /// <summary>
    /// Raw stored amounts, not the shown count: a stored 110 shows as 5. As doubles they can hold
    /// values the shown count would not divide evenly.
    /// </summary>
    public double CHOCO_AM1 { get; set; }
    public double CHOCO_AM2 { get; set; }
    public double CHOCO_AM3 { get; set; }
    public double CHOCO_AM4 { get; set; }
    public double CHOCO_AM5 { get; set; }
    /// <summary>
    /// Slot n is REWn; as sixty separate properties rather than an array, code that walks the slots
    /// has to name each one or go through reflection.
    /// </summary>
    public bool REW1 { get; set; }
    public bool REW2 { get; set; }
    public bool REW3 { get; set; }
    public bool REW4 { get; set; }
    public bool REW5 { get; set; }
    public bool REW6 { get; set; }
    public bool REW7 { get; set; }
    public bool REW8 { get; set; }
    public bool REW9 { get; set; }
    public bool REW10 { get; set; }
    public bool REW11 { get; set; }
    public bool REW12 { get; set; }
    public bool REW13 { get; set; }
    public bool REW14 { get; set; }
    public bool REW15 { get; set; }
    public bool REW16 { get; set; }
    public bool REW17 { get; set; }
    public bool REW18 { get; set; }
    public bool REW19 { get; set; }
    public bool REW20 { get; set; }
    public bool REW21 { get; set; }
    public bool REW22 { get; set; }
    public bool REW23 { get; set; }
    public bool REW24 { get; set; }
    public bool REW25 { get; set; }
    public bool REW26 { get; set; }
    public bool REW27 { get; set; }
    public bool REW28 { get; set; }
    public bool REW29 { get; set; }
    public bool REW30 { get; set; }
    public bool REW31 { get; set; }
    public bool REW32 { get; set; }
    public bool REW33 { get; set; }
    public bool REW34 { get; set; }
    public bool REW35 { get; set; }
    public bool REW36 { get; set; }
    public bool REW37 { get; set; }
    public bool REW38 { get; set; }
    public bool REW39 { get; set; }
    public bool REW40 { get; set; }
    public bool REW41 { get; set; }
    public bool REW42 { get; set; }
    public bool REW43 { get; set; }
    public bool REW44 { get; set; }
    public bool REW45 { get; set; }
    public bool REW46 { get; set; }
    public bool REW47 { get; set; }
    public bool REW48 { get; set; }
    public bool REW49 { get; set; }
    public bool REW50 { get; set; }
    public bool REW51 { get; set; }
    public bool REW52 { get; set; }
    public bool REW53 { get; set; }
    public bool REW54 { get; set; }
    public bool REW55 { get; set; }
    public bool REW56 { get; set; }
    public bool REW57 { get; set; }
    public bool REW58 { get; set; }
    public bool REW59 { get; set; }
    public bool REW60 { get; set; }

    /// <summary>
    /// Arguments are positional: FINISHED, the five chocolate amounts, the int, REW1 to REW60, then
    /// the final bool. All sixty slot flags share one type, so an argument moved by one place still
    /// compiles and marks the wrong slot as bought.
    /// </summary>
    public ValentinesClass(bool _FINISHED, double _CHOCO_AM1, double _CHOCO_AM2, double _CHOCO_AM3, double _CHOCO_AM4, double _CHOCO_AM5, int _unreadInt, bool _REW1, bool _REW2, bool _REW3, bool _REW4, bool _REW5, bool _REW6, bool _REW7, bool _REW8, bool _REW9, bool _REW10, bool _REW11, bool _REW12, bool _REW13, bool _REW14, bool _REW15, bool _REW16, bool _REW17, bool _REW18, bool _REW19, bool _REW20, bool _REW21, bool _REW22, bool _REW23, bool _REW24, bool _REW25, bool _REW26, bool _REW27, bool _REW28, bool _REW29, bool _REW30, bool _REW31, bool _REW32, bool _REW33, bool _REW34, bool _REW35, bool _REW36, bool _REW37, bool _REW38, bool _REW39, bool _REW40, bool _REW41, bool _REW42, bool _REW43, bool _REW44, bool _REW45, bool _REW46, bool _REW47, bool _REW48, bool _REW49, bool _REW50, bool _REW51, bool _REW52, bool _REW53, bool _REW54, bool _REW55, bool _REW56, bool _REW57, bool _REW58, bool _REW59, bool _REW60, bool _unreadBool)
    {
        // The int that sits between _CHOCO_AM5 and _REW1 is not stored, so whatever value the
        // caller passes there is lost once construction ends.
        FINISHED = _FINISHED; CHOCO_AM1 = _CHOCO_AM1; CHOCO_AM2 = _CHOCO_AM2; CHOCO_AM3 = _CHOCO_AM3; CHOCO_AM4 = _CHOCO_AM4; CHOCO_AM5 = _CHOCO_AM5;
        // Each REWn takes _REWn by matching number; the final bool parameter after _REW60 is not
        // assigned to anything.
        REW1 = _REW1; REW2 = _REW2; REW3 = _REW3; REW4 = _REW4; REW5 = _REW5; REW6 = _REW6; REW7 = _REW7; REW8 = _REW8; REW9 = _REW9; REW10 = _REW10; REW11 = _REW11; REW12 = _REW12; REW13 = _REW13; REW14 = _REW14; REW15 = _REW15; REW16 = _REW16; REW17 = _REW17; REW18 = _REW18; REW19 = _REW19; REW20 = _REW20; REW21 = _REW21; REW22 = _REW22; REW23 = _REW23; REW24 = _REW24; REW25 = _REW25; REW26 = _REW26; REW27 = _REW27; REW28 = _REW28; REW29 = _REW29; REW30 = _REW30; REW31 = _REW31; REW32 = _REW32; REW33 = _REW33; REW34 = _REW34; REW35 = _REW35; REW36 = _REW36; REW37 = _REW37; REW38 = _REW38; REW39 = _REW39; REW40 = _REW40; REW41 = _REW41; REW42 = _REW42; REW43 = _REW43; REW44 = _REW44; REW45 = _REW45; REW46 = _REW46; REW47 = _REW47; REW48 = _REW48; REW49 = _REW49; REW50 = _REW50; REW51 = _REW51; REW52 = _REW52; REW53 = _REW53; REW54 = _REW54; REW55 = _REW55; REW56 = _REW56; REW57 = _REW57; REW58 = _REW58; REW59 = _REW59; REW60 = _REW60;
    }
}
