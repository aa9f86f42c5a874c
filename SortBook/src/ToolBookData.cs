/*
 * Tool book data that adds per-index top colours and icons, and replaces the colour rules: names
 * are coloured by book index, and titles always use the first title colour.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "BookData/ToolBookData", fileName = "ToolBookData", order = 0)]
public class ToolBookData : BookUIData
{
    public Color[] TopColors;
    public Sprite[] Icon;

    internal Color GetTopColor(int number)
    {
        return TopColors[number];
    }

    internal Sprite GetIcon(int number)
    {
        return Icon[number];
    }

    /// <summary>
    /// A two-entry names array is read by curStyle, so GetSprite must run first; any other
    /// non-empty length follows getTitleType, and nameColors needs an entry for every book index.
    /// </summary>
    public override string GetName(int index, int totalCount)
    {
        string name = string.Empty;
        if(names.Length != 0 && names.Length != 2)
        {
            switch(getTitleType)
            {
                case RetriveStringType.Order:
                    name = names[index];
                    break;
                case RetriveStringType.Random:
                    name = GetChoosedTitles()[index];
                    break;
            }
            name = name.AddNewLine();
            name = $"<color={nameColors[index].ToRGBHex()}>{name}</color>";
        }
        else if(names.Length != 0 && names.Length == 2)
        {
            name = names[curStyle].AddNewLine();
            name = $"<color={nameColors[index].ToRGBHex()}>{name}</color>";
        }
        return name;
    }

    /// <summary>
    /// As in the base class, two titles are treated as one per style, but the colour is always
    /// titleColors[0], whatever the style.
    /// </summary>
    public override string GetTitle(int index, int totalCount)
    {
        string title = string.Empty;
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
            title = $"<color={titleColors[0].ToRGBHex()}>{title}</color>";
        }
        else if(titles.Length !=0  && titles.Length == 2)
        {
            title = titles[curStyle].AddNewLine();
            title = $"<color={titleColors[0].ToRGBHex()}>{title}</color>";
        }
        return title;
    }
}
