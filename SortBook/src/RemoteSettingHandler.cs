/*
 * Relays Unity Remote Settings updates and wraps its typed getters. Init creates one persistent
 * object, and a second Init throws. Its Start subscribes to RemoteSettings.Updated, and each
 * update waits one frame in a coroutine before raising OnRemoteSettingsUpdated. The string fields
 * are key names passed to the getters, which return the given default when the key is absent.
 */
using System;
using System.Collections;
using LitJson;
using UnityEngine;

public class RemoteSettingHandler : MonoBehaviour
{
    public delegate void OnUpdated();

    public static event OnUpdated OnRemoteSettingsUpdated;

    const string ObJ_NAME = "REMOTESETTINGS_UNDESTROY_GAMEOBJECT";

    public const string DEBUG_INFO = "DEBUG_INFO";

    /// <summary>
    /// Key names for the getters; renaming one changes which remote setting is read.
    /// </summary>
    public static string InterstitialAdInterval = "AD_Interstitial_Interval";
    public static string GovRwdModulus1 = "GovRwd_Modulus1";
    public static string GovRwdModulus2 = "GovRwd_Modulus2";
    public static string GovRwdRate = "Gov_Rwd_Rate";

    public static string OfflineModulus = "OfflineRwdModulus";
    public static string OfflineMinTime = "OfflineMinTime";
    public static string OfflineMaxV = "OfflineMaxRwd";

    internal static string CombineModule = "CombineModulus";

    public static void Init()
    {
        CreateDelegateObj();
    }

    static void CreateDelegateObj()
    {
        if (FindObjectOfType<RemoteSettingHandler>() == null)
        {
            GameObject newOBJ = new GameObject(ObJ_NAME);
            newOBJ.AddComponent<RemoteSettingHandler>();
            DontDestroyOnLoad(newOBJ);
        }
        else
        {
            throw new Exception("Already have RemoteSettings Gameobject");
        }
    }

    void Awake()
    {
       
    }

    void Start()
    {
        DontDestroyOnLoad(gameObject);
        // The subscription happens in Start, not Init, so updates arriving before this object's
        // first frame are not relayed.
        RemoteSettings.Updated += HandleRemoteSettings;
    }

    void HandleRemoteSettings()
    {
        StartCoroutine(ExcuteUpdate());
    }

    IEnumerator ExcuteUpdate()
    {
        // Waits one frame so subscribers run from this object's coroutine rather than inside the
        // Updated callback.
        yield return null;
        if (OnRemoteSettingsUpdated != null)
        {
            OnRemoteSettingsUpdated();
        }
    }

    public static int GetRemoteSettingINT(string key, int defult)
    {
        return RemoteSettings.GetInt(key, defult);
    }

    public static float GetRemoteSettingFLOAT(string key, float defult)
    {
        return RemoteSettings.GetFloat(key, defult);
    }

    public static string GetRemoteSettingSTRING(string key, string defult)
    {
        return RemoteSettings.GetString(key, defult);
    }

    public static bool GetRemoteSettingBOOL(string key, bool defult)
    {
        return RemoteSettings.GetBool(key, defult);
    }
}
