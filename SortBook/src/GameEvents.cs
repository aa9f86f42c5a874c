/*
 * Picks random events: GenMainSceneEvent stores a uniformly chosen MainSceneEvent in a static
 * field, which the instance properties read. GenDayOffEvent shows one of two pop-ups.
 */
using UnityEngine;

public class GameEvents
{
    public enum MainSceneEvent
    {
        lvXingGuKe
        ,
        shuJiZhanXiao
    }

    public enum DayEndEvent
    {
        juanJiaJu
        ,
        shiZhengJiangLi
    }

    static MainSceneEvent curMainSceneEvent;
    static DayEndEvent curDayEndEvent;
    public MainSceneEvent CurMainSceneEvent { get { return curMainSceneEvent; } }
    public DayEndEvent CurDayEndEvent { get { return curDayEndEvent; } }
    public static void GenMainSceneEvent()
    {
        int c = System.Enum.GetValues(typeof(MainSceneEvent)).Length;
        curMainSceneEvent = (MainSceneEvent)Random.Range(0, c);
    }


    public static void GenDayOffEvent()
    {
        // Values 0 to 19 (20 of 100) show juanJiaJu, and the other 80 show shiZhengJiangLi.
        int chance = Random.Range(0, 100);
        if (chance < 20)
        {
            PopUp.Show(PopUpType.juanJiaJu);
        }
        else
        {
            PopUp.Show(PopUpType.shiZhengJiangLi);
        }
    }


}
