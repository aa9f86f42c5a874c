/*
 * Displays the player's money and current day from SaveData, and animates money gains with a
 * counting tween and repeated coin sounds.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using SortBook;
using DG.Tweening;
using Sirenix.OdinInspector;

public class PlayerAsset : MonoBehaviour
{
    [SerializeField] Text money;
    [SerializeField] public Transform CoinTransform;
    [SerializeField] Text day;

    private void OnEnable()
    {
        string day_rep = LocalizationManager.GetTermTranslation("label_CurDay");
        if (day)
            day.text = string.Format(day_rep, SaveData.playerData.CurDay);

        money.text = string.Format("{0}", SaveData.playerData.Money);
    }

    internal void Reresh()
    {
        money.text = string.Format("{0}", SaveData.playerData.Money);
    }

    internal void RollingMoney(int added,bool close = false)
    {
        // The pre-gain value is captured before AddMoney so the tween counts up from it. SaveData
        // already holds the new total while the text is still rolling.
        int shownMoney = SaveData.playerData.Money;

        SaveData.playerData.AddMoney(added);

        float soundTimer = 0;
        AudioPlayer.instance.PlayMoneyRolling();
        DOTween.To(() => shownMoney, x => shownMoney = x, SaveData.playerData.Money, 0.8f).OnUpdate(() => {
            soundTimer += Time.deltaTime;
            // Replays the rolling sound about every 0.1s of frame time, so it repeats several
            // times during the 0.8s count.
            if(soundTimer > 0.1f)
            {
                AudioPlayer.instance.PlayMoneyRolling();
                soundTimer = 0;
            }
            money.text = shownMoney.ToString();

        }).OnComplete(()=> 
        {
            if(close)
                PopUp.HideRollingMoney();
        });
    }
}
