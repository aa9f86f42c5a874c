/*
 * Defines LevelConfig, an asset that pairs a list of BookUI types with a list of amounts, and
 * LevelEntity, a serializable row with a level number, counts, a type, a reversed value and a
 * minimum step count.
 */
using SortBook;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "LevelConfig", menuName = "ConfigData/LevelConfig")]
public class LevelConfig : ScriptableObject
{
    [Header("本关书的类型")]
    public List<BookUI> Books;
    [Header("每种类型对应的数量")]
    public List<int> Amount;
}

[System.Serializable]
public class LevelEntity
{
    public int Level;
    public int Books, Type, Reversed, MinStep;
}
