// Stand-in for Nice Vibrations' haptics API (MoreMountains.NiceVibrations): there is no device to vibrate, so each call is
// written to the log.
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { Selection, Success }

    public static class MMVibrationManager
    {
        public static void Haptic(HapticTypes type) => Debug.Log("NiceVibrations.Haptic " + type);
    }
}
