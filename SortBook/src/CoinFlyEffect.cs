/*
 * Opens the coin-fly popup and starts its generator's coin flight, running animaEnd when it ends.
 */
using UnityEngine;
using UnityEngine.Events;

class CoinFlyEffect
{
    internal static void Play(UnityAction animaEnd)
    {
        var pop = PopUp.Show(PopUpType.CoinFlyEffect);
        CoinGenerator generator = pop.GetUIController<CoinGenerator>();
        generator.Init(1, 0, animaEnd, null);
    }
}
