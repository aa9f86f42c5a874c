/*
 * Book data that exposes the cover sprite's texture; GetSprite sets curStyle along the way and
 * must return a sprite here.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "BookData/JigsawBookData", fileName = "JigsawBookData")]
public class JigsawBookData : BookUIData
{
    public Texture2D GetTexture2D(int index, int totalAmount)
    {
        return GetSprite(index, totalAmount).texture;
    }
}
