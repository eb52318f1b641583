/*
 * Holds one trophy's data: its 1-based sprite and list index, display name, bonus text, odds value
 * that also sets its tier, and unlocked flag.
 */
using System;

[Serializable]
public class Trofeos
{
    public int IMG { get; set; }
    public string NAME { get; set; }
    public string BONUS { get; set; }
    public float CHANCE { get; set; }
    public bool UNLOCKED { get; set; }

    public Trofeos(int _IMG, string _NAME, string _BONUS, float _CHANCE, bool _UNLOCKED)
    {
        IMG = _IMG;
        NAME = _NAME;
        BONUS = _BONUS;
        CHANCE = _CHANCE;
        UNLOCKED = _UNLOCKED;
    }
}
