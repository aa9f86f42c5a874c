/*
 * Static flag set while the day-end settlement runs; SetPassing raises it, and SetPassed clears
 * it.
 */
using UnityEngine;

public class DayAccountChecker
{
    static bool passingDay;

    public static bool IfPassingDay()
    {
        return passingDay;
    }

    public static void SetPassing()
    {
        passingDay = true;
    }

    public static void SetPassed()
    {
        passingDay = false;
    }
}
