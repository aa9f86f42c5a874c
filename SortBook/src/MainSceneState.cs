/*
 * Main-menu state that starts loading an interstitial ad on exit unless the player has removed
 * ads.
 */
using UnityEngine;
using SortBook;

public class MainSceneState : IState
{
    public void Enter()
    {

    }

    public void Exit()
    {
        if (!SaveData.playerData.RemoveAd)
        {
            Mediation.LoadInterstitial(Mediation.config.Slot_ID_Interstitial_1);
        }
    }

    public void Update()
    {

    }
}
