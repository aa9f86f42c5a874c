/*
 * Runs the countdown on a test ad. Each frame the timer ticks down and is shown as hh:mm:ss, and
 * closing reports through the stored callback whether the timer had reached zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ad : MonoBehaviour
{
    [SerializeField]
    private Text countDownUI;
    [HideInInspector]
    public float countDown;

    private RewardVideoComplete deliverADRwd;
    internal void setCallBack(RewardVideoComplete callBack)
    {
        deliverADRwd = callBack;
    }

    private void Update()
    {
        if(countDown<= 0)
        {
            countDownUI.text = "关闭广告领取奖励";
        }
        else
        {
            // The label is formatted after the decrement and drops fractions, so 4.3 seconds left
            // shows as 00:00:04.
            countDown -= Time.deltaTime;
            System.TimeSpan ts = System.TimeSpan.FromSeconds(countDown);
            countDownUI.text = ts.ToString(@"hh\:mm\:ss");
        }
    }

    public void Close()
    {
        // Closing early passes false, and a missing callback is skipped.
        if(countDown <= 0)
        {
            deliverADRwd?.Invoke(true);
        }
        else
        {
            deliverADRwd?.Invoke(false);
        }
    }
}
