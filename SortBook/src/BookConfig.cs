/*
 * Config asset describing one book: an integer type, its name, serial number and title, and the
 * BookUI prefab used as its skin.
 */
using SortBook;
using UnityEngine;

[CreateAssetMenu(menuName = "ConfigData/BookConfig", fileName = "BookConfig")]
public class BookConfig : ScriptableObject
{
    [Header("类型")]
    public int Type;
    [Header("书名")]
    public string BookName;
    [Header("序列号")]
    public string SerialNumber;
    [Header("标题")]
    public string Title;
    [Header("书皮")]
    public BookUI Skin;
}
