/*
 * Lists the decorations that can be bought, each with a name, a cost, a prefab and a position. On
 * first access, Instance loads the asset and builds a parallel list of names in the same order as
 * decorations; GetAllNames returns that cached list.
 */
using System.Collections.Generic;
using UnityEngine;
[CreateAssetMenu(fileName = "DecorationsSet", menuName = "ConfigSets/DecorationsSet")]
public class DecorationsSet : ScriptableObject
{
    public static DecorationsSet Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Resources.Load<DecorationsSet>("ConfigSets/DecorationsSet");
                // The names are filled only in this first-load branch, so they reflect the
                // decorations as they were at load time.
                _instance.decorationsName = new List<string>();
                int len = _instance.decorations.Count;
                for (int i = 0; i < len; i++)
                {
                    _instance.decorationsName.Add(_instance.decorations[i].Name);
                }
            }
            return _instance;
        }
    }

    public List<Decoration> decorations;

    private List<string> decorationsName;

    public Decoration GetDecoration(string name)
    {
        // Find returns the first decoration with a matching name, or null when none matches.
        return decorations.Find(x => x.Name == name);
    }

    public List<string> GetAllNames()
    {
        // The cached list itself is returned, not a copy, so a caller that changes it changes what
        // later callers see.
        return decorationsName;
    }

    private static DecorationsSet _instance;


}

[System.Serializable]
public class Decoration
{
    public string Name;
    public int Cost;
    public GameObject decoObject;
    public Vector3 pos;

}
