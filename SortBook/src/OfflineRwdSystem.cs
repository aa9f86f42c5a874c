/*
 * Stores the player's last exit time in PlayerPrefs as an invariant-culture string. Load reads it
 * back into a static field, falling back to a fixed default when no value exists.
 * IfShowOfflineMessage compares against that loaded value, so WriteTimeStamp only affects the
 * check after the next Load. hasChecked is a static flag that SetChecked sets and Reset clears.
 */
using SortBook;
using Doozy.Engine.UI;
using UnityEngine;
using System;

public class OfflineRwdSystem
{
    public static bool hasChecked; //上一天消息是否被检查
    static readonly string key = "OfflineHistory";
    static System.DateTime recentExitTimeStamp;
    public static void Load()
    {
        // Parsing with the invariant culture matches the format WriteTimeStamp uses, so the value
        // round-trips whatever the device locale.
        recentExitTimeStamp = Convert.ToDateTime(PlayerPrefs.GetString(key, new DateTime(2025, 12, 12).ToString(System.Globalization.CultureInfo.InvariantCulture)), System.Globalization.CultureInfo.InvariantCulture);
    }
    public static void WriteTimeStamp(DateTime now)
    {
        PlayerPrefs.SetString(key, now.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    public static void SetChecked()
    {
        OfflineRwdSystem.hasChecked = true;
    }

    public static void Reset()
    {
        hasChecked = false;
    }
    public static bool IfChecked()
    {
        return hasChecked;
    }

    public static bool IfShowOfflineMessage(DateTime now)
    {
        // This is true for any now strictly later than the stored time, down to a single tick.
        return now.Ticks - recentExitTimeStamp.Ticks > 0;
    }
}
