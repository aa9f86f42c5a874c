/*
 * Holds a book type's cover data and builds each book's cover. GetSprite picks the style for a
 * book index and stores it in curStyle; GetName, GetTitle and GetBookCeiling then read colours,
 * two-entry title lists and ceilings by that style, so GetSprite must run first for each book. In
 * Random mode, init draws distinct names and titles up front, and the getters read the drawn lists
 * by book index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using SortBook;
using UnityEngine;

[Serializable]
public class LevelData
{
    /// <summary>
    /// The book data sets that make up one level.
    /// </summary>
    public List<BookUIData> bookUIData;
}

public class BookUIData : ScriptableObject
{
    // 0：原始
    //1:随机填充
    public BookUI bookUIPrefab;
    public BookModel bookModel;

    public LocalizedString how2Play;
    public LocalizedString accountBubble;
    public Sprite[] sprites;
    public Sprite[] ceilings;
    [Header("书名选取方式")]
    public RetriveStringType getNameType;
    [Tooltip("没有书名，填0")]
    public string[] names;
    [Header("副标题选取方式")]
    public RetriveStringType getTitleType;
    [Tooltip("没有标题，填0")]
    public string[] titles;
    public Color[] nameColors;
    public Color[] titleColors;

    /// <summary>
    /// Filled only by init in Random mode and only ever appended to; nothing in this class clears
    /// them, so a later init keeps excluding earlier picks.
    /// </summary>
    protected List<string> choosedNames;
    protected List<string> choosedTitles;
    public int Width = 84;
    protected int curStyle = -1;
    //筛选出固定的几个，比如30，50，随机抽取个数
    public int MinCount = 10;
    public int MaxCount = 20;
    public float Reversed = 0.3f;


    public string PeopleName
    {
        get{
            return PeopleNameSet.Instance.GetName();
        }
    }

    protected void Add2ChoosedName(string target)
    {
        if(choosedNames == null)
        {
            choosedNames = new List<string>();
        }
        choosedNames.Add(target);
    }

    protected List<string> GetChoosedNames()
    {
        if(choosedNames == null)
        {
            choosedNames = new List<string>();
        }
        return choosedNames;
    }

    protected void Add2ChoosedTitle(string target)
    {
        if(choosedTitles == null)
        {
            choosedTitles = new List<string>();
        }
        choosedTitles.Add(target);
    }

    protected List<string> GetChoosedTitles()
    {
        if(choosedTitles == null)
        {
            choosedTitles = new List<string>();
        }
        return choosedTitles;
    }

    /// <summary>
    /// In Random mode the index reads the list drawn by init, so init(totalCount) must run first
    /// with totalCount above the index; an empty names array returns an empty string.
    /// </summary>
    public virtual string GetName(int index, int totalCount)
    {
        string name = string.Empty;
        if(names.Length != 0)
        {
            switch(getNameType)
            {
                case RetriveStringType.Order:
                    name = names[index];
                    break;
                case RetriveStringType.Random:
                    name = GetChoosedNames()[index];
                    break;
            }
            name = name.AddNewLine();
            name = $"<color={nameColors[curStyle].ToRGBHex()}>{name}</color>";
        }
        return name;
    }

    public virtual string GetTitle(int index, int totalCount)
    {
        string title = string.Empty;
         // A two-entry titles array is treated as one title per style and is chosen by curStyle
         // rather than by book index.
         if(titles.Length != 0 && titles.Length != 2)
        {
            switch(getTitleType)
            {
                case RetriveStringType.Order:
                    title = titles[index];
                    break;
                case RetriveStringType.Random:
                    title = GetChoosedTitles()[index];
                    break;
            }
            title = title.AddNewLine();
            title = $"<color={titleColors[curStyle].ToRGBHex()}>{title}</color>";
        }
        else if(titles.Length != 0 && titles.Length == 2)
        {
            title = titles[curStyle].AddNewLine();
            title = $"<color={titleColors[curStyle].ToRGBHex()}>{title}</color>";
        }
        return title;
    }

    public virtual Sprite GetSprite(int index, int totalCount)
    {
        if(sprites.Length == 2)
        {
            // Two sprites alternate by index parity: book 3 gets style 1 and book 4 gets style 0.
            curStyle = index %2;
            return sprites[curStyle];
        }
        else if(sprites.Length == 1)
        {
            // With one sprite the style is set to 0 once and then kept; any count other than one
            // or two returns null and leaves curStyle unchanged.
            if(curStyle == -1)
            {
                curStyle = UnityEngine.Random.Range(0, sprites.Length);
            }
            return sprites[curStyle];
        }
        return null;
    }

    internal Sprite GetBookCeiling()
    {
        // Reads the style left by the last GetSprite call.
        if(ceilings.Length != 0)
        {
            return ceilings[curStyle];
        }
        return null;
    }

    public void init(int totalCount)
    {
        for(int i =0; i < totalCount; i++)
        {
            if(getNameType == RetriveStringType.Random)
            {
                // Except also drops duplicate entries, so names must hold at least totalCount
                // distinct values; once none are left, drawing from the empty set throws.
                var except = names.ToList().Except(GetChoosedNames());
                var rIndex = UnityEngine.Random.Range(0, except.Count());
                var target = except.ElementAt(rIndex);
                Add2ChoosedName(target);
            }

            if(getTitleType == RetriveStringType.Random)
            {
                var except = titles.ToList().Except(GetChoosedTitles());
                var rIndex = UnityEngine.Random.Range(0, except.Count());
                var target = except.ElementAt(rIndex);
                Add2ChoosedTitle(target);
            }
        }
    }

    public List<string> GetStrings()
    {
        // Returns every name, then every title, then the how2Play text, in that order.
        return names.ToList().Concat(titles.ToList()).Concat(nameAndHow2Play()).ToList();
    }

    IEnumerable<string> nameAndHow2Play()
    {
        yield return how2Play.ToString();
    }
}
