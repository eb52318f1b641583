/*
 * Turns numbers into display strings. The suffix formatters divide a double by 1000 until it is
 * under 1000, count the divisions, print what is left with their own decimal rule, and append the
 * entry at that count from one of three suffix lists. The list is chosen on each call by
 * main.GameDataList[0].TEXT_FORMAT. Those lists are filled in Awake, and every suffixing call
 * reads both them and main, so both must be ready first. The NumberDot methods and miles add no
 * suffix and group thousands, most of them with the invariant comma.
 */
using TMPro;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

public class BigNumbers : MonoBehaviour
{
    /// <summary>
    /// Source of GameDataList[0].TEXT_FORMAT, which every suffixing method reads on each call. It
    /// has to be assigned, and GameDataList must hold at least one entry, before any of them runs,
    /// or the call throws.
    /// </summary>
    public Main main;

    /// <summary>
    /// Suffixes used when TEXT_FORMAT is 1 or any value other than 2 and 3. The index is the number
    /// of divisions by 1000: index 0 is the empty suffix for values under 1000, index 1 is "K" and
    /// index 2 is "M". Awake adds 131 entries, indices 0 to 130.
    /// </summary>
    private List<string> myNum = new List<string>();
    /// <summary>
    /// Suffixes for TEXT_FORMAT 2. Index 0 is the empty string, indices 1 to 26 are the single
    /// letters a to z, and two-letter pairs follow, for 131 entries like myNum. So 1500 prints with
    /// "a" where myNum would give "K".
    /// </summary>
    private List<string> myNum2 = new List<string>();
    /// <summary>
    /// Suffixes for TEXT_FORMAT 3. Index n from 1 to 34 is "e" followed by 3n, so 2,500,000 (two
    /// divisions) gives "2.5e6" through Double2dec. After index 34 ("e102") come two-letter pairs,
    /// for 132 entries in all, one more than each of the other two lists.
    /// </summary>
    private List<string> myNum3 = new List<string>();

    /// <summary>
    /// Fills the three suffix lists once per instance. Until it has run they are empty, so a
    /// formatter called earlier, for instance from another object's Awake that Unity runs first,
    /// fails on index 0 with ArgumentOutOfRangeException. The Add order fixes each suffix's index,
    /// so inserting or removing an entry moves every later suffix to a different power of 1000.
    /// </summary>
    private void Awake()
    {
        myNum.Add("");
        myNum.Add("K");
        myNum.Add("M");
        myNum.Add("B");
        myNum.Add("T");
        myNum.Add("Qa");
        myNum.Add("Qi");
        myNum.Add("Sx");
        myNum.Add("Sp");
        myNum.Add("Oc");

        myNum.Add("Nv");
        myNum.Add("Dc");
        myNum.Add("uDc");
        myNum.Add("dDc");
        myNum.Add("tDc");
        myNum.Add("qDc");
        myNum.Add("QDc");
        myNum.Add("sDc");
        myNum.Add("SDc");
        myNum.Add("oDc");
        myNum.Add("nDc");

        myNum.Add("Vg");
        myNum.Add("uVg");
        myNum.Add("dVg");
        myNum.Add("tVg");
        myNum.Add("qVg");
        myNum.Add("QVg");
        myNum.Add("sVg");
        myNum.Add("SVg");
        myNum.Add("oVg");
        myNum.Add("nVg");

        myNum.Add("ae");
        myNum.Add("af");
        myNum.Add("ag");
        myNum.Add("ah");
        myNum.Add("ai");
        myNum.Add("aj");
        myNum.Add("ak");
        myNum.Add("al");
        myNum.Add("am");
        myNum.Add("an");
        myNum.Add("ao");
        myNum.Add("ap");
        myNum.Add("aq");
        myNum.Add("ar");
        myNum.Add("as");
        myNum.Add("at");
        myNum.Add("au");
        myNum.Add("av");
        myNum.Add("aw");
        myNum.Add("ax");
        myNum.Add("ay");
        myNum.Add("az");

        myNum.Add("ba");
        myNum.Add("bb");
        myNum.Add("bc");
        myNum.Add("bd");
        myNum.Add("be");
        myNum.Add("bf");
        myNum.Add("bg");
        myNum.Add("bh");
        myNum.Add("bi");
        myNum.Add("bj");
        myNum.Add("bk");
        myNum.Add("bl");
        myNum.Add("bm");
        myNum.Add("bn");
        myNum.Add("bo");
        myNum.Add("bp");
        myNum.Add("bq");
        myNum.Add("br");
        myNum.Add("bs");
        myNum.Add("bt");
        myNum.Add("bu");
        myNum.Add("bv");
        myNum.Add("bw");
        myNum.Add("bx");
        myNum.Add("by");
        myNum.Add("bz");

        myNum.Add("ca");
        myNum.Add("cb");
        myNum.Add("cc");
        myNum.Add("cd");
        myNum.Add("ce");
        myNum.Add("cf");
        myNum.Add("cg");
        myNum.Add("ch");
        myNum.Add("ci");
        myNum.Add("cj");
        myNum.Add("ck");
        myNum.Add("cl");
        myNum.Add("cm");
        myNum.Add("cn");
        myNum.Add("co");
        myNum.Add("cp");
        myNum.Add("cq");
        myNum.Add("cr");
        myNum.Add("cs");
        myNum.Add("ct");
        myNum.Add("cu");
        myNum.Add("cv");
        myNum.Add("cw");
        myNum.Add("cx");
        myNum.Add("cy");
        myNum.Add("cz");

        myNum.Add("da");
        myNum.Add("db");
        myNum.Add("dc");
        myNum.Add("dd");
        myNum.Add("de");
        myNum.Add("df");
        myNum.Add("dg");
        myNum.Add("dh");
        myNum.Add("di");
        myNum.Add("dj");
        myNum.Add("dk");
        myNum.Add("dl");
        myNum.Add("dm");
        myNum.Add("dn");
        myNum.Add("do");
        myNum.Add("dp");
        myNum.Add("dq");
        myNum.Add("dr");
        myNum.Add("ds");
        myNum.Add("dt");
        myNum.Add("du");
        myNum.Add("dv");
        myNum.Add("dw");
        myNum.Add("dx");
        myNum.Add("dy");
        myNum.Add("dz");

        myNum2.Add("");
        myNum2.Add("a");
        myNum2.Add("b");
        myNum2.Add("c");
        myNum2.Add("d");
        myNum2.Add("e");
        myNum2.Add("f");
        myNum2.Add("g");
        myNum2.Add("h");
        myNum2.Add("i");
        myNum2.Add("j");
        myNum2.Add("k");
        myNum2.Add("l");
        myNum2.Add("m");
        myNum2.Add("n");
        myNum2.Add("o");
        myNum2.Add("p");
        myNum2.Add("q");
        myNum2.Add("r");
        myNum2.Add("s");
        myNum2.Add("t");
        myNum2.Add("u");
        myNum2.Add("v");
        myNum2.Add("w");
        myNum2.Add("x");
        myNum2.Add("y");
        myNum2.Add("z");

        myNum2.Add("aa");
        myNum2.Add("ab");
        myNum2.Add("ac");
        myNum2.Add("ad");
        myNum2.Add("ae");
        myNum2.Add("af");
        myNum2.Add("ag");
        myNum2.Add("ah");
        myNum2.Add("ai");
        myNum2.Add("aj");
        myNum2.Add("ak");
        myNum2.Add("al");
        myNum2.Add("am");
        myNum2.Add("an");
        myNum2.Add("ao");
        myNum2.Add("ap");
        myNum2.Add("aq");
        myNum2.Add("ar");
        myNum2.Add("as");
        myNum2.Add("at");
        myNum2.Add("au");
        myNum2.Add("av");
        myNum2.Add("aw");
        myNum2.Add("ax");
        myNum2.Add("ay");
        myNum2.Add("az");

        myNum2.Add("ba");
        myNum2.Add("bb");
        myNum2.Add("bc");
        myNum2.Add("bd");
        myNum2.Add("be");
        myNum2.Add("bf");
        myNum2.Add("bg");
        myNum2.Add("bh");
        myNum2.Add("bi");
        myNum2.Add("bj");
        myNum2.Add("bk");
        myNum2.Add("bl");
        myNum2.Add("bm");
        myNum2.Add("bn");
        myNum2.Add("bo");
        myNum2.Add("bp");
        myNum2.Add("bq");
        myNum2.Add("br");
        myNum2.Add("bs");
        myNum2.Add("bt");
        myNum2.Add("bu");
        myNum2.Add("bv");
        myNum2.Add("bw");
        myNum2.Add("bx");
        myNum2.Add("by");
        myNum2.Add("bz");

        myNum2.Add("ca");
        myNum2.Add("cb");
        myNum2.Add("cc");
        myNum2.Add("cd");
        myNum2.Add("ce");
        myNum2.Add("cf");
        myNum2.Add("cg");
        myNum2.Add("ch");
        myNum2.Add("ci");
        myNum2.Add("cj");
        myNum2.Add("ck");
        myNum2.Add("cl");
        myNum2.Add("cm");
        myNum2.Add("cn");
        myNum2.Add("co");
        myNum2.Add("cp");
        myNum2.Add("cq");
        myNum2.Add("cr");
        myNum2.Add("cs");
        myNum2.Add("ct");
        myNum2.Add("cu");
        myNum2.Add("cv");
        myNum2.Add("cw");
        myNum2.Add("cx");
        myNum2.Add("cy");
        myNum2.Add("cz");

        myNum2.Add("da");
        myNum2.Add("db");
        myNum2.Add("dc");
        myNum2.Add("dd");
        myNum2.Add("de");
        myNum2.Add("df");
        myNum2.Add("dg");
        myNum2.Add("dh");
        myNum2.Add("di");
        myNum2.Add("dj");
        myNum2.Add("dk");
        myNum2.Add("dl");
        myNum2.Add("dm");
        myNum2.Add("dn");
        myNum2.Add("do");
        myNum2.Add("dp");
        myNum2.Add("dq");
        myNum2.Add("dr");
        myNum2.Add("ds");
        myNum2.Add("dt");
        myNum2.Add("du");
        myNum2.Add("dv");
        myNum2.Add("dw");
        myNum2.Add("dx");
        myNum2.Add("dy");
        myNum2.Add("dz");

        myNum3.Add("");
        myNum3.Add("e3");
        myNum3.Add("e6");
        myNum3.Add("e9");
        myNum3.Add("e12");
        myNum3.Add("e15");
        myNum3.Add("e18");
        myNum3.Add("e21");
        myNum3.Add("e24");
        myNum3.Add("e27");
        myNum3.Add("e30");
        myNum3.Add("e33");
        myNum3.Add("e36");
        myNum3.Add("e39");
        myNum3.Add("e42");
        myNum3.Add("e45");
        myNum3.Add("e48");
        myNum3.Add("e51");
        myNum3.Add("e54");
        myNum3.Add("e57");
        myNum3.Add("e60");
        myNum3.Add("e63");
        myNum3.Add("e66");
        myNum3.Add("e69");
        myNum3.Add("e72");
        myNum3.Add("e75");
        myNum3.Add("e78");
        myNum3.Add("e81");
        myNum3.Add("e84");
        myNum3.Add("e87");
        myNum3.Add("e90");
        myNum3.Add("e93");
        myNum3.Add("e96");
        myNum3.Add("e99");
        myNum3.Add("e102");

        myNum3.Add("ah");
        myNum3.Add("ai");
        myNum3.Add("aj");
        myNum3.Add("ak");
        myNum3.Add("al");
        myNum3.Add("am");
        myNum3.Add("an");
        myNum3.Add("ao");
        myNum3.Add("ap");
        myNum3.Add("aq");
        myNum3.Add("ar");
        myNum3.Add("as");
        myNum3.Add("at");
        myNum3.Add("au");
        myNum3.Add("av");
        myNum3.Add("aw");
        myNum3.Add("ax");
        myNum3.Add("ay");
        myNum3.Add("az");

        myNum3.Add("ba");
        myNum3.Add("bb");
        myNum3.Add("bc");
        myNum3.Add("bd");
        myNum3.Add("be");
        myNum3.Add("bf");
        myNum3.Add("bg");
        myNum3.Add("bh");
        myNum3.Add("bi");
        myNum3.Add("bj");
        myNum3.Add("bk");
        myNum3.Add("bl");
        myNum3.Add("bm");
        myNum3.Add("bn");
        myNum3.Add("bo");
        myNum3.Add("bp");
        myNum3.Add("bq");
        myNum3.Add("br");
        myNum3.Add("bs");
        myNum3.Add("bt");
        myNum3.Add("bu");
        myNum3.Add("bv");
        myNum3.Add("bw");
        myNum3.Add("bx");
        myNum3.Add("by");
        myNum3.Add("bz");

        myNum3.Add("ca");
        myNum3.Add("cb");
        myNum3.Add("cc");
        myNum3.Add("cd");
        myNum3.Add("ce");
        myNum3.Add("cf");
        myNum3.Add("cg");
        myNum3.Add("ch");
        myNum3.Add("ci");
        myNum3.Add("cj");
        myNum3.Add("ck");
        myNum3.Add("cl");
        myNum3.Add("cm");
        myNum3.Add("cn");
        myNum3.Add("co");
        myNum3.Add("cp");
        myNum3.Add("cq");
        myNum3.Add("cr");
        myNum3.Add("cs");
        myNum3.Add("ct");
        myNum3.Add("cu");
        myNum3.Add("cv");
        myNum3.Add("cw");
        myNum3.Add("cx");
        myNum3.Add("cy");
        myNum3.Add("cz");

        myNum3.Add("da");
        myNum3.Add("db");
        myNum3.Add("dc");
        myNum3.Add("dd");
        myNum3.Add("de");
        myNum3.Add("df");
        myNum3.Add("dg");
        myNum3.Add("dh");
        myNum3.Add("di");
        myNum3.Add("dj");
        myNum3.Add("dk");
        myNum3.Add("dl");
        myNum3.Add("dm");
        myNum3.Add("dn");
        myNum3.Add("do");
        myNum3.Add("dp");
        myNum3.Add("dq");
        myNum3.Add("dr");
        myNum3.Add("ds");
        myNum3.Add("dt");
        myNum3.Add("du");
        myNum3.Add("dv");
        myNum3.Add("dw");
        myNum3.Add("dx");
        myNum3.Add("dy");
        myNum3.Add("dz");
    }

    // float a 2 decimales
    public string Double2dec(double value)
    {
        // suffixIndex counts the divisions by 1000 and later picks the suffix. A value of 1000^n
        // or more where n is past the last list index throws ArgumentOutOfRangeException. Negative
        // values are never scaled and get no suffix.
        int suffixIndex = 0;

        // Each pass divides by exactly 1000 and stops once the value is below 1000, so 1,234,567
        // becomes 1234.567 and then 1.234567, with suffixIndex 2.
        while (value >= 1000)
        {
            suffixIndex++;
            value /= 1000;
        }

        // A whole mantissa such as 5000 -> 5 prints with no decimals.
        if (value % 1 != 0)
        {
            // This tests the second and third decimals. For 1.25, Floor(1250)/100 = 12.5 has a
            // fraction, so the value is floored to 2 decimals: 1.25. For 1.2, Floor(1200)/100 = 12
            // is whole, so it prints with one decimal: 1.2.
            if ( Math.Floor(value * 1000)/100 % 1 != 0)
            {
                // TEXT_FORMAT is read on every call, so a change takes effect at the next format
                // with no refresh step. 2 selects myNum2, 3 selects myNum3, and 1 or any other
                // value falls back to myNum. The other switches in this method repeat this
                // mapping.
                switch (main.GameDataList[0].TEXT_FORMAT)
                {
                    case 1:
                        // Flooring and then dividing cuts off everything past two decimals instead
                        // of rounding. Continuing with 1,234,567, the test gives
                        // Floor(1234.567)/100 = 12.34, which has a fraction, and
                        // Floor(123.4567)/100 = 1.23, so the result is "1.23M"; 1.239 would also
                        // show as 1.23.
                        return (Math.Floor(value * 100) / 100).ToString("F2", CultureInfo.InvariantCulture) + myNum[suffixIndex];
                    case 2:
                        return (Math.Floor(value * 100) / 100).ToString("F2", CultureInfo.InvariantCulture) + myNum2[suffixIndex];
                    case 3:
                        return (Math.Floor(value * 100) / 100).ToString("F2", CultureInfo.InvariantCulture) + myNum3[suffixIndex];
                    default:
                        return (Math.Floor(value * 100) / 100).ToString("F2", CultureInfo.InvariantCulture) + myNum[suffixIndex];
                }

            }
            else 
            {
                switch (main.GameDataList[0].TEXT_FORMAT)
                {
                    case 1:
                        // Here F1 rounds rather than floors. This branch is only reached when the
                        // second and third decimals are zero, as in 1.2 or 1.2004; 1.2049 takes the
                        // first branch, since Floor(1204.9)/100 = 12.04.
                        return value.ToString("F1", CultureInfo.InvariantCulture) + myNum[suffixIndex];
                    case 2:
                        return value.ToString("F1", CultureInfo.InvariantCulture) + myNum2[suffixIndex];
                    case 3:
                        return value.ToString("F1", CultureInfo.InvariantCulture) + myNum3[suffixIndex];
                    default:
                        return value.ToString("F1", CultureInfo.InvariantCulture) + myNum[suffixIndex];
                }
            }

        }
        else
        {
            // Whole mantissas print with no decimals, so 2,000,000 gives "2M" and 999 gives "999".
            // Case 1 has no label here, but default picks myNum, the same list.
            switch (main.GameDataList[0].TEXT_FORMAT)
            {
                case 2:
                    return value.ToString("F0", CultureInfo.InvariantCulture) + myNum2[suffixIndex];
                case 3:
                    return value.ToString("F0", CultureInfo.InvariantCulture) + myNum3[suffixIndex];
                default:
                    return value.ToString("F0", CultureInfo.InvariantCulture) + myNum[suffixIndex];
            }
        }
    }

    // float a 3 decimales
    public string Double3dec(double value)
    {
        // Uses the same scaling and suffix choice as Double2dec; only the decimal rule differs,
        // keeping up to three floored decimals when the second or third decimal is non-zero.
        int suffixIndex = 0;

        while (value >= 1000)
        {
            suffixIndex++;
            value /= 1000;
        }

        if (value % 1 != 0)
        {
            // This uses the same decimal test as Double2dec, so a value like 1.2004 (fourth
            // decimal only) falls through to the F1 branch and shows 1.2.
            if (Math.Floor(value * 1000) / 100 % 1 != 0)
            {
                switch (main.GameDataList[0].TEXT_FORMAT)
                {
                    case 1:
                        // The three decimals are floored, not rounded: 1.2345 gives
                        // Floor(1234.5)/1000 = 1.234. 1.25 prints as "1.250" because F3 pads to
                        // three places.
                        return (Math.Floor(value * 1000) / 1000).ToString("F3", CultureInfo.InvariantCulture) + myNum[suffixIndex];
                    case 2:
                        return (Math.Floor(value * 1000) / 1000).ToString("F3", CultureInfo.InvariantCulture) + myNum2[suffixIndex];
                    case 3:
                        return (Math.Floor(value * 1000) / 1000).ToString("F3", CultureInfo.InvariantCulture) + myNum3[suffixIndex];
                    default:
                        return (Math.Floor(value * 1000) / 1000).ToString("F3", CultureInfo.InvariantCulture) + myNum[suffixIndex];
                }

            }
            else
            {
                switch (main.GameDataList[0].TEXT_FORMAT)
                {
                    case 1:
                        // F1 rounds the remaining value, so 1.0005, whose fraction lies only past
                        // the third decimal, prints "1.0", with one decimal even though the value
                        // is not whole.
                        return value.ToString("F1", CultureInfo.InvariantCulture) + myNum[suffixIndex];
                    case 2:
                        return value.ToString("F1", CultureInfo.InvariantCulture) + myNum2[suffixIndex];
                    case 3:
                        return value.ToString("F1", CultureInfo.InvariantCulture) + myNum3[suffixIndex];
                    default:
                        return value.ToString("F1", CultureInfo.InvariantCulture) + myNum[suffixIndex];
                }
            }

        }
        else
        {
            switch (main.GameDataList[0].TEXT_FORMAT)
            {
                case 2:
                    return value.ToString("F0", CultureInfo.InvariantCulture) + myNum2[suffixIndex];
                case 3:
                    return value.ToString("F0", CultureInfo.InvariantCulture) + myNum3[suffixIndex];
                default:
                    return value.ToString("F0", CultureInfo.InvariantCulture) + myNum[suffixIndex];
            }
        }
    }

    // float a 2 decimales
    public string DoubleNoDec(double value)
    {
        double unscaled = value;
        int suffixIndex = 0;

        while (value >= 1000)
        {
            suffixIndex++;
            value /= 1000;
        }

        // unscaled keeps the input because the loop overwrites value. It decides whether any
        // scaling happened.
        if (unscaled >= 1000)
        {
            // Any scaled value keeps exactly two floored decimals, whole or not. 5000 gives
            // Floor(500)/100 = 5 and prints "5.00K"; 12,345 gives 12.345 and prints "12.34K".
            switch (main.GameDataList[0].TEXT_FORMAT)
            {
                case 1:
                    return (Math.Floor(value * 100) / 100).ToString("F2", CultureInfo.InvariantCulture) + myNum[suffixIndex];
                case 2:
                    return (Math.Floor(value * 100) / 100).ToString("F2", CultureInfo.InvariantCulture) + myNum2[suffixIndex];
                case 3:
                    return (Math.Floor(value * 100) / 100).ToString("F2", CultureInfo.InvariantCulture) + myNum3[suffixIndex];
                default:
                    return (Math.Floor(value * 100) / 100).ToString("F2", CultureInfo.InvariantCulture) + myNum[suffixIndex];
            }
        }
        else
        {
            switch (main.GameDataList[0].TEXT_FORMAT)
            {
                case 1:
                    // Math.Truncate drops the fraction toward zero, so 999.9 prints "999" and -1.5
                    // prints "-1". suffixIndex is 0 on this branch, so the appended suffix is
                    // always the empty first entry.
                    return Math.Truncate(value).ToString("F0", CultureInfo.InvariantCulture) + myNum[suffixIndex];
                case 2:
                    return Math.Truncate(value).ToString("F0", CultureInfo.InvariantCulture) + myNum2[suffixIndex];
                case 3:
                    return Math.Truncate(value).ToString("F0", CultureInfo.InvariantCulture) + myNum3[suffixIndex];
                default:
                    return Math.Truncate(value).ToString("F0", CultureInfo.InvariantCulture) + myNum[suffixIndex];
            }
        }
    }

    // miles
    public string miles(double v)
    {
        // Rounds to a whole number and groups thousands with commas under the invariant culture,
        // with no suffix and no use of main or the lists: 1234567.8 gives "1,234,568".
        return v.ToString("N0", CultureInfo.InvariantCulture);
    }

    // Otros
    public string FormatearTexto(double value)
    {
        // Unlike Double2dec, the mantissa always gets two decimals, and F2 rounds instead of
        // flooring. 1999 scales to 1.999 and prints "2.00K" here but "1.99K" from Double2dec; 5
        // prints "5.00" with no suffix.
        int suffixIndex = 0;

        while (value >= 1000)
        {
            suffixIndex++;
            value /= 1000;
        }

        if (value < 1000)
        {
            switch (main.GameDataList[0].TEXT_FORMAT)
            {
                case 1:
                    // Negative inputs skip the loop and land here too, so -2500 prints "-2500.00"
                    // with no suffix.
                    return value.ToString("F2", CultureInfo.InvariantCulture) + myNum[suffixIndex];
                case 2:
                    return value.ToString("F2", CultureInfo.InvariantCulture) + myNum2[suffixIndex];
                case 3:
                    return value.ToString("F2", CultureInfo.InvariantCulture) + myNum3[suffixIndex];
                default:
                    return value.ToString("F2", CultureInfo.InvariantCulture) + myNum[suffixIndex];
            }
        }
        else
        {
            switch (main.GameDataList[0].TEXT_FORMAT)
            {
                case 1:
                    return value.ToString() + myNum[suffixIndex];
                case 2:
                    return value.ToString() + myNum2[suffixIndex];
                case 3:
                    return value.ToString() + myNum3[suffixIndex];
                default:
                    return value.ToString() + myNum[suffixIndex];
            }
        }
    }

    /// <summary>
    /// Follows the same steps as FormatearTexto and returns the same string for every input.
    /// </summary>
    public string FormatearTexto2(double value)
    {
        int suffixIndex = 0;

        while (value >= 1000)
        {
            suffixIndex++;
            value /= 1000;
        }

        if (value < 1000)
        {
            switch (main.GameDataList[0].TEXT_FORMAT)
            {
                case 1:
                    return value.ToString("F2", CultureInfo.InvariantCulture) + myNum[suffixIndex];
                case 2:
                    return value.ToString("F2", CultureInfo.InvariantCulture) + myNum2[suffixIndex];
                case 3:
                    return value.ToString("F2", CultureInfo.InvariantCulture) + myNum3[suffixIndex];
                default:
                    return value.ToString("F2", CultureInfo.InvariantCulture) + myNum[suffixIndex];
            }
        }
        else
        {
            switch (main.GameDataList[0].TEXT_FORMAT)
            {
                case 1:
                    return value.ToString() + myNum[suffixIndex];
                case 2:
                    return value.ToString() + myNum2[suffixIndex];
                case 3:
                    return value.ToString() + myNum3[suffixIndex];
                default:
                    return value.ToString() + myNum[suffixIndex];
            }
        }
    }

    /// <summary>
    /// Uses the scaling of FormatearTexto. Negative inputs also stay at suffixIndex 0, so -2500.4
    /// prints "-2500".
    /// </summary>
    public string FormatearTexto3(double value)
    {
        int suffixIndex = 0;

        while (value >= 1000)
        {
            suffixIndex++;
            value /= 1000;
        }

        if (value < 1000)
        {
            // suffixIndex stays 0 only for inputs under 1000, which print as rounded whole numbers
            // without decimals. Scaled values keep two decimals, for example 1500 gives "1.50K".
            if (suffixIndex == 0)
            {
                switch (main.GameDataList[0].TEXT_FORMAT)
                {
                    case 1:
                        return value.ToString("F0", CultureInfo.InvariantCulture) + myNum[suffixIndex];
                    case 2:
                        return value.ToString("F0", CultureInfo.InvariantCulture) + myNum2[suffixIndex];
                    case 3:
                        return value.ToString("F0", CultureInfo.InvariantCulture) + myNum3[suffixIndex];
                    default:
                        return value.ToString("F0", CultureInfo.InvariantCulture) + myNum[suffixIndex];
                }
            }
            else
            {
                switch (main.GameDataList[0].TEXT_FORMAT)
                {
                    case 1:
                        // F2 rounds, so 1,234,567 scales to 1.234567 and prints "1.23M", while
                        // 1,236,000 prints "1.24M".
                        return value.ToString("F2", CultureInfo.InvariantCulture) + myNum[suffixIndex];
                    case 2:
                        return value.ToString("F2", CultureInfo.InvariantCulture) + myNum2[suffixIndex];
                    case 3:
                        return value.ToString("F2", CultureInfo.InvariantCulture) + myNum3[suffixIndex];
                    default:
                        return value.ToString("F2", CultureInfo.InvariantCulture) + myNum[suffixIndex];
                }
            }
        }
        else
        {
            switch (main.GameDataList[0].TEXT_FORMAT)
            {
                case 1:
                    return value.ToString() + myNum[suffixIndex];
                case 2:
                    return value.ToString() + myNum2[suffixIndex];
                case 3:
                    return value.ToString() + myNum3[suffixIndex];
                default:
                    return value.ToString() + myNum[suffixIndex];
            }
        }
    }

    // 888 -> 888
    public string NumberDot(int valor)
    {
        // Values under 1000, including 0 and every negative, take plain ToString in the current
        // culture, so -5000 prints "-5000" with no grouping. Only larger values reach the "#,#"
        // pattern, which would print 0 as an empty string.
        if (valor < 1000)
        {
            return valor.ToString();
        }
        else
        {
            // Groups thousands with the invariant comma and no decimals: 1234567 gives
            // "1,234,567".
            return valor.ToString("#,#", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Same as NumberDot but for ulong; with no negative values, only 0 to 999 skip the grouping
    /// pattern.
    /// </summary>
    public string NumberDotUlong(ulong valor)
    {
        if (valor < 1000)
        {
            return valor.ToString();
        }
        else
        {
            return valor.ToString("#,#", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Below 1000 the fraction is floored and printed in the current culture, so 999.7 gives "999"
    /// and -0.5 gives "-1". From 1000 up, "#,#" rounds instead, so 1234.6 gives "1,235".
    /// </summary>
    public string NumberDotFloat(double valor)
    {
        if (valor < 1000)
        {
            return Math.Floor(valor).ToString();
        }
        else
        {
            return valor.ToString("#,#", CultureInfo.InvariantCulture);
        }
    }



    /// <summary>
    /// When vueltas is positive, it is printed as the leading group and valor fills the six digits
    /// after it, each group separated by a comma: vueltas 2 and valor 5000 give "2,005,000".
    /// Otherwise only valor is shown, floored below 1000 or grouped with "#,#" from 1000 up.
    /// </summary>
    public string NumberDotFloat2(float vueltas, float valor)
    {
        if (vueltas > 0)
        {
            int width = 6;
            string valorText = valor.ToString();
            // Left-pads the text of valor with zeros to six characters, so "5000" becomes
            // "005000". When the text is already six or more characters long, zerosToAdd is zero
            // or negative and the loop adds nothing.
            int zerosToAdd = width - valorText.Length;
            string add_zero = "";
            for (int i = 0; i < zerosToAdd; i++)
            {
                add_zero += "0";
            }
            add_zero += valorText;
            if (add_zero.Length > 3)
            {
                // Puts a comma after the first three characters, so "005000" becomes "005,000"
                // before vueltas and another comma are placed in front.
                add_zero = add_zero.Insert(3, ",");
            }
            return vueltas.ToString("#,#", CultureInfo.InvariantCulture) + "," + add_zero;
        }
        else if (valor < 1000)
        {
            // Mathf.Floor works on the float, and ToString uses the current culture, so 12.9 gives
            // "12".
            return Mathf.Floor(valor).ToString();
        }
        else
        {
            return valor.ToString("#,#", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// The value is floored before formatting, so below 1000 the F2 output always ends in ".00":
    /// 12.99 gives "12.00".
    /// </summary>
    public string NumberDotFloat3(float valor)
    {
        if (valor < 1000)
        {
            return Mathf.Floor(valor).ToString("F2",CultureInfo.InvariantCulture);
        }
        else
        {
            // No culture is passed, so the group separator comes from the current culture; under a
            // culture that groups with dots, 1234 prints "1.234".
            return valor.ToString("#,#");
        }
    }

    /// <summary>
    /// Takes a ulong and matches NumberDotUlong below 1000. From 1000 up it groups with the current
    /// culture's separator rather than the invariant comma.
    /// </summary>
    public string NumberDotlong(ulong valor)
    {
        if (valor < 1000)
        {
            return valor.ToString();
        }
        else
        {
            return valor.ToString("#,#");
        }
    }
}
