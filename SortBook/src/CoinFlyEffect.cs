using UnityEngine;
using UnityEngine.Events;

class CoinFlyEffect
{
    internal static void Play(UnityAction animaEnd)
    {
        var pop = PopUp.Show(PopUpType.CoinFlyEffect);
        CoinGenerator coin = UIPopExtension.GetUIController<CoinGenerator>(pop);
        coin.Init(1, 0, animaEnd, null);
    }
}
