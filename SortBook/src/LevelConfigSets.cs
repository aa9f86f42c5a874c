/*
 * Holds a list of LevelConfig assets, loaded lazily from "ConfigSets/LevelConfigSets" and cached
 * in a static field.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "LevelConfigSets", menuName = "ConfigSets/LevelConfigSets")]
public class LevelConfigSets : ScriptableObject
{
    private static LevelConfigSets _instance;
    public static LevelConfigSets Instance
    {
        get
        {
            if (_instance == null)
                _instance = Resources.Load<LevelConfigSets>("ConfigSets/LevelConfigSets");
            return _instance;
        }
    }
    public List<LevelConfig> LevelData;
   
}
