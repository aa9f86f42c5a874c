using System;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
#if UNITY_IOS
using UnityEngine.iOS;
#endif

public class GameNotify : MonoBehaviour
{
    private static string title;
    private static string daily_11_body;
    private static string daily_7_body;
    private static string getOffLineRwd;

    private const int dailyNotify = 11;
    private const int dailyNotifyPm = 19;
    private readonly double recoverInterval = 8;
    private static bool isRegister;
    private const string ObJ_NAME = "LOCALNOTIFY_UNDESTROY_GAMEOBJECT";

    public static void Init()
    {
        CreateDelegateObj();
        title = LocalizationManager.GetTermTranslation("App_Name");
        daily_11_body = GetDailyBodyContent(NotifyContentConfig.Instance.notify_11);
        daily_7_body = GetDailyBodyContent(NotifyContentConfig.Instance.notify_7);
        getOffLineRwd = LocalizationManager.GetTermTranslation("Notify_OffLineRwd");
    }

    private static string GetDailyBodyContent(List<LocalizedString> notify)
    {
        string newString = string.Empty;
        if (notify != null && notify.Count > 0)
        {
            int newIndex = UnityEngine.Random.Range(0, notify.Count);
            newString = notify[newIndex];
        }
        return newString;
    }

    private static void CreateDelegateObj()
    {
        if (FindObjectOfType<GameNotify>() == null)
        {
            GameObject newOBJ = new GameObject(ObJ_NAME);
            newOBJ.AddComponent<GameNotify>();
            DontDestroyOnLoad(newOBJ);
        }
        else
        {
            throw new Exception("Already have GameNotify Gameobject");
        }
    }

    void Start()
    {
        isRegister = true;
    }

    void OnApplicationFocus(bool focusStatus)
    {
    }

    void SendDailyNotificationMessage(int hour, string body)
    {

    }

    void SendGetOffLineRwdNotification()
    {
      
    }

    double GetOfflineRwdNotifyTimeSpan()
    {
        int MaxRwd = RemoteSettingHandler.GetRemoteSettingINT(RemoteSettingHandler.OfflineMaxV, VariabelSet.Instance.MaxOfflineRwd);
        float speed = VariabelSet.Instance.OfflineRwdSpeed;
        float tempSpeed = RemoteSettingHandler.GetRemoteSettingFLOAT(RemoteSettingHandler.OfflineModulus, speed);

        return (double)MaxRwd / tempSpeed;
    }

    void SendNotifyForOnece(DateTime deliverTime, string alertBody)
    {
      
    }
} 
