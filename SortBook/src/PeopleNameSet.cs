/*
 * Hands out localized names at random without repeats from an instantiated copy of the
 * PeopleNameSet resource, tracking given names until all are used or ClearVariable runs.
 */
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
using System.Linq;
[CreateAssetMenu(fileName = "PeopleNameSet", menuName ="PeopleName/PeopleNameSet")]
public class PeopleNameSet : ScriptableObject
{
    public static PeopleNameSet Instance
    {
        get
        {
            if (_instance == null)
            {

                _instance = Instantiate(Resources.Load<PeopleNameSet>("ConfigSets/PeopleNameSet"));
            }
            return _instance;
        }
    }
    public List<LocalizedString> _Names;
    private static PeopleNameSet _instance;
    private List<LocalizedString> choosedName;
    public string GetName()
    {
        if (choosedName == null)
            choosedName = new List<LocalizedString>();
        // Except is deferred and drops duplicates, so once ClearVariable empties the list this
        // same query yields every name again.
        var avaliableNames = _Names.Except(choosedName);
        if (!avaliableNames.Any()) ClearVariable(); // every name is taken: start over with all of them
        var ran = new System.Random().Next(0, avaliableNames.Count());
        var crtName = avaliableNames.ElementAt(ran);
        choosedName.Add(crtName);

        return crtName.ToString();
    }

    public void ClearVariable()
    {
        if(choosedName!=null)
             choosedName.Clear();
    }
}
