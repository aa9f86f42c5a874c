using System;
using UnityEngine;
using Object = UnityEngine.Object;


public class IAP : MonoBehaviour
{
    internal static void Init()
    {

    }

    internal static void RestorePurchase(System.Action<bool> restoreSuccess)
    {

    }

    internal static void BuyRemoveAd(System.Action buyRemoveAD)
    {

    }
}
