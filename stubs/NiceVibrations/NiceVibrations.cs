// Stand-in for Nice Vibrations' haptics API (Balrog.NiceVibrations): there is no device to vibrate, so each call is
// written to the log.
using UnityEngine;

namespace Balrog.NiceVibrations
{
    public enum HapticTypes { Selection, Success }

    public static class VibrationManager
    {
        public static void Haptic(HapticTypes type) => Debug.Log("NiceVibrations.Haptic " + type);
    }
}
