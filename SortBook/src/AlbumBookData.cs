/*
 * Album book data that adds one icon colour per index, read by GetTopColor.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "BookData/AlbumBookData", fileName = "AlbumData", order = 0)]
public class AlbumBookData : BookUIData
{
    public Color[] iconColors;
    public Color GetTopColor(int index)
    {
        return iconColors[index];
    }
}
