/*
 * Holds the tuning values for the economy, the reward rates, the ad timing and the offline
 * earnings, in one asset loaded lazily from "ConfigSets/VariabelSet".
 */
using UnityEngine;

[CreateAssetMenu(fileName = "VariabelSet", menuName = "Variable/VariabelSet")]
public class VariabelSet : ScriptableObject
{

    public static VariabelSet Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Resources.Load<VariabelSet>("ConfigSets/VariabelSet");
            }
            return _instance;
        }
    }
    private static VariabelSet _instance;


    [Header("合成一次奖励系数")]
    public int combime;
    [Header("市政奖励系数从左至右第一个")]
    public int sz_0_10;
    
    [Header("市政奖励系数从左至右第二个")]
    public int sz_1_200;
    
    [Header("小费系数")]
    public int Fee;

    /// <summary>
    /// DayAccountBehaviour passes this with the GovRwdRate key to GetRemoteSettingINT and compares
    /// the result with a roll of 0..99, so it works as a percent.
    /// </summary>
    [Header("市政奖励概率")]
    public int govRate;

    [Header("角色日常idle动作播放声音概率")]
    public int PlayManIdleVoiceRate;

    [Header("第n天开始出现插屏广告")]
    public int ShowInterstitialDay;
    /// <summary>
    /// The default of 5 applies only when the serialized asset has no value of its own for this
    /// field.
    /// </summary>
    [Header("离线收益弹窗出现>n 分钟")]
    public int ShowOfflineMinutes=5;
    [Header("离线收益速度")]
    public float OfflineRwdSpeed;
    [Header("离线收益上限")]
    public int MaxOfflineRwd;
}
