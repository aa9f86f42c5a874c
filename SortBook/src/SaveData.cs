/*
 * Persists game state in Unity PlayerPrefs: the player record is stored as JSON, and the seed,
 * audio and vibration settings, offline timestamp and first-time flags are stored as separate
 * keys. Load must run before anything reads playerData. Day and level progress changes only the
 * in-memory record until Save writes it. The interstitial cooldown is kept only in a static field,
 * so it resets when the process restarts.
 */
using System;
using UnityEngine;

public class SaveData
{
    public static PlayerData playerData;

    static string playerDataStr = "PLAYER_DATA";
    const string randomSeed = "RANDOM_SEED";
    const string soundV = "SOUND_V";
    const string musicV = "MUSIC_V";
    const string vibrateV = "VIBRATE_V";
    const string offLineTimeStamp = "offLine_Time_Stamp";
    const string firstTimeGetGovRwd = "first_Time_GetGovRwd";
    const string firstTimeGetFurniture = "first_TimeGetFurniture";

    static string showInterstitialFlag;


    public static void Load()
    {
        playerData = new PlayerData();
        // When the key has never been saved, the JSON from DefaultString is used.
        // FromJsonOverwrite keeps the constructor values for any field the JSON lacks.
        JsonUtility.FromJsonOverwrite(PlayerPrefs.GetString(playerDataStr, playerData.DefaultString()), playerData);
    }

    internal static bool PassDayIsFirstDay()
    {
        // True once passDay has moved CurDay from 1 to 2; the other two checks follow the same +1
        // offset.
        return playerData.CurDay == 1 + 1;
    }
    internal static bool PassDayIsSecondDay()
    {
        return playerData.CurDay == 2 + 1;
    }
    internal static bool PassDayIsThirdDay()
    {
        return playerData.CurDay == 3 + 1;
    }


    public static void Save()
    {
        PlayerPrefs.SetString(playerDataStr, JsonUtility.ToJson(playerData));
    }

    internal static int GetPreviousSeed()
    {
        // A stored 0 counts as unset. SetNewSeed can store 0 when the clock second is 0, and the
        // next call then replaces it with a random non-negative int.
        if (PlayerPrefs.GetInt(randomSeed) == 0)
        {
            System.Random ran = new();
            PlayerPrefs.SetInt(randomSeed, ran.Next());
        }
        return PlayerPrefs.GetInt(randomSeed);
    }

    internal static void SetNewSeed()
    {
        // The new seed is only the clock second, 0 to 59.
        int newSeed = System.DateTime.Now.Second;
        PlayerPrefs.SetInt(randomSeed, newSeed);
    }


    static void passDay()
    {
        if(playerData.CurDay == 1+1)
        {
            EventPush.PushEvent("tutorial_step_finish_second_day");
        }
        // The label carries the day being finished, because the increment comes after it.
        EventPush.PushEventWithLabel("Pass_Day", playerData.CurDay.ToString());
        playerData.CurDay++;
        // The level counter resets so the new day starts at its first level.
        playerData.CurDayLevel = 1;
        DayAccountChecker.SetPassing();
        SetNewSeed();
    }

    public static void PassCurDayLevel()
    {
        // Example: if the day has 3 levels, CurDayLevel goes from 3 to 4, which exceeds 3, so
        // passDay moves to the next day at level 1.
        playerData.CurDayLevel++;
        if (playerData.CurDayLevel > SortBook.LevelManager.Instance.CurDayLevelCount())
        {
            passDay();
            if(playerData.CurDay == 5)
            { 
                //发起rateus
                PlatformFunction.RequestReview();
            }

        }
    }

    public static int GetSoundV()
    {
        // 1 is returned when the key was never set.
        return PlayerPrefs.GetInt(soundV, 1);
    }
    public static void SetSoundV(int value)
    {
        PlayerPrefs.SetInt(soundV, value);
    }
    public static int GetMusicV()
    {
        return PlayerPrefs.GetInt(musicV, 1);
    }
    public static void SetMusicV(int value)
    {
        PlayerPrefs.SetInt(musicV, value);
    }
    public static void SetVibrateV(int value)
    {
        PlayerPrefs.SetInt(vibrateV, value);
    }
    public static int GetVibrateV()
    {
        return PlayerPrefs.GetInt(vibrateV, 1);
    }

    public static void WatchedAd()
    {
        // The time is turned into a string and parsed back with the current culture before the
        // interval is added, which defaults to 180 seconds.
        var since = (TimeValidator.Instance.GetRealTime()).ToString();
        int intervalSeconds = RemoteSettingHandler.GetRemoteSettingINT(RemoteSettingHandler.InterstitialAdInterval, 3 * 60);
        var update = Convert.ToDateTime(since).AddSeconds(intervalSeconds);
        showInterstitialFlag = update.ToString();
    }

    public static bool IfCanShowInterstitialAd()
    {
        if(showInterstitialFlag == null)
        {
            // With no ad watched yet, the minimum date makes the check pass.
            showInterstitialFlag = DateTime.MinValue.ToString();
        }
        DateTime lastShowTime = Convert.ToDateTime(showInterstitialFlag);
        // True once the real time reaches the stored time, e.g. 12:03:00 after an ad at 12:00:00.
        return (TimeValidator.Instance.GetRealTime()).Ticks - lastShowTime.Ticks >= 0;
    }

    public static string OffLineTimeStamp
    {
        get
        {
            // A fixed invariant-culture date is returned when no timestamp has been stored.
            return PlayerPrefs.GetString(offLineTimeStamp, new DateTime(2025, 12, 12).ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
        set
        {
            PlayerPrefs.SetString(offLineTimeStamp, value);
        }
    }

    public static bool IfFirstTimeGetGovRwd()
    {
        // 0 or a missing key means the reward has not been claimed yet.
        return PlayerPrefs.GetInt(firstTimeGetGovRwd,0) == 0;
    }
    public static bool IfFirstTimeGetFurniture()
    {
        return PlayerPrefs.GetInt(firstTimeGetFurniture, 0) == 0;
    }
    public static void UsedFirstGetGov()
    {
        PlayerPrefs.SetInt(firstTimeGetGovRwd, 1);
    }
    public static void UsedFirstGetFurniture()
    {
        PlayerPrefs.SetInt(firstTimeGetFurniture, 1);
    }
}
