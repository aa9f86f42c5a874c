/*
 * Detects when the real clock's day of the year differs from the last stored one and records the
 * new day.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

public class TimeChecker
{

    const string key = "TimeChecker::LoginTime";
    public static int LoginTime
    {
        get { return PlayerPrefs.GetInt(key, DateTime.MinValue.DayOfYear); }
        set { PlayerPrefs.SetInt(key, value); }
    }
    public static bool IsNewDay()
    {
        // Only DayOfYear is compared, so the same date in another year does not count as new.
        if (TimeValidator.Instance.GetRealTime().DayOfYear != LoginTime)
        {
            LoginTime = TimeValidator.Instance.GetRealTime().DayOfYear;
            return true;
        }
        return false;
    }
}
