/*
 * Map book data that pairs numeric titles with icons, hands out icons in descending order of title
 * value, and keeps titles on one line.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

[CreateAssetMenu(menuName = "BookData/MapBookUIData", fileName = "MapBookUIData")]
public class MapBookUIData : BookUIData
{
    public Sprite[] icon;
    private int[] orderedIndexes;

    public Sprite GetIcon(int index)
    {
        if(orderedIndexes == null)
        {
            // Built once on first use: titles {30, 90, 50} give [1, 2, 0], so index 0 gets icon 1.
            // Titles must be distinct integers, because parsing a non-number or adding a repeated
            // key throws.
            orderedIndexes = OrderBuyArea();
        }
        return icon[orderedIndexes[index]];
    }

    public override string GetTitle(int index, int totalCount)
    {
        return base.GetTitle(index, totalCount).Replace(System.Environment.NewLine, "");
    }

    private int[] OrderBuyArea()
    {
        var sortList = Enumerable.Range(0, titles.Length).Select(x=>int.Parse(titles[x]));
        Dictionary<int, int> dic = new Dictionary<int, int>();
        var count = sortList.Count();
        for (int i = 0; i < count; i++)
        {
            dic.Add(sortList.ElementAt(i), i);
        }

        sortList = sortList.OrderByDescending(x=>x);
        var indexes = new List<int>();
        for (int i = 0; i < count; i++)
        {
            indexes.Add(dic[sortList.ElementAt(i)]);
        }
        return indexes.ToArray();
    }
}
