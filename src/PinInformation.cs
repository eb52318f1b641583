/*
 * Holds per-pin stats and flags as plain public fields, hidden from the inspector, for other
 * scripts to fill and read; it has no behaviour of its own.
 */
using UnityEngine;

public class PinInformation : MonoBehaviour
{
    [HideInInspector] public int PIN_ID;
    [HideInInspector] public int PIN_LEVEL;
    [HideInInspector] public int BOOST_ID;
    [HideInInspector] public int RESULTADO;
    [HideInInspector] public int COLOR;
    [HideInInspector] public int CLARIDAD;
    [HideInInspector] public int VELOCIDAD;
    [HideInInspector] public int MIX_POS;
    [HideInInspector] public int SORT_ID;

    [HideInInspector] public int PIN_VALUE;

    [HideInInspector] public double PIN_DAMAGE_TOTAL = 0; //Daño total
    [HideInInspector] public double PIN_CD = 0; //Velocidad de ataque
    [HideInInspector] public double PIN_HP = 0;
    [HideInInspector] public double PIN_HP_MAX = 0;
    [HideInInspector] public double PIN_DAMAGE_BASE = 0;
    [HideInInspector] public double PIN_SUPPORT_VALUE = 0;
    [HideInInspector] public double PIN_CRIT_CHANCE = 0;
    [HideInInspector] public double PIN_RECOVERY = 0;
    [HideInInspector] public double PIN_RECOVERY_AMOUNT = 0;
    [HideInInspector] public double PIN_CRIT_DMG = 0;
    [HideInInspector] public double PIN_LEECH = 0;
    [HideInInspector] public double PIN_DOUBLEHIT = 0;
    [HideInInspector] public double PIN_RANDOM_MAT = 0;
    [HideInInspector] public double SMART_CHANCE = 0;

    /// <summary>
    /// These three multipliers start at 1 instead of 0, so multiplying by them leaves a value
    /// unchanged until they are set.
    /// </summary>
    [HideInInspector] public double PIN_FORMATION_MULTIPLIER = 1;
    [HideInInspector] public double PIN_LEVEL_MULTIPLIER = 1;
    [HideInInspector] public double TUN_SPECIALDROP_MULT = 1;

    /// <summary>
    /// Names start as empty strings rather than null, so code that appends to or shows them before
    /// they are assigned gets blank text.
    /// </summary>
    [HideInInspector] public string PIN_NAME = "";
    [HideInInspector] public string SET_NAME = "";

    /// <summary>
    /// All seven flags default to false until another script sets them.
    /// </summary>
    [HideInInspector] public bool IS_SUP, IS_BOOSTED_CONNECTED, IS_IN_FORMATION, IS_PASSIVE, IS_DMGER, OCUPA, IS_HEALING;
}
