/*
 * Holds the localized messages for the government and furniture reward events. Each getter picks
 * one entry at random and turns it into a string through LocalizedString's implicit conversion, so
 * its list must not be empty.
 */
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
[CreateAssetMenu(fileName = "EventRwdMsg", menuName = "EventMessages/EventRwdMsg")]
public class EventRwdMsg : ScriptableObject
{
    
    public List<LocalizedString> eventGovMsg;
   
    public List<LocalizedString> eventFurnitureMsg;



    public string GetGovMsg()
    {
        int _r = Random.Range(0, eventGovMsg.Count);
        return eventGovMsg[_r];
    }
    public string GetFurnitrueMsg()
    {
        int _r = Random.Range(0, eventFurnitureMsg.Count);
        return eventFurnitureMsg[_r];
    }
}
