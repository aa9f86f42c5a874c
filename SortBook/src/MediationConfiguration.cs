/*
 * Holds the identifiers that Mediation reads after loading this asset through Resources. KA_ID
 * goes to the SDK's init, Position_ID_Interstitial and Position_ID_RewardVideo go to the Android
 * wrapper, and Slot_ID_Splash and Slot_ID_Banner go to splash and banner calls. Every field
 * defaults to empty.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Create Config/MediationConfig")]
public class MediationConfiguration : ScriptableObject
{
    public string KA_ID = "";
    public string KA_CHANNEL = "";

    public string Slot_ID_Interstitial_1 = "";
    public string Slot_ID_Interstitial_2 = "";
    public string Slot_ID_Interstitial_3 = "";
    public string Slot_ID_Splash = "";
    public string Slot_ID_RewardVideo = "";
    public string Slot_ID_Banner = "";
    public string NativeAD = "";

    public string Mediation_App_Id = "";
    public string Mediation_Session_Id = "";
    public string Pay_App_Id = "";
    public string Pay_Session_Id = "";
    public string Position_ID_Interstitial = "";
    public string Position_ID_Splash = "";
    public string Position_ID_RewardVideo = "";
    public string Position_ID_Banner = "";
    public string TD_AppID = "";
    public string TD_Channel = "";
}
