/*
 * Book data whose names are laid out one character per line, with the first character in its own
 * colour and size.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "BookData/EnBookData", fileName = "EnBookData")]
public class EnBookData : BookUIData
{
    // 首字不同颜色
    public Color[] firstCharColors;

    public float firstCharSize;
    // <color=#2fe0aaff>I</color>\n<color=#172042ff>N</color>\n<color=#172042ff>V</color>
    public override string GetName(int index, int totalCount)
    {
        // Always reads names by index, ignoring getNameType, and each name needs at least one
        // character. For example, "INV" gives "I\n" in firstCharColors and firstCharSize, then
        // "N\nV\n" in nameColors, with both colours picked by curStyle.
        string name = names[index];
        string firstCharTxt = name.Substring(0, 1) + "\n";
        char[] charArr = name.Substring(1, name.Length - 1).ToCharArray();
        int charCount = charArr.Length;
        List<char> tmpList = new List<char>();
        for(int i = 0; i < charCount; i++)
        {
            var curChar = charArr[i];
            tmpList.Add(curChar);
            tmpList.Add('\n');
        }
        string otherCharTxt = new string(tmpList.ToArray());
        name = $"<color={firstCharColors[curStyle].ToRGBHex()}><size={firstCharSize}>{firstCharTxt}</size></color><color={nameColors[curStyle].ToRGBHex()}>{otherCharTxt}</color>";
        return name;
    }
}
