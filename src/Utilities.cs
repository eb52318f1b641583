/*
 * Shared helpers: an instance method that sets a CanvasGroup's visibility and input flags
 * together, and static methods for save-string bools, percent rolls, duration text and Unix time
 * conversion.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Utilities : MonoBehaviour
{
    // Shows or hides a panel: the three CanvasGroup properties in one call.
    public void ChangeCG(CanvasGroup cg, float alpha, bool interactable, bool blocksRaycasts)
    {
        cg.alpha = alpha;
        cg.interactable = interactable;
        cg.blocksRaycasts = blocksRaycasts;
    }

    // Save strings keep one character per flag: "1" or "0".
    public static string BoolToString(bool value)
    {
        return value ? "1" : "0";
    }

    public static bool StringToBool(string value)
    {
        // Anything other than exactly "1", including null or empty, reads as false.
        return value == "1";
    }

    // True with a chance of percent (0-100).
    public static bool RandomFloat(float percent)
    {
        // Range with floats can return 100 itself, so percent 100 is almost always true and
        // percent 0 never is.
        return UnityEngine.Random.Range(0f, 100f) < percent;
    }

    public static string TimeFormatDHMS(double seconds)
    {
        TimeSpan t = TimeSpan.FromSeconds(Math.Floor(seconds));
        // 90061.7 seconds floors to 90061 and gives "1d 01:01:01".
        return (int)t.TotalDays + "d " + t.Hours.ToString("00") + ":" + t.Minutes.ToString("00") + ":" + t.Seconds.ToString("00");
    }

    public static string TimeFormatHMS(double seconds)
    {
        TimeSpan t = TimeSpan.FromSeconds(Math.Floor(seconds));
        // Hours are not wrapped at 24: 90061 gives "25:01:01".
        return ((int)t.TotalHours).ToString("00") + ":" + t.Minutes.ToString("00") + ":" + t.Seconds.ToString("00");
    }

    public static string TimeFormatMS(double seconds)
    {
        TimeSpan t = TimeSpan.FromSeconds(Math.Floor(seconds));
        return ((int)t.TotalMinutes).ToString("00") + ":" + t.Seconds.ToString("00");
    }

    // Unix seconds (UTC) to and from DateTime.
    public static double ConvertToUnixTimestamp(DateTime date)
    {
        // A DateTime of unspecified kind is treated as local time before conversion.
        return (date.ToUniversalTime() - DateTime.UnixEpoch).TotalSeconds;
    }

    public static DateTime ConvertFromUnixTimestamp(double seconds)
    {
        return DateTime.UnixEpoch.AddSeconds(seconds);
    }

    public static DateTime ConvertFromUnixToDays(double seconds)
    {
        return ConvertFromUnixTimestamp(seconds);
    }

    public static void AddMany<T>(List<T> list, params T[] elements)
    {
        list.AddMany(elements);
    }
}
