/*
 * Holds two lists of localized notification texts in an asset that is loaded lazily from
 * "ConfigSets/NotifyContentConfig" and cached in a static field.
 */
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
[CreateAssetMenu(fileName = "NotifyContentConfig", menuName = "NotifyConfig/NotifyContentConfig", order = 0)]
public class NotifyContentConfig : ScriptableObject
{
    public static NotifyContentConfig Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Resources.Load<NotifyContentConfig>("ConfigSets/NotifyContentConfig");
            }
            return _instance;
        }
    }
    private static NotifyContentConfig _instance;

    public List<LocalizedString> notify_11;
    public List<LocalizedString> notify_7;
}
