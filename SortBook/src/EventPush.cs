/*
 * Reports game events by writing the key, and a label when one is given, to the Unity console.
 * InitTD forwards to GetProjectConfig, and the Adjust, rich-event and config methods have empty
 * bodies. Private helpers create Java class handles on first request and cache them in static
 * fields, so later calls reuse the same handle.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;
using UnityEngine.SceneManagement;

public class EventPush
{
    private static AndroidJavaClass unityPlayer;

    private static AndroidJavaClass adEventReport;

    private static AndroidJavaClass getEventReport()
    {
        // A handle is created on the first call and then reused for the life of the process.
        if (adEventReport == null)
        {
            adEventReport = new AndroidJavaClass("com.easy.event.EventReport");
        }

        return adEventReport;
    }
    private static AndroidJavaClass getUnityPlayer()
    {
        if (unityPlayer == null)
        {
            unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        }

        return unityPlayer;
    }

    private static AndroidJavaObject getCurrentActivity()
    {
        AndroidJavaObject activity = getUnityPlayer().GetStatic<AndroidJavaObject>("currentActivity");
        return activity;
    }

    public static void InitTD(string assetPath)
    {
		GetProjectConfig(assetPath);
    }

    public static void PushEvent(string key)
    {
		Debug.Log("event:" + key);
    }

    public static void PushEventAdjust(string token)
    {
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
    }

    public static void PushEventWithLabel(string key, string label)
    {
		Debug.Log("event:" + key + ",label:" + label);
    }

    public static void GetProjectConfig(string assetPath)
    {
    }
}
